using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sortie window: the ships that can sail and the heroes. Tapping a ship adds it to the fleet
/// (up to the quest's max_sortie) and makes it the one heroes go to; tapping it again then takes
/// it out. Tapping a hero puts it on that ship (each ship sails with one hero), tapping it again
/// takes it off. For a quest the start button then leads to the choice of a helper, whose hero
/// comes along, and the start button sets out. In PvP the PvP menu switches between the fleet
/// that attacks and the heroes that defend the ships.
/// </summary>
public class SortieSelectWindow : WindowContentBase
{
	public enum Mode
	{
		Quest,
		Expedition,
		PvP,
		Revenge,
		Defense,
	}

	public UIEventListener	m_start_button;		// UIButton whose tween target is the button's sprite
	public UILabel			m_start_label;
	public UILabel			m_caption;			// the quest's title or the opponent's name
	public UILabel			m_sortie_max_label;	// ships chosen / ships allowed
	public GameObject		m_select_root;		// the choice of ships and heroes
	public UIScrollView		m_ship_scroll;
	public UIGrid			m_ship_grid;
	public UIScrollView		m_hero_scroll;
	public UIGrid			m_hero_grid;
	public GameObject		m_helper_root;		// the choice of a helper
	public UIGrid			m_helper_grid;
	public GameObject		m_pvp_menu;			// PvPMenu, shown in PvP

	private static SortieSelectWindow s_instance;

	private Mode					m_mode;
	private int						m_quest_id;
	private long					m_defence_log_id;	// the defence avenged (Revenge), 0 otherwise
	private string					m_revenge_name;
	private int						m_sortie_max;
	private SvExpeditionSaveData	m_expedition_save;
	private bool					m_is_helper_page;
	private SvFriendProfileData		m_helper;

	private List<ShipIcon>				m_ship_icons	= new List<ShipIcon>();
	private List<SvUserHeroData>		m_pool_heroes	= new List<SvUserHeroData>();
	private Dictionary<long, HeroIcon>	m_hero_icons	= new Dictionary<long, HeroIcon>();
	private List<SortieHelperCell>		m_helper_cells	= new List<SortieHelperCell>();

	// The fleet chosen (copies of the player's ships, in order) and the ship heroes go to.
	private List<SvShipAllData>	m_sorties = new List<SvShipAllData>();
	private SvShipAllData		m_current;

	private ConnectBase m_connect = new ConnectBase();

	public static SortieSelectWindow Instance { get { return s_instance; } }

	#region open

	public static SortieSelectWindow OpenQuest(int quest_id)
	{
		SortieSelectWindow w = Create();
		w.m_quest_id = quest_id;
		w.Setup(Mode.Quest);
		return w;
	}

	public static SortieSelectWindow OpenExpedition(int quest_id)
	{
		SortieSelectWindow w = Create();
		w.m_quest_id = quest_id;
		w.Setup(Mode.Expedition);
		return w;
	}

	public static SortieSelectWindow OpenPvP()
	{
		SortieSelectWindow w = Create();
		w.Setup(Mode.PvP);
		return w;
	}

	public static SortieSelectWindow OpenRevenge(long defence_log_id, int user_id, string name)
	{
		SortieSelectWindow w = Create();
		w.m_defence_log_id = defence_log_id;
		w.m_revenge_name = name;
		w.Setup(Mode.Revenge);
		return w;
	}

	private static SortieSelectWindow Create()
	{
		CloseWindow();
		return WindowBase.Create<SortieSelectWindow>(CUIPrefabName.SORTIE_SELECT_WINDOW, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, "sortie_select_window");
	}

	public static void CloseWindow()
	{
		if (s_instance != null)
		{
			s_instance.Close();
		}
	}

	public static UILabel GetSortieMaxLabel()
	{
		return s_instance != null ? s_instance.m_sortie_max_label : null;
	}

	public static GameObject GetPvPMenu()
	{
		return s_instance != null ? s_instance.m_pvp_menu : null;
	}

	#endregion

	#region the fleet a battle gets

