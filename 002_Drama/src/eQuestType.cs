/// <summary>
/// Quest types as the server numbers them (SvQuestData.type), those the code tells apart; the
/// story kinds 1 to 4 are QUEST_KIND's.
/// </summary>
public enum eQuestType
{
	MAIN					= 1,	// a story chapter's quest
	CAPTURE_AWAKEN_BATTLE	= 4,	// a hero's awakening quest (awaken_hero_personal_id)
	DRAMATIC_SORCERIA		= 7,	// event quest whose enemy fleet sails by itself
	SHARE					= 8,	// a quest friends share (event map)
	EXPEDITION				= 9,	// expedition quest (expedition map)
}
