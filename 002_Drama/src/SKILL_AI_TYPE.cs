/// <summary>
/// How a hero's active skill is fired: NONE by the player, TYPE_1 by itself when ready.
/// </summary>
public enum SKILL_AI_TYPE
{
	NONE,
	TYPE_1,
	MAX,
}
