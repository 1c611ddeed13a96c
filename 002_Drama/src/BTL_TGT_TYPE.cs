/// <summary>
/// What a weapon or search aims at. The BTL_SHIP_TYPE_<name> members match the facilities of ships
/// of that type (ShipObject.CheckTgtType compares names); BtlFunc.SetStringTable reads 24.
/// </summary>
public enum BTL_TGT_TYPE
{
	NONE,
	ANY,
	UNIT,
	FLY,
	HEAL,
	HEAL_UNIT,
	HEAL_SHIP,
	SHIP_OBJECT,
	WEAPON,
	MAST,
	RESOURCE,
	TRAP,
	BARRACK,
	CANNONEER,
	BTL_SHIP_TYPE_MOTHER,
	BTL_SHIP_TYPE_MAIN,
	BTL_SHIP_TYPE_ESCORT,
	BTL_SHIP_TYPE_RESOURCE_GOLD,
	BTL_SHIP_TYPE_RESOURCE_FOOD,
	BTL_SHIP_TYPE_TREASURE,
	BTL_SHIP_TYPE_MONSTER,
	BTL_SHIP_TYPE_DRAGON,
	BTL_SHIP_TYPE_FORT,
	BTL_SHIP_TYPE_FORT_SUB,
}
