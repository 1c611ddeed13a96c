using System;
using System.Collections.Generic;
using UnityEngine;
using Valletor.Scripts.Trackers;

/// <summary>
/// Root of the quest map scenes ("map", "hard_map", "event_map", "expedition_map"): the areas of a
/// map series, laid out block by block, each with the hubs where the player has quests. A hub opens
/// its quest window; a quest goes on to the sortie. The map opens where GameWork.s_map_start_data
/// says: on a quest a jump asked for, or back from a battle, where a won quest shows what it gave
/// and what it opened (the next area, through GameOpenAreaRequest when the server has not opened it
/// yet). While such a step runs IsProcExec is true.
/// Not a SceneObject: the callers name it SingletonBase&lt;MapMain&gt; (a SceneObject is
/// SingletonBase&lt;SceneObject&gt;), so the scene change does not wait for it.
/// </summary>
public class MapMain : SingletonBase<MapMain>
{
	// The series a map scene shows when no area asks for another, and the series of hard mode.
	private const int SERIES_NORMAL		= (int)MAP_SERIES.NORMAL;
	private const int SERIES_EVENT		= (int)MAP_SERIES.EVENT;
	private const int SERIES_EXPEDITION	= 3;
	private const int SERIES_HARD		= 6;

	// PlayerPrefs key: the island's map button opens the hard map while it is not 0 (SimMainUI).
	private const string PREF_MAP_HARD = "MAP_HARD";

	// Seconds the view takes to slide to another area.
	private const float AREA_MOVE_TIME = 0.3f;

	[NonSerialized] public MapFunc		m_map_func;
	[NonSerialized] public MapQuestList	m_map_quest_list;
	[NonSerialized] public MapUI		m_map_ui;
	[NonSerialized] public MapCamera	m_map_camera;

	// Debug: a quest started is cleared at once (start and end requests), with no sortie, battle or
	// result dialogs.
	public bool m_quest_skip = false;

	// Auto play, when a QuestTest is in the scene: each quest that can be played is cleared in turn.
	[NonSerialized] public bool	m_quest_auto_complete = false;
	[NonSerialized] public int	m_quest_auto_step = 0;
	[NonSerialized] public bool	m_quest_auto_error = false;

	// The areas the player had when a map was last shown, to tell which ones a battle opened.
	private static List<int> s_known_areas = null;
	// The area last looked at, by series.
	private static Dictionary<int, int> s_last_area = new Dictionary<int, int>();

	private Procedure		m_proc = new Procedure();
	private ConnectBase		m_connect = new ConnectBase();
	private string			m_scene_name = string.Empty;
	private int				m_series_id;
	private int[]			m_area_ids = new int[0];
	private int				m_area_id;
	private List<int>		m_auto_tried = new List<int>();

	public int SeriesId { get { return m_series_id; } }
	public int[] AreaIds { get { return m_area_ids; } }
	public int AreaId { get { return m_area_id; } }

