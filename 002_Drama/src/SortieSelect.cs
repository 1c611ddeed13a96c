using System.Collections.Generic;

/// <summary>
/// The sortie: which of the player's ships can sail, the fleet a battle gets (each ship with one
/// hero), and setting out once the fleet is chosen: to the quest's opening drama or straight to
/// the battle. m_window is the sortie window while it is open.
/// </summary>
public static class SortieSelect
{
	public static SortieSelectWindow m_window;

	private const int PVP_COST = 1;	// a PvP sortie's cost (the server's ConsumePvPCost spends one)

	/// <summary>
	/// The player's ships that can sail, by record key: built, not being rebuilt, and no resource
	/// ship (those only carry gold and food home).
	/// </summary>
	public static List<SvShipAllData> GetSortieShips()
	{
		List<SvShipAllData> ships = new List<SvShipAllData>();
		foreach (SvShipAllData ship in UserDataManager.Ships.Values)
		{
			if (CanSortie(ship))
			{
				ships.Add(ship);
			}
		}
		ships.Sort((a, b) => a.key.CompareTo(b.key));
		return ships;
	}

	public static bool CanSortie(SvShipAllData ship)
	{
		if (ship.level <= 0 || ship.is_building != 0)
		{
			return false;
		}
		ClShipData data = DataTableManager.GetData<ClShipData>(ship.ship_id);
		return data == null || (data.ship_type != BTL_SHIP_TYPE.RESOURCE_GOLD && data.ship_type != BTL_SHIP_TYPE.RESOURCE_FOOD);
	}

	/// <summary>
	/// The ships the player sent last time (sortie_index 0, 1, ...) that can still sail.
	/// </summary>
	public static List<SvShipAllData> GetLastSortie(int max)
	{
		List<SvShipAllData> ships = GetSortieShips().FindAll(s => s.sortie_index >= 0);
		ships.Sort((a, b) => a.sortie_index.CompareTo(b.sortie_index));
		if (ships.Count > max)
		{
			ships.RemoveRange(max, ships.Count - max);
		}
		return ships;
	}

	/// <summary>
	/// Each ship sails with one hero: a ship with several teams is replaced in the list by a copy
	/// keeping its first one (the player's ship itself keeps them all).
	/// </summary>
	public static void RestrictOneHero(List<SvShipAllData> ships)
	{
		for (int i = 0; i < ships.Count; i++)
		{
			SvShipAllData ship = ships[i];
			if (ship != null && ship.soldiers != null && ship.soldiers.Length > 1)
			{
				SvShipAllData copy = CopyShip(ship);
				copy.soldiers = new SvSoldierTeamObj[] { ship.soldiers[0] };
				ships[i] = copy;
			}
		}
	}

	/// <summary>
	/// A copy of the ship record for one battle (its teams and parts are shared, the array of
	/// teams is its own).
	/// </summary>
	public static SvShipAllData CopyShip(SvShipAllData ship)
	{
		SvShipAllData copy = new SvShipAllData();
		copy.key = ship.key;
		copy.pos_x = ship.pos_x;
		copy.pos_y = ship.pos_y;
		copy.atk_pos_x = ship.atk_pos_x;
		copy.atk_pos_y = ship.atk_pos_y;
		copy.sortie_index = ship.sortie_index;
		copy.is_building = ship.is_building;
		copy.level = ship.level;
		copy.ship_id = ship.ship_id;
		copy.soldiers = ship.soldiers != null ? (SvSoldierTeamObj[])ship.soldiers.Clone() : new SvSoldierTeamObj[0];
		copy.objdata = ship.objdata;
		copy.last_build_start_time = ship.last_build_start_time;
		copy.last_build_end_time = ship.last_build_end_time;
		copy.is_drop = ship.is_drop;
		copy.plunder_gold = ship.plunder_gold;
		copy.plunder_food = ship.plunder_food;
		copy.placement_id = ship.placement_id;
		copy.is_new = ship.is_new;
		return copy;
	}

