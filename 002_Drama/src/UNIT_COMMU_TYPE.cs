/// <summary>
/// Kind of a pending talk on the island: the two hero dramas and the quest first (they take the
/// icon first), then the crew lines by what they count.
/// </summary>
public enum UNIT_COMMU_TYPE
{
	ENCOUNTER,
	AWAKENING,
	QUEST,
	HERO_LEVEL,
	HERO_ATK,
	HERO_HP,
	CREW_TOTAL_LEVEL,
	PLAYER_LEVEL,
	AGITO_LEVEL,
	RTS_RANDOM,
}
