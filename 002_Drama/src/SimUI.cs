using System;
using UnityEngine;

/// <summary>
/// The home island's interface: builds the menus and windows of the island in Load, and routes the
/// camera's touches either to the island itself (tap a landmark, ship or unit) or to the fleet's
/// current mode. FriendSimUI is the friend's-island counterpart.
/// </summary>
public class SimUI : MonoBehaviour
{
	const string SIM_MAIN_UI_PATH		= "Assets/Resources/Prefabs/Interfaces/Sim/sim_main_ui.prefab";
	const string BUILDING_SET_UI_PATH	= "Assets/Resources/Prefabs/Interfaces/Sim/SimBuildingSetUI.prefab";
	const string FLEET_SET_UI_PATH		= "Assets/Resources/Prefabs/Interfaces/Sim/FleetSetUI.prefab";

	// Layer of the tappable objects on the island.
	const int TAP_OBJ_LAYER = 17;

	// タップを管理するオブジェクト
	[SerializeField]
	private SimTapManager	m_tap_manager = null;

	// 船の位置を示す矢印
	public SimArrow			m_sim_arrow;
	// 建造中のゲージ
	public SimBuildProduct	m_sim_build_product;

	// Made in Load from their prefabs.
	[NonSerialized] public SimMainUI			m_sim_main_ui;
	[NonSerialized] public SimBuildingSetUI		m_building_set_ui;
	[NonSerialized] public FleetSetUI			m_fleet_set_ui;
	[NonSerialized] public ShipInfoWindow		m_ship_info_window;
	[NonSerialized] public HeroListWindow		m_hero_list_new;

	public void Load()
	{
		// The camera hands its touches to the tap manager beside it, so that is the one to use.
		SimTapManager camera_tap = SimMain.GetSimMain().GetCamera.GetComponent<SimTapManager>();
		if (camera_tap != null)
		{
			m_tap_manager = camera_tap;
		}

		UIManager.BeginGroup("sim");

		m_sim_main_ui		= UIManager.Create(SIM_MAIN_UI_PATH, PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center).GetComponent<SimMainUI>();
		m_building_set_ui	= UIManager.Create(BUILDING_SET_UI_PATH, PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center).GetComponent<SimBuildingSetUI>();
		m_fleet_set_ui		= UIManager.Create(FLEET_SET_UI_PATH, PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center).GetComponent<FleetSetUI>();
		m_ship_info_window	= ShipInfoWindow.Create();
		m_hero_list_new		= HeroListWindow.Create();

		UIManager.EndGroup();

		m_sim_main_ui.Load();
		m_building_set_ui.Load();
		m_fleet_set_ui.Load();
		m_sim_arrow.Load();
		m_sim_build_product.Load();

		SetSimUITapEvent();
	}

	public void Init()
	{
		m_sim_arrow.SetActivePosArrow(false);
		m_fleet_set_ui.CancellSelectShip();
	}

	private void InitTapEvent()
	{
		m_tap_manager.onTapEvent		= null;
		m_tap_manager.onDragMoveEvent	= null;
		m_tap_manager.onDragEndEvent	= null;
		m_tap_manager.onLongPressEvent	= null;
		m_tap_manager.onPressEvent		= null;
		m_tap_manager.onReleaseEvent	= null;
	}

	/// <summary>
	/// Touches go to the island: a tap picks what is under it.
	/// </summary>
	public void SetSimUITapEvent()
	{
		InitTapEvent();
		m_tap_manager.onTapEvent = OnTap;
	}

	/// <summary>
	/// Touches go to the fleet, whose current mode has set its handlers.
	/// </summary>
	public void SetFleetSetTapEvent()
	{
		InitTapEvent();
		FleetSetManager fleet = SimMain.GetSimMain().GetFleetSetManager;
		m_tap_manager.onTapEvent		= fleet.OnTap;
		m_tap_manager.onDragMoveEvent	= fleet.OnDragMove;
		m_tap_manager.onDragEndEvent	= fleet.OnDragEnd;
		m_tap_manager.onLongPressEvent	= fleet.OnLongPress;
		m_tap_manager.onPressEvent		= fleet.OnPress;
	}

	/// <summary>
	/// A tap on the island: every other selected landmark lets go, and the object hit takes the
	/// tap. A tap on empty ground or sea only lets go.
	/// </summary>
	public void OnTap(Vector2 pos)
	{
		// Taps on the interface are not for the island behind it.
		if (UIManager.IsHit(ref pos))
		{
			return;
		}

		SimTapObject tap_obj = null;
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(pos);
		if (Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << TAP_OBJ_LAYER))
		{
			tap_obj = hit.collider.gameObject.GetComponent<SimTapObject>();
		}

		SimMain.GetSimMain().GetBuildingManager.OnCancelAll(tap_obj);
		if (tap_obj != null)
		{
			tap_obj.OnTapEvent();
		}
	}

	/// <summary>
	/// The point on the island's sea level (y = 0) under a screen position.
	/// </summary>
	public Vector3 CalcScreen2SimGroundPos(Vector2 pos)
	{
		Ray ray = Camera.main.ScreenPointToRay(pos);
		Plane ground = new Plane(Vector3.up, Vector3.zero);
		float enter;
		if (ground.Raycast(ray, out enter))
		{
			return ray.GetPoint(enter);
		}
		return Vector3.zero;
	}
}
