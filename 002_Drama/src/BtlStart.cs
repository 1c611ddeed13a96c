using System;
using System.Collections.Generic;
using UnityEngine;
using Valletor.Scripts.Trackers;

/// <summary>
/// Starting a battle: the start request of a quest, an expedition or PvP, then GameWork's start
/// data (the player's fleet is already in player_data[0], see SortieSelectWindow.
/// SetSortiePlayerData; the enemy, the stage and the reply are added here), the map's start data
/// for the way back, and the change to the battle scene.
/// </summary>
public static class BtlStart
{
	// Stage of a PvP battle: the ocean and music the first commit's test battles use.
	private const string PVP_BG_MODEL	= "_other_rtsarea_ocean_01_01_";
	private const string PVP_BGM_NAME	= "RTS_02";

	// Campaigns that count in a quest (or expedition) battle, and in PvP.
	private static readonly CampaignTypeDef[] QUEST_CAMPAIGNS = new CampaignTypeDef[]
	{
		CampaignTypeDef.QUEST_HIGH_RARITY_CREW_DROP_RATE,
		CampaignTypeDef.QUEST_SHIP_DRAWING_DROP_RATE,
		CampaignTypeDef.QUEST_HERO_WANTED_POSTER_DROP_RATE,
		CampaignTypeDef.QUEST_EXP_RATE,
		CampaignTypeDef.QUEST_REQ_STAMINA_RATE,
		CampaignTypeDef.QUEST_RESOURCE_REWARD_RATE,
		CampaignTypeDef.QUEST_ITEM_DROP_RATE,
		CampaignTypeDef.QUEST_CREW_DROP_RATE,
		CampaignTypeDef.QUEST_SP_SHIP_APPEAR_RATE,
	};
	private static readonly CampaignTypeDef[] PVP_CAMPAIGNS = new CampaignTypeDef[]
	{
		CampaignTypeDef.QUEST_PVP_DECO_POINT_RATE,
	};

	private static ConnectBase s_connect = new ConnectBase();

	/// <summary>
	/// Starts the quest's battle with the fleet in GameWork's start data.
	/// </summary>
	public static void StartQuestBattle(int quest_id)
	{
		BtlStartData start = GetStartData();
		QuestUtil.SetLastQuest(quest_id);
		BtlStartPlayerData player = start.player_data[0];

		s_connect.Request(GameStartQuestBattleRequest.Create(quest_id, GetUserShipIds(player), GetHelperUserId(player)), (bool success, ServerWebResponse response) =>
		{
			if (!success)
			{
				OnStartFailed();
				return;
			}
			GameStartQuestBattleResponse res = (GameStartQuestBattleResponse)response;
			SvQuestData quest = QuestUtil.GetBaseQuestByID(quest_id);

			start.battle_id = BATTLE_ID.QUEST;
			start.quest_battle_response = res;
			start.quest_battle_id = res.quest_battle_id;
			SetQuestStage(start, quest);
			start.player_data[1] = CreateEnemyData(res.enemy_ships, new Vector3(res.enemy_pos_x, 0f, res.enemy_pos_y), res.enemy_dir);
			AddFriendHero(player, res.friend_hero);
			TrackBattleStarted(quest_id, quest, player, res.friend_hero, ValletorUtils.getCurrentPveEnemyStrength());

			SetMapStartData(false, 0, false);
			CampaignUtil.StartBattle(QUEST_CAMPAIGNS, false);
			ChangeSceneBattle();
		});
	}

	/// <summary>
	/// Starts an expedition quest's battle; both fleets carry over what save_data says the last
	/// battles left of them (null: fresh fleets).
	/// </summary>
	public static void StartExpeditionBattle(int quest_id, SvExpeditionSaveData save_data)
	{
		BtlStartData start = GetStartData();
		QuestUtil.SetLastQuest(quest_id);
		BtlStartPlayerData player = start.player_data[0];

		s_connect.Request(GameStartExpeditionBattleRequest.Create(quest_id, GetUserShipIds(player), GetHelperUserId(player)), (bool success, ServerWebResponse response) =>
		{
			if (!success)
			{
				OnStartFailed();
				return;
			}
			GameStartExpeditionBattleResponse res = (GameStartExpeditionBattleResponse)response;
			SvQuestData quest = QuestUtil.GetBaseQuestByID(quest_id);

			start.battle_id = BATTLE_ID.EXPEDITION;
			start.quest_battle_response = null;
			start.quest_battle_id = res.quest_battle_id;
			SetQuestStage(start, quest);
			start.player_data[1] = CreateEnemyData(res.enemy_ships, BtlDef.PvP_ENEMY_INIT_POS, 0f);
			AddFriendHero(player, res.friend_hero);
			// No quest reply here: the enemy's strength is that of the start data's other side.
			TrackBattleStarted(quest_id, quest, player, res.friend_hero, ValletorUtils.getCurrentPvpEnemyStrength());
			if (save_data != null)
			{
				start.expedition_my_ship = ToShipTable(save_data.my_ships);
				start.expedition_enemy_ship = ToShipTable(save_data.enemy_ships);
				start.expedition_my_hero = ToHeroTable(save_data.my_heroes);
				start.expedition_enemy_hero = ToHeroTable(save_data.enemy_heroes);
			}

			SetMapStartData(false, 0, false);
			CampaignUtil.StartBattle(QUEST_CAMPAIGNS, false);
			ChangeSceneBattle();
		});
	}

