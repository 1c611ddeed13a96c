/// <summary>
/// In-game tutorial phases. The value is the phase number the phase class reports and the bit
/// (1 &lt;&lt; value) of the ingame progress the server keeps; TutorialManager.INGAME_COMPLETE sets
/// bits 1 to 42. None (0) marks no phase.
/// </summary>
public enum TutorialIngameDef
{
	None					= 0,

	SIM_EarnResource		= 1,	// map_02_sim
	RTS_CrewDrop			= 2,	// rts_02
	RTS_WantedPoster		= 3,	// rts_03
	RTS_ShipDesignDrawing	= 4,	// rts_04
	SIM_TreatCrew			= 5,	// sim_01
	SIM_Scout				= 6,	// map_04_sim
	SIM_RaiseResource		= 7,	// sim_03
	SIM_ShipObj				= 8,	// sim_04
	SIM_HeroType			= 9,	// sim_05
	SIM_Awakening			= 10,	// sim_06
	SIM_Training			= 11,	// sim_07
	SIM_Landmark			= 12,	// sim_08
	SIM_DailyMission		= 13,	// sim_09
	SIM_Chat				= 14,	// sim_10
	SIM_DefenseSetting		= 15,	// sim_11
	MAP_SortieSelect		= 16,	// map_01
	MAP_EarnResource		= 17,	// map_02_map
	MAP_PvP					= 18,	// map_03
	RTS_Fort				= 19,	// rts_05
	RTS_Monster				= 20,	// rts_06
	RTS_TreasureShip		= 21,	// rts_07
	MAP_EventArea			= 22,	// map_16
	MAP_ShareQuest			= 23,	// map_17
	MAP_Expedition			= 24,	// map_18
	MAP_Resource			= 25,	// map_21
	MAP_SortieSelect2		= 26,	// map_19
	MAP_SortieSelect3		= 27,	// map_20
	MAP_ResourceShip		= 28,	// map_22_map
	SIM_ShipDesignDrawing	= 29,	// sim_12
	RTS_Lose				= 30,	// rts_08
	SIM_CanEvolve			= 31,	// sim_14
	MAP_Scout				= 32,	// map_04_map
	SIM_Evolution			= 33,	// sim_13
	SIM_ResourceShip		= 34,	// map_22_sim_a
	SIM_TreatCrew2			= 35,	// sim_15
	SIM_Scout2				= 36,	// map_04_sim_02
	SIM_ResourceShip2		= 38,	// map_22_sim_b
	MAP_WeeklyQuest			= 39,	// map_23
	RTS_BossArea01			= 40,	// rts_09
	RTS_Color				= 41,	// rts_10
	MAP_Hard				= 42,	// map_25
}