	/// <summary>
	/// The player's side of the battle in GameWork's start data: the ships in order (the first is
	/// the flagship), each with its first team, and the helper whose hero comes along (null: none).
	/// </summary>
	public static void SetSortiePlayerData(List<SvShipAllData> ships, SvFriendProfileData helper)
	{
		if (GameWork.s_btl_start_data == null)
		{
			GameWork.s_btl_start_data = new BtlStartData();
		}
		BtlStartData start = GameWork.s_btl_start_data;
		if (start.player_data == null || start.player_data.Length < 2)
		{
			start.player_data = new BtlStartPlayerData[2];
		}

		BtlStartPlayerData player = new BtlStartPlayerData();
		player.init_pos = Vector3.zero;
		player.init_dir = 0f;
		player.active_ship_idx = 0;
		player.helper_data = helper;
		player.ship_data = new BtlStartShipData[ships.Count];
		for (int i = 0; i < ships.Count; i++)
		{
			player.ship_data[i] = CreateShipData(ships[i]);
		}
		start.player_data[0] = player;
	}

	/// <summary>
	/// One ship of a battle side: its kind's name and speed.
	/// </summary>
	public static BtlStartShipData CreateShipData(SvShipAllData ship)
	{
		BtlStartShipData data = new BtlStartShipData();
		SvShipData sv = BaseDataManager.GetSvShipData(ship.ship_id);
		data.btl_ship_id = ship.ship_id;
		data.name = sv != null ? sv.ship_name : string.Empty;
		data.ship_all_data = ship;
		data.speed = sv != null ? sv.speed : 0f;
		data.curve = 0f;
		return data;
	}

	#endregion

	#region window

	protected override void Awake()
	{
		base.Awake();
		s_instance = this;
		SortieSelect.m_window = this;
		m_start_button.onClick = OnClickStart;

		PvPMenu menu = m_pvp_menu.GetComponent<PvPMenu>();
		if (menu != null)
		{
			menu.eventAttack = () => ChangeMode(m_defence_log_id != 0 ? Mode.Revenge : Mode.PvP);
			menu.eventDefense = () => ChangeMode(Mode.Defense);
		}
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}

	public override void DestroyWindow()
	{
		if (ReferenceEquals(s_instance, this))
		{
			s_instance = null;
		}
		if (ReferenceEquals(SortieSelect.m_window, this))
		{
			SortieSelect.m_window = null;
		}
		base.DestroyWindow();
	}

	private void Setup(Mode mode)
	{
		BuildPool();
		ChangeMode(mode);
		Open();
	}

	private void ChangeMode(Mode mode)
	{
		m_mode = mode;
		m_is_helper_page = false;
		m_helper = null;

		bool is_pvp = mode == Mode.PvP || mode == Mode.Revenge || mode == Mode.Defense;
		m_pvp_menu.SetActive(is_pvp);
		PvPMenu menu = m_pvp_menu.GetComponent<PvPMenu>();
		if (menu != null)
		{
			menu.SetDefense(mode == Mode.Defense);
		}
		m_select_root.SetActive(true);
		m_helper_root.SetActive(false);

		SvQuestData quest = QuestUtil.GetBaseQuestByID(m_quest_id);
		if (mode == Mode.Quest || mode == Mode.Expedition)
		{
			m_sortie_max = quest != null ? quest.max_sortie : 0;
			m_caption.text = quest != null ? quest.title_text : string.Empty;
		}
		else
		{
			// Against players the whole fleet the island can hold may go.
			m_sortie_max = (int)BaseDataManager.GetDefineData(DefineDataType.SHIP_PLACEMENT_MAX);
			if (mode == Mode.Revenge)
			{
				m_caption.text = string.Format(Localization.Get("SORTIE_SELECT_REVENGE"), m_revenge_name);
			}
			else
			{
				m_caption.text = Localization.Get(mode == Mode.Defense ? "SORTIE_SELECT_DEFENSE" : "SORTIE_SELECT_PVP");
			}
		}
		SetTitle(Localization.Get(mode == Mode.Defense ? "SORTIE_SELECT_DEFENSE_TITLE" : "SORTIE_SELECT_TITLE"));
		m_start_label.text = Localization.Get(mode == Mode.Defense ? "SORTIE_SELECT_SET" : "SORTIE_SELECT_START");

		m_sorties.Clear();
		m_current = null;
		if (mode == Mode.Defense)
		{
			LoadDefense();
		}
		else
		{
			foreach (SvShipAllData ship in SortieSelect.GetLastSortie(m_sortie_max))
			{
				m_sorties.Add(RestrictedCopy(ship));
			}
		}
		Refresh();
	}