	/// <summary>
	/// Finds the PvP opponent (a new one for defence_log_id 0, else the attacker of that defence
	/// for a revenge) and goes to the battle scene, where the player sees the opponent's fleet
	/// before starting (StartPvPBattle).
	/// </summary>
	public static void ReadyPvPBattle(long defence_log_id, bool is_revenge)
	{
		BtlStartData start = GetStartData();
		QuestUtil.ClearLastQuest();

		s_connect.Request(GameReadyPvPBattleRequest.Create(defence_log_id, 0), (bool success, ServerWebResponse response) =>
		{
			if (!success)
			{
				OnStartFailed();
				return;
			}
			GameReadyPvPBattleResponse res = (GameReadyPvPBattleResponse)response;
			SvShipAllData[] ships = res.opponent_data != null ? res.opponent_data.ships : null;
			int user_id = (res.opponent_data != null && res.opponent_data.param != null) ? res.opponent_data.param.user_id : 0;

			start.battle_id = BATTLE_ID.PVP;
			start.quest_battle_response = null;
			start.quest_battle_id = 0;
			start.is_player_atk = true;
			start.star_ship_idx = 0;
			start.time_limit = 0;
			start.continue_data = 0;
			start.bg_model = PVP_BG_MODEL;
			start.bgm_name = PVP_BGM_NAME;
			start.player_data[1] = CreateEnemyData(ships, BtlDef.PvP_ENEMY_INIT_POS, 0f);

			SetMapStartData(true, user_id, is_revenge);
			CampaignUtil.StartBattle(PVP_CAMPAIGNS, true);
			ChangeSceneBattle();
		});
	}

	/// <summary>
	/// In the battle scene: starts the PvP battle against the opponent found before; callback
	/// runs once the server agrees.
	/// </summary>
	public static void StartPvPBattle(int user_id, Action callback)
	{
		s_connect.Request(GameStartPvPBattleRequest.Create(user_id), (bool success, ServerWebResponse response) =>
		{
			if (!success)
			{
				return;
			}
			GameStartPvPBattleResponse res = (GameStartPvPBattleResponse)response;
			if (GameWork.s_btl_start_data != null)
			{
				// The end request reports this id as it does a quest battle's.
				GameWork.s_btl_start_data.quest_battle_id = res.pvp_battle_id;
				ValletorTrackingController.Instance.trackPvpBattleStarted(user_id.ToString(), ValletorUtils.getCurrentPvpEnemyStrength(), ValletorUtils.getCurrentBattleStrength());
			}
			if (callback != null)
			{
				callback();
			}
		});
	}

	/// <summary>
	/// Revenge on the player of a defence log: the sortie window opens for the fleet that goes.
	/// </summary>
	public static void SetupRevengeBattle(long defence_log_id, int user_id, string name)
	{
		SortieSelectWindow.OpenRevenge(defence_log_id, user_id, name);
	}

	private static BtlStartData GetStartData()
	{
		if (GameWork.s_btl_start_data == null)
		{
			GameWork.s_btl_start_data = new BtlStartData();
		}
		BtlStartData start = GameWork.s_btl_start_data;
		if (start.player_data == null || start.player_data.Length < 2)
		{
			BtlStartPlayerData[] players = new BtlStartPlayerData[2];
			if (start.player_data != null && start.player_data.Length > 0)
			{
				players[0] = start.player_data[0];
			}
			start.player_data = players;
		}
		if (start.player_data[0] == null)
		{
			SortieSelectWindow.SetSortiePlayerData(new List<SvShipAllData>(), null);
		}
		return start;
	}

	private static void SetQuestStage(BtlStartData start, SvQuestData quest)
	{
		start.is_player_atk = true;
		start.star_ship_idx = 0;
		start.continue_data = 0;
		if (quest != null)
		{
			start.time_limit = quest.time_limit;
			start.bg_model = quest.bg_model;
			start.bgm_name = quest.bgm_name;
		}
	}

