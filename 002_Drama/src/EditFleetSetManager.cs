/*
 * Drives a fleet-formation editor. It loads ship-placement and formation tables into wrapper lists
 * and spawns ship objects for the current formation. It then runs a mode state machine. ChangeMode
 * runs the old mode's end handler, rebinds the input delegates through InitEvent, and calls the
 * new mode's Init_ method, while Exec calls the matching Exec_ method on each call. Scene input
 * enters through OnTap, OnPress and the drag methods, which forward to whatever delegates the
 * current mode bound; taps, presses and long presses that land on UI are dropped first. Edits
 * change the in-memory formation list: SaveForimation writes a temporary copy and sets the
 * modified flag, and WriteFormationData persists the list only when that flag is set. Static
 * LAST_SELECT fields and FORMATION_DATA_LIST carry the selection, sort, search word and edited
 * list from Init_BATTLE into the next Init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Each Exec call counts down the message timer by Time.deltaTime and advances the WAIT counter by
/// one, so the owner is expected to call Exec once per frame after Load.
/// </summary>
public class EditFleetSetManager : MonoBehaviour
{
	/// <summary>
	/// Signatures of the per-mode input handlers. InitEvent stores at most one handler of each
	/// kind, and the public OnTap, OnPress and drag methods forward to them.
	/// </summary>
	delegate void OnTapDelegate(Vector2 tap_pos);
	delegate void OnDragMoveDelegate(Vector2 drag_pos,Vector2 delta);
	delegate void OnDragEndDelegate(Vector2 end_pos);
	delegate void OnLongPressDelegate(Vector2 pos);
	delegate void OnPressDelegate(int fingerIndex, Vector2 fingerPos);
	/// <summary>
	/// Runs when the current mode is left, before the new mode's handlers are bound.
	/// </summary>
	delegate void OnEndMode();

	/// <summary>
	/// WAIT is a transit mode: it holds for a few frames and then enters m_wait_mode.
	/// </summary>
	enum EditFormationSetMode{
		NONE,
		WAIT,
		SELECT_SHIP,
		MOVE_SHIP,
		SHOW_PLACEMENT_LIST,
		INFO,
		NEW,
		LOAD,
		SAVE,
		BATTLE,
		RENAME,
		DELETE,
	};

	/// <summary>
	/// The order must match SORT_ITEMS, because the popup handler casts a label's position in
	/// SORT_ITEMS straight to SortID. MAX has no label.
	/// </summary>
	enum SortID{
		ID_ASC,
		ID_DESC,
		QUEST_ID_ASC,
		QUEST_ID_DESC,
		TEMPLETE_ID_ASC,
		TEMPLETE_ID_DESC,
		POWER_ASC,
		POWER_DESC,
		MAX,
	};

	/// <summary>
	/// These statics outlive this component. Init_BATTLE writes them and Init reads them back, so
	/// the editor reopens on the same formations, sort and search word.
	/// </summary>
	static int LAST_SELECT_FORMATION_INDEX = 0;
	static int LAST_SELECT_ATK_FORMATION_INDEX = 0;
	static int LAST_SELECT_DEF_FORMATION_INDEX = 0;
	static SortID LAST_SELECT_SORT_ID = SortID.ID_ASC;
	static string LAST_SELECT_SEARCH_WORD = string.Empty;
	/// <summary>
	/// Once set, LoadFromationData skips reading the tables, so in-memory edits, including unsaved
	/// ones, carry into the next Load.
	/// </summary>
	static List<FormationDataWrapper> FORMATION_DATA_LIST = null;

	/// <summary>
	/// Exec_WAIT leaves WAIT when its counter exceeds this value, which happens on the third Exec
	/// after Init_WAIT.
	/// </summary>
	const int WAIT_FRAME_COUNT = 2;
	/// <summary>
	/// World origin of the fleet. Ship positions are saved as floored offsets from it, and
	/// SwitchAnchor sets it to one of the s_anchor entries.
	/// </summary>
	[SerializeField]Vector3 m_fleet_setting_anchor;

	EditFormationSetMode m_set_mode;
	EditFormationSetMode m_wait_mode;

	SortID m_sort_id;
	/// <summary>
	/// Stored uppercase. When it is empty, Init_LOAD shows every formation.
	/// </summary>
	string m_serach_word;

	/// <summary>
	/// The object the last tap dispatched to. The parameterless Set and Delete victory-condition
	/// methods read its type and indexes.
	/// </summary>
	EditTapObject m_selected_obj;
	EditMain m_edit_main;
	EditCamera m_main_camera;
	EditCamera m_info_camera;
	EditUI m_ui;
	EditMainUI m_main_ui;
	/// <summary>
	/// Counts Exec calls spent in WAIT.
	/// </summary>
	int m_wait_frame_counter;
	
	EditShipWrapper m_select_ship;
	/// <summary>
	/// Live ship objects of the current formation. SetFleetFormaition rebuilds this list, and
	/// ChangeFormation destroys the old objects first.
	/// </summary>
	List<EditShipWrapper> m_ship_list;
	/// <summary>
	/// Placement entries whose set_name matches the quest filter. Each placement-list part's
	/// m_index is a position in this list.
	/// </summary>
	List<PlacementDataWrapper> m_placement_work_list;
	/// <summary>
	/// Each wrapper's index equals its position in this list. DeleteFormation renumbers to keep it
	/// so, and AddFormation appends with index Count.
	/// </summary>
	List<FormationDataWrapper> m_formation_data_list;
	List<PlacementDataWrapper> m_placement_data_list;
    /// <summary>
    /// Exec does nothing until Load has finished.
    /// </summary>
    bool m_load_end = false;
    /// <summary>
    /// Set by SaveForimation and DeleteFormation and read by WriteFormationData.
    /// </summary>
    bool m_modified = false;
	/// <summary>
	/// The current, attack and defence indexes all point into m_formation_data_list. Init_BATTLE
	/// builds its two players from the attack and defence formations.
	/// </summary>
	int m_current_formation_index = 0;
	int m_atk_formation_index = 0;
	int m_def_formation_index = 0;
	/// <summary>
	/// Popup labels, in SortID order.
	/// </summary>
	readonly static List<string> SORT_ITEMS = new List<string>()
		{"ID昇順", "ID降順", "クエストID昇順", "クエストID降順", "テンプレID昇順", "テンプレID降順", "戦力昇順", "戦力降順"};
	
	GameObject m_anchor_sphere;
	/// <summary>
	/// Fleet heading in whole degrees, from ChangeDirection or from the formation data.
	/// </summary>
	float m_dir;
	/// <summary>
	/// Chooses the fleet side. It is used as the index into s_anchor and s_forward.
	/// </summary>
	AD_TYPE m_ad;

	/// <summary>
	/// Seconds until the message is hidden. ShowInfo, ShowWarn and ShowError each set it to 2.
	/// </summary>
	float m_message_timer;
	/// <summary>
	/// Holds a reference to a list wrapper, not a copy of it.
	/// </summary>
	FormationDataWrapper m_copy_temp;

	/// <summary>
	/// Indexed by (int)AD_TYPE. The AD_A entry is the world origin and the other entry is the enemy
	/// start position.
	/// </summary>
	private static Vector3[] s_anchor = new Vector3[] { Vector3.zero, BtlDef.PvP_ENEMY_INIT_POS };
	/// <summary>
	/// The two sides face opposite ways along the x axis.
	/// </summary>
	private static Vector3[] s_forward = new Vector3[] { Vector3.right, -Vector3.right };
	public Vector3 Forward { get { return s_forward[(int)m_ad]; } }

	/// <summary>
	/// AlignShip replaces this on every call, so its line counts and OverFlow describe only the
	/// most recent alignment.
	/// </summary>
	EditSortieLineManager m_sortie_line_manager;
	/// <summary>
	/// Victory conditions being edited for the current formation. SetFleetFormaition fills it from
	/// the data, and SaveForimation writes it back.
	/// </summary>
	List<BtlVictoryConditionData> m_victory_cond_works;

	OnTapDelegate onTapEvent;
	OnDragMoveDelegate onDragMoveEvent;
	OnDragEndDelegate onDragEndEvent;
	OnLongPressDelegate onLongPressEvent;
	OnPressDelegate onPressEvent;
	OnEndMode onEndModeEvent;

    public void Load()
    {
		// The order matters. Init restores the cached list, SetCurrentFormationInfo indexes the
		// loaded list, and SetFleetFormaition sets the anchor and side that CreateAnchorSphere
		// then reads.
		Init();
		LoadPlacementData();
		LoadFromationData();
		SetCurrentFormationInfo();
		SetFleetFormaition();
		SetupQuestInputField();
		SetupSortPopuList();
		SetupSearchInputField();
		CreateAnchorSphere();
		ChangeMode(EditFormationSetMode.NONE);

		// From here on, Exec runs mode logic.
		m_load_end=true;
    }

	public void Init()
	{
		m_edit_main = EditMain.Instance;
		m_ui = m_edit_main.EditUI;
		m_main_ui = m_ui.Main;
		m_main_camera = m_edit_main.MainCamera;
		m_info_camera = m_edit_main.InfoCamera;

		m_select_ship = null;

		m_load_end = false;
        m_modified = false;
		// The remembered indexes are used without a range check against the list that loads
		// afterwards.
		m_current_formation_index = LAST_SELECT_FORMATION_INDEX;
		m_atk_formation_index = LAST_SELECT_ATK_FORMATION_INDEX;
		m_def_formation_index = LAST_SELECT_DEF_FORMATION_INDEX;
		// This reset is temporary: SetFleetFormaition overwrites it from the current formation's
		// data during Load.
		m_fleet_setting_anchor = Vector3.zero;

		m_message_timer = 0;
		m_sort_id = LAST_SELECT_SORT_ID;
		m_serach_word = LAST_SELECT_SEARCH_WORD;

		m_copy_temp = null;

		m_wait_mode = EditFormationSetMode.NONE;

		// On the first load this is null, and LoadFromationData then builds the list from the
		// tables.
		m_formation_data_list = FORMATION_DATA_LIST;

		// Binds only the NONE tap handler. The ChangeMode(NONE) at the end of Load binds it again
		// along with the NONE setup.
		InitEvent(EditFormationSetMode.NONE);
	}

    public void Exec()
    {
		if (!m_load_end)
		{
			return;
		}
		// For example, ShowWarn sets 2. After about two seconds the timer drops below 0, and the
		// message is hidden on that frame only.
		if (m_message_timer > 0)
		{
			m_message_timer -= Time.deltaTime;
			if (m_message_timer < 0)
			{
				m_main_ui.HideMsg();
			}
		}

		// Most Exec_ methods are empty; only WAIT, INFO and SAVE do work each frame.
		switch (m_set_mode)
		{
		case EditFormationSetMode.WAIT:
			Exec_WAIT();
			break;
		case EditFormationSetMode.NONE:
			Exec_NONE();
			break;
		case EditFormationSetMode.SELECT_SHIP:
			Exec_SELECT_SHIP();
			break;
		case EditFormationSetMode.MOVE_SHIP:
			Exec_MOVE_SHIP();
			break;
		case EditFormationSetMode.SHOW_PLACEMENT_LIST:
			Exec_SHOW_PLACEMENT_LIST();
			break;
		case EditFormationSetMode.INFO:
			Exec_INFO();
			break;
		case EditFormationSetMode.NEW:
			Exec_NEW();
			break;
		case EditFormationSetMode.LOAD:
			Exec_LOAD();
			break;
		case EditFormationSetMode.SAVE:
			Exec_SAVE();
			break;
		case EditFormationSetMode.BATTLE:
			Exec_BATTLE();
			break;
		case EditFormationSetMode.DELETE:
			Exec_DELETE();
			break;
		case EditFormationSetMode.RENAME:
			Exec_RENAME();
			break;
		}
	}

	public void SelectShip(EditShipWrapper ship)
	{
		// Selecting first means that SELECT_SHIP mode starts with m_select_ship already set.
		SelectEditShip(ship);
		ChangeMode(EditFormationSetMode.SELECT_SHIP);
	}

	public void DeleteShip()
	{
		// The ship is taken out of the list before it is destroyed, so AlignShip and the power
		// calculation no longer see it. WAIT then goes to m_wait_mode, which is normally NONE.
		m_ship_list.Remove(m_select_ship);
		GameObject.Destroy(m_select_ship.gameObject);
		AlignShip();
		UpdateFightingPower();
		ChangeMode(EditFormationSetMode.WAIT);		
	}

	public void ShowShipInfo()
	{
		ChangeMode(EditFormationSetMode.INFO);
	}

	public void ChanageShip()
	{
		// The list opens at the selected ship's position with the delete flag set, so picking an
		// entry deletes this ship before adding the new one. The mode reaches SHOW_PLACEMENT_LIST
		// only after the WAIT frames.
		ShowPlacementList(m_select_ship.Position, true);
		m_wait_mode = EditFormationSetMode.SHOW_PLACEMENT_LIST;
		ChangeMode(EditFormationSetMode.WAIT);
	}

	public void ChangeDirection(float dir)
	{
		// dir is a fraction of a full turn. For example, 0.25 gives Floor(90) = 90 and 0.7499
		// gives Floor(269.964) = 269.
		m_dir = Mathf.Floor(360.0f * dir);
		foreach (var ship in m_ship_list)
		{
			ship.SetDirection(m_dir, m_ad);
		}
	}

	public void WriteFormationData()
	{
	    // Only a save or a delete sets m_modified, so without either of them nothing is written.
	    if (m_modified)
		{
			EditSaveFormationData.Save(m_formation_data_list.ToArray());
		}
    }

    public void ReloadData()
    {
		// Reloads the placement table and resets the quest filter, but the formation list and the
		// ships on screen are kept.
		LoadPlacementData();
		SetCurrentFormationInfo();
		SetupQuestInputField();
		ChangeMode(EditFormationSetMode.NONE);
    }

    private void ChangeMode(EditFormationSetMode set_mode)
    {
		// The old mode's end handler runs while m_set_mode still holds the old mode. InitEvent
		// clears the handler afterwards.
		if (onEndModeEvent != null)
		{
			onEndModeEvent();
		}
		m_set_mode = set_mode;

		Debug.Log("set_mode : " + m_set_mode);

		// Delegates are bound before the Init_ method runs. Init_ methods such as Init_SAVE and
		// Init_DELETE can call ChangeMode again, and the nested call then decides the final mode.
		InitEvent(m_set_mode);

		switch (set_mode)
		{
			case EditFormationSetMode.NONE:
				Init_NONE();
				break;
			case EditFormationSetMode.WAIT:
				Init_WAIT();
				break;
			case EditFormationSetMode.SELECT_SHIP:
				Init_SELECT_SHIP();
				break;
			case EditFormationSetMode.MOVE_SHIP:
				Init_MOVE_SHIP();
				break;
			case EditFormationSetMode.SHOW_PLACEMENT_LIST:
				Init_SHOW_PLACEMENT_LIST();
				break;
			case EditFormationSetMode.INFO:
				Init_INFO();
				break;
			case EditFormationSetMode.NEW:
				Init_NEW();
				break;
			case EditFormationSetMode.LOAD:
				Init_LOAD();
				break;
			case EditFormationSetMode.SAVE:
				Init_SAVE();
				break;
			case EditFormationSetMode.BATTLE:
				Init_BATTLE();
				break;
			case EditFormationSetMode.DELETE:
				Init_DELETE();
				break;
			case EditFormationSetMode.RENAME:
				Init_RENAME();
				break;
		}
	}

	private void InitEvent(EditFormationSetMode mode)
	{
		// Everything is cleared first, so modes not listed below, such as WAIT, NEW, LOAD, SAVE
		// and BATTLE, receive no scene input.
		this.onTapEvent = null;
		this.onDragMoveEvent = null;
		this.onDragEndEvent = null;
		this.onLongPressEvent = null;
		this.onPressEvent = null;
		this.onEndModeEvent = null;

		switch (mode)
		{
		case EditFormationSetMode.NONE:
			this.onTapEvent = this.OnTap_NONE;
			break;
		// In MOVE_SHIP mode, a tap reselects or deselects a ship and a press on the selected ship
		// enters MOVE_SHIP again.
		case EditFormationSetMode.MOVE_SHIP:
			this.onTapEvent = this.OnTap_SELECT_SHIP;
			this.onPressEvent = this.OnPress_SELECT_SHIP;
			break;
		// In SELECT_SHIP mode, a drag moves the ship, the end of a drag resolves its place, a tap
		// returns to NONE and a press re-enters SELECT_SHIP.
		case EditFormationSetMode.SELECT_SHIP:
			this.onTapEvent = this.OnTap_MOVE_SHIP;
			this.onPressEvent = this.OnPress_MOVE_SHIP;
			this.onDragMoveEvent = this.OnDrag_MOVE_SHIP;
			this.onDragEndEvent = this.OnDragEnd_MOVE_SHIP;
			break;
		case EditFormationSetMode.SHOW_PLACEMENT_LIST:
			this.onTapEvent = this.OnTap_SHOW_PLACEMENT_LIST;
			this.onEndModeEvent = this.OnEndMode_SHOW_PLACEMENT_LIST;
			break;
		case EditFormationSetMode.INFO:
			this.onTapEvent = this.OnTap_INFO;
			break;
		default:
			break;
		}

	}

	private void LoadPlacementData()
	{
		// The count is only the starting capacity of the list.
		var res_count = DataTableManager.GetDataCount(typeof(BtlShipPlacementData));
		m_placement_data_list = new List<PlacementDataWrapper>(res_count);
		foreach(LevelKey key in DataTableManager.GetDatas<BtlShipPlacementData>().Keys)
		{
			// Each LevelKey carries the placement file id as id and the placement id as level.
			var file_id = key.id;
			var placemet_id = key.level;
			var data = DataTableManager.GetLevelData<BtlShipPlacementData>(file_id, placemet_id);
			var place_data_wp = new PlacementDataWrapper(file_id,placemet_id, data);
			m_placement_data_list.Add(place_data_wp);
		}
	}

	private void LoadFromationData()
	{
		// Skipped when Init restored a cached list.
		if (m_formation_data_list == null)
		{
			Dictionary<IPrimaryKey, object> res_list = null;

			// The same wrapper list holds either product formations or debug formations.
			if (EditMain.s_use_product_data) {
				res_list = DataTableManager.GetDatas<BtlShipFormationData>();
			} else {
				res_list = DataTableManager.GetDatas<BtlShipFormationDebugData>();
			}

			m_formation_data_list = new List<FormationDataWrapper>(res_list.Count);
			int index = 0;
			// A wrapper's index is its position in the dictionary enumeration, and it matches its
			// list position.
			foreach (IdKey key in res_list.Keys)
			{
				// Each value is cast to BtlShipFormationData whichever table was read.
				var data = (BtlShipFormationData)res_list[key];
				string set_name = string.Empty;
				string template_id = string.Empty;
				// Formations without placements keep an empty set_name and template_id and power
				// -1.
				int fighting_power = -1;
				if (data.ship_formation_one.Any())
				{
					List<BtlShipPlacementData> placement_list = new List<BtlShipPlacementData>();
					foreach (var item in data.ship_formation_one)
					{
						// Slots with negative ids are skipped silently. Slots that point at
						// missing placement data are logged and skipped.
						if (item.file_id > -1 && item.placement_id > -1)
						{
							var placement_data = DataTableManager.GetLevelData<BtlShipPlacementData>(item.file_id, item.placement_id);
							if (placement_data == null)
							{
								Debug.LogError(string.Format("{0}は存在しないShipPlacementDataを参照しています. Area:{1} ID:{2}", data.code_name, item.file_id, item.placement_id));
								continue;
							}
							placement_list.Add(placement_data);
						}
					}
					// Repeated entries are removed before the names are computed.
					placement_list = placement_list.Distinct().ToList();
					set_name = CalcSetName(placement_list);
					template_id = CalcTemplateID(placement_list);
					// Power comes from the whole formation, not from the filtered placement list.
					fighting_power = CalcFightingPower(data);
				}
				var formation_dataWrapper = new FormationDataWrapper(index, data, set_name, template_id, fighting_power);
				m_formation_data_list.Add(formation_dataWrapper);
				index++;
			}
		}
	}

	/// <summary>
	/// The last entry that is neither null nor "-1" wins. For example, "-1", "Q1", "Q7" gives "Q7";
	/// if there is no such entry, the result is "-1".
	/// </summary>
	private string CalcSetName(List<BtlShipPlacementData> placement_list){
		string set_name = "-1";
		foreach(var item in placement_list){
			if(item.set_name != null && item.set_name != "-1"){
				set_name = item.set_name;
			}
		}
		return set_name;
	}

	/// <summary>
	/// Same rule as CalcSetName, applied to template_id.
	/// </summary>
	private string CalcTemplateID(List<BtlShipPlacementData> placement_list){
		string template_id = "-1";
		foreach(var item in placement_list){
			if(item.template_id != null && item.template_id != "-1"){
				template_id = item.template_id;
			}
		}
		return template_id;
	}

	private int CalcFightingPower(BtlShipFormationData formation_data)
	{
		// The anchor and direction outputs are discarded; only the ship data is needed for power.
		Vector3 anchor = Vector3.zero;
		float dir = 0.0f;
		int[] out_placement_file_ids = null;
		int[] out_placement_ids = null;

		var ship_all_datas = ConvertShipAllData(ref anchor, ref dir, ref out_placement_file_ids, ref out_placement_ids, formation_data);

		return FightingPower.CalcFightingPowerShipAll(ship_all_datas);
	}

	private int CalcFightingPower()
	{
		// Computed from the live ships, so it reflects unsaved edits.
		return FightingPower.CalcFightingPowerShipAll(m_ship_list.Select((ship_w)=>{
			return ship_w.Ship.m_ship_all_data;
		}).ToArray());
	}

	private void UpdateFightingPower()
	{
		int power = CalcFightingPower();
		EditFormationListPart current_formation = m_main_ui.CurrentFormation;
		current_formation.SetPower((int)power);
	}

	private void SetCurrentFormationInfo()
	{
		// Init resets the part before the labels, marks and power are filled in.
		EditFormationListPart current_formation = m_main_ui.CurrentFormation;
		current_formation.Init();
		current_formation.m_txt.text = m_formation_data_list[m_current_formation_index].data.code_name;
		current_formation.SetQuestID(m_formation_data_list[m_current_formation_index].set_name);
		current_formation.SetTemplateID(m_formation_data_list[m_current_formation_index].template_id);
		// A formation shows the attack or defence mark when its index equals the stored mark
		// index.
		current_formation.SetMartAtk(m_current_formation_index == m_atk_formation_index);
		current_formation.SetMartDef(m_current_formation_index == m_def_formation_index);
		current_formation.SetPower(m_formation_data_list[m_current_formation_index].fighting_power);
	}

	private void SetFleetFormaition()
	{
		// A fresh list. Callers that already have ships must destroy them first, as
		// ChangeFormation does.
		m_ship_list = new List<EditShipWrapper>();
		var formation_data = m_formation_data_list[m_current_formation_index].data;

		int[] out_placement_file_id = null;
		int[] out_placement_id = null;

		// Fills the anchor and heading fields by ref. Both out arrays run parallel to
		// ship_all_datas by index.
		var ship_all_datas = ConvertShipAllData(ref m_fleet_setting_anchor, ref m_dir, ref out_placement_file_id, ref out_placement_id, formation_data);
		// An anchor equal to the AD_A entry gives AD_A; any other anchor gives AD_D.
		m_ad = (m_fleet_setting_anchor == s_anchor[(int)AD_TYPE.AD_A]) ? AD_TYPE.AD_A : AD_TYPE.AD_D;

		for (int i = 0; i < ship_all_datas.Length; i++)
		{
			var file_id = out_placement_file_id[i];
			var placement_id = out_placement_id[i];
			var placement_data = DataTableManager.GetLevelData<BtlShipPlacementData>(file_id, placement_id);
			// Slots with missing placement data or ship_id ≤ 0 get no ship. Slot i is still passed
			// as the ship index, so each ship keeps its slot number.
			if (placement_data != null)
			{
				var ship_all_data = ship_all_datas[i];
				if (ship_all_data.ship_id <= 0) {
					continue;
				}
				var ship = LoadEditShip(ship_all_data, placement_data, i);
				m_ship_list.Add(ship);
			}
		}

		m_main_ui.SetDirection((float)m_dir);
		AlignShip();

		// Keeps the first of any conditions that share tgt_type, ship_index and index.
		m_victory_cond_works = new List<BtlVictoryConditionData>(formation_data.victory_conditions.Length);
		foreach(var v_cond in formation_data.victory_conditions)
		{
			bool already_ret = false;
			foreach (var work_v_cond in m_victory_cond_works)
			{
				if (v_cond.tgt_type == work_v_cond.tgt_type
					&& v_cond.ship_index == work_v_cond.ship_index
					&& v_cond.index == work_v_cond.index)
				{
					already_ret = true;
					break;
				}
			}
			if (!already_ret)
			{
				m_victory_cond_works.Add(v_cond);
			}
		}
	}

	private EditShipWrapper LoadEditShip(SvShipAllData ship_all_data, BtlShipPlacementData placement_data, int index)
	{
		GameObject ship_go = new GameObject("ship");
		// Ships are parented under this manager.
		ship_go.transform.parent = gameObject.transform;
		var ship = ship_go.AddComponent<EditShipWrapper>();
		ship.Load(ship_all_data, placement_data, m_fleet_setting_anchor, index);
		ship.SetDirection(m_dir, m_ad);

		return ship;
	}

	private void AlignShip(bool is_force = false)
	{
		// Built from the current anchor each time, so the capacity counts restart from zero.
		m_sortie_line_manager = new EditSortieLineManager(m_fleet_setting_anchor);
		// Without auto-align or a forced call, no ship moves, and the new manager stays without
		// sortie lines.
		if (EditMain.s_auto_align_on || is_force)
		{
			// Sorting by slot index means the sortie lines are filled in slot order.
			m_ship_list = m_ship_list.OrderBy(n => n.m_index).ToList();
			var ships = m_ship_list.Select(n => n.Ship).ToArray();
			m_sortie_line_manager.CreateSortieLine(ships);
			foreach (var ship in m_ship_list)
			{
				ship.ChangeMaterial(false);
				var line_type = ship.Ship.m_cl_ship_data.sortie_line_type;
				// Each ship's head part, not its pivot, is placed on the line position, which is
				// why the head offset is subtracted.
				Vector3 line_pos = m_sortie_line_manager.GetLinePos(line_type, s_forward[(int)m_ad]);
				line_pos -= ship.GetPartOffset(SHIP_PART_TYPE.Head);
				ship.SetPosition(line_pos);
				ship.SetDirection(m_dir, m_ad);
			}
			// OverFlow also blocks saving in Init_SAVE while auto-align is on.
			if (m_sortie_line_manager.OverFlow)
			{
				ShowWarn("配置できない船が存在します."); 
			}
		}
	}

	private void SetupQuestInputField()
	{
		var input = m_main_ui.QuestInput;
		// Before any quest id is submitted, the list holds the entries whose set_name is "0".
		m_placement_work_list = m_placement_data_list.Where(item => item.data.set_name == "0").Select(item => item).ToList();
		EventDelegate.Add(input.onSubmit, () =>
		{
			// Input is trimmed. Blank input gives a warning, and the filter is left unchanged.
			var word = input.value.Trim();
			if (word.Length < 1)
			{
				ShowWarn("QUEST_IDを入力してください");
				return;
			}
			else
			{
				// The pattern accepts one or more ASCII letters or digits.
				Match mc = Regex.Match(word, @"^[a-zA-Z0-9]+$");
				if (mc.Success)
				{
					var quest_id = word;
					// Exact, case-sensitive match on set_name.
					m_placement_work_list = m_placement_data_list.Where(item => item.data.set_name == quest_id).Select(item => item).ToList();
					m_main_ui.PlacementList.ClearBarValue();
					if (m_placement_work_list.Count < 1)
					{
						ShowWarn(string.Format("QUEST_ID:{0}に該当するplacement_dataはありません", quest_id)); 
					}
					else
					{
						ShowInfo(string.Format("QUEST_ID:{0}のplacement_dataをロードしました", quest_id));
					}
				}
				else
				{
					ShowWarn("半角数字以外は入力できません");
				}
			}
		});	
	}

	private void SetupSortPopuList()
	{
		// Starts at ID_ASC whenever this runs.
		m_sort_id = SortID.ID_ASC;
		UIPopupList s_popup_list = m_main_ui.SortPopupLost;
		s_popup_list.items = SORT_ITEMS;
		s_popup_list.value = SORT_ITEMS[(int)m_sort_id];
		EventDelegate.Add(s_popup_list.onChange, () =>
		{
			// Maps the chosen label back to its SortID by position in SORT_ITEMS.
			for (int i = 0; i < SORT_ITEMS.Count; i++)
			{
				if (SORT_ITEMS[i] == s_popup_list.value)
				{
					m_sort_id = (SortID)i;
				}
			}
			m_main_ui.FormationList.ClearBarValue();
			// Reopens the formation list with the new order.
			ChangeMode(EditFormationSetMode.LOAD);
		});
	}

	private void SetupSearchInputField()
	{
		EventDelegate.Add(m_main_ui.SearchInput.onSubmit, () =>
		{
			// The trimmed value is stored even when it is empty. A blank submission therefore
			// clears the filter for the next LOAD without reopening the list.
			m_serach_word = m_main_ui.SearchInput.value.Trim();
			if(!string.IsNullOrEmpty(m_serach_word))
			{
				// Uppercase matches the way code names are stored.
				m_serach_word = m_serach_word.ToUpper();
				m_main_ui.FormationList.ClearBarValue();
				ChangeMode(EditFormationSetMode.LOAD);
			}
		});	
	}

	private void CreateAnchorSphere()
	{
		// Replaces any earlier sphere, so only one marker exists.
		if (m_anchor_sphere != null)
		{
			GameObject.Destroy(m_anchor_sphere);
		}
		m_anchor_sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		m_anchor_sphere.transform.parent = transform;
		m_anchor_sphere.renderer.material.color = Color.red;
		// Marks the fleet anchor in red at five times the primitive's size.
		m_anchor_sphere.transform.position = m_fleet_setting_anchor;
		m_anchor_sphere.transform.localScale *= 5.0f;
		// Keeps the side toggle in step with m_ad.
		m_main_ui.CheckedAdToggle(m_ad);
	}

	private void SelectEditShip(EditShipWrapper ship)
	{
		// The previous ship is released before the new one is selected. Passing null only
		// releases.
		if (m_select_ship != null)
		{
			m_select_ship.Release();
		}
		if (ship != null)
		{
			ship.Select();
		}
		m_select_ship = ship;
	}

	private void Init_NONE()
	{
		SelectEditShip(null);
		UnLockCamera();
	}

	private void Exec_NONE()
	{
	}

	void OnTap_NONE(Vector2 pos)
	{
		RaycastHit hit;
		// The ray tests only the SHIP and FORT layers.
		var ray = Camera.main.ScreenPointToRay(pos);
		var layer = 0;
		layer |= 1 << (int)ShipLayerType.SHIP;
		layer |= 1 << (int)ShipLayerType.FORT;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, layer))
		{
			var layer_type = hit.collider.gameObject.layer;
			switch(layer_type)
			{
				case (int)ShipLayerType.FORT:
					// A tap on the FORT layer, which TryGetScreenToOceanPoint also uses as the
					// ocean surface, opens the placement list at the hit point, unless victory
					// mode is on.
					if (!EditMain.Instance.m_victory_mode_on)
					{
						ShowPlacementList(hit.point);
						ChangeMode(EditFormationSetMode.SHOW_PLACEMENT_LIST);
					}
					break;
				case (int)ShipLayerType.SHIP:
					var go = hit.collider.gameObject;
					if (go != null)
					{
						var edit_tap_obj = go.GetComponent<EditTapObject>();
						// Only objects of type NONE react here. TryGetHitEditShip casts that same
						// type to EditShipWrapper.
						if ((int)edit_tap_obj.m_obj_type == (int)TAP_OBJ_TYPE.NONE)
						{
							m_selected_obj = edit_tap_obj;
							edit_tap_obj.OnTapEvent();
						}
					}
					break;
			}
		}
	}

	private void Init_WAIT()
	{
		m_wait_frame_counter = 0;
	}

	private void Exec_WAIT()
	{
		// For example, after Init_WAIT the calls go 1, 2, 3, and the third call leaves because 3 >
		// 2.
		m_wait_frame_counter++;
		if (m_wait_frame_counter > WAIT_FRAME_COUNT)
		{
			// The target is read before it is reset, so the next WAIT defaults to NONE.
			ChangeMode(m_wait_mode);
			m_wait_mode = EditFormationSetMode.NONE;
		}
	}

	private void Init_SELECT_SHIP()
	{
		LockCamera();
	}

	private void Exec_SELECT_SHIP()
	{
	}

	void OnTap_SELECT_SHIP(Vector2 tap_pos)
	{
		EditShipWrapper ship;
		// Tapping the selected ship again, or tapping empty space, returns to NONE.
		if (TryGetHitEditShip(tap_pos, out ship))
		{
			if(ship == m_select_ship)
			{
				ChangeMode(EditFormationSetMode.NONE);
			}
			else
			{
				SelectEditShip(ship);
				ChangeMode(EditFormationSetMode.SELECT_SHIP);
			}
		}
		else
		{
			ChangeMode(EditFormationSetMode.NONE);
		}
	}

	void OnPress_SELECT_SHIP(int fingerIndex, Vector2 fingerPos)
	{
		// Only a press that actually hits the selected ship starts a move.
		if (GetHitSelectedShip(fingerPos, m_select_ship))
		{
			ChangeMode(EditFormationSetMode.MOVE_SHIP);
		}
	}

	private void Init_MOVE_SHIP()
	{
		LockCamera();
	}

	private void Exec_MOVE_SHIP()
	{
	}

	void OnTap_MOVE_SHIP(Vector2 tap_pos)
	{
		ChangeMode(EditFormationSetMode.NONE);
	}

	void OnPress_MOVE_SHIP(int fingerIndex, Vector2 fingerPos)
	{
		ChangeMode(EditFormationSetMode.SELECT_SHIP);
	}

	void OnDrag_MOVE_SHIP(Vector2 drag_pos, Vector2 delta)
	{
		// Moves by the drag delta first, then tints the ship according to the overlap.
		MoveShipPlace(drag_pos, delta);
		EditShipWrapper hit_ship = null;
		// IntersectsShip returns false on overlap, so the argument is true while the ship overlaps
		// another one. AlignShip resets it with false.
		m_select_ship.ChangeMaterial(IntersectsShip(ref hit_ship) == false);
	}

	void OnDragEnd_MOVE_SHIP(Vector2 end_pos)
	{
		// Without auto-align, the end of a drag changes nothing and the mode stays the same.
		if (EditMain.s_auto_align_on)
		{
			EditShipWrapper hit_ship = null;
			if (IntersectsShip(ref hit_ship) == false)
			{
				// On overlap, the ships are swapped if CanReplace allows. Otherwise the dragged
				// ship returns to PrevPosition.
				if (!EditMain.s_auto_align_on || m_select_ship.CanReplace(hit_ship))
				{
					m_select_ship.Replace(hit_ship);
					ShowInfo("船を交換しました.");
				}
				else
				{
					m_select_ship.Position = m_select_ship.PrevPosition;
					ShowError("その位置には配置できません.");
				}
			}
			else
			{
				// With no overlap, the ship also returns to PrevPosition, so a drag can only swap
				// ships.
				if(EditMain.s_auto_align_on)
				{
					m_select_ship.Position = m_select_ship.PrevPosition;
				}
			}
			// MoveEnd is called before SELECT_SHIP is re-entered.
			m_select_ship.MoveEnd();
			ChangeMode(EditFormationSetMode.SELECT_SHIP);
		}
	}

	private void Init_SHOW_PLACEMENT_LIST()
	{
		LockCamera();
	}

	private void Exec_SHOW_PLACEMENT_LIST()
	{
	}

	void OnTap_SHOW_PLACEMENT_LIST(Vector2 pos)
	{
		// Any scene tap closes the list and goes to WAIT.
		HidePlacementList();
	}

	/// <summary>
	/// Runs on every exit from SHOW_PLACEMENT_LIST, so the list is hidden and the camera unlocked
	/// however the mode ends.
	/// </summary>
	void OnEndMode_SHOW_PLACEMENT_LIST()
	{
		m_main_ui.PlacementList.Hide();
		UnLockCamera();
	}

	/// <summary>
	/// pos is the world point where a picked entry will be placed.
	/// </summary>
	private void ShowPlacementList(Vector3 pos, bool del_select_ship = false)
	{
		LockCamera();
		EditList list = m_main_ui.PlacementList;
		// Releases the list's previous parts before it is filled again.
		list.Relase();
		int index = 0;
		foreach (var item in m_placement_work_list)
		{
			// If the pool returns nothing, the entry is skipped, but index still advances so each
			// part's m_index stays a position in m_placement_work_list.
			var parts = EditPartsPool.GetParts(EditPartsType.PLACEMENT_PARTS);
			if (parts)
			{
				list.AddChild(parts);
				parts.transform.localScale = Vector3.one;
				EditPlacementListPart part = parts.GetComponent<EditPlacementListPart>();
				part.Init();
				part.m_index = index;
				part.m_txt.text = item.data.code_name;

				// Handlers run in the order added: the selected ship is deleted before the new one
				// is added.
				if (del_select_ship)
				{
					part.m_button.onClick += (go) =>
					{
						DeleteShip();
					};
				}
				part.m_button.onClick += (go) =>
				{
					// pos is captured, so the new ship goes where the list was opened.
					AddEditShip(part.m_index, pos);
					HidePlacementList();
				};
			}
			index++;
		}
		list.Show();
		list.Repostion();
	}

	private void HidePlacementList()
	{
		m_main_ui.PlacementList.Hide();
		UnLockCamera();
		ChangeMode(EditFormationSetMode.WAIT);
	}

	private void AddEditShip(int index, Vector3 pos)
	{
		// index is a position in m_placement_work_list.
		var placement_data_wrapper = m_placement_work_list[index];
		var file_id = placement_data_wrapper.file_id;
		var placemet_id = placement_data_wrapper.placemet_id;
		// Offsets are floored. For example, pos.x 12.7 with anchor x 0 gives 12, and pos.z -3.2
		// gives -4.
		var posX = Mathf.Floor((pos.x - m_fleet_setting_anchor.x));
		var posZ = Mathf.Floor((pos.z - m_fleet_setting_anchor.z));

		var placement_one = new BtlShipFormationOneData(file_id, placemet_id, posX, posZ);
		var ship_all_data = FormationData.ConvertPlacementData(placement_one);

		var ship_data = DataTableManager.GetData<ClShipData>(ship_all_data.ship_id);
		// Line capacity is checked only while auto-align is on.
		if (!EditMain.s_auto_align_on || m_sortie_line_manager.CanAddShip(ship_data.sortie_line_type))
		{
			var placement_data = DataTableManager.GetLevelData<BtlShipPlacementData>(file_id, placemet_id);
			// The new ship takes slot Count, which puts it after every existing slot.
			var ship = LoadEditShip(ship_all_data, placement_data, m_ship_list.Count);
			m_ship_list.Add(ship);
			AlignShip();
			UpdateFightingPower();
		}
		else
		{
			ShowWarn(string.Format ("{0}に配置できる上限数を超えてます.", EditSortieLineManager.GetLineName(ship_data.sortie_line_type)));
		}
	}

	private void Init_INFO()
	{
		m_ui.Info.SetShipInfo(m_select_ship);
		m_ui.SetInfoMode(true);
		m_select_ship.SetInfoMode(true);
		// The info camera keeps its own height and moves over the selected ship's x and z before
		// the cameras swap.
		var pos = m_info_camera.transform.position;

		var select_ship_Pos = m_select_ship.Position;
		pos.x = select_ship_Pos.x;
		pos.z = m_select_ship.Position.z;
		m_info_camera.transform.position = pos;
		m_main_camera.gameObject.SetActive(false);
		m_info_camera.gameObject.SetActive(true);
	}

	private void Exec_INFO()
	{
		// Runs every frame while INFO is active.
		m_select_ship.ShowGrid();
	}

	void OnTap_INFO(Vector2 pos)
	{
		RaycastHit hit;
		var ray = Camera.main.ScreenPointToRay(pos);
		var layer = 0;
		layer |= 1 << (int)ShipLayerType.SHIP;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, layer))
		{
			var layer_type = hit.collider.gameObject.layer;
			switch(layer_type)
			{
				case (int)ShipLayerType.SHIP:
				    var go = hit.collider.gameObject;
				    if (go != null)
				    {
				        var edit_tap_obj = go.GetComponent<EditTapObject>();
				        // In info view, only ship objects and characters respond.
				        if (edit_tap_obj.m_obj_type == TAP_OBJ_TYPE.SHIP_OBJECT || edit_tap_obj.m_obj_type == TAP_OBJ_TYPE.CHARA) {
				            m_selected_obj = edit_tap_obj;
				            edit_tap_obj.OnTapEvent();
				        }
				    }
					break;
			}
		}
		else
		{
			// A tap that hits nothing closes the info list and the victory-condition panel.
			m_ui.Info.HideInfoList();
			m_ui.VictoryCond.Hide();
		}
	}

	/// <summary>
	/// This is not bound as an end handler. OnClick_INFO_CLOSE calls it, and it then switches to
	/// NONE itself.
	/// </summary>
	void OnEndMode_INFO()
	{
		m_ui.SetInfoMode(false);
		m_select_ship.SetInfoMode(false);
		m_main_camera.gameObject.SetActive(true);
		m_info_camera.gameObject.SetActive(false);

		if (EditMain.Instance.m_victory_mode_on)
		{
			ShowVictoryConditionList();
		}

		ChangeMode(EditFormationSetMode.NONE);
	}

	private void Init_NEW()
	{
		LockCamera();
		// NEW opens the input empty.
		ShowFormationInput(string.Empty, AddFormation);
	}

	private void Exec_NEW()
	{
		
	}

	/// <summary>
	/// Shared by NEW and RENAME. The two differ only in the starting text and in the action run on
	/// a valid name.
	/// </summary>
	private void ShowFormationInput(string default_name, Action<string> ok_aciton)
	{
		m_main_ui.ShowBG();
		m_main_ui.NewFormationInput.value = default_name;
		m_main_ui.NewFormationInput.gameObject.SetActive(true);
		// Clearing drops the handler left by an earlier NEW or RENAME, so only this action runs.
		m_main_ui.NewFormationInput.onSubmit.Clear();
		
		EventDelegate.Add(m_main_ui.NewFormationInput.onSubmit, () =>
		{
			var input_value = m_main_ui.NewFormationInput.value.Trim();
			if (input_value.Length < 1)
			{
				ShowWarn("文字を入力してください");
			}
			else
			{
				// The whole name must be ASCII letters, digits or underscores.
				Match mc = Regex.Match(input_value, @"^[a-zA-Z0-9_]+$");
				if (mc.Success)
				{
					// Only the first character is tested. "9A" and "_A" are rejected, and "A_9" is
					// accepted.
					Match mc_start = Regex.Match(input_value.Substring(0, 1), @"^[0-9_]+$");
					if (mc_start.Success)
					{
						ShowWarn("先頭に数字,アンダーバーは使用できません");
						return;
					}
	
                    // Code names are stored uppercase, so the input is uppercased before the
                    // comparison. "abc" clashes with an existing "ABC".
                    var existing_code_name = m_formation_data_list
                        .Where(item => item.data.code_name == input_value.ToUpper())
                        .ToList();

                    if (existing_code_name.Count > 0) {
						ShowWarn("既に同じフォーメーション名が存在します");
						return;
					}

                    // The action runs before the input closes and the mode goes through WAIT.
                    ok_aciton(input_value);
				    m_main_ui.NewFormationInput.gameObject.SetActive(false);
				    m_main_ui.HideBG();
					ChangeMode(EditFormationSetMode.WAIT);
				}
				else
				{
					ShowWarn("半角英数字,アンダーバー以外は入力できません");
				}
			}
		});		

		// A tap on the background closes the input without running the action.
		m_main_ui.RegistBgAction(()=>{
			m_main_ui.NewFormationInput.gameObject.SetActive(false);
			ChangeMode(EditFormationSetMode.WAIT);
		});
	}
	
	// フォーメーションの作成
	private void AddFormation(string new_formation_name)
	{
		// 最大IDの次のIDを取得する
		var maxId = m_formation_data_list.OrderByDescending (n => n.data.key.id).Select (n => n.data.key).First();
		// For example, existing ids 1, 5 and 7 give 8, whatever order the list is in.
		var nextmaxId = new IdKey(maxId.id + 1);

		// 既に存在するフォーメーションの個数
		var emptyFormation = m_formation_data_list.Count;

		var code_name = new_formation_name.ToUpper();

		// 新たにフォーメーションを作成する
        var data = new BtlShipFormationData(nextmaxId, code_name, BtlDef.PvP_ENEMY_INIT_POS.x, BtlDef.PvP_ENEMY_INIT_POS.z, 0.0f,
            new BtlShipFormationOneData[0], new BtlVictoryConditionData[0]);

		var set_name = "-1";
		var template_id = "-1";
		var fighting_power = -1;
		// Its index equals its list position. The -1 name, template and power stay until a save
		// recomputes the power.
		m_formation_data_list.Add(new FormationDataWrapper(emptyFormation, data, set_name, template_id, fighting_power));
		// The new formation becomes current and starts with no ships.
		ChangeFormation(emptyFormation);
	}

	private void Init_LOAD()
	{
		LockCamera();
		m_main_ui.ShowBG();
		var formation_list = m_main_ui.FormationList;
		formation_list.Hide();
		// Previous parts are released before the list is refilled.
		formation_list.Relase();
		int index = 0;
		var sortedList = SortFormationDataList();
		if (!string.IsNullOrEmpty(m_serach_word))
		{
			// Case-sensitive substring match against the uppercased search word.
			sortedList = sortedList.Where(item => item.data.code_name.IndexOf(m_serach_word) > -1).ToArray();
		}
		foreach (var item in sortedList)
		{
			var parts = EditPartsPool.GetParts(EditPartsType.FORMATION_PARTS);
			if (parts)
			{
				formation_list.AddChild(parts);
				parts.transform.localScale = Vector3.one;
				EditFormationListPart part = parts.GetComponent<EditFormationListPart>();
				part.Init();
				// item.index is the wrapper's list position, so the click opens the right
				// formation whatever the sort order.
				part.m_index = item.index;
				part.m_txt.text = item.data.code_name;
				// Assigning, rather than adding, replaces any handler a pooled part still carried.
				part.m_button.onClick = (go) =>
				{
					ChangeFormation(part.m_index);
					formation_list.Hide();
					m_main_ui.HideBG();
					ChangeMode(EditFormationSetMode.WAIT);
				};
				part.SetQuestID(item.set_name);
				part.SetTemplateID(item.template_id);
				part.SetPower(item.fighting_power);
				part.SetMartAtk(item.index == m_atk_formation_index);
				part.SetMartDef(item.index == m_def_formation_index);
			}
			index++;
		}
		m_main_ui.RegistBgAction(()=>{
			formation_list.Hide();
			ChangeMode(EditFormationSetMode.WAIT);
		});
		formation_list.Show();
		formation_list.Repostion();
	}

	private void Exec_LOAD()
	{
	}

	/// <summary>
	/// id is a list position. The old ship objects are released and destroyed before the new
	/// formation's ships are built.
	/// </summary>
	private void ChangeFormation(int id)
	{
		m_current_formation_index = id;
		foreach (var ship in m_ship_list)
		{
			ship.Release();
			GameObject.Destroy(ship.gameObject);
		}
		SetCurrentFormationInfo();
		SetFleetFormaition();
		// Moves the marker to the new formation's anchor.
		CreateAnchorSphere();
		if (EditMain.Instance.m_victory_mode_on)
		{
			ShowVictoryConditionList();
		}
	}

	private FormationDataWrapper[] SortFormationDataList()
	{
		// OrderBy is stable, so equal keys, such as several "-1" set names, keep list order.
		// Strings sort with the default comparer, not numerically.
		switch (m_sort_id)
		{
			case SortID.ID_ASC:
				return m_formation_data_list.OrderBy(n => n.index).ToArray();
			case SortID.ID_DESC:
				return m_formation_data_list.OrderByDescending(n => n.index).ToArray();
			case SortID.QUEST_ID_ASC:
				return m_formation_data_list.OrderBy(n => n.set_name).ToArray();
			case SortID.QUEST_ID_DESC:
				return m_formation_data_list.OrderByDescending(n => n.set_name).ToArray();
			case SortID.TEMPLETE_ID_ASC:
				return m_formation_data_list.OrderBy(n=> n.template_id).ToArray();
			case SortID.TEMPLETE_ID_DESC:
				return m_formation_data_list.OrderByDescending(n => n.template_id).ToArray();
			case SortID.POWER_ASC:
				return m_formation_data_list.OrderBy(n => n.fighting_power).ToArray();
			case SortID.POWER_DESC:
				return m_formation_data_list.OrderByDescending(n => n.fighting_power).ToArray();
		}
		// Reached only for MAX.
		return m_formation_data_list.OrderBy(n => n.index).ToArray();
	}

	private void Init_SAVE()
	{
		if (m_ship_list.Count > 0)
		{
			// A formation with ships that do not fit on the sortie lines cannot be saved while
			// auto-align is on.
			if (EditMain.s_auto_align_on && m_sortie_line_manager.OverFlow)
			{
				ShowWarn("配置できない船があるためセーブできません.");
				ChangeMode(EditFormationSetMode.NONE);
			}
			else
			{
				// On success, the mode stays SAVE, and Exec_SAVE returns to NONE on the next
				// frame.
				SaveForimation();
				ShowInfo(string.Format("{0}をセーブしました", m_formation_data_list[m_current_formation_index].data.code_name));
			}
		}
		else
		{
			ShowWarn("船が配置されていないためセーブできません.");
			ChangeMode(EditFormationSetMode.NONE);
		}
	}

	private void Exec_SAVE()
	{
		ChangeMode(EditFormationSetMode.NONE);
	}

	private void SaveForimation()
	{
		var anchor = m_fleet_setting_anchor;
		// Sorting by slot index makes the saved order follow the slots.
		m_ship_list = m_ship_list.OrderBy(n => n.m_index).ToList();

		List<BtlShipFormationOneData> placement_list = new List<BtlShipFormationOneData>(m_ship_list.Count);

		foreach (var ship in m_ship_list)
		{
			int file_id = ship.FILE_ID;
			int placement_id = ship.PLACEMENT_ID;
			// Offsets from the anchor are floored. For example, ship x 20.9 with anchor x 5 gives
			// 15.
			var posX = Mathf.Floor((float)(ship.Position.x - anchor.x));
			var posZ = Mathf.Floor((float)(ship.Position.z - anchor.z));
			var set_data = new BtlShipFormationOneData(file_id, placement_id, posX, posZ);
			placement_list.Add(set_data);
		}

		var start_posx = Mathf.Floor((float)(anchor.x));
		var start_posz = Mathf.Floor((float)(anchor.z));
		var key = m_formation_data_list[m_current_formation_index].data.key;
		var code_name = m_formation_data_list[m_current_formation_index].data.code_name;
		// The key and code name are kept. The victory conditions come from the work list, not the
		// old data.
		var formation_data = new BtlShipFormationData(key, code_name, start_posx, start_posz, m_dir,
			placement_list.ToArray(), m_victory_cond_works.ToArray());
		m_formation_data_list[m_current_formation_index].data = formation_data;
		// Only the power is recomputed; set_name and template_id stay as they were.
		m_formation_data_list[m_current_formation_index].fighting_power = CalcFightingPower();
		// Only a temporary copy is written here. m_modified lets WriteFormationData persist the
		// list later.
		EditSaveFormationData.SaveToTemp(m_formation_data_list.ToArray());
		m_modified = true;
	}

	private void Init_BATTLE()
	{
		BtlStartData btl_start_data = new BtlStartData();
		btl_start_data.battle_id = BATTLE_ID.TEST;
		btl_start_data.bg_model = "_other_rtsarea_ocean_01_01_";
		btl_start_data.bgm_name = "RTS_02";

		// The battle's victory conditions come from the defending formation.
		var victory_conds = m_formation_data_list[m_def_formation_index].data.victory_conditions;
		btl_start_data.quest_battle_response = new GameStartQuestBattleResponse();
		btl_start_data.quest_battle_response.victory_conditions = ConvertSvVictoryCondition(victory_conds);

		BtlStartPlayerData atk_player_data;
		// Player 0 is the attack formation at the origin and player 1 is the defence formation at
		// the enemy start, whatever anchors they were saved with.
		SetPlayerData(out atk_player_data, m_atk_formation_index, Vector3.zero);
		btl_start_data.player_data[0] = atk_player_data;

		BtlStartPlayerData def_player_data;
		SetPlayerData(out def_player_data, m_def_formation_index, BtlDef.PvP_ENEMY_INIT_POS);
		btl_start_data.player_data[1] = def_player_data;

		// GameWorkとTitleの起動用データを削除
		GameWork.s_btl_start_data = null;
		Title.s_btl_start_data = null;
		EditMain.s_btl_start_data = btl_start_data;

		// Stored so that the next Init restores this state.
		LAST_SELECT_FORMATION_INDEX = m_current_formation_index;
		LAST_SELECT_ATK_FORMATION_INDEX = m_atk_formation_index;
		LAST_SELECT_DEF_FORMATION_INDEX = m_def_formation_index;
		LAST_SELECT_SORT_ID = m_sort_id;
		LAST_SELECT_SEARCH_WORD = m_serach_word;
		FORMATION_DATA_LIST = m_formation_data_list;

		// NONE is entered before StartBattle, so the mode's setup runs while the editor is still
		// active.
		ChangeMode(EditFormationSetMode.NONE);
		m_edit_main.StartBattle();
	}

	private void Exec_BATTLE()
	{
	}

	private void SetPlayerData(out BtlStartPlayerData bspd, int index, Vector3 init_pos)
	{
		Vector3 anchor = Vector3.zero;
		float dir = 0.0f;
		int[] out_placement_file_ids = null;
		int[] out_placement_ids = null;
		// The anchor from the data is discarded; init_pos is used instead. The heading is kept.
		var ship_all_datas = ConvertShipAllData(ref anchor, ref dir, ref out_placement_file_ids, ref out_placement_ids, m_formation_data_list[index].data);

		bspd = new BtlStartPlayerData();
		bspd.init_pos = init_pos;
		bspd.init_dir = dir;
		bspd.active_ship_idx = 0;
		bspd.ship_data = new BtlStartShipData[ship_all_datas.Length];
		for (int i = 0; i < ship_all_datas.Length; i++)
		{
			var ship_all_data = ship_all_datas[i];
			var ship_data = new BtlStartShipData();
			ship_data.btl_ship_id = ship_all_data.ship_id;
			ship_data.ship_all_data = ship_all_data;
			bspd.ship_data[i] = ship_data;
		}
	}

	private void Init_DELETE()
	{
		// Fewer than two formations means the last one would go, so the delete is refused.
		if (m_formation_data_list.Count < 2)
		{
			ShowWarn("最後のフォーメーションは削除できません");
			ChangeMode(EditFormationSetMode.WAIT);
			return;
		}
		var message = string.Format("{0}を削除しますか？", m_formation_data_list[m_current_formation_index].data.code_name);
		// DeleteFormation runs only when the dialog is confirmed.
		m_main_ui.ShowDialog(message, DeleteFormation, ()=>{
			ChangeMode(EditFormationSetMode.WAIT);
		});
	}

	private void Exec_DELETE()
	{
	}

	/// <summary>
	/// After RemoveAt, the indexes are renumbered so that each wrapper's index again equals its
	/// list position. Init_LOAD and ChangeFormation depend on that, and new formations use Count as
	/// their index. The attack and defence marks move with their formations; a mark on the deleted
	/// one goes back to the first.
	/// </summary>
	private void DeleteFormation()
	{
		// The name is read before RemoveAt for the message.
		var del_name = m_formation_data_list[m_current_formation_index].data.code_name;
		m_formation_data_list.RemoveAt(m_current_formation_index);
		for (int i = 0; i < m_formation_data_list.Count; i++)
		{
			m_formation_data_list[i].index = i;
		}
		// For example, deleting index 2 moves an attack mark at 4 to 3, and an attack mark at 2 to
		// 0.
		if (m_atk_formation_index > m_current_formation_index) m_atk_formation_index--;
		else if (m_atk_formation_index == m_current_formation_index) m_atk_formation_index = 0;
		if (m_def_formation_index > m_current_formation_index) m_def_formation_index--;
		else if (m_def_formation_index == m_current_formation_index) m_def_formation_index = 0;
		// After a delete, the editor always shows the first formation.
		ChangeFormation(0);
		ShowInfo(string.Format("{0}を削除しました", del_name));
		m_modified = true;
		ChangeMode(EditFormationSetMode.WAIT);
	}

	private void Init_RENAME()
	{
		LockCamera();
		var message = m_formation_data_list[m_current_formation_index].data.code_name;
		ShowFormationInput(message, RenameFormation);
	}

	private void Exec_RENAME()
	{
	}

	private void RenameFormation(string formation_name)
	{
		// Only the name changes; the key stays, and the name is stored uppercase.
		m_formation_data_list[m_current_formation_index].data.code_name = formation_name.ToUpper();
		SetCurrentFormationInfo();
	}

	// Outside
	public void OnTap(Vector2 pos)
	{
		// Taps on UI never reach the scene handlers. The drag forwarders below have no such check.
		if (IsOnUI(pos))
		{
			return;
		}

		if (onTapEvent != null)
		{
			onTapEvent(pos);
		}
	}

	public void OnDragMove(Vector2 pos,Vector2 delta)
	{
		if (onDragMoveEvent != null)
		{
			onDragMoveEvent(pos,delta);
		}
	}

	public void OnDragEnd(Vector2 end_pos)
	{
		if (onDragEndEvent != null)
		{
			onDragEndEvent(end_pos);
		}
	}

	public void OnLongPress(Vector2 pos)
	{
		if (IsOnUI(pos))
		{
			return;
		}

		if (onLongPressEvent != null)
		{
			onLongPressEvent(pos);
		}
	}

	public void OnPress(int fingerIndex, Vector2 fingerPos)
	{
		if (IsOnUI(fingerPos))
		{
			return;
		}

		if (onPressEvent != null)
		{
			onPressEvent(fingerIndex,fingerPos);
		}
	}

	public bool IsOnUI(Vector2 pos)
	{
		RaycastHit? hit;
		// The hit itself is discarded; only whether UIManager found one matters.
		return UIManager.TryGetHit(ref pos, out hit);
	}

	public void OnClick_NEW()
	{
		m_ui.Ship.Hide();
		ChangeMode(EditFormationSetMode.NEW);
	}

	public void OnClick_LOAD()
	{
		m_ui.Ship.Hide();
		ChangeMode(EditFormationSetMode.LOAD);
	}

	public void OnClick_SAVE()
	{
		ChangeMode(EditFormationSetMode.SAVE);
	}

	public void OnClick_BATTLE()
	{
		ChangeMode(EditFormationSetMode.BATTLE);
	}

	public void OnClick_MARK_ATK()
	{
		// Marks the current formation. The label is refreshed so the mark appears immediately.
		m_atk_formation_index = m_current_formation_index;
		SetCurrentFormationInfo();
	}

	public void OnClick_MARK_DEF()
	{
		m_def_formation_index = m_current_formation_index;
		SetCurrentFormationInfo();
	}

	public void OnClick_INFO_CLOSE()
	{
		OnEndMode_INFO();
	}

	public void OnClick_DELETE()
	{
		m_ui.Ship.Hide();
		ChangeMode(EditFormationSetMode.DELETE);
	}

	public void OnClick_RENAME()
	{
		m_ui.Ship.Hide();
		ChangeMode(EditFormationSetMode.RENAME);
	}

	public void OnClick_COPY()
	{
		// A reference, so a save or rename of that formation before pasting changes what is
		// pasted.
		m_copy_temp = m_formation_data_list[m_current_formation_index];
		ShowInfo(string.Format("{0}をコピーしました", m_copy_temp.data.code_name));
	}

	public void OnClick_PASTE()
	{
		if (m_copy_temp != null)
		{
			Action ok_aciton =  ()=>
			{
				// The target keeps its key, code name, index, set name and template id. Ships,
				// heading, victory conditions and power come from the clone.
				var prev = m_formation_data_list[m_current_formation_index];
				var key = new IdKey(prev.data.key.id);
				var code_name = prev.data.code_name;
				var index = prev.index;
				var set_name = prev.set_name;
				var template_id = prev.template_id;
				prev = m_copy_temp.Clone();
				prev.data.key = key;
				prev.data.code_name = code_name;
				prev.index = index;
				prev.set_name = set_name;
				prev.template_id = template_id;
				m_formation_data_list[m_current_formation_index] = prev;
				ShowInfo(string.Format("{0}を貼り付けました", m_copy_temp.data.code_name));
				// Rebuilds the ships from the pasted data.
				ChangeFormation(m_current_formation_index);
			};
			var message = string.Format("現在のフォーメーションに{0}を貼り付けて良いですか？", m_copy_temp.data.code_name);
			m_main_ui.ShowDialog(message, ok_aciton, ()=>{
				ChangeMode(EditFormationSetMode.WAIT);
			});
		}
		else
		{
			ShowWarn("コピーボタンがまだ押されてないです");
		}
	}

	public void OnClick_NEXT()
	{
		// Wraps around. With 5 formations, moving forward from index 4 gives 0.
		var id = m_current_formation_index + 1;
		if (id >= m_formation_data_list.Count)
		{
			id = 0;
		}
		ChangeFormation(id);
	}

	public void OnClick_PREV()
	{
		// With 5 formations, moving back from index 0 gives 4.
		var id = m_current_formation_index - 1;
		if (id < 0)
		{
			id = m_formation_data_list.Count - 1;
		}
		ChangeFormation(id);
	}

	public void OnClick_ALIGN()
	{
		// Forces alignment even when auto-align is off.
		AlignShip(true);
	}

	public void SwitchAnchor(AD_TYPE ad_type)
	{
		// The anchor and marker move to the chosen side. Ships move only if AlignShip runs its
		// alignment.
		m_ad = ad_type;
		m_fleet_setting_anchor = s_anchor[(int)m_ad];
		m_anchor_sphere.transform.position = m_fleet_setting_anchor;
		AlignShip();
	}

	private bool TryGetHitEditShip(Vector2 pos, out EditShipWrapper ship)
	{
		Ray ray = Camera.main.ScreenPointToRay(pos);
		ship = null;
		RaycastHit hit;
		// The first hit on any layer decides.
		if (Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
			EditTapObject edit_tap_obj = hit.collider.gameObject.GetComponent<EditTapObject>();
			if (edit_tap_obj != null)
			{
				// A tap object of type NONE is taken to be a ship wrapper and cast.
				if((int)edit_tap_obj.m_obj_type == (int)TAP_OBJ_TYPE.NONE)
				{
					ship = (EditShipWrapper)edit_tap_obj;
				}
			}
		}
		return ship != null;
	}

	private bool GetHitSelectedShip(Vector2 pos, EditShipWrapper selected_ship)
	{
		Ray ray = Camera.main.ScreenPointToRay(pos);
		// RaycastAll still finds the selected ship when other colliders are in front of it.
		RaycastHit[] hits = Physics.RaycastAll(ray);
		for(int i = 0;i < hits.Length; ++i)
		{
			EditShipWrapper ship = hits[i].collider.gameObject.GetComponent<EditShipWrapper>();
			if (ship != null)
			{
				if (ship == selected_ship)
				{
					return true;
				}
			}
		}
		return false;
	}

	private void MoveShipPlace(Vector2 pos, Vector2 delta)
	{
		Vector3 drag_pos = Vector3.zero;
		Vector3 prev_pos = Vector3.zero;
		// Both the current and the previous screen points must hit the ocean layer, or the ship
		// does not move.
		if (TryGetScreenToOceanPoint(pos, out drag_pos))
		{
			if (TryGetScreenToOceanPoint(pos - delta,out prev_pos))
			{
				// The world-space difference of the two ocean points gives the move vector.
				Vector3 target_pos = drag_pos - prev_pos;
				if (m_select_ship != null)
				{
					m_select_ship.Move(target_pos);
				}
			}
		}
	}

	private bool TryGetScreenToOceanPoint(Vector2 pos, out Vector3 ocean_point)
	{
		var ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		LayerMask layer = 1 << (int)ShipLayerType.FORT;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, layer))
		{
			ocean_point = hit.point;
			return true;
		}
		ocean_point = Vector3.zero;
		return false;
	}

	/// <summary>
	/// Returns false and sets hit_ship on the first overlap with another ship. It returns true when
	/// nothing overlaps.
	/// </summary>
	private bool IntersectsShip(ref EditShipWrapper hit_ship)
	{
		foreach (var ship in m_ship_list)
		{
			if (ship != m_select_ship)
			{
				var bounds = ship.collider.bounds;
				if (bounds.Intersects(m_select_ship.collider.bounds))
				{
					hit_ship = ship;
					return false;
				}
			}
		}
		return true;
	}
	
	private void LockCamera()
	{
		m_main_camera.Lock();
	}

	private void UnLockCamera()
	{
		m_main_camera.UnLock();
	}

	private void ShowInfo(string msg)
	{
		m_ui.ShowInfo(msg);
		m_message_timer = 2;
	}

	private void ShowWarn(string msg)
	{
		m_ui.ShowWarn(msg);
		m_message_timer = 2;
	}

	private void ShowError(string msg)
	{
		m_ui.ShowError(msg);
		m_message_timer = 2;
	}

	public void SetVictoryCondition()
	{
		// Dispatches on the runtime type of the last tapped object. A ship passes -1 as its index.
		if(m_selected_obj is EditShipWrapper)
		{
			SetVictoryCondition(VICTORY_CONDITION_TGT_TYPE.SHIP,
				                m_selected_obj.ship_index, 
				                -1,
				                m_selected_obj.transform);
		}
		else if (m_selected_obj is EditChara)
		{
			SetVictoryCondition(VICTORY_CONDITION_TGT_TYPE.CHARA,
								m_selected_obj.ship_index,
								m_selected_obj.m_index, 
								m_selected_obj.transform);
		}
		else if (m_selected_obj is EditShipObject)
		{
			SetVictoryCondition(VICTORY_CONDITION_TGT_TYPE.SHIP_OBJECT,
								m_selected_obj.ship_index,
								m_selected_obj.m_index,
								m_selected_obj.transform);
		}
		ShowVictoryConditionList();
	}

	public void SetVictoryCondition(VICTORY_CONDITION_TGT_TYPE tgt_type, int ship_idx, int index, Transform t = null)
	{
		switch (tgt_type)
		{
		// NONE and CHARA_ALL each replace the whole list with a single entry.
		case VICTORY_CONDITION_TGT_TYPE.NONE:
			m_victory_cond_works.Clear();
			m_victory_cond_works.Add(new BtlVictoryConditionData(VICTORY_CONDITION_TGT_TYPE.NONE, -1, -1));
			break;
		case VICTORY_CONDITION_TGT_TYPE.CHARA_ALL:
			m_victory_cond_works.Clear();
			m_victory_cond_works.Add(new BtlVictoryConditionData(VICTORY_CONDITION_TGT_TYPE.CHARA_ALL, -1, -1));
			break;
		case VICTORY_CONDITION_TGT_TYPE.SHIP:
		case VICTORY_CONDITION_TGT_TYPE.CHARA:
		case VICTORY_CONDITION_TGT_TYPE.SHIP_OBJECT:
		default:
			// For example, a list holding only NONE plus SHIP 2 becomes a list holding only SHIP
			// 2, because the fleet-wide entries are removed first.
			if (HasVictoryCondition(tgt_type, ship_idx, index))
			{
				ShowWarn("既に勝利条件に設定されています.");
			}
			else if (m_victory_cond_works.Count < 10)
			{
				m_victory_cond_works = m_victory_cond_works.Where(cond => cond.tgt_type != VICTORY_CONDITION_TGT_TYPE.NONE && cond.tgt_type != VICTORY_CONDITION_TGT_TYPE.CHARA_ALL).ToList();
				m_victory_cond_works.Add(new BtlVictoryConditionData(tgt_type, ship_idx, index));
				ShowInfo("勝利条件を設定しました.");
			}
			else
			{
				ShowWarn("勝利条件の最大設定数を超えています.");
			}
			break;
		}
	}

	public void DeleteVictoryCondition()
	{
		if (m_selected_obj is EditShipWrapper)
		{
			DeleteVictoryCondition(VICTORY_CONDITION_TGT_TYPE.SHIP,
				m_selected_obj.ship_index,
				-1,
				m_selected_obj.transform);
		}
		else if (m_selected_obj is EditChara)
		{
			DeleteVictoryCondition(VICTORY_CONDITION_TGT_TYPE.CHARA,
								m_selected_obj.ship_index,
								m_selected_obj.m_index,
								m_selected_obj.transform);
		}
		else if (m_selected_obj is EditShipObject)
		{
			DeleteVictoryCondition(VICTORY_CONDITION_TGT_TYPE.SHIP_OBJECT,
								m_selected_obj.ship_index,
								m_selected_obj.m_index,
								m_selected_obj.transform);
		}
		ShowVictoryConditionList();
	}

	public void DeleteVictoryCondition(VICTORY_CONDITION_TGT_TYPE tgt_type, int ship_idx, int index, Transform t = null)
	{
		// Only the first condition that matches all three fields is removed.
		var del_cond_data = m_victory_cond_works.Where(delegate(BtlVictoryConditionData cond)
		{
			return (cond.tgt_type == tgt_type && cond.ship_index == ship_idx && cond.index == index);
		} ).FirstOrDefault();
		if (del_cond_data != null)
		{
			m_victory_cond_works.Remove(del_cond_data);
			ShowInfo("勝利条件を解除しました.");
		}
		else
		{
			ShowWarn("勝利条件として設定されていません.");
		}
	}

	public void ShowVictoryConditionList()
	{
		EditList list = m_main_ui.VictoryCondList;
		list.Relase();
		// Conditions with the same label are listed once.
		HashSet<string> cache_list = new HashSet<string>();
		foreach (var cond in m_victory_cond_works)
		{
			cache_list.Add(GetVictoryConditionName(cond.tgt_type, cond.ship_index, cond.index));
		}
		foreach (var cond_name in cache_list)
		{
			var parts = EditPartsPool.GetParts(EditPartsType.VICTORY_COND_PARTS);
			if (parts)
			{
				list.AddChild(parts);
				parts.transform.localScale = Vector3.one;
				EditVictoryCondListPart part = parts.GetComponent<EditVictoryCondListPart>();
				part.Init();
				part.m_txt.text = cond_name;
			}
		}
		list.Show();
		list.Repostion();
	}

	public bool HasVictoryCondition(VICTORY_CONDITION_TGT_TYPE tgt_type, int ship_idx, int index)
	{
		// NONE entries are always stored with index -1, so the lookup uses -1 too.
		if (tgt_type == VICTORY_CONDITION_TGT_TYPE.NONE)
		{
			index = -1;
		}
		var result = m_victory_cond_works.Where(n => n.tgt_type == tgt_type && n.ship_index == ship_idx && n.index == index).Count();
		return result > 0;
	}

	public SvVictoryCondition[] ConvertSvVictoryCondition(BtlVictoryConditionData[] btl_victory_cond)
	{
		// Copies each condition field by field, keeping the same order.
		SvVictoryCondition[] ret = new SvVictoryCondition[btl_victory_cond.Length];
		for (int i = 0; i < ret.Length; i++)
		{
			ret[i] = new SvVictoryCondition();
			ret[i].cond_tgt = (int)btl_victory_cond[i].tgt_type;
			ret[i].ship_index = btl_victory_cond[i].ship_index;
			ret[i].tgt_index = btl_victory_cond[i].index;
		}
		return ret;
	}

	private string GetVictoryConditionName(VICTORY_CONDITION_TGT_TYPE tgt_type, int ship_index, int index)
	{
		// An unlisted type gives an empty label.
		string ret = string.Empty;
		switch (tgt_type)
		{
		case VICTORY_CONDITION_TGT_TYPE.NONE:
            ret = "船団の全滅";
            break;
        case VICTORY_CONDITION_TGT_TYPE.CHARA_ALL:
            ret = "兵の全滅";
            break;
        case VICTORY_CONDITION_TGT_TYPE.SHIP:
            ret = string.Format("船:{0}を倒せ", ship_index);
			break;
		case VICTORY_CONDITION_TGT_TYPE.CHARA:
			ret = string.Format("船:{0}の兵:{1}を倒せ", ship_index, index);
			break;
		case VICTORY_CONDITION_TGT_TYPE.SHIP_OBJECT:
			ret = string.Format("船:{0}の施設:{1}を倒せ", ship_index, index);
			break;
		}
		return ret;
	}

	private SvShipAllData[] ConvertShipAllData(ref Vector3 init_pos, ref float init_dir, ref int[] out_placement_file_id, ref int[] out_placement_id, BtlShipFormationData formation)
	{
		// Passes straight through to FormationData.ConvertShipAllData.
		var result = FormationData.ConvertShipAllData(ref init_pos, ref init_dir, ref out_placement_file_id, ref out_placement_id, formation);
		return result;
	}
}
