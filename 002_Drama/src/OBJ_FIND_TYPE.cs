/// <summary>
/// Which objects a target search looks at.
/// </summary>
public enum OBJ_FIND_TYPE
{
	ALL,
	CHARA,
	SHIP_OBJ,
	OPPOSITE_SHIP,
	MY_SHIP,
}
