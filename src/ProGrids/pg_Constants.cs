using System;

namespace ProGrids
{
	/**
	 *	Attach this attribute to any MonoBehaviour to disable transform snapping.
	 */
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class ProGridsNoSnapAttribute : Attribute
	{
		/// <summary>
		/// Inherited is true, so subclasses of a marked class are covered too. Only one instance is
		/// allowed per class.
		/// </summary>
		public ProGridsNoSnapAttribute() {}
	}

	/**
	 * Attach this attribute to any MonoBehaviour to indicate that the script may or may not require moving objects to snap at runtime.
	 * When ProGrids |Cmd+K|Ctrl+K| Snap Toggle is enabled, any script with this attribute will be excluded from
	 * the snapping toggle at runtime.
	 */
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class ProGridsConditionalSnapAttribute : Attribute
	{
		/// <summary>
		/// Same usage rules as ProGridsNoSnapAttribute: one per class, inherited by subclasses.
		/// </summary>
		public ProGridsConditionalSnapAttribute() {}
	}
}
