/// <summary>
/// Resource a facility holds; NONE (-1) holds none.
/// </summary>
public enum SHIP_OBJ_RESOURCE_ID
{
	NONE = -1,
	GOLD = 0,
	FOOD = 1,
}
