namespace ProGrids
{
	///<summary>
	/// Unit to preserve when snapping an object to grid
	///</summary>

	public enum SnapUnit
	{
		///<value>
		/// 1 Unity Unit
		///</value>
		Meter = 0,

		///<value>
		/// .01 Unity Units
		///</value>
		Centimeter = 1,

		///<value>
		/// 0.001 Unity Units
		///</value>
		Millimeter = 2,

		///<value>
		/// 0.0254 Unity Units
		///</value>
		Inch = 3,

		///<value>
		/// .3048 Unity Units
		///</value>
		Foot = 4,

		///<value>
		/// .9144 Unity Units
		///</value>
		Yard = 5,

		/// <summary>
		/// Every value from 0 to 6 is explicit, so the members can be reordered without renumbering
		/// them.
		/// </summary>
		Parsec = 6
	};
}