	/// <summary>
	/// One icon per ship that can sail, and per hero (rarest and highest level first).
	/// </summary>
	private void BuildPool()
	{
		foreach (SvShipAllData ship in SortieSelect.GetSortieShips())
		{
			ShipIcon icon = ShipIcon.Create();
			icon.name = "ship_" + ship.key;
			icon.SetShip(ship);
			AddToGrid(icon.transform, m_ship_grid);
			UIEventListener.Get(icon.gameObject).onClick = OnClickShip;
			m_ship_icons.Add(icon);
		}
		m_ship_grid.repositionNow = true;

		m_pool_heroes = new List<SvUserHeroData>(UserDataManager.Heroes.Values);
		m_pool_heroes.Sort((a, b) =>
		{
			if (a.rarity != b.rarity) return b.rarity.CompareTo(a.rarity);
			if (a.level != b.level) return b.level.CompareTo(a.level);
			return a.user_hero_id.CompareTo(b.user_hero_id);
		});
		for (int i = 0; i < m_pool_heroes.Count; i++)
		{
			SvUserHeroData hero = m_pool_heroes[i];
			HeroIcon icon = HeroIcon.Create();
			// Named by place, so the grid keeps the sorted order.
			icon.name = string.Format("hero_{0:000}", i);
			icon.SetHero(hero, HeroUtil.IsAwoken((HeroAwakeningTypeDef)hero.awakening_type));
			icon.SelectMode = HeroIcon.Marker.Single;
			AddToGrid(icon.transform, m_hero_grid);
			UIEventListener.Get(icon.gameObject).onClick = OnClickHero;
			m_hero_icons[hero.user_hero_id] = icon;
		}
		m_hero_grid.repositionNow = true;
	}

	private static void AddToGrid(Transform tr, UIGrid grid)
	{
		tr.parent = grid.transform;
		tr.localPosition = Vector3.zero;
		tr.localScale = Vector3.one;
	}

	public List<ShipIcon> GetPoolShipIcon()
	{
		return m_ship_icons;
	}

	public List<SvUserHeroData> GetPoolHero()
	{
		return m_pool_heroes;
	}

	public HeroIcon GetHeroIcon(SvUserHeroData hero)
	{
		HeroIcon icon;
		if (hero != null && m_hero_icons.TryGetValue(hero.user_hero_id, out icon))
		{
			return icon;
		}
		return null;
	}

	/// <summary>
	/// Scrolls the ship list so the ship column (0 the first) comes to its start.
	/// </summary>
	public void SetShipScrollPosition(int column)
	{
		m_ship_grid.Reposition();
		m_ship_scroll.ResetPosition();
		m_ship_scroll.MoveRelative(new Vector3(-column * m_ship_grid.cellWidth, 0f, 0f));
		m_ship_scroll.RestrictWithinBounds(true);
	}

	#endregion

	#region choosing

	private SvShipAllData RestrictedCopy(SvShipAllData ship)
	{
		SvShipAllData copy = SortieSelect.CopyShip(ship);
		if (copy.soldiers.Length > 1)
		{
			copy.soldiers = new SvSoldierTeamObj[] { copy.soldiers[0] };
		}
		return copy;
	}

	private void OnClickShip(GameObject go)
	{
		if (m_is_helper_page)
		{
			return;
		}
		SeManager.PlaySelect();
		ShipIcon icon = go.GetComponent<ShipIcon>();
		SvShipAllData ship = icon.m_sv_ship_all_data;
		int index = m_sorties.FindIndex(s => s.key == ship.key);
		if (index >= 0)
		{
			if (m_current != null && m_current.key == ship.key)
			{
				m_sorties.RemoveAt(index);
				m_current = null;
			}
			else
			{
				m_current = m_sorties[index];
			}
		}
		else
		{
			if (m_sorties.Count >= m_sortie_max)
			{
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_SHIP_MAX"));
				return;
			}
			SvShipAllData copy = RestrictedCopy(ship);
			if (m_mode == Mode.Defense)
			{
				// A ship defends with the heroes set for it, none until chosen.
				copy.soldiers = new SvSoldierTeamObj[0];
			}
			m_sorties.Add(copy);
			m_current = copy;
		}
		Refresh();
	}

	private void OnClickHero(GameObject go)
	{
		if (m_is_helper_page)
		{
			return;
		}
		SeManager.PlaySelect();
		if (m_current == null)
		{
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_CHOOSE_SHIP"));
			return;
		}
		SvUserHeroData hero = go.GetComponent<HeroIcon>().UserData;
		bool was_on_current = IsOnShip(m_current, hero);

		// A hero sails on one ship only.
		foreach (SvShipAllData ship in m_sorties)
		{
			if (IsOnShip(ship, hero))
			{
				ship.soldiers = new SvSoldierTeamObj[0];
			}
		}
		if (!was_on_current)
		{
			m_current.soldiers = new SvSoldierTeamObj[] { SortieSelect.GetTeam(hero) };
		}
		Refresh();
	}

