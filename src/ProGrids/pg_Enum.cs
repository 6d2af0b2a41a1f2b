/*
 * Vector helpers for axis-based snapping, plus a lookup from snap unit to its size.
 */
using UnityEngine;

namespace ProGrids
{
	public static class pg_Enum
	{
		/// <summary>
		/// Zeroes the component for the axis; negative axes act like positive ones, e.g. (2, 3, 4)
		/// with NegY gives (2, 0, 4).
		/// </summary>
		public static Vector3 InverseAxisMask(Vector3 v, Axis axis)
		{
			switch(axis)
			{
				case Axis.X:
				case Axis.NegX:
					return Vector3.Scale(v, new Vector3(0f, 1f, 1f));

				case Axis.Y:
				case Axis.NegY:
					return Vector3.Scale(v, new Vector3(1f, 0f, 1f));

				case Axis.Z:
				case Axis.NegZ:
					return Vector3.Scale(v, new Vector3(1f, 1f, 0f));

				default:
					return v;
			}
		}

		/// <summary>
		/// Keeps only the axis component, e.g. (2, 3, 4) with Z gives (0, 0, 4); other values
		/// return v unchanged.
		/// </summary>
		public static Vector3 AxisMask(Vector3 v, Axis axis)
		{
			switch(axis)
			{
				case Axis.X:
				case Axis.NegX:
					return Vector3.Scale(v, new Vector3(1f, 0f, 0f));

				case Axis.Y:
				case Axis.NegY:
					return Vector3.Scale(v, new Vector3(0f, 1f, 0f));

				case Axis.Z:
				case Axis.NegZ:
					return Vector3.Scale(v, new Vector3(0f, 0f, 1f));

				default:
					return v;
			}
		}

		/// <summary>
		/// Returns unit size in meters, e.g. Foot gives 0.3048; any unlisted unit falls back to 1.
		/// </summary>
		public static float SnapUnitValue(SnapUnit su)
		{
			switch(su)
			{
				case SnapUnit.Meter:
					return 1f;
				case SnapUnit.Centimeter:
					return .01f;
				case SnapUnit.Millimeter:
					return .001f;
				case SnapUnit.Inch:
					return 0.0253999870f;
				case SnapUnit.Foot:
					return 0.3048f;
				case SnapUnit.Yard:
					return 0.9144f;
				case SnapUnit.Parsec:
					return 5f;
				default:
					return 1f;
			}
		}
	}
}
