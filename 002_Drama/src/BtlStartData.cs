using System.Collections.Generic;

/// <summary>
/// Everything a battle starts from: both players, the stage and the quest or PvP reply it came
/// with. BtlMain reads it from GameWork, Title or EditMain.
/// </summary>
public class BtlStartData
{
	public BATTLE_ID battle_id;
	public BtlStartPlayerData[] player_data = new BtlStartPlayerData[2];	// 0 the player, 1 the enemy
	public bool is_player_atk = true;	// true: the player's ships advance, the enemy's hold
	public int star_ship_idx;			// ship the camera starts on
	public int time_limit;				// seconds, 0 or less = no limit
	public int continue_data;			// continues already used
	public string bg_model;				// ocean model name
	public string bgm_name;
	public GameStartQuestBattleResponse quest_battle_response;	// victory conditions and SP ships, null outside quests
	public long quest_battle_id;		// battle id the end request reports
	public Dictionary<long, SvExpeditionSaveShip> expedition_my_ship;	// expedition carry-over by ship key, null outside expeditions
	public Dictionary<long, SvExpeditionSaveShip> expedition_enemy_ship;
	public Dictionary<long, SvExpeditionSaveHero> expedition_my_hero;	// by user hero id
	public Dictionary<long, SvExpeditionSaveHero> expedition_enemy_hero;
}
