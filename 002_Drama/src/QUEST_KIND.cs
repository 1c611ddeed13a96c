/// <summary>
/// Quest types as the server numbers them (SvQuestData.type): 1 is the story.
/// </summary>
public enum QUEST_KIND
{
	MAIN		= 1,
	SUB			= 2,
	SPECIAL		= 3,
	CHARACTER	= 4,
}
