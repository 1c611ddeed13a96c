/// <summary>
/// Phase numbers the simpler in-game lesson classes report; each equals its TutorialIngameDef
/// value.
/// </summary>
public enum TutorialIngameCommonPhaseDef
{
	/// <summary>
	/// Each value is cast from TutorialIngameDef, so it follows any change there, and a phase
	/// number can be cast straight back to that enum.
	/// </summary>
	EARN_RESOURCE_SIM	= (int)TutorialIngameDef.SIM_EarnResource,
	CREW				= (int)TutorialIngameDef.RTS_CrewDrop,
	DAILY_MISSION		= (int)TutorialIngameDef.SIM_DailyMission,
	CHAT				= (int)TutorialIngameDef.SIM_Chat,
	DEFENSE_SETTING		= (int)TutorialIngameDef.SIM_DefenseSetting,
	/// <summary>
	/// EARN_RESOURCE_SIM and EARN_RESOURCE_MAP map to separate TutorialIngameDef entries, one SIM
	/// and one MAP, so they stay distinct values.
	/// </summary>
	EARN_RESOURCE_MAP	= (int)TutorialIngameDef.MAP_EarnResource,
	FORT				= (int)TutorialIngameDef.RTS_Fort,
	EVENT_AREA			= (int)TutorialIngameDef.MAP_EventArea,
	SHARE_QUEST			= (int)TutorialIngameDef.MAP_ShareQuest,
	EXPEDITION			= (int)TutorialIngameDef.MAP_Expedition,
	RESOURCE			= (int)TutorialIngameDef.MAP_Resource,
	LOSE				= (int)TutorialIngameDef.RTS_Lose,
	CAN_EVOLVE			= (int)TutorialIngameDef.SIM_CanEvolve,
	EVOLVE				= (int)TutorialIngameDef.SIM_Evolution,
	MAP_HARD			= (int)TutorialIngameDef.MAP_Hard,
}
