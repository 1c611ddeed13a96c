using System.Collections.Generic;

/// <summary>
/// The player's data as the server last sent it, kept in one UserDataDictionary, with views of the
/// heroes and crews taken from the soldier teams. A reply's user_data holds only the sections it
/// sends; SetUserData merges those into what is held.
/// </summary>
public class UserDataManager : SingletonBase<UserDataManager>
{
	private static UserDataDictionary s_data = new UserDataDictionary();

	// Views over s_data.soldiers: each team's hero (teams other than key 0) and every crew member.
	private static Dictionary<long, SvUserHeroData> s_heroes = new Dictionary<long, SvUserHeroData>();
	private static Dictionary<long, SvUserCrewData> s_crews = new Dictionary<long, SvUserCrewData>();

	private static SvFriendSummaryData s_friend_summary;
	private static int s_new_badge_flags;
	private static int s_user_id;
	private static int s_friend_code;
	private static bool s_is_ready;

	#region getters

	public static int UserID { get { return s_user_id; } }
	public static int FriendCode { get { return s_friend_code; } }
	/// <summary>True once the first user data is in.</summary>
	public static bool IsReady { get { return s_is_ready; } }

	public static SvUserParam Param { get { return s_data.param; } }
	public static SvUserCP Cp { get { return s_data.cp; } }
	/// <summary>Ships by user ship id (SvShipAllData.key).</summary>
	public static Dictionary<long, SvShipAllData> Ships { get { return s_data.ships; } }
	/// <summary>Heroes by user_hero_id.</summary>
	public static Dictionary<long, SvUserHeroData> Heroes { get { return s_heroes; } }
	/// <summary>Crews by user_crew_id.</summary>
	public static Dictionary<long, SvUserCrewData> Crews { get { return s_crews; } }
	/// <summary>Soldier teams by their hero's user_hero_id; key 0 holds the crews without a hero.</summary>
	public static Dictionary<long, SvSoldierTeamObj> Soldiers { get { return s_data.soldiers; } }
	public static Dictionary<int, SvQuestAllData> Quests { get { return s_data.quests; } }
	public static Dictionary<long, SvLandmarkAllData> Landmarks { get { return s_data.landmarks; } }
	/// <summary>Products by their type (the resource they make).</summary>
	public static Dictionary<int, SvProductAllData> Products { get { return s_data.products; } }
	/// <summary>Items by category, then id.</summary>
	public static Dictionary<int, Dictionary<int, SvItemData>> Items { get { return s_data.items; } }
	/// <summary>The opened areas.</summary>
	public static Dictionary<int, bool> Areas { get { return s_data.areas; } }
	public static Dictionary<int, SvFriendProfileData> Friends { get { return s_data.friends; } }
	public static SvFriendSummaryData FriendSummary { get { return s_friend_summary; } }
	public static Dictionary<long, SvShipObjectOne> ShipObjs { get { return s_data.shipObjs; } }
	public static List<SvCampaignData> Campaign { get { return s_data.campaign; } }
	public static int NewBadgeFlags { get { return s_new_badge_flags; } }

	public static SvItemData GetItemData(int category, int id = 0)
	{
		Dictionary<int, SvItemData> items;
		SvItemData item;
		if (s_data.items.TryGetValue(category, out items) && items.TryGetValue(id, out item))
		{
			return item;
		}
		return null;
	}

	/// <summary>The items of one category by id, or null when the player has none of it.</summary>
	public static Dictionary<int, SvItemData> GetItemDatas(int category)
	{
		Dictionary<int, SvItemData> items;
		return s_data.items.TryGetValue(category, out items) ? items : null;
	}

	public static SvUnlockData GetUnlockData(int type, int id)
	{
		Dictionary<int, SvUnlockData> unlocks;
		SvUnlockData unlock;
		if (s_data.unlocks.TryGetValue(type, out unlocks) && unlocks.TryGetValue(id, out unlock))
		{
			return unlock;
		}
		return null;
	}