	private static bool IsOnShip(SvShipAllData ship, SvUserHeroData hero)
	{
		foreach (SvSoldierTeamObj team in ship.soldiers)
		{
			if (team != null && team.hero != null && team.hero.user_hero_id == hero.user_hero_id)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Marks, hero names and the count after a change.
	/// </summary>
	private void Refresh()
	{
		foreach (ShipIcon icon in m_ship_icons)
		{
			SvShipAllData sortie = m_sorties.Find(s => s.key == icon.m_sv_ship_all_data.key);
			SvUserHeroData hero = (sortie != null && sortie.soldiers.Length > 0) ? sortie.soldiers[0].hero : null;
			icon.SetSelected(sortie != null);
			icon.m_hero_name.text = (hero != null && hero.hero_id != 0) ? HeroUtil.GetName(hero.hero_id) : string.Empty;
		}
		foreach (KeyValuePair<long, HeroIcon> pair in m_hero_icons)
		{
			bool on_board = m_sorties.Exists(s => IsOnShip(s, pair.Value.UserData));
			pair.Value.SelectedNum = on_board ? 1 : 0;
		}
		m_sortie_max_label.text = string.Format(Localization.Get("SORTIE_SELECT_COUNT"), m_sorties.Count, m_sortie_max);

		UIButton button = m_start_button.GetComponent<UIButton>();
		if (button != null)
		{
			button.isEnabled = m_mode == Mode.Defense || m_sorties.Count > 0;
		}
	}

	#endregion

	#region setting out

	private void OnClickStart(GameObject go)
	{
		SeManager.PlaySelect();
		if (m_mode == Mode.Defense)
		{
			SaveDefense();
			return;
		}
		if (m_sorties.Count == 0)
		{
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_NO_SHIP"));
			return;
		}
		if (m_is_helper_page)
		{
			Sortie();
			return;
		}

		// A ship without a hero sails without its leader: asked first.
		if (m_sorties.Exists(s => !SortieSelect.HasHero(s)))
		{
			DialogMessage.Open(DialogBase.Type.YesNo,
				Localization.Get("SORTIE_SELECT_NO_HERO_CONTEXT"),
				Localization.Get("SORTIE_SELECT_NO_HERO_TITLE"),
				Localization.Get("SORTIE_SELECT_NO_HERO_YES"),
				Localization.Get("SORTIE_SELECT_NO_HERO_NO"),
				null,
				(WindowResponse.Reply rep) =>
				{
					if (rep == WindowResponse.Reply.Yes || rep == WindowResponse.Reply.YES)
					{
						GoOn();
					}
				});
			return;
		}
		GoOn();
	}

	/// <summary>
	/// After the fleet: the helper page for a quest (not in a tutorial), else away.
	/// </summary>
	private void GoOn()
	{
		if (m_mode == Mode.Quest && !TutorialManager.IsTutorial)
		{
			m_connect.Request(GameGetBattleHelperListRequest.Create(), (bool success, ServerWebResponse response) =>
			{
				if (success)
				{
					ShowHelpers(((GameGetBattleHelperListResponse)response).helper_list);
				}
			});
		}
		else if (m_mode == Mode.Expedition)
		{
			m_connect.Request(GameReadyExpeditionBattleRequest.Create(m_quest_id), (bool success, ServerWebResponse response) =>
			{
				if (success)
				{
					GameReadyExpeditionBattleResponse res = (GameReadyExpeditionBattleResponse)response;
					m_expedition_save = res.save_data;
					ShowHelpers(res.helper_list);
				}
			});
		}
		else
		{
			Sortie();
		}
	}

	private void ShowHelpers(SvFriendProfileData[] helpers)
	{
		m_is_helper_page = true;
		m_select_root.SetActive(false);
		m_helper_root.SetActive(true);
		m_start_label.text = Localization.Get("SORTIE_SELECT_DECIDE");

		foreach (SortieHelperCell cell in m_helper_cells)
		{
			UnityEngine.Object.Destroy(cell.gameObject);
		}
		m_helper_cells.Clear();

		GameObject prefab = ResourceLoader.Load(CUIPrefabName.SORTIE_HELPER_BUTTON_CELL) as GameObject;
		if (helpers != null)
		{
			for (int i = 0; i < helpers.Length; i++)
			{
				GameObject obj = SceneManager.Instantiate(prefab) as GameObject;
				obj.name = string.Format("helper_{0:00}", i);
				AddToGrid(obj.transform, m_helper_grid);
				SortieHelperCell cell = obj.GetComponent<SortieHelperCell>();
				cell.Setup(helpers[i]);
				cell.eventClicked = OnClickHelper;
				m_helper_cells.Add(cell);
			}
		}
		m_helper_grid.repositionNow = true;
	}

	/// <summary>
	/// Chooses the helper, or no helper when it was chosen already.
	/// </summary>
	private void OnClickHelper(SortieHelperCell cell)
	{
		m_helper = ReferenceEquals(m_helper, cell.Helper) ? null : cell.Helper;
		foreach (SortieHelperCell c in m_helper_cells)
		{
			c.SetSelected(ReferenceEquals(c.Helper, m_helper));
		}
	}

	private void Sortie()
	{
		List<SvShipAllData> ships = new List<SvShipAllData>(m_sorties);
		Mode mode = m_mode;
		Close();
		switch (mode)
		{
			case Mode.Quest:		SortieSelect.SortieQuest(m_quest_id, ships, m_helper);								break;
			case Mode.Expedition:	SortieSelect.SortieExpedition(m_quest_id, ships, m_helper, m_expedition_save);	break;
			case Mode.PvP:			SortieSelect.SortiePvP(ships, 0, false);											break;
			case Mode.Revenge:		SortieSelect.SortiePvP(ships, m_defence_log_id, true);								break;
		}
	}

	#endregion

	#region defense

	/// <summary>
	/// The ships defended now, each with the heroes set for it.
	/// </summary>
	private void LoadDefense()
	{
		foreach (SvShipAllData ship in SortieSelect.GetSortieShips())
		{
			List<SvSoldierTeamObj> teams = new List<SvSoldierTeamObj>();
			foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
			{
				if (hero.defense_user_ship_id == ship.key)
				{
					teams.Add(SortieSelect.GetTeam(hero));
				}
			}
			if (teams.Count > 0 && m_sorties.Count < m_sortie_max)
			{
				SvShipAllData copy = SortieSelect.CopyShip(ship);
				copy.soldiers = new SvSoldierTeamObj[] { teams[0] };
				m_sorties.Add(copy);
			}
		}
	}

	/// <summary>
	/// Sends the defenders of every ship whose defenders changed, one request after another, then
	/// goes back to the attacking fleet.
	/// </summary>
	private void SaveDefense()
	{
		Queue<KeyValuePair<long, List<SvUserHeroData>>> changes = new Queue<KeyValuePair<long, List<SvUserHeroData>>>();
		foreach (SvShipAllData ship in SortieSelect.GetSortieShips())
		{
			List<SvUserHeroData> now = new List<SvUserHeroData>();
			SvShipAllData sortie = m_sorties.Find(s => s.key == ship.key);
			if (sortie != null)
			{
				foreach (SvSoldierTeamObj team in sortie.soldiers)
				{
					if (team != null && team.hero != null) now.Add(team.hero);
				}
			}
			bool changed = false;
			foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
			{
				bool defends = hero.defense_user_ship_id == ship.key;
				bool will = now.Exists(h => h.user_hero_id == hero.user_hero_id);
				changed |= defends != will;
			}
			if (changed)
			{
				changes.Enqueue(new KeyValuePair<long, List<SvUserHeroData>>(ship.key, now));
			}
		}
		SendDefense(changes);
	}

	private void SendDefense(Queue<KeyValuePair<long, List<SvUserHeroData>>> changes)
	{
		if (changes.Count == 0)
		{
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_DEFENSE_SET"));
			ChangeMode(m_defence_log_id != 0 ? Mode.Revenge : Mode.PvP);
			return;
		}
		KeyValuePair<long, List<SvUserHeroData>> change = changes.Dequeue();
		List<string> ids = change.Value.ConvertAll(h => h.user_hero_id.ToString());
		m_connect.Request(GameSetDefenseFormationRequest.Create(change.Key, string.Join("_", ids.ToArray())), (bool success, ServerWebResponse response) =>
		{
			if (!success)
			{
				return;
			}
			foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
			{
				if (change.Value.Exists(h => h.user_hero_id == hero.user_hero_id))
				{
					hero.defense_user_ship_id = change.Key;
				}
				else if (hero.defense_user_ship_id == change.Key)
				{
					hero.defense_user_ship_id = 0;
				}
			}
			SendDefense(changes);
		});
	}

	#endregion
}
