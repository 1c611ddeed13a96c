/// <summary>
/// State of a hero's skill button in battle.
/// </summary>
public enum SKILL_BTN_STATE
{
	NONE,
	RELOAD,
	STAY,
}