	/// <summary>The unlocks of one category by item id; empty (never null) when there are none.</summary>
	public static Dictionary<int, SvUnlockData> GetUnlockDatas(int type)
	{
		Dictionary<int, SvUnlockData> unlocks;
		return s_data.unlocks.TryGetValue(type, out unlocks) ? unlocks : new Dictionary<int, SvUnlockData>();
	}

	#endregion

	#region badges

	/// <summary>The flags are bit masks (GmDefBadge); a badge is on while any of its bits is set.</summary>
	public static bool IsBadgeValid(int gm_def_badge)
	{
		return (s_new_badge_flags & gm_def_badge) != 0;
	}

	/// <summary>Clears the badge's bits until the server sends them again.</summary>
	public static void InvalidateBadge(int gm_def_badge)
	{
		s_new_badge_flags &= ~gm_def_badge;
	}

	#endregion

	#region set from replies

	public static void SetUserData(int user_id, int friend_code, UserData data, bool is_replace)
	{
		s_user_id = user_id;
		s_friend_code = friend_code;
		SetUserData(data, is_replace);
	}

	/// <summary>
	/// Takes in the sections the reply sends; a missing section (null) keeps what is held. With
	/// is_replace a sent section replaces the held one whole; without it, its entries are inserted
	/// or updated by key and the other entries kept.
	/// </summary>
	public static void SetUserData(UserData data, bool is_replace = false)
	{
		if (data == null)
		{
			return;
		}

		HashSet<long> sent_teams = new HashSet<long>();
		if (data.soldiers != null)
		{
			if (is_replace)
			{
				s_data.soldiers.Clear();
			}
			foreach (SvSoldierTeamObj team in data.soldiers)
			{
				if (team == null) continue;
				long key = TeamKey(team);
				PutTeam(key, team);
				sent_teams.Add(key);
			}
		}

		if (data.ships != null)
		{
			if (is_replace)
			{
				s_data.ships.Clear();
			}
			foreach (SvShipAllData ship in data.ships)
			{
				if (ship == null) continue;
				s_data.ships[ship.key] = ship;
				// A team the reply sends only inside a ship is the newest copy of that team.
				TakeShipTeams(ship, sent_teams);
			}
		}
		if (data.soldiers != null)
		{
			// Ships held from before show the teams just sent.
			foreach (SvShipAllData ship in s_data.ships.Values)
			{
				LinkShipTeams(ship);
			}
		}

		if (data.shipObjs != null)
		{
			if (is_replace)
			{
				s_data.shipObjs.Clear();
			}
			foreach (SvShipObjectOne obj in data.shipObjs)
			{
				if (obj != null) s_data.shipObjs[obj.user_ship_obj_id] = obj;
			}
		}

		if (data.quests != null)
		{
			if (is_replace)
			{
				s_data.quests.Clear();
			}
			foreach (SvQuestAllData quest in data.quests)
			{
				if (quest != null) s_data.quests[quest.quest_id] = quest;
			}
		}

		if (data.param != null)
		{
			s_data.param = data.param;
		}
		if (data.cp != null)
		{
			s_data.cp = data.cp;
		}
		if (data.expedition != null)
		{
			s_data.expedition = data.expedition;
		}
		if (data.friend != null)
		{
			s_friend_summary = data.friend;
		}
		// An int has no "missing": the reply's flags are the server's current ones.
		s_new_badge_flags = data.new_badge_flags;

		if (data.areas != null)
		{
			if (is_replace)
			{
				s_data.areas.Clear();
			}
			foreach (int area_id in data.areas)
			{
				s_data.areas[area_id] = true;
			}
		}

		if (data.products != null)
		{
			if (is_replace)
			{
				s_data.products.Clear();
			}
			foreach (SvProductAllData product in data.products)
			{
				if (product != null) s_data.products[product.type] = product;
			}
		}

		if (data.unlocks != null)
		{
			if (is_replace)
			{
				s_data.unlocks.Clear();
			}
			foreach (SvUnlockData unlock in data.unlocks)
			{
				if (unlock == null) continue;
				Dictionary<int, SvUnlockData> category;
				if (!s_data.unlocks.TryGetValue(unlock.item_category, out category))
				{
					category = new Dictionary<int, SvUnlockData>();
					s_data.unlocks[unlock.item_category] = category;
				}
				category[unlock.item_id] = unlock;
			}
		}

		if (data.landmarks != null)
		{
			if (is_replace)
			{
				s_data.landmarks.Clear();
			}
			foreach (SvLandmarkAllData landmark in data.landmarks)
			{
				if (landmark != null) s_data.landmarks[landmark.user_landmark_id] = landmark;
			}
		}

		if (data.items != null)
		{
			SetUserItems(data.items, is_replace);
		}

		if (data.friends != null)
		{
			if (is_replace)
			{
				s_data.friends.Clear();
			}
			foreach (SvFriendProfileData friend in data.friends)
			{
				if (friend != null) s_data.friends[friend.user_id] = friend;
			}
		}

		if (data.campaign != null)
		{
			if (is_replace)
			{
				s_data.campaign.Clear();
			}
			foreach (SvCampaignData campaign in data.campaign)
			{
				if (campaign == null) continue;
				int index = s_data.campaign.FindIndex(c => c.campaign_id == campaign.campaign_id);
				if (index < 0) s_data.campaign.Add(campaign);
				else s_data.campaign[index] = campaign;
			}
		}

		RebuildViews();
		s_is_ready = true;
	}

