/// <summary>
/// How an attacking ship advances.
/// </summary>
public enum SHIP_MOVE_TYPE
{
	STRAIGHT,
	NEAREST_SHIP,
	STRAIGHT_TO_ANY_LINE,
}
