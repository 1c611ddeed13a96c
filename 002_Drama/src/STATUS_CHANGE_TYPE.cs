/// <summary>
/// Effect of a status change (StatusChangeData.st_type).
/// </summary>
public enum STATUS_CHANGE_TYPE
{
	NONE,
	ATK_RATE,
	DEF_RATE,
	SPEED_RATE,
	ATK_SPEED_RATE,
	RANGE_RATE,
	PARALYSIS,
	POISON,
	AI_LOW,
	CHANGE_TGT_TYPE,
	PROVOKE,
	HEAL,
}