	/// <summary>Items by category then id; with is_replace the sent items replace all items.</summary>
	public static void SetUserItems(SvItemData[] datas, bool is_replace)
	{
		if (datas == null)
		{
			return;
		}
		if (is_replace)
		{
			s_data.items.Clear();
		}
		foreach (SvItemData item in datas)
		{
			if (item == null) continue;
			Dictionary<int, SvItemData> category;
			if (!s_data.items.TryGetValue(item.category, out category))
			{
				category = new Dictionary<int, SvItemData>();
				s_data.items[item.category] = category;
			}
			category[item.id] = item;
		}
	}

	#endregion

	#region single updates

	/// <summary>Replaces the whole ship entry; the ship's teams and objects are taken in too.</summary>
	public static void UpdateShip(SvShipAllData ship)
	{
		if (ship == null)
		{
			return;
		}
		s_data.ships[ship.key] = ship;
		TakeShipTeams(ship, new HashSet<long>());
		if (ship.objdata != null)
		{
			foreach (SvShipObjectOne obj in ship.objdata)
			{
				if (obj != null) s_data.shipObjs[obj.user_ship_obj_id] = obj;
			}
		}
		RebuildViews();
	}

	/// <summary>
	/// Stores the hero in its team (keeping the team's crews) and puts the team on the ship
	/// user_ship_id (0: none), taking it off any other ship.
	/// </summary>
	public static void UpdateHero(SvUserHeroData hero, long user_ship_id)
	{
		if (hero == null)
		{
			return;
		}
		hero.user_ship_id = user_ship_id;
		long key = hero.user_hero_id;
		SvSoldierTeamObj team;
		if (!s_data.soldiers.TryGetValue(key, out team))
		{
			team = NewTeam(hero, null);
			s_data.soldiers[key] = team;
		}
		team.hero = hero;
		PlaceTeamOnShip(key, team, user_ship_id);
		RebuildViews();
	}

	/// <summary>A new hero with its crews (or none); a hero already on a ship is put on it.</summary>
	public static void InsertHero(SvUserHeroData hero, SvUserCrewData[] crews)
	{
		if (hero == null)
		{
			return;
		}
		long key = hero.user_hero_id;
		SvSoldierTeamObj team = NewTeam(hero, crews);
		PutTeam(key, team);
		if (hero.user_ship_id != 0)
		{
			PlaceTeamOnShip(key, team, hero.user_ship_id);
		}
		RebuildViews();
	}

