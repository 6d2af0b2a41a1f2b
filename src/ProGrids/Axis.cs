/*
 * X, Y and Z are 1, 2 and 4; NegY evaluates to 22 and NegZ to 50.
 */
namespace ProGrids
{
	/**
	 * Represents available grid planes.
	 */
	public enum Axis
	{
		None					= 0,
		X 						= 1,
		Y 						= 2,
		Z						= 4,
		NegX 					= 8,
		NegY					= 16 + 4 + 2,
		NegZ 					= 32 + 16 + 2
	}
}
