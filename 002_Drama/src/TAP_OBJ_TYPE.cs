/// <summary>
/// What a tappable object on the island is; NONE is the default of an unloaded object.
/// </summary>
public enum TAP_OBJ_TYPE
{
	NONE,
	SHIP,
	OBJECT,
	CHARA,
	SHIP_OBJECT,
}
