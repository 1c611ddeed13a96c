/*
 * Shows the popup of buttons, labels and upgrade costs that floats over the ship selected in fleet
 * placement, and sends its button clicks to the fleet manager. Load must run before anything else:
 * it fetches SimMain and FleetSetManager, hooks the six button handlers and hides all three button
 * sets. The state classes call OnSelectShip when a ship is selected and MoveShipItemObject every
 * frame, and SetActiveShipItemObject picks the visible set from the ship's building flag and
 * level. Each click handler reads the manager's currently selected ship rather than keeping its
 * own reference.
 */
using UnityEngine;
using ServerDataDefine;
using MenuPopUp;

public class FleetSetUI : MonoBehaviour {
	[SerializeField]
	public UIButton m_info_button;
	[SerializeField]
	public UIButton m_upgrade_button;
	[SerializeField]
	public UIButton m_build_info_button;
	[SerializeField]
	public UIButton m_build_cancel_button;
	[SerializeField]
	public UIButton m_complete_button;
	[SerializeField]
	public UIButton m_info_button_03;
	[SerializeField]
	private GameObject m_parent_root;
	[SerializeField]
	private GameObject m_set_01;
	[SerializeField]
	private GameObject m_set_02;
	[SerializeField]
	private GameObject m_set_03;
	[SerializeField]
	private UICustomLabel m_upgrade_cost_label;
	[SerializeField]
	private UILabel m_info_label;
	[SerializeField]
	private UILabel m_upgrade_label;
	[SerializeField]
	private GameObject m_upgrade_drawing_obj;
	[SerializeField]
	private UILabel m_upgrade_drawing_cost;
	[SerializeField]
	private UILabel m_info_label_03;
	[SerializeField]
	private SetUIParam m_param;

	private FleetSetManager m_fleet_set;
	private SimMain m_sim_main;
	private SelectTabMenu m_select_tab_menu;
	/// <summary>
	/// Level of the ship last shown with can_set true; MoveShipItemObject compares it with the
	/// selected ship's level to notice a level change and rebuild the sets.
	/// </summary>
	private int m_ship_level;

	/// <summary>
	/// These sprite names are swapped onto m_info_button and m_upgrade_button: an unplaced (temp)
	/// ship gets no/yes, a placed ship gets info/up.
	/// </summary>
	private string m_no_sprite = "common_button_no";
	private string m_yes_sprite = "common_button_yes";
	private string m_info_sprite = "common_button_info";
	private string m_upgrade_sprite = "common_button_up";

	public UILabel LevelLabel { get { return m_param.m_level_value; } }
	public GameObject ShipDesignDrawing { get { return m_upgrade_drawing_obj; } }

	public void Load() {
		m_sim_main = SimMain.GetSimMain();
		m_fleet_set = m_sim_main.GetFleetSetManager;
		UIEventListener.Get(m_info_button.gameObject).onClick += this.OnInfoButton;
		UIEventListener.Get(m_build_info_button.gameObject).onClick += this.OnBuildInfoButton;
		UIEventListener.Get(m_upgrade_button.gameObject).onClick += this.OnUpgradeButton;
		UIEventListener.Get(m_build_cancel_button.gameObject).onClick += this.OnCancellButton;
		UIEventListener.Get(m_complete_button.gameObject).onClick += this.OnCompleteButton;
		UIEventListener.Get(m_info_button_03.gameObject).onClick += this.OnInfoButton;
		m_set_01.SetActive(false);
		m_set_02.SetActive(false);
		m_set_03.SetActive(false);
	}

	public void OnSelectShip(SimShip ship, bool can_set) {
		SetActiveShipItemObject(ship, can_set);
		MoveShipItemObject(ship);
	}

