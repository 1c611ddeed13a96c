namespace DALTETEC.Ships
{
	/// <summary>
	/// TutorialManager names the ship types through this namespace; the values are those of the
	/// game's BTL_SHIP_TYPE, so they compare with ClShipData.ship_type.
	/// </summary>
	public static class BTL_SHIP_TYPE
	{
		public const global::BTL_SHIP_TYPE RESOURCE_GOLD = global::BTL_SHIP_TYPE.RESOURCE_GOLD;
	}
}