	/// <summary>
	/// The enemy side: its ships in the order sent, the first one selected.
	/// </summary>
	private static BtlStartPlayerData CreateEnemyData(SvShipAllData[] ships, Vector3 init_pos, float init_dir)
	{
		if (ships == null)
		{
			ships = new SvShipAllData[0];
		}
		BtlStartPlayerData enemy = new BtlStartPlayerData();
		enemy.init_pos = init_pos;
		enemy.init_dir = init_dir;
		enemy.active_ship_idx = 0;
		enemy.ship_data = new BtlStartShipData[ships.Length];
		for (int i = 0; i < ships.Length; i++)
		{
			enemy.ship_data[i] = SortieSelectWindow.CreateShipData(ships[i]);
		}
		return enemy;
	}

	/// <summary>
	/// The helper's hero rides the flagship as its second team (see BtlFunc.IsFriendHero). The
	/// flagship is the player's own ship, so the battle gets a copy of it with the team added.
	/// </summary>
	private static void AddFriendHero(BtlStartPlayerData player, SvSoldierTeamObj friend_hero)
	{
		if (friend_hero == null || friend_hero.hero == null || friend_hero.hero.hero_id == 0 || player.ship_data == null || player.ship_data.Length == 0)
		{
			return;
		}
		SvShipAllData ship = SortieSelect.CopyShip(player.ship_data[0].ship_all_data);
		List<SvSoldierTeamObj> teams = new List<SvSoldierTeamObj>(ship.soldiers);
		teams.Add(friend_hero);
		ship.soldiers = teams.ToArray();
		player.ship_data[0].ship_all_data = ship;
	}

	/// <summary>
	/// The start reaches the analytics: the quest, the stamina it cost, the helper and its hero, both
	/// fleets' strengths (the helper's hero counted in the player's).
	/// </summary>
	private static void TrackBattleStarted(int quest_id, SvQuestData quest, BtlStartPlayerData player, SvSoldierTeamObj friend_hero, int mission_strength)
	{
		int cost = (quest != null) ? CampaignUtil.GetCost(quest.stamina_cost, CampaignTypeDef.QUEST_REQ_STAMINA_RATE, quest.area_id) : 0;
		string friend_hero_id = (friend_hero != null && friend_hero.hero != null) ? friend_hero.hero.hero_id.ToString() : "0";
		ValletorTrackingController.Instance.trackBattleStarted(quest_id.ToString(), cost, GetHelperUserId(player).ToString(), friend_hero_id,
			ValletorUtils.getCurrentBattleStrength(), mission_strength);
	}

	private static string GetUserShipIds(BtlStartPlayerData player)
	{
		List<string> ids = new List<string>();
		if (player != null && player.ship_data != null)
		{
			foreach (BtlStartShipData ship in player.ship_data)
			{
				ids.Add(ship.ship_all_data.key.ToString());
			}
		}
		return string.Join("_", ids.ToArray());
	}

	private static int GetHelperUserId(BtlStartPlayerData player)
	{
		return (player != null && player.helper_data != null) ? player.helper_data.user_id : 0;
	}

	/// <summary>
	/// The map reads this when the battle is over: back from a battle (not yet won: the result
	/// sets that), and whether it was PvP against whom.
	/// </summary>
	private static void SetMapStartData(bool is_pvp, int pvp_user_id, bool is_revenge)
	{
		if (GameWork.s_map_start_data == null)
		{
			GameWork.s_map_start_data = new MapStartData();
		}
		MapStartData data = GameWork.s_map_start_data;
		data.m_is_battle_return = true;
		data.m_is_battle_cleared = false;
		data.m_is_open_quest = false;
		data.m_is_pvp_battle = is_pvp;
		data.m_is_pvp_user_id = pvp_user_id;
		data.m_is_revenge_battle = is_revenge;
	}

	private static void ChangeSceneBattle()
	{
		// From a quest's opening drama the scene before the drama is already remembered.
		SceneManager.ChangeScene("battle", SceneManager.Type.Object, false, DramaSceneMain.Instance == null, false, true, true);
	}

	/// <summary>
	/// A start the server refused: from the opening drama the player goes back to the map.
	/// </summary>
	private static void OnStartFailed()
	{
		if (DramaSceneMain.Instance != null)
		{
			SceneManager.BackScene();
		}
	}

	private static Dictionary<long, SvExpeditionSaveShip> ToShipTable(SvExpeditionSaveShip[] ships)
	{
		Dictionary<long, SvExpeditionSaveShip> table = new Dictionary<long, SvExpeditionSaveShip>();
		if (ships != null)
		{
			foreach (SvExpeditionSaveShip ship in ships)
			{
				if (ship != null) table[ship.user_ship_id] = ship;
			}
		}
		return table;
	}

	private static Dictionary<long, SvExpeditionSaveHero> ToHeroTable(SvExpeditionSaveHero[] heroes)
	{
		Dictionary<long, SvExpeditionSaveHero> table = new Dictionary<long, SvExpeditionSaveHero>();
		if (heroes != null)
		{
			foreach (SvExpeditionSaveHero hero in heroes)
			{
				if (hero != null) table[hero.user_hero_id] = hero;
			}
		}
		return table;
	}
}