	/// <summary>
	/// When can_set is true exactly one set is shown: set 02 while the user ship's is_building is
	/// 1, set 01 when not building and the level is below the length of the ship's level table, set
	/// 03 otherwise. Example: a five-entry level table with the ship at level 5 and not building
	/// shows set 03. When can_set is false everything is hidden.
	/// </summary>
	public void SetActiveShipItemObject(SimShip sim_ship, bool can_set) {
		if (can_set) {
			m_ship_level		 = sim_ship.m_ship_level;
			bool is_building	 = UserDataManager.Ships[sim_ship.m_user_ship_id].is_building == 1;
			SvShipData ship_data = BaseDataManager.GetSvShipData(sim_ship.m_ship_id);
			int max_lv			 = ship_data.level.Length;
			m_set_01.SetActive(!is_building && sim_ship.m_ship_level < max_lv);
			m_set_02.SetActive(is_building);
			m_set_03.SetActive(!is_building && !(sim_ship.m_ship_level < max_lv));
			// Labels and both costs are filled whichever set is shown; the cost helpers hide
			// themselves at level 0 and at SHIP_LEVEL_MAX.
			SetCommon(sim_ship.m_ship_id, sim_ship.m_ship_level);
			SetGoldCost(sim_ship.m_ship_id, sim_ship.m_ship_level, m_upgrade_cost_label);
			SetDrawingCost(sim_ship.m_ship_id, sim_ship.m_ship_level, m_upgrade_drawing_cost, m_upgrade_drawing_obj);
			// While building only set 02 is visible, so the set 01 button layout is left as it
			// was.
			if(!is_building) {
				if (sim_ship.m_is_temp) {
					SetBuildTemp(sim_ship);
				}
				else {
					// This check uses the stored user level against SimDef.SHIP_LEVEL_MAX, while
					// the set choice above uses the length of the level table.
					if (UserDataManager.Ships[sim_ship.m_user_ship_id].level >= SimDef.SHIP_LEVEL_MAX) {
						SetLavelMax(sim_ship);
					}
					else {
						SetUpgrade(sim_ship);
					}
				}
			}
		}
		else {
			CancellSelectShip();
		}
	}

	private void SetCommon(int ship_id, int now_level) {
		m_param.SetShip(ship_id, now_level);
		string upgrade_text = Localization.Get("SHIP_SET_UI_UPGRADE");
		m_upgrade_label.text = upgrade_text;
		string info_text = Localization.Get("SHIP_SET_UI_INFORMATION");
		m_info_label.text = info_text;
		m_info_label_03.text = info_text;
	}

	/// <summary>
	/// For an unplaced ship the info button becomes "no" and the upgrade button "yes", with the
	/// text labels hidden; OnInfoButton and OnUpgradeButton branch on the same m_is_temp flag to
	/// match.
	/// </summary>
	private void SetBuildTemp(SimShip ship) {
		m_upgrade_label.gameObject.SetActive(false);
		m_info_label.gameObject.SetActive(false);
		m_upgrade_button.gameObject.SetActive(true);
		m_info_button.normalSprite = m_no_sprite;
		m_upgrade_button.normalSprite = m_yes_sprite;		
	}

	private void SetUpgrade(SimShip ship) {
		m_upgrade_cost_label.gameObject.SetActive(true);
		m_upgrade_label.gameObject.SetActive(true);
		m_info_label.gameObject.SetActive(true);
		m_upgrade_button.gameObject.SetActive(true);
		m_info_button.normalSprite = m_info_sprite;
		m_upgrade_button.normalSprite = m_upgrade_sprite;
	}
	/// <summary>
	/// Only the info button stays usable; the upgrade button is hidden, so its sprite is left
	/// unchanged.
	/// </summary>
	private void SetLavelMax(SimShip ship) {
		m_upgrade_label.gameObject.SetActive(true);
		m_info_label.gameObject.SetActive(true);
		m_upgrade_button.gameObject.SetActive(false);
		m_info_button.normalSprite = m_info_sprite;
	}

	/// <summary>
	/// Hidden at level 0 and at or above SHIP_LEVEL_MAX; otherwise shows the upgrade cost tag text
	/// for the current level, recoloured by ColloringResourceText when the player lacks gold.
	/// </summary>
	private void SetGoldCost(int ship_id, int now_level, UICustomLabel gold_cost_label) {
		if (now_level == 0 || now_level >= SimDef.SHIP_LEVEL_MAX) {
			gold_cost_label.gameObject.SetActive(false);
		} else {
			gold_cost_label.gameObject.SetActive(true);
			string gold_text = SimFunc.ShipUpgradeCostTagText(ship_id, now_level);
			if (!SimFunc.IsHaveEnoughGold(ship_id, now_level)) {
				SimFunc.ColloringResourceText(ref gold_text);
			}
			gold_cost_label.SetTagText(gold_text);
		}
	}

	/// <summary>
	/// Reads the level data of the next level, so a level 3 ship checks level 4's req_drawings; the
	/// drawing object is hidden when that is zero or less, and under the same level 0 and max rule
	/// as the gold cost.
	/// </summary>
	private void SetDrawingCost(int ship_id, int now_level, UILabel drawing_cost_label, GameObject drawing_obj) {
		if (now_level == 0 || now_level >= SimDef.SHIP_LEVEL_MAX) {
			drawing_obj.SetActive(false);
		}
		else {
			SvShipLevelData level_data = BaseDataManager.GetSvShipLevelData(ship_id, now_level + 1);
			if (level_data.req_drawings <= 0) {
				drawing_obj.SetActive(false);
				return;
			}
			else {
				drawing_obj.SetActive(true);
				string drawing_text = SimFunc.ShipUpgradeDrawingCostText(ship_id, now_level);
				if (!SimFunc.IsHaveEnoughDrawing(ship_id, now_level)) {
					SimFunc.ColloringResourceText(ref drawing_text);
				}
				drawing_cost_label.text = drawing_text;
			}
		}
	}