	/// <summary>
	/// The team a hero sails in: the player's team of that hero (with its crews), or the hero
	/// alone.
	/// </summary>
	public static SvSoldierTeamObj GetTeam(SvUserHeroData hero)
	{
		SvSoldierTeamObj team;
		if (UserDataManager.Soldiers.TryGetValue(hero.user_hero_id, out team) && team != null && team.hero != null)
		{
			return team;
		}
		team = new SvSoldierTeamObj();
		team.hero = hero;
		team.crew_list = new SvUserCrewData[0];
		return team;
	}

	public static bool HasHero(SvShipAllData ship)
	{
		if (ship.soldiers == null)
		{
			return false;
		}
		foreach (SvSoldierTeamObj team in ship.soldiers)
		{
			if (team != null && team.hero != null && team.hero.hero_id != 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sets out for a quest: its opening drama first when it has one (not for a quest cleared
	/// before while the player skips dramas), which then starts the battle; else the battle.
	/// </summary>
	public static void SortieQuest(int quest_id, List<SvShipAllData> ships, SvFriendProfileData helper)
	{
		PrepareFleet(ships, helper);
		QuestUtil.SetLastQuest(quest_id);

		SvQuestData quest = QuestUtil.GetBaseQuestByID(quest_id);
		SvQuestAllData user_quest = QuestUtil.GetUserQuestByID(quest_id);
		bool skip_drama = GameFunction.IsSkipDrama() && user_quest != null && user_quest.is_cleared == 1;
		if (quest != null && !skip_drama && IsDrama(quest.start_drama_name))
		{
			SceneManager.StackCurrent();
			DramaDataManager.Instance.RequestChangeScene_BeforeRTS(quest.start_drama_name);
		}
		else
		{
			BtlStart.StartQuestBattle(quest_id);
		}
	}

	/// <summary>
	/// Sets out on an expedition quest, with what the last battles left of both fleets.
	/// </summary>
	public static void SortieExpedition(int quest_id, List<SvShipAllData> ships, SvFriendProfileData helper, SvExpeditionSaveData save_data)
	{
		PrepareFleet(ships, helper);
		QuestUtil.SetLastQuest(quest_id);
		BtlStart.StartExpeditionBattle(quest_id, save_data);
	}

	/// <summary>
	/// Sets out against another player: a new opponent (defence_log_id 0), or the one of a defence
	/// log for a revenge. A sortie costs one PvP cost, spent on the server; short of it, the
	/// recovery dialog offers the potion or the gems first.
	/// </summary>
	public static void SortiePvP(List<SvShipAllData> ships, long defence_log_id, bool is_revenge)
	{
		if (!ResourceConsumeManager.HasEnough(ConsumeType.PvPCost, PVP_COST))
		{
			// The gem refill reports "not consumed" after its purchase: the cost itself decides.
			ResourceConsumeManager.PlayInstruction(ConsumeType.PvPCost, PVP_COST, (bool recovered) =>
			{
				if (ResourceConsumeManager.HasEnough(ConsumeType.PvPCost, PVP_COST))
				{
					SortiePvP(ships, defence_log_id, is_revenge);
				}
			});
			return;
		}
		ResourceConsumeManager.Consume(ConsumeType.PvPCost, PVP_COST, (bool consumed) =>
		{
			if (consumed)
			{
				PrepareFleet(ships, null);
				BtlStart.ReadyPvPBattle(defence_log_id, is_revenge);
			}
		}, true, GameConsumePvPCostRequest.Create());
	}

	private static void PrepareFleet(List<SvShipAllData> ships, SvFriendProfileData helper)
	{
		GameWork.s_btl_start_data = new BtlStartData();
		RestrictOneHero(ships);
		SaveSortieOrder(ships);
		SortieSelectWindow.SetSortiePlayerData(ships, helper);
	}

	/// <summary>
	/// The player's ships remember the fleet: the ships sent get sortie_index 0, 1, ... in order,
	/// the others -1.
	/// </summary>
	private static void SaveSortieOrder(List<SvShipAllData> ships)
	{
		foreach (SvShipAllData ship in UserDataManager.Ships.Values)
		{
			ship.sortie_index = ships.FindIndex(s => s.key == ship.key);
		}
		for (int i = 0; i < ships.Count; i++)
		{
			ships[i].sortie_index = i;
		}
	}

	public static bool IsDrama(string drama_name)
	{
		return !string.IsNullOrEmpty(drama_name) && drama_name != "NONE";
	}
}