	/// <summary>A new crew member, in the team of its user_hero_id (0: the crews without a hero).</summary>
	public static void InsertCrew(SvUserCrewData crew)
	{
		if (crew == null)
		{
			return;
		}
		UpdateCrew(crew, crew.user_hero_id);
	}

	/// <summary>
	/// Stores the crew member in the team of its (new) crew.user_hero_id (0: no hero), taking it out
	/// of the team of user_hero_id (the hero it belonged to) and of any other team that lists it; a
	/// member already in its team keeps its place.
	/// </summary>
	public static void UpdateCrew(SvUserCrewData crew, long user_hero_id)
	{
		if (crew == null)
		{
			return;
		}
		long owner = crew.user_hero_id;
		// Every other team lets it go, the one of user_hero_id among them.
		foreach (KeyValuePair<long, SvSoldierTeamObj> pair in s_data.soldiers)
		{
			if (pair.Key != owner) RemoveCrewFrom(pair.Value, crew.user_crew_id);
		}

		SvSoldierTeamObj team;
		if (!s_data.soldiers.TryGetValue(owner, out team))
		{
			SvUserHeroData hero;
			s_heroes.TryGetValue(owner, out hero);
			team = NewTeam(owner == 0 ? null : hero, null);
			s_data.soldiers[owner] = team;
		}
		List<SvUserCrewData> list = new List<SvUserCrewData>(team.crew_list);
		int index = list.FindIndex(c => c.user_crew_id == crew.user_crew_id);
		if (index < 0) list.Add(crew);
		else list[index] = crew;
		team.crew_list = list.ToArray();
		RebuildViews();
	}

	/// <summary>Removes the hero, its team (its crews go with it) and its place on any ship.</summary>
	public static void DeleteHero(long user_hero_id)
	{
		s_data.soldiers.Remove(user_hero_id);
		foreach (SvShipAllData ship in s_data.ships.Values)
		{
			RemoveTeamFromShip(ship, user_hero_id);
		}
		RebuildViews();
	}

	public static void DeleteCrew(SvUserCrewData crew)
	{
		if (crew == null)
		{
			return;
		}
		foreach (SvSoldierTeamObj team in s_data.soldiers.Values)
		{
			RemoveCrewFrom(team, crew.user_crew_id);
		}
		RebuildViews();
	}

	/// <summary>Takes the hero's team off the ship; the hero then belongs to no ship.</summary>
	public static void RemoveHeroFromShip(long user_ship_id, SvUserHeroData hero)
	{
		if (hero == null)
		{
			return;
		}
		SvShipAllData ship;
		if (s_data.ships.TryGetValue(user_ship_id, out ship))
		{
			RemoveTeamFromShip(ship, hero.user_hero_id);
		}
		hero.user_ship_id = 0;
		SvUserHeroData held;
		if (s_heroes.TryGetValue(hero.user_hero_id, out held))
		{
			held.user_ship_id = 0;
		}
	}

	#endregion

	#region teams

	private static long TeamKey(SvSoldierTeamObj team)
	{
		return team.hero != null ? team.hero.user_hero_id : 0;
	}

	private static SvSoldierTeamObj NewTeam(SvUserHeroData hero, SvUserCrewData[] crews)
	{
		SvSoldierTeamObj team = new SvSoldierTeamObj();
		team.hero = hero;
		team.crew_list = crews ?? new SvUserCrewData[0];
		return team;
	}

	/// <summary>Stores the team under key; its crews leave any other team that lists them.</summary>
	private static void PutTeam(long key, SvSoldierTeamObj team)
	{
		if (team.crew_list == null)
		{
			team.crew_list = new SvUserCrewData[0];
		}
		foreach (KeyValuePair<long, SvSoldierTeamObj> pair in s_data.soldiers)
		{
			if (pair.Key == key) continue;
			foreach (SvUserCrewData crew in team.crew_list)
			{
				if (crew != null) RemoveCrewFrom(pair.Value, crew.user_crew_id);
			}
		}
		s_data.soldiers[key] = team;
	}