	/// <summary>
	/// True while the map runs a step of its own (loading, the dialogs after a battle, opening an
	/// area).
	/// </summary>
	public bool IsProcExec()
	{
		return m_proc.Func != null;
	}

	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();
		m_map_func = new MapFunc(this);
		m_map_quest_list = new MapQuestList();
		m_proc.Func = WaitLoad;
	}

	protected override void OnSingletonDestroy()
	{
		StaticManager.Pop(gameObject);
		m_map_quest_list.Close();
		UIManager.ClearGroup("map");
		base.OnSingletonDestroy();
	}

	void Update()
	{
		m_proc.Execute();
	}

	#region start

	private void WaitLoad()
	{
		if (SceneManager.IsConnecting || DataTableManager.IsLoading())
		{
			return;
		}
		Build();
		// On the next frame, so a tutorial phase the scene change starts is running by then.
		m_proc.Func = Begin;
	}

	private void Build()
	{
		m_scene_name = SceneManager.CurrentScene != null ? SceneManager.CurrentScene.name : string.Empty;

		UIManager.BeginGroup("map");
		GameObject root = UIManager.Create(GetUIRootPath(m_scene_name), PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center, "map_ui");
		UIManager.EndGroup();
		m_map_ui = root.GetComponent<MapUI>();
		m_map_camera = m_map_ui.m_map_camera;
		m_map_camera.eventBlockChanged = OnBlockChanged;

		UIEventListener.Get(m_map_ui.m_obj_sim_button).onClick = OnClickSim;
		m_map_ui.m_prev_area_button.onClick = go => MoveArea(-1);
		m_map_ui.m_next_area_button.onClick = go => MoveArea(1);
		m_map_ui.m_hard_button.onClick = OnClickHard;

		StaticManager.Push(gameObject);

		MapStartData data = GetMapStartData();
		int asked_area = data.m_is_open_quest ? data.m_open_quest_area : 0;
		if (asked_area == 0 && data.m_is_battle_return && !data.m_is_pvp_battle)
		{
			asked_area = QuestUtil.GetLastAreaId();
		}
		m_series_id = FindSeries(asked_area, GetSceneSeries(m_scene_name));
		MapSeries series = DataTableManager.GetData<MapSeries>(m_series_id);
		m_area_ids = series != null ? series.GetIds() : new int[0];

		m_map_func.BuildHubs();
		UpdateHardButton();

		int area_id = asked_area != 0 && GetBlock(asked_area) >= 0 ? asked_area : GetDefaultArea();
		m_map_func.LookAtArea(area_id, 0f);
	}

	private void Begin()
	{
		MapStartData data = GetMapStartData();

		if (UnityEngine.Object.FindObjectOfType<QuestTest>() != null)
		{
			StartAuto();
			return;
		}

		if (data.m_is_battle_return)
		{
			if (data.m_is_pvp_battle)
			{
				ClearBattleReturn(false);
			}
			else
			{
				// The way back from a quest: its hub in view, then what it gave and opened. In a
				// tutorial the phase leads through these steps itself (m_map_func).
				SvQuestData quest = QuestUtil.GetLastBaseQuest();
				if (quest != null)
				{
					m_map_func.LookAtHub(quest.area_id, quest.position_id, Vector3.zero);
				}
				if (TutorialManager.IsTutorial)
				{
					m_proc.Func = null;
					return;
				}
				if (data.m_is_battle_cleared)
				{
					ShowClearDirection();
					return;
				}
				CheckCourseOpened();
				return;
			}
		}

		int expedition_area = (m_series_id == SERIES_EXPEDITION && m_area_ids.Length > 0) ? m_area_ids[0] : 0;
		if (expedition_area != 0 && !QuestUtil.IsAreaOpened(expedition_area) && BaseDataManager.GetMapEnable(expedition_area))
		{
			OpenExpedition(expedition_area);
			return;
		}

		if (data.m_is_open_quest)
		{
			// A jump: the asked hub in view with its quest window, the quest's cell open.
			data.m_is_open_quest = false;
			if (data.m_open_quest_hub != 0)
			{
				m_map_func.LookAtHub(data.m_open_quest_area, data.m_open_quest_hub, Vector3.zero);
				OpenHub(data.m_open_quest_area, data.m_open_quest_hub, data.m_open_quest_id);
			}
		}
		Finish(false);
	}

	/// <summary>
	/// The expedition map's first visit: the server opens its area (enabled in the map list) with
	/// its quests, and the map shows their hubs.
	/// </summary>
	private void OpenExpedition(int area_id)
	{
		m_proc.Func = Wait;
		m_connect.Request(GameOpenAreaRequest.Create(area_id), (bool success, ServerWebResponse response) =>
		{
			if (success)
			{
				UserDataManager.Areas[area_id] = true;
				m_map_func.BuildHubs();
				m_map_func.LookAtArea(area_id, 0f);
			}
			Finish(false);
		});
	}

	/// <summary>
	/// The map is ready for the player: it remembers the areas open now and offers its tutorials
	/// (after a quest, first the one of quest ends).
	/// </summary>
	private void Finish(bool after_quest)
	{
		m_proc.Func = null;
		RememberAreas();
		// A hero the opened area brought has joined in its prologue; with no prologue told, the map says so.
		if (after_quest && DramaDataManager.IsJoinInValid)
		{
			SingletonBase<UIInstantMessage>.Instance.Add(string.Format(Localization.Get("MAP_AREA_HERO_JOIN"), HeroUtil.GetName(DramaDataManager.s_joinin_hero_id)));
		}
		DramaDataManager.s_joinin_hero_id = 0;
		if (!after_quest || !TutorialManager.RequestIngameTutorial_QuestEnd())
		{
			TutorialManager.RequestIngameTutorial_MAP();
		}
	}

	private static MapStartData GetMapStartData()
	{
		if (GameWork.s_map_start_data == null)
		{
			GameWork.s_map_start_data = new MapStartData();
		}
		return GameWork.s_map_start_data;
	}

	private static string GetUIRootPath(string scene_name)
	{
		switch (scene_name)
		{
			case "event_map":		return CUIPrefabName.EVENTMAPMAPUIROOT;
			case "expedition_map":	return CUIPrefabName.EXPEDITIONMAPMAPUIROOT;
			default:				return CUIPrefabName.MAPUIROOT;
		}
	}

	private static int GetSceneSeries(string scene_name)
	{
		switch (scene_name)
		{
			case "event_map":		return SERIES_EVENT;
			case "expedition_map":	return SERIES_EXPEDITION;
			case "hard_map":		return SERIES_HARD;
			default:				return SERIES_NORMAL;
		}
	}

	/// <summary>
	/// The series that lists the area (the scene's own first), else the scene's series.
	/// </summary>
	private static int FindSeries(int area_id, int scene_series)
	{
		if (area_id == 0 || SeriesHasArea(DataTableManager.GetData<MapSeries>(scene_series), area_id))
		{
			return scene_series;
		}
		Dictionary<IPrimaryKey, object> all = DataTableManager.GetDatas<MapSeries>();
		if (all != null)
		{
			foreach (object value in all.Values)
			{
				MapSeries series = value as MapSeries;
				if (SeriesHasArea(series, area_id))
				{
					return series.key.id;
				}
			}
		}
		return scene_series;
	}

	private static bool SeriesHasArea(MapSeries series, int area_id)
	{
		return series != null && Array.IndexOf(series.GetIds(), area_id) >= 0;
	}

	/// <summary>
	/// The block (place in the series) of the area, -1 when the series does not list it or it is
	/// not open.
	/// </summary>
	public int GetBlock(int area_id)
	{
		int block = Array.IndexOf(m_area_ids, area_id);
		return (block >= 0 && QuestUtil.IsAreaOpened(area_id)) ? block : -1;
	}

	/// <summary>
	/// The area last looked at in the series, else its last open area.
	/// </summary>
	private int GetDefaultArea()
	{
		int last;
		if (s_last_area.TryGetValue(m_series_id, out last) && GetBlock(last) >= 0)
		{
			return last;
		}
		for (int i = m_area_ids.Length - 1; i >= 0; i--)
		{
			if (QuestUtil.IsAreaOpened(m_area_ids[i]))
			{
				return m_area_ids[i];
			}
		}
		return m_area_ids.Length > 0 ? m_area_ids[0] : 0;
	}

	private static void RememberAreas()
	{
		s_known_areas = new List<int>();
		foreach (KeyValuePair<int, bool> pair in UserDataManager.Areas)
		{
			if (pair.Value) s_known_areas.Add(pair.Key);
		}
	}

	#endregion

	#region areas and hubs

	private void OnBlockChanged(int block)
	{
		m_area_id = (0 <= block && block < m_area_ids.Length) ? m_area_ids[block] : 0;
		s_last_area[m_series_id] = m_area_id;

		MapArea area = DataTableManager.GetData<MapArea>(m_area_id);
		m_map_ui.m_area_title.text = area != null ? area.GetTitle() : string.Empty;
		m_map_ui.m_prev_area_button.gameObject.SetActive(FindOpenArea(block, -1) >= 0);
		m_map_ui.m_next_area_button.gameObject.SetActive(FindOpenArea(block, 1) >= 0);
	}

	/// <summary>
	/// The next open area's block from the block in the direction (-1 or 1), or -1.
	/// </summary>
	private int FindOpenArea(int block, int dir)
	{
		for (int i = block + dir; 0 <= i && i < m_area_ids.Length; i += dir)
		{
			if (QuestUtil.IsAreaOpened(m_area_ids[i]))
			{
				return i;
			}
		}
		return -1;
	}

	private void MoveArea(int dir)
	{
		if (IsProcExec())
		{
			return;
		}
		int block = FindOpenArea(m_map_camera.Block, dir);
		if (block >= 0)
		{
			SeManager.PlaySelect();
			m_map_camera.SetMapBlock(block, AREA_MOVE_TIME);
		}
	}

	/// <summary>
	/// Opens the hub's quest window, with the quest's cell open (0: none).
	/// </summary>
	public void OpenHub(int area_id, int hub_id, int quest_id)
	{
		m_map_quest_list.Open(area_id, hub_id, MapFunc.GetHubTitle(area_id, hub_id), quest_id, OnStartQuest);
	}

	#endregion

	#region a quest

	/// <summary>
	/// A quest's start button: with stamina enough (or after the player recovered it), on to the
	/// sortie; with m_quest_skip set the quest is cleared at once instead.
	/// </summary>
	private void OnStartQuest(SvQuestAllData user_quest)
	{
		SvQuestData quest = QuestUtil.GetBaseQuestByID(user_quest.quest_id);
		if (quest == null || IsProcExec())
		{
			return;
		}
		int cost = CampaignUtil.GetCost(quest.stamina_cost, CampaignTypeDef.QUEST_REQ_STAMINA_RATE, quest.area_id);
		if (!ResourceConsumeManager.HasEnough(ConsumeType.Stamina, cost))
		{
			// The gem refill reports "not consumed" after its purchase: the stamina itself decides.
			ResourceConsumeManager.PlayInstruction(ConsumeType.Stamina, cost, (bool recovered) =>
			{
				if (ResourceConsumeManager.HasEnough(ConsumeType.Stamina, cost))
				{
					GoSortie(quest);
				}
			});
			return;
		}
		GoSortie(quest);
	}

	private void GoSortie(SvQuestData quest)
	{
		if (m_quest_skip)
		{
			m_proc.Func = Wait;
			SkipQuest(quest.id, CheckCourseOpened, () => { m_proc.Func = null; });
			return;
		}
		if (quest.type == (int)eQuestType.EXPEDITION)
		{
			SortieSelectWindow.OpenExpedition(quest.id);
		}
		else
		{
			SortieSelectWindow.OpenQuest(quest.id);
		}
	}

	/// <summary>
	/// Clears the quest without a battle: its start and end (won) requests with the first ships that
	/// can sail; done runs with the result in GameWork as a won battle leaves it.
	/// </summary>
	private void SkipQuest(int quest_id, Action done, Action failed)
	{
		SvQuestData quest = QuestUtil.GetBaseQuestByID(quest_id);
		List<SvShipAllData> ships = SortieSelect.GetSortieShips();
		int max = quest != null ? Mathf.Max(quest.max_sortie, 1) : 1;
		if (ships.Count > max)
		{
			ships.RemoveRange(max, ships.Count - max);
		}
		SortieSelect.RestrictOneHero(ships);

		List<string> ship_keys = new List<string>(), pos_x = new List<string>(), pos_y = new List<string>();
		List<string> ship_ids = new List<string>(), ship_levels = new List<string>();
		List<string> hero_ids = new List<string>(), hero_levels = new List<string>();
		foreach (SvShipAllData ship in ships)
		{
			ship_keys.Add(ship.key.ToString());
			pos_x.Add(ship.atk_pos_x.ToString());
			pos_y.Add(ship.atk_pos_y.ToString());
			ship_ids.Add(ship.ship_id.ToString());
			ship_levels.Add(ship.level.ToString());
			if (ship.soldiers.Length > 0 && ship.soldiers[0].hero != null)
			{
				hero_ids.Add(ship.soldiers[0].hero.hero_id.ToString());
				hero_levels.Add(ship.soldiers[0].hero.level.ToString());
			}
		}
		string user_ship_ids = string.Join("_", ship_keys.ToArray());

		m_connect.Request(GameStartQuestBattleRequest.Create(quest_id, user_ship_ids, 0), (bool success, ServerWebResponse response) =>
		{
			if (!success)
			{
				failed();
				return;
			}
			GameStartQuestBattleResponse start = (GameStartQuestBattleResponse)response;
			// Tracked as a battle; the skip sets no start data in GameWork, so the strengths are summed as
			// ValletorUtils sums them, from the ships sent and the enemy's.
			int cost = (quest != null) ? CampaignUtil.GetCost(quest.stamina_cost, CampaignTypeDef.QUEST_REQ_STAMINA_RATE, quest.area_id) : 0;
			int strength = FightingPower.CalcFightingPowerShipAll(ships.ToArray());
			int enemy_strength = FightingPower.CalcFightingPowerShipAll(start.enemy_ships);
			ValletorTrackingController.Instance.trackBattleStarted(quest_id.ToString(), cost, "0", "0", strength, enemy_strength);
			GameEndQuestBattleRequest end_request = GameEndQuestBattleRequest.Create(start.quest_battle_id, 1, 0, 0, 0, user_ship_ids,
				string.Join("_", pos_x.ToArray()), string.Join("_", pos_y.ToArray()),
				string.Join("_", ship_ids.ToArray()), string.Join("_", ship_levels.ToArray()),
				string.Join("_", hero_ids.ToArray()), string.Join("_", hero_levels.ToArray()), 0, 0);
			m_connect.Request(end_request, (bool end_success, ServerWebResponse end_response) =>
			{
				if (!end_success)
				{
					failed();
					return;
				}
				GameEndQuestBattleResponse end = (GameEndQuestBattleResponse)end_response;
				ValletorTrackingController.Instance.trackBattleEnded(quest_id.ToString(), true, false, 0, end.result, strength, enemy_strength, hero_ids.Count, ships.Count, 0f);
				QuestUtil.SetLastQuest(quest_id);
				if (GameWork.s_btl_result_data == null)
				{
					GameWork.s_btl_result_data = new BtlResultData();
				}
				GameWork.s_btl_result_data.result_data = end.result;
				GameWork.s_btl_result_data.levelup = end.levelup;
				MapStartData data = GetMapStartData();
				data.m_is_battle_return = true;
				data.m_is_battle_cleared = true;
				data.m_is_pvp_battle = false;
				// The end's reply leaves the quests to the map's refresh (a battle's way back loads them
				// on the way in): with no scene change, the map loads them itself.
				m_connect.Request(GameGetUserDataRequest.Create(), (bool data_success, ServerWebResponse data_response) =>
				{
					if (!data_success)
					{
						failed();
						return;
					}
					UserDataManager.SetUserData(((GameGetUserDataResponse)data_response).user_data, true);
					done();
				});
			});
		});
	}

	private void Wait()
	{
	}

	#endregion

	#region back from a battle

	/// <summary>
	/// The won quest's direction: its title, the rewards (and the stars of a hard quest); then the
	/// ships it gave, then what it opened.
	/// </summary>
	private void ShowClearDirection()
	{
		m_proc.Func = Wait;
		m_map_quest_list.Close();

		int quest_id = QuestUtil.GetLastQuestId();
		SvQuestData quest = QuestUtil.GetLastBaseQuest();
		SvQuestResultData result = GameWork.s_btl_result_data != null ? GameWork.s_btl_result_data.result_data : null;
		bool is_hard = quest != null && IsHardArea(quest.area_id);
		int star_num = 0;
		int star_max = 0;
		if (is_hard && result != null && result.hardModeAchv != null)
		{
			star_num = result.hardModeAchv.progress;
			star_max = result.hardModeAchv.progress_max;
		}
		string message = result != null
			? string.Format(Localization.Get("MAP_QUEST_CLEAR_REWARD"), SimFunc.GetResourcesStr(result.win_gold), SimFunc.GetResourcesStr(result.win_food), SimFunc.GetResourcesStr(result.win_cp))
			: string.Empty;

		MapQuestClearDirection direction = MapQuestClearDirection.Open(true, is_hard, star_num, star_max,
			(WindowResponse.Reply reply) => { m_map_func.ItemDetailDialog(null, true); }, message, quest_id);
		if (result != null)
		{
			direction.SetRewards(result.reward_list);
		}
	}

	private static bool IsHardArea(int area_id)
	{
		if (new QuestListPerArea(area_id).IsHardModeArea)
		{
			return true;
		}
		BaseData base_data = BaseDataManager.GetBaseData();
		SvMapData map_data = (base_data != null && base_data.mapList != null) ? Array.Find(base_data.mapList, m => m != null && m.area_id == area_id) : null;
		return map_data != null && map_data.is_hard_mode != 0;
	}

	/// <summary>
	/// After the got dialogs: the area after the won quest's opens when that quest ended its area's
	/// story and the server has not opened the next one yet; then the map shows the new areas.
	/// </summary>
	public void CheckCourseOpened()
	{
		m_proc.Func = Wait;
		MapStartData data = GetMapStartData();
		int next_area = data.m_is_battle_cleared ? GetAreaToOpen() : 0;
		if (next_area == 0)
		{
			ShowNewAreas();
			return;
		}
		m_connect.Request(GameOpenAreaRequest.Create(next_area), (bool success, ServerWebResponse response) =>
		{
			if (success)
			{
				UserDataManager.Areas[next_area] = true;
				SvUserHeroData hero = ((GameOpenAreaResponse)response).hero_data;
				if (hero != null && hero.hero_id != 0)
				{
					// The hero joins at the end of the new area's prologue (the drama's join message).
					DramaDataManager.s_joinin_hero_id = hero.hero_id;
				}
			}
			ShowNewAreas();
		});
	}

	/// <summary>
	/// The area to open after the last quest: when it is its area's last story quest and cleared,
	/// the next area of the series if that one is enabled and not open; else 0.
	/// </summary>
	private int GetAreaToOpen()
	{
		SvQuestData quest = QuestUtil.GetLastBaseQuest();
		SvQuestAllData user_quest = QuestUtil.GetLastUserQuest();
		if (quest == null || user_quest == null || user_quest.is_cleared == 0)
		{
			return 0;
		}
		SvQuestData final_quest = QuestUtil.GetFinalStoryQuest(quest.area_id);
		if (final_quest == null || final_quest.id != quest.id)
		{
			return 0;
		}
		int index = Array.IndexOf(m_area_ids, quest.area_id);
		if (index < 0 || index + 1 >= m_area_ids.Length)
		{
			return 0;
		}
		int next_area = m_area_ids[index + 1];
		return (BaseDataManager.GetMapEnable(next_area) && !QuestUtil.IsAreaOpened(next_area)) ? next_area : 0;
	}

	/// <summary>
	/// Hubs made again for the quests now held; an area opened since the map was last shown comes
	/// into view with its name, and its prologue is told.
	/// </summary>
	private void ShowNewAreas()
	{
		m_map_func.BuildHubs();
		UpdateHardButton();

		int new_area = 0;
		foreach (int area_id in m_area_ids)
		{
			if (QuestUtil.IsAreaOpened(area_id) && s_known_areas != null && !s_known_areas.Contains(area_id))
			{
				new_area = area_id;
			}
		}
		if (new_area == 0)
		{
			ClearBattleReturn(true);
			return;
		}

		MapArea area = DataTableManager.GetData<MapArea>(new_area);
		SingletonBase<UIInstantMessage>.Instance.Add(string.Format(Localization.Get("MAP_AREA_OPEN"), area != null ? area.GetTitle() : string.Empty));
		m_map_func.LookAtArea(new_area, AREA_MOVE_TIME);
		if (area != null && IsDrama(area.GetPrologue()) && !TutorialManager.IsTutorial)
		{
			// The tutorials wait for the map shown after the prologue.
			ClearBattleReturnFlags();
			RememberAreas();
			m_proc.Func = null;
			// The prologue comes back to this map (a drama scene is entered without "stack").
			SceneManager.StackCurrent();
			DramaDataManager.Instance.RequestChangeScene_Back(area.GetPrologue());
			return;
		}
		ClearBattleReturn(true);
	}

	private void ClearBattleReturn(bool after_quest)
	{
		ClearBattleReturnFlags();
		Finish(after_quest);
	}

	private static bool IsDrama(string drama_name)
	{
		return !string.IsNullOrEmpty(drama_name) && drama_name != "NONE";
	}

	#endregion

	#region auto play

	private void StartAuto()
	{
		m_quest_auto_step = 0;
		m_quest_auto_error = false;
		m_quest_auto_complete = false;
		m_auto_tried.Clear();
		m_proc.Func = AutoNext;
	}

	/// <summary>
	/// Clears the next quest of the series that can be played and is not cleared (lowest id
	/// first); done when none is left, an error when one fails or stays uncleared.
	/// </summary>
	private void AutoNext()
	{
		SvQuestAllData next = null;
		foreach (SvQuestAllData user_quest in UserDataManager.Quests.Values)
		{
			SvQuestData quest = QuestUtil.GetBaseQuestByID(user_quest.quest_id);
			if (quest == null || user_quest.is_cleared != 0 || Array.IndexOf(m_area_ids, quest.area_id) < 0 || !QuestUtil.CanPlayQuest(quest.id))
			{
				continue;
			}
			if (next == null || user_quest.quest_id < next.quest_id)
			{
				next = user_quest;
			}
		}
		if (next == null)
		{
			m_quest_auto_complete = true;
			m_proc.Func = null;
			return;
		}
		if (m_auto_tried.Contains(next.quest_id))
		{
			AutoFailed();
			return;
		}
		m_auto_tried.Add(next.quest_id);
		m_quest_auto_step++;
		m_proc.Func = Wait;
		SkipQuest(next.quest_id, () =>
		{
			m_map_func.BuildHubs();
			ClearBattleReturnFlags();
			m_proc.Func = AutoNext;
		}, AutoFailed);
	}

	private void AutoFailed()
	{
		m_quest_auto_error = true;
		m_quest_auto_complete = true;
		m_proc.Func = null;
	}

	private static void ClearBattleReturnFlags()
	{
		MapStartData data = GetMapStartData();
		data.m_is_battle_return = false;
		data.m_is_battle_cleared = false;
		data.m_is_pvp_battle = false;
		data.m_is_revenge_battle = false;
	}

	#endregion

	#region buttons

	/// <summary>
	/// The hard map's button shows on the normal map once the hard series' first area is open, and
	/// on the hard map to go back.
	/// </summary>
	private void UpdateHardButton()
	{
		bool show = false;
		if (m_series_id == SERIES_HARD)
		{
			show = true;
			m_map_ui.m_hard_label.text = Localization.Get("MAP_TO_NORMAL");
		}
		else if (m_series_id == SERIES_NORMAL)
		{
			MapSeries hard = DataTableManager.GetData<MapSeries>(SERIES_HARD);
			show = hard != null && hard.GetIds().Length > 0 && QuestUtil.IsAreaOpened(hard.GetIds()[0]);
			m_map_ui.m_hard_label.text = Localization.Get("MAP_TO_HARD");
		}
		m_map_ui.m_hard_button.gameObject.SetActive(show);
	}

	private void OnClickHard(GameObject go)
	{
		if (IsProcExec())
		{
			return;
		}
		SeManager.PlaySelect();
		bool to_hard = m_series_id != SERIES_HARD;
		PlayerPrefs.SetInt(PREF_MAP_HARD, to_hard ? 1 : 0);
		SceneManager.ChangeScene(to_hard ? "hard_map" : "map", SceneManager.Type.Object, true, false, false);
	}

	private void OnClickSim(GameObject go)
	{
		if (IsProcExec())
		{
			return;
		}
		SeManager.PlaySelect();
		SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.sim));
	}

	/// <summary>
	/// The device's back key: to the island (in a tutorial it asks to quit instead).
	/// </summary>
	private void SendMessageBack()
	{
		if (TutorialManager.IsTutorial)
		{
			ApplicationQuitConfirmDialog.Open();
		}
		else
		{
			OnClickSim(gameObject);
		}
	}

	#endregion
}
