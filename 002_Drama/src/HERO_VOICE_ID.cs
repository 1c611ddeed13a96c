/// <summary>
/// A hero's voice lines: the second id of a VoiceData record (the first is the voice set).
/// </summary>
public enum HERO_VOICE_ID
{
	NONE				= 0,
	NEW_COMMER			= 1,	// the hero joins
	BATTLE_SHIP_START	= 2,
	BATTLE_DEAD			= 3,
	RESULT_LV_UP		= 4,	// training and evolution results
}
