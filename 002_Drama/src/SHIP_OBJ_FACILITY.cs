/// <summary>
/// Facility role of a ship object (ClShipObjectData.ship_obj_facility).
/// </summary>
public enum SHIP_OBJ_FACILITY
{
	NONE,
	BARRACK,
	MAST_MAIN,
	MAST_SUB,
	GOLD_TANK,
	FOOD_TANK,
}