	/// <summary>
	/// If the selected ship's level differs from m_ship_level while set 01 or 02 is showing, that
	/// frame rebuilds the sets instead of moving the popup; a null ship does nothing.
	/// </summary>
	public void MoveShipItemObject(SimShip target_ship) {
		if (target_ship != null && m_ship_level != target_ship.m_ship_level) {
			if (m_set_01.activeSelf || m_set_02.activeSelf) {
				SetActiveShipItemObject(target_ship, true);
			}
		} else if (target_ship != null){
			var screen_pos = SimMain.GetSimMain().GetCamera.m_camera.WorldToScreenPoint(target_ship.transform.position);
			var panel = GetComponent<UIPanel>();
			// Converts screen pixels to panel units centred on the screen middle: with a 1920
			// pixel screen, a 960 unit panel and the ship at x 1440, x = (1440 - 960) / (1920 /
			// 960) = 240.
			float x = (screen_pos.x - Screen.width * 0.5f) / (Screen.width / panel.width);
			float y = (screen_pos.y - Screen.height * 0.5f) / (Screen.height / panel.height);
			var pos = new Vector3(x, y, 0);
			if (m_parent_root.activeSelf) {
				m_parent_root.transform.localPosition = pos;
			}
		}
	}

	/// <summary>
	/// Hides the three sets and the parameter panel but leaves m_ship_level as it was.
	/// </summary>
	public void CancellSelectShip() {
		m_set_01.SetActive(false);
		m_set_02.SetActive(false);
		m_set_03.SetActive(false);
		m_param.gameObject.SetActive(false);
	}

	/// <summary>
	/// Also wired to the set 03 info button; for an unplaced ship it acts as the "no" button and
	/// cancels the build.
	/// </summary>
	private void OnInfoButton(GameObject go) {
		SimShip sim_ship = m_fleet_set.m_selected_sim_ship;
		if (sim_ship.m_is_temp) {
			OnClickBuildCancell(sim_ship);
		} else {
			OnClickInfoButton(sim_ship);
		}
	}

	private void OnUpgradeButton(GameObject go) {
		SimShip sim_ship = m_fleet_set.m_selected_sim_ship;
		if (sim_ship.m_is_temp) {
			OnClickBuildOK(sim_ship);
		} else {
			OnClickUpgradeButton(sim_ship);
		}
	}

	private void OnBuildInfoButton(GameObject go) {
		SimShip sim_ship = m_fleet_set.m_selected_sim_ship;
		SetActiveShipInfoWindow(sim_ship);
	}

	/// <summary>
	/// After the cancel sound a BUILD_QUIET dialog asks for confirmation, and CancelUserShip runs
	/// only on an OK reply.
	/// </summary>
	private void OnCancellButton(GameObject go) {
		SeManager.PlayCancel();
		SimShip sim_ship = m_fleet_set.m_selected_sim_ship;
		StopBuildUpgrade(sim_ship);
	}

	private void OnCompleteButton(GameObject go) {
		QuickComplete(m_fleet_set.m_selected_sim_ship);
	}

