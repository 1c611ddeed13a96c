/// <summary>
/// Kind of a ship facility (ClShipObjectData.ship_obj_type).
/// </summary>
public enum SHIP_OBJ_TYPE
{
	NONE,
	BASIC,
	WEAPON,
	RESOURCE,
	TRAP,
	BARRACK,
	RAM,
	MAST,
}