	/// <summary>
	/// The ship's teams become the held ones: a team the reply did not send apart (not in
	/// sent_teams) is taken from the ship; one it did send replaces the ship's copy.
	/// </summary>
	private static void TakeShipTeams(SvShipAllData ship, HashSet<long> sent_teams)
	{
		if (ship.soldiers == null)
		{
			return;
		}
		for (int i = 0; i < ship.soldiers.Length; i++)
		{
			SvSoldierTeamObj team = ship.soldiers[i];
			if (team == null || team.hero == null || team.hero.user_hero_id == 0) continue;
			long key = team.hero.user_hero_id;
			if (sent_teams.Contains(key))
			{
				ship.soldiers[i] = s_data.soldiers[key];
			}
			else
			{
				PutTeam(key, team);
			}
		}
	}

	/// <summary>The ship's copies of teams are replaced by the held teams of the same heroes.</summary>
	private static void LinkShipTeams(SvShipAllData ship)
	{
		if (ship.soldiers == null)
		{
			return;
		}
		for (int i = 0; i < ship.soldiers.Length; i++)
		{
			SvSoldierTeamObj team = ship.soldiers[i];
			SvSoldierTeamObj held;
			if (team != null && team.hero != null && team.hero.user_hero_id != 0
				&& s_data.soldiers.TryGetValue(team.hero.user_hero_id, out held))
			{
				ship.soldiers[i] = held;
			}
		}
	}

	/// <summary>Puts the team on the ship user_ship_id (0: none) and off every other ship.</summary>
	private static void PlaceTeamOnShip(long key, SvSoldierTeamObj team, long user_ship_id)
	{
		foreach (SvShipAllData ship in s_data.ships.Values)
		{
			if (ship.key == user_ship_id)
			{
				List<SvSoldierTeamObj> list = new List<SvSoldierTeamObj>(ship.soldiers ?? new SvSoldierTeamObj[0]);
				int index = list.FindIndex(t => t != null && t.hero != null && t.hero.user_hero_id == key);
				if (index < 0) list.Add(team);
				else list[index] = team;
				ship.soldiers = list.ToArray();
			}
			else
			{
				RemoveTeamFromShip(ship, key);
			}
		}
	}

	private static void RemoveTeamFromShip(SvShipAllData ship, long user_hero_id)
	{
		if (ship.soldiers == null)
		{
			return;
		}
		List<SvSoldierTeamObj> list = new List<SvSoldierTeamObj>(ship.soldiers);
		if (list.RemoveAll(t => t != null && t.hero != null && t.hero.user_hero_id == user_hero_id) > 0)
		{
			ship.soldiers = list.ToArray();
		}
	}

	private static void RemoveCrewFrom(SvSoldierTeamObj team, long user_crew_id)
	{
		if (team.crew_list == null)
		{
			return;
		}
		List<SvUserCrewData> list = new List<SvUserCrewData>(team.crew_list);
		if (list.RemoveAll(c => c != null && c.user_crew_id == user_crew_id) > 0)
		{
			team.crew_list = list.ToArray();
		}
	}

	/// <summary>Heroes and Crews are read again from the teams.</summary>
	private static void RebuildViews()
	{
		s_heroes.Clear();
		s_crews.Clear();
		foreach (KeyValuePair<long, SvSoldierTeamObj> pair in s_data.soldiers)
		{
			SvSoldierTeamObj team = pair.Value;
			if (pair.Key != 0 && team.hero != null)
			{
				s_heroes[pair.Key] = team.hero;
			}
			if (team.crew_list == null)
			{
				team.crew_list = new SvUserCrewData[0];
			}
			foreach (SvUserCrewData crew in team.crew_list)
			{
				if (crew != null) s_crews[crew.user_crew_id] = crew;
			}
		}
	}

	#endregion
}
