/// <summary>
/// ShipObjectRamData id of a facility; NONE (-1) is no ram.
/// </summary>
public enum SHIP_OBJ_RAM_ID
{
	NONE = -1,
	RAM_1 = 1,
	RAM_2 = 2,
	RAM_3 = 3,
}
