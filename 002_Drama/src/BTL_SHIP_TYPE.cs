/// <summary>
/// Kind of a battle ship (ClShipData.ship_type). BtlFunc.SetStringTable reads 10 names, and
/// BTL_TGT_TYPE has one "BTL_SHIP_TYPE_<name>" target per member.
/// </summary>
public enum BTL_SHIP_TYPE
{
	MOTHER,
	MAIN,
	ESCORT,
	RESOURCE_GOLD,
	RESOURCE_FOOD,
	TREASURE,
	MONSTER,
	DRAGON,
	FORT,
	FORT_SUB,
}
