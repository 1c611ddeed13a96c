/// <summary>
/// What a facility turns when it aims: nothing, itself, its head (first model child) or the whole
/// ship.
/// </summary>
public enum SHIP_OBJ_TURN_TYPE
{
	NONE,
	ALL,
	HEAD,
	SHIP_BODY,
}
