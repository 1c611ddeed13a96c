/// <summary>
/// Status change ids (StatusChangeData ids). A battle object keeps one timer per value; MAX is the
/// count.
/// </summary>
public enum STATUS_CHANGE
{
	NONE = 0,
	ATK_UP,
	ATK_DOWN,
	DEF_UP,
	DEF_DOWN,
	SPEED_UP,
	SPEED_DOWN,
	ATK_SPEED_UP,
	ATK_SPEED_DOWN,
	RANGE_UP,
	RANGE_DOWN,
	PARALYSIS,
	POISON,
	AI_LOW,
	CHANGE_TGT,
	PROVOKE,
	REGENE,
	MAX,
}
