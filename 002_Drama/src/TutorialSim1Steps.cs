using System.Collections.Generic;
using UnityEngine;

// イントロ母港チュートリアル（TutorialSim1）の各ステップ

/// <summary>
/// A command with nothing to do (and the fallback for an unknown one): done at once.
/// </summary>
public class TutorialSim1_Null : TutorialSimBase
{
	public TutorialSim1_Null()
	{
		m_done = true;
	}
}


/// <summary>
/// s1: points at the new-ship button; the tap opens the build list.
/// </summary>
public class TutorialSim1_BuildShip_1 : TutorialSimBase
{
	public TutorialSim1_BuildShip_1()
	{
		m_proc.Func = FocusBuildButton;
	}

	private void FocusBuildButton()
	{
		SimMain sim_main = GetLoadedSimMain();
		if (sim_main == null)
		{
			return;
		}

		GameObject button = sim_main.GetSimUI.m_sim_main_ui.BuildButton;
		if (!button.activeInHierarchy)
		{
			return;
		}

		ReviveTouch();
		FocusButton(button, UIAnchor.Side.Top, TapBuildButton);
		m_proc.Func = null;
	}

	private void TapBuildButton(GameObject go)
	{
		UIEventListener.Get(go).onClick(go);

		// The button ignores a tap while it is still sliding in, so the ring stays until the list
		// has opened.
		if (SelectTabMenu.s_select_tab_menu == null)
		{
			return;
		}

		DestroyFocusArrow();
		m_done = true;
	}
}


/// <summary>
/// s2: points at the ship to build in the build list; the tap puts it on the sea as a temporary
/// ship (the list's own handler) and the step ends once the camera has moved there.
/// </summary>
public class TutorialSim1_BuildShip_2 : TutorialSimBase
{
	private SelectTabItemPart m_item;
	private Drama.TimeCounter m_timer;

	public TutorialSim1_BuildShip_2()
	{
		m_proc.Func = FocusShipItem;
	}

	private void FocusShipItem()
	{
		SelectTabMenu menu = SelectTabMenu.s_select_tab_menu;
		if (menu == null || menu.m_list.m_items == null)
		{
			return;
		}

		m_item = FindShipToBuild(menu.m_list.m_items);
		if (m_item == null)
		{
			return;
		}

		UISprite sprite = m_item.BG;
		Bounds bounds = sprite.CalculateBounds();

		CreateFocusArrow();
		m_focus.SetTarget(m_item.gameObject, (int)(bounds.size.x * 2.5f), (int)(bounds.size.y * 2.5f), Vector3.zero, TapShipItem);
		m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
		m_proc.Func = null;
	}

	/// <summary>
	/// The shown row of the first unbuilt (level 0) ship, or the first shown row.
	/// </summary>
	private static SelectTabItemPart FindShipToBuild(List<SelectTabMenuListItem> items)
	{
		SelectTabItemPart first = null;
		foreach (SelectTabMenuListItem item in items)
		{
			if (item.icon == null)
			{
				continue;
			}
			if (first == null)
			{
				first = item.icon;
			}

			SvShipAllData ship_data;
			if (UserDataManager.Ships.TryGetValue(item.ItemData.personal_id, out ship_data) && ship_data.level == 0)
			{
				return item.icon;
			}
		}
		return first;
	}

	private void TapShipItem(GameObject go)
	{
		DestroyFocusArrow();

		m_item.m_item_button.onClick(m_item.m_item_button.gameObject);

		m_timer = new Drama.TimeCounter(0.5f);
		m_proc.Func = WaitShipPlaced;
	}

	private void WaitShipPlaced()
	{
		if (!m_timer.IsReached)
		{
			return;
		}

		m_done = true;
		m_proc.Func = null;
	}
}


/// <summary>
/// s3: points at the fleet panel's build (confirm) button shown for the placed ship; the tap
/// builds it.
/// </summary>
public class TutorialSim1_BuildShip_3 : TutorialSimBase
{
	public TutorialSim1_BuildShip_3()
	{
		m_proc.Func = FocusBuildConfirm;
	}

	private void FocusBuildConfirm()
	{
		SimMain sim_main = GetLoadedSimMain();
		if (sim_main == null)
		{
			return;
		}

		GameObject button = sim_main.GetSimUI.m_fleet_set_ui.m_upgrade_button.gameObject;
		if (!button.activeInHierarchy)
		{
			return;
		}

		ReviveTouch();
		FocusButton(button, UIAnchor.Side.Top, TapBuildConfirm);
		m_proc.Func = null;
	}

