/// <summary>
/// ShipObjectTrapData id of a facility; NONE (-1) has no trap.
/// </summary>
public enum SHIP_OBJ_TRAP_ID
{
	NONE = -1,
	TRAP_1 = 1,
	TRAP_2 = 2,
	TRAP_3 = 3,
}
