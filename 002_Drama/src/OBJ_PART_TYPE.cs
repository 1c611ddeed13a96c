/// <summary>
/// Part of a battle object a shot can aim at; NUM is the count.
/// </summary>
public enum OBJ_PART_TYPE
{
	GROUND,
	CENTER,
	HEAD,
	NUM,
}