	private void TapBuildConfirm(GameObject go)
	{
		go.SendMessage("OnClick");
		DestroyFocusArrow();
		m_done = true;
	}
}


/// <summary>
/// s4: brings the camera to the pub and rings its icon; the tap opens the pub (the scout scene).
/// </summary>
public class TutorialSim1_Pub_1 : TutorialSimBase
{
	private const float MOVE_TIME = 0.2f;

	private SimIcon m_pub_icon;
	private Drama.TimeCounter m_timer;

	public TutorialSim1_Pub_1()
	{
		m_proc.Func = FindPub;
	}

	private void FindPub()
	{
		SimMain sim_main = GetLoadedSimMain();
		if (sim_main == null)
		{
			return;
		}

		m_pub_icon = null;
		foreach (SimIcon icon in sim_main.GetIconManager.m_sim_icon_)
		{
			if (icon != null && icon.gameObject.activeSelf && icon.m_icon_type == SIM_ICON_TYPE.PUB)
			{
				m_pub_icon = icon;
				break;
			}
		}
		if (m_pub_icon == null)
		{
			return;
		}

		SimCamera cam = sim_main.GetCamera;
		cam.MoveHorizontal(m_pub_icon.m_target_obj.transform.position, cam.gameObject.transform.rotation, cam.camera.orthographicSize, MOVE_TIME);
		m_timer = new Drama.TimeCounter(MOVE_TIME);
		m_proc.Func = FocusPub;
	}

	/// <summary>
	/// The ring is made after the camera move, so it is placed where the icon ends up.
	/// </summary>
	private void FocusPub()
	{
		if (!m_timer.IsReached)
		{
			return;
		}

		ReviveTouch();

		BoxCollider col = m_pub_icon.gameObject.GetComponent<BoxCollider>();
		CreateFocusArrow();
		m_focus.SetTarget_3D(m_pub_icon.gameObject, (int)(col.size.x * 2.5f), (int)(col.size.y * 2.5f), Vector3.up * 15, (int)col.size.x * 2, (int)col.size.y * 2, TapPub);
		m_arrow.SetTarget(m_focus, UIAnchor.Side.Top, Vector3.zero);
		m_proc.Func = null;
	}

	private void TapPub(GameObject go)
	{
		DestroyFocusArrow();

		// The icon's own tap opens the pub.
		go.SendMessage("OnClick");
		m_done = true;
	}
}


/// <summary>
/// s5: in the gacha scene, points at the scout button; the tap opens the scout shop.
/// </summary>
public class TutorialSim1_Gacha_1 : TutorialSimBase
{
	// ボタンの絵に合わせた固定サイズ
	private const int RING_WIDTH = 880;
	private const int RING_HEIGHT = 204;

	public TutorialSim1_Gacha_1()
	{
		m_proc.Func = FocusScoutButton;
	}

	private void FocusScoutButton()
	{
		GachaMain gacha_main = SingletonBase<SceneObject>.Instance as GachaMain;
		if (gacha_main == null || !SceneManager.IsDone)
		{
			return;
		}

		GameObject button = gacha_main.m_ui_main.m_btn_scout.gameObject;
		if (!button.activeInHierarchy)
		{
			return;
		}

		ReviveTouch();

		CreateFocusArrow();
		m_focus.SetTarget(button, RING_WIDTH, RING_HEIGHT, Vector3.zero, TapScout);
		m_arrow.SetTarget(m_focus, UIAnchor.Side.Top, Vector3.zero);
		m_proc.Func = null;
	}

	private void TapScout(GameObject go)
	{
		go.SendMessage("OnClick");
		DestroyFocusArrow();
		m_done = true;
	}
}


/// <summary>
/// s5_wait_direction: waits until the hero recruited in the scout shop has been shown and tapped
/// away.
/// </summary>
public class TutorialSim1_Gacha_WaitDirection : TutorialSimBase
{
	public TutorialSim1_Gacha_WaitDirection()
	{
		m_proc.Func = WaitDirection;
	}

	private void WaitDirection()
	{
		// The shop sets the direction's end handler just before it begins, so the step joins it
		// once it plays.
		HeroGetDirection direction = UnityEngine.Object.FindObjectOfType<HeroGetDirection>();
		if (direction == null || !direction.IsPlaying)
		{
			return;
		}

		direction.eventEnd += OnDirectionEnd;
		m_proc.Func = null;
	}

	private void OnDirectionEnd()
	{
		m_done = true;
	}
}


/// <summary>
/// s6_kill_touch: stops all touch while the drama moves on (back to the island); the next step
/// that waits for a tap gives it back.
/// </summary>
public class TutorialSim1_KillTouch : TutorialSimBase
{
	public TutorialSim1_KillTouch()
	{
		KillTouch();
		m_done = true;
	}
}


