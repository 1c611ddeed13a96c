/// <summary>
/// What a falling unit hit.
/// </summary>
public enum COLLISION_HIT_TYPE
{
	NO_HIT,
	OCEAN,
	SHIP,
}
