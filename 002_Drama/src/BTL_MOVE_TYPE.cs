/// <summary>
/// How a unit or object moves: on the ship or sea, or flying.
/// </summary>
public enum BTL_MOVE_TYPE
{
	SHIP_OBJ,
	FLY,
}