	/// <summary>
	/// The seconds left until the ship's last_build_end_time are turned into a consume amount,
	/// tracked, and sent with an immediate build request carrying the ship's x and z. The first
	/// callback returns the mode to NONE unless denied; on success the first returned ship's data
	/// is copied into UserDataManager.Ships under its key, then the manager finishes the build and
	/// all user ships are moved by coroutine.
	/// </summary>
	private void QuickComplete(SimShip ship) {
		Debug.LogError("しばらく使用されていません、正常に動いていない可能性があります");
		var timespan = TimeUtil.GetDateTime(UserDataManager.Ships[ship.m_user_ship_id].last_build_end_time) - TimeUtil.Now;
		var time = (float)timespan.TotalSeconds;
		var consume = ResourceConsumeManager.GetExchangeResult(ExchangeType.TIME, time);
		Valletor.Scripts.Trackers.ValletorTrackingController.Instance.trackSpendGems("construction_speed_up", consume);
		// Time and position are truncated to int: 90.7 seconds left is passed as 90.
		ResourceConsumeManager.Consume(ConsumeType.Time, (int)time, (deny) => {
			if (!deny) {
				m_fleet_set.ChangeFormationSetMode(FormationSetMode.NONE);
			}
		}, false, GameImmediateBuildUserShipRequest.Create(ship.m_user_ship_id, consume, (int)ship.m_ship_pos.x, (int)ship.m_ship_pos.z), (success, response) => {
			if (success) {
				var result = (GameImmediateBuildUserShipResponse)response;
				// Only ships[0] is read; if it is null the local data stays as it was, but
				// ImmediatelyBuild and the move still run.
				SvShipAllData s = result.ships[0];
				if (s != null) {
					SvShipAllData ship_data = UserDataManager.Ships[s.key];
					ship_data.level = s.level;
					ship_data.is_building = s.is_building;
					ship_data.last_build_start_time = s.last_build_start_time;
					ship_data.last_build_end_time = s.last_build_end_time;
					ship_data.objdata = s.objdata;
				}
				m_fleet_set.ImmediatelyBuild(ship);
				StartCoroutine(m_sim_main.m_sim_com.MoveAllUserShip());
			}
		});
	}

	private void OnClickInfoButton(SimShip ship) {
		SetActiveShipInfoWindow(ship);
	}

	/// <summary>
	/// ConfirmShipPos runs and the popup is hidden before the upgrade window opens; OK starts the
	/// upgrade and then returns the mode to NONE, Cancel only returns to NONE.
	/// </summary>
	private void OnClickUpgradeButton(SimShip ship) {
		m_fleet_set.ConfirmShipPos();
		OpenShipUpgradeInfoWindow(ship);
	}

	private void OnClickBuildCancell(SimShip ship) {
		SeManager.PlayCancel();
		m_fleet_set.DestroyTempUserShip();
	}

	/// <summary>
	/// A position outside the fleet area or on an island only shows a message and keeps the temp
	/// ship. Otherwise the ship is built while m_ship_list.Count is at most SIM_SHIP_MAX, so a list
	/// with exactly SIM_SHIP_MAX entries still builds; above that the temp ship is destroyed and
	/// the full message shown.
	/// </summary>
	private void OnClickBuildOK(SimShip ship) {
		if (!ship.IsInsideFleetArea() || SimIslandColChecker.Instance.IsOnIsland(ship)) {
			CantSetPlace();
		}
		else { 
			if (m_fleet_set.m_ship_list.Count <= SimDef.SIM_SHIP_MAX) {
				m_fleet_set.BuildParmanentUserShip();
			}
			else {
				m_fleet_set.DestroyTempUserShip();
				FullShipCount();
			}
		}
	}

	/// <summary>
	/// The mode goes to NONE before the info window opens; if the window closes with an id above 0,
	/// that ship is selected again.
	/// </summary>
	private void SetActiveShipInfoWindow(SimShip ship) {

		m_fleet_set.ChangeFormationSetMode(FormationSetMode.NONE);
		System.Action<long> on_close_action = (id) => {
			if (id > 0) {
				m_fleet_set.SelectShip(id);
			}
		};
		m_sim_main.GetSimUI.m_ship_info_window.OpenWindow(ship.m_user_ship_id, on_close_action);
	}

	private void OpenShipUpgradeInfoWindow(SimShip ship) {
		CancellSelectShip();
		System.Action action_OK = () => {
			m_fleet_set.StartUpgradeUserShip(ship, null);
			m_fleet_set.ChangeFormationSetMode(FormationSetMode.NONE);
		};
		System.Action action_Cancel = () => {
			m_fleet_set.ChangeFormationSetMode(FormationSetMode.NONE);
		};
		ShipUpgradeInfoWindow.Open(ship.m_user_ship_id, action_OK, action_Cancel);
	}



	private void FullShipCount() {
		string msg = Localization.Get("DIALOG_CONTEXT_FULL_SHIP_COUNT");
		SingletonBase<UIInstantMessage>.Instance.Add(msg);
		m_fleet_set.ChangeFormationSetMode(FormationSetMode.NONE);
	}

	private void CantSetPlace() {
		string msg = Localization.Get("SHIP_PLACEMENT_ERROR_PLACE_POINT");
		SingletonBase<UIInstantMessage>.Instance.Add(msg);
	}

	private void StopBuildUpgrade(SimShip ship) {
		System.Action<WindowResponse.Reply> on_close_action = (rep) => {
			if (rep == WindowResponse.Reply.OK) {
				m_fleet_set.CancelUserShip(ship);
			}
		};
		DialogMessage.Open(DIALOG_KIND.BUILD_QUIET, null, on_close_action);
	}
}