/// <summary>
/// s11: brings the camera to the player's (non-resource) ship and rings it; the tap selects it.
/// </summary>
public class TutorialSim1_UpgradeShip_1 : TutorialSimBase
{
	private const float MOVE_TIME = 0.2f;

	private SimShip m_ship;
	private Drama.TimeCounter m_timer;

	public TutorialSim1_UpgradeShip_1()
	{
		m_proc.Func = FindShip;
	}

	private void FindShip()
	{
		SimMain sim_main = GetLoadedSimMain();
		if (sim_main == null)
		{
			return;
		}

		m_ship = null;
		foreach (SimShip ship in sim_main.GetFleetSetManager.m_ship_list)
		{
			if (ship.m_ship_data.ship_type != BTL_SHIP_TYPE.RESOURCE_GOLD && ship.m_ship_data.ship_type != BTL_SHIP_TYPE.RESOURCE_FOOD)
			{
				m_ship = ship;
				break;
			}
		}
		if (m_ship == null)
		{
			return;
		}

		SimCamera cam = sim_main.GetCamera;
		cam.MoveHorizontal(m_ship.gameObject.transform.position, cam.transform.rotation, cam.camera.orthographicSize, MOVE_TIME, UITweener.Method.EaseInOut);
		m_timer = new Drama.TimeCounter(MOVE_TIME);
		m_proc.Func = FocusShip;
	}

	private void FocusShip()
	{
		if (!m_timer.IsReached)
		{
			return;
		}

		ReviveTouch();

		CreateFocusArrow();
		m_focus.SetTarget_3D(m_ship.gameObject, 300, 300, Vector3.up * 10, 300, 300, TapShip);
		m_arrow.SetTarget(m_focus, UIAnchor.Side.Top, Vector3.zero);
		m_proc.Func = null;
	}

	private void TapShip(GameObject go)
	{
		DestroyFocusArrow();
		m_ship.OnTapEvent();
		m_done = true;
	}
}


/// <summary>
/// s12: points at the fleet panel's upgrade button, then at the upgrade window's upgrade button;
/// the second tap upgrades the ship.
/// </summary>
public class TutorialSim1_UpgradeShip_2 : TutorialSimBase
{
	public TutorialSim1_UpgradeShip_2()
	{
		m_proc.Func = FocusUpgradeButton;
	}

	private void FocusUpgradeButton()
	{
		SimMain sim_main = GetLoadedSimMain();
		if (sim_main == null)
		{
			return;
		}

		GameObject button = sim_main.GetSimUI.m_fleet_set_ui.m_upgrade_button.gameObject;
		if (!button.activeInHierarchy)
		{
			return;
		}

		ReviveTouch();
		FocusButton(button, UIAnchor.Side.Top, TapUpgradeButton);
		m_proc.Func = null;
	}

	private void TapUpgradeButton(GameObject go)
	{
		UIEventListener.Get(go).onClick(go);
		DestroyFocusArrow();
		m_proc.Func = FocusWindowButton;
	}

	private void FocusWindowButton()
	{
		ShipUpgradeInfoWindow window = ShipUpgradeInfoWindow.Instance;
		if (window == null)
		{
			return;
		}

		GameObject button = window.UpgradeButton;
		if (!button.activeInHierarchy)
		{
			return;
		}

		FocusButton(button, UIAnchor.Side.Top, TapWindowButton);
		m_proc.Func = null;
	}

	private void TapWindowButton(GameObject go)
	{
		UIEventListener.Get(go).onClick(go);
		DestroyFocusArrow();
		m_done = true;
	}
}


/// <summary>
/// s16: points at the map button. The tap only ends the step: the intro itself moves on to the
/// next scene once the drama is over.
/// </summary>
public class TutorialSim1_MapButton_1 : TutorialSimBase
{
	public TutorialSim1_MapButton_1()
	{
		m_proc.Func = FocusMapButton;
	}

	private void FocusMapButton()
	{
		SimMain sim_main = GetLoadedSimMain();
		if (sim_main == null)
		{
			return;
		}

		GameObject button = sim_main.GetSimUI.m_sim_main_ui.MapButton;
		if (!button.activeInHierarchy)
		{
			return;
		}

		ReviveTouch();
		FocusButton(button, UIAnchor.Side.Top, TapMapButton);
		m_proc.Func = null;
	}

	private void TapMapButton(GameObject go)
	{
		SeManager.PlaySelect();
		DestroyFocusArrow();
		m_done = true;
	}
}
