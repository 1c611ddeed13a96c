/// <summary>
/// Kind of a hero skill. ACTIVE_SELF is fired by the player, ACTIVE_PLAYER fires itself when
/// charged; the others are passive.
/// </summary>
public enum BTL_SKILL_TYPE
{
	PASSIVE,
	ACTIVE_SELF,
	ACTIVE_PLAYER,
	ACTIVE_2_8,
}
