/*
 * Manages the player's ships on the simulation map: it loads one SimShip per placed, built ship
 * record, sends touch input to per-mode delegates, and turns moves, builds, upgrades and dock-outs
 * into local data changes and server calls. ChangeFormationSetMode clears every input delegate and
 * the Procedure callback, then runs the Init_ method for the new mode, so each mode installs its
 * own handlers. Position and placement changes gather in a dictionary keyed by user ship id until
 * GetMovedShipList drains it. Static lists hold asset paths to load and must be built before they
 * are read, updated or disposed. Exec does nothing until Load has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valletor.Scripts.Trackers;

public partial class FleetSetManager : MonoBehaviour
{
	/// <summary>
	/// Local position where a temporary ship built by BuildTempUserShip starts before the
	/// free-space search moves it.
	/// </summary>
	[SerializeField]
	private Transform m_initial_build_pos;

	/// <summary>
	/// Fallback base positions, tried in order by GetEmptySpacePos when more than 50 steps around
	/// the current base find no free spot.
	/// </summary>
	[SerializeField]
	private Transform[] m_area_base_pos;

	/// <summary>
	/// Distance in local units that GetEmptySpacePos moves a ship on each back or left step.
	/// </summary>
	[SerializeField]
	private int m_slide_length;

	[SerializeField]
	private FleetSet_Select m_Select;

	[SerializeField]
	private FleetSet_Move m_Move;

	[SerializeField]
	private FleetSet_Build m_Build;

	[SerializeField]
	private FleetSet_DragBuild m_DragBuild;

	[SerializeField]
	private FleetSet_MoveTemp m_MoveTemp;

	[SerializeField]
	private FleetSet_DockOut m_DockOut;

	[SerializeField]
	private FleetSet_DragDockOut m_DragDockOut;

	/// <summary>
	/// Per-frame callback run by Exec; its Func is reset to null on every mode change.
	/// </summary>
	private Procedure m_Proc = new Procedure();

	public GameCamera m_sim_camera;

	/// <summary>
	/// Current selection; changing it through SelectSimShip releases the old ship first.
	/// </summary>
	public SimShip m_selected_sim_ship;

	/// <summary>
	/// Ships shown on the map, including a temporary ship while it is being placed.
	/// </summary>
	public List<SimShip> m_ship_list;

    private FormationSetMode m_set_mode;

	/// <summary>
	/// Keeps Exec idle until Load has built the ship list and entered NONE mode.
	/// </summary>
	private bool m_is_load_complete;

	private GameObject m_sim_ship_prefab;

	/// <summary>
	/// Pending changes keyed by user ship id, so a second change to the same ship overwrites the
	/// first. Null until the first change and again after GetMovedShipList reads it.
	/// </summary>
	private Dictionary<long, MovedShip> m_moved_ship_list;

	private SimMain m_sim_main;

	/// <summary>
	/// Null until MakeAssetBundleLoadTargetPaths runs and again after
	/// DisposeAssetBundleLoadTargetPaths.
	/// </summary>
	private static List<string> m_asset_list;

	private static List<string> m_friend_asset_list;

    /// <summary>
    /// Input handlers set by the current mode; Init and every mode change reset all of them to
    /// null.
    /// </summary>
    public OnTapDelegate onTapEvent;

    public OnDragMoveDelegate onDragMoveEvent;

    public OnDragEndDelegate onDragEndEvent;

    public OnLongPressDelegate onLongPressEvent;

    public OnPressDelegate onPressEvent;

	/// <summary>
	/// The main simulation takes precedence over the friend one; returns null when neither exists.
	/// </summary>
	public static List<SimShip> SimShipList
	{
		get
		{
			if (SimMain.GetSimMain() != null)
			{
				return SimMain.GetSimMain().GetFleetSetManager.m_ship_list;
			}
			if (FriendSimMain.GetFriendSimMain != null)
			{
				return FriendSimMain.GetFriendSimMain.GetFleetSetManager.m_ship_list;
			}
			return null;
		}
	}

	public FormationSetMode SetMode
	{
		get
		{
			return this.m_set_mode;
		}
	}

	public void Init()
	{
		this.m_selected_sim_ship = null;
		this.InitEventDelegate();
	}

	private void InitEventDelegate()
	{
		this.onTapEvent = null;
		this.onDragMoveEvent = null;
		this.onDragEndEvent = null;
		this.onLongPressEvent = null;
		this.onPressEvent = null;
	}

	/// <summary>
	/// Walks every ship record whatever its placement or level, so ships kept in the dock are
	/// included too; paths shared by several ships are added once per ship.
	/// </summary>
	public static void MakeAssetBundleLoadTargetPaths()
	{
		FleetSetManager.m_asset_list = new List<string>();
		foreach (SvShipAllData shipAllData in UserDataManager.Ships.Values)
		{
			FleetSetManager.m_asset_list.AddRange(ShipBase.GetAssetPath(shipAllData));
			FleetSetManager.m_asset_list.AddRange(ShipObject.GetAssetPath(shipAllData, false));
			FleetSetManager.m_asset_list.AddRange(ShipMaterialSwitcher.GetMaterialPath(shipAllData, PLAYER_TYPE.PLAYER));
		}
		FleetSetManager.m_asset_list.TrimExcess();
	}

	public static List<string> GetAssetBundleLoadTargetPaths()
	{
		return FleetSetManager.m_asset_list;
	}

	/// <summary>
	/// Calling this before the list is made, or twice, would call Clear on null and throw.
	/// </summary>
	public static void DisposeAssetBundleLoadTargetPaths()
	{
		FleetSetManager.m_asset_list.Clear();
		FleetSetManager.m_asset_list = null;
	}

	/// <summary>
	/// Fills the friend list from the same ship records and with the same three path calls as
	/// MakeAssetBundleLoadTargetPaths.
	/// </summary>
	public static void MakeAssetBundleLoadTargetPaths_Friend()
	{
		FleetSetManager.m_friend_asset_list = new List<string>();
		foreach (SvShipAllData shipAllData in UserDataManager.Ships.Values)
		{
			FleetSetManager.m_friend_asset_list.AddRange(ShipBase.GetAssetPath(shipAllData));
			FleetSetManager.m_friend_asset_list.AddRange(ShipObject.GetAssetPath(shipAllData, false));
			FleetSetManager.m_friend_asset_list.AddRange(ShipMaterialSwitcher.GetMaterialPath(shipAllData, PLAYER_TYPE.PLAYER));
		}
		FleetSetManager.m_friend_asset_list.TrimExcess();
	}

	public static List<string> GetAssetBundleLoadTargetPaths_Friend()
	{
		return FleetSetManager.m_friend_asset_list;
	}

	public static void DisposeAssetBundleLoadTargetPaths_Friend()
	{
		FleetSetManager.m_friend_asset_list.Clear();
		FleetSetManager.m_friend_asset_list = null;
	}

	/// <summary>
	/// A path in remove_list is dropped, unloaded and purged from the cache only if no ship now on
	/// the map still uses it; List.Remove drops just its first occurrence. add_list is placed ahead
	/// of the kept paths in a new list, with no duplicate check.
	/// </summary>
	public static void UpdateAssetBundleLoadTargetPaths(List<string> add_list, List<string> remove_list)
	{
		foreach (string text in remove_list)
		{
			if (!FleetSetManager.IsUsedOtherShip(text))
			{
				FleetSetManager.m_asset_list.Remove(text);
				AssetBundleManager.UnloadFile(text);
				AssetBundleData.PargeCache(ABD.GetDataFullPath(text));
			}
		}
		List<string> list = new List<string>();
		list.AddRange(add_list);
		list.AddRange(FleetSetManager.m_asset_list);
		list.TrimExcess();
		FleetSetManager.m_asset_list = list;
		AssetBundleManager.UnloadExec();
	}

	/// <summary>
	/// Reads the main simulation's ship list, so it needs SimMain to exist.
	/// </summary>
	private static bool IsUsedOtherShip(string path)
	{
		foreach (SimShip simShip in SimMain.GetSimMain().GetFleetSetManager.m_ship_list)
		{
			if (simShip.GetAssetPathList().Contains(path))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The prefab must be loaded first because LoadFleetFormaition instantiates it for each ship;
	/// the load flag is set only at the end, so Exec skips every frame until then.
	/// </summary>
	public IEnumerator Load()
	{
		this.m_is_load_complete = false;
		this.Init();
		this.m_sim_main = SimMain.GetSimMain();
		this.LoadPrefab();
		yield return base.StartCoroutine(this.LoadFleetFormaition());
		if (SimMain.GetSimMain() != null)
		{
			this.m_sim_camera = SimMain.GetSimMain().GetCamera;
		}
		else if (FriendSimMain.GetFriendSimMain != null)
		{
			this.m_sim_camera = FriendSimMain.GetFriendSimMain.GetCamera;
		}
		this.ChangeFormationSetMode(FormationSetMode.NONE);
		this.m_is_load_complete = true;
		yield break;
	}

	private void LoadPrefab()
	{
		this.m_sim_ship_prefab = (ResourceLoader.Load("Assets/Resources/Prefabs/SimShipScript") as GameObject);
	}

	/// <summary>
	/// Only records with placement_id 1 and level above 0 get a ship, and i counts just those. For
	/// example, placed records at levels 2, 0 and 1 give ships indexed 0 and 1. There is no yield
	/// before the end, so the whole list is built in one frame.
	/// </summary>
	public IEnumerator LoadFleetFormaition()
	{
		this.m_ship_list = new List<SimShip>();
		int i = 0;
		foreach (SvShipAllData ship_all_data in UserDataManager.Ships.Values)
		{
			if (ship_all_data.placement_id == 1)
			{
				if (ship_all_data.level > 0)
				{
					SimShip ship = this.LoadSimShip(i, ship_all_data);
					if (ship != null)
					{
						this.m_ship_list.Add(ship);
					}
					i++;
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Stored pos_x and pos_y map to the ground plane's x and z; y stays 0.
	/// </summary>
	public SimShip LoadSimShip(int i, SvShipAllData data)
	{
		GameObject gameObject = SceneManager.Instantiate(this.m_sim_ship_prefab) as GameObject;
		gameObject.transform.parent = base.gameObject.transform;
		SimShip component = gameObject.GetComponent<SimShip>();
		long key = data.key;
		Vector3 zero = Vector3.zero;
		zero.x = (float)data.pos_x;
		zero.z = (float)data.pos_y;
		component.LoadSimShip(i, key, zero);
		return component;
	}

	public SimShip GetSimShip(long user_ship_id)
	{
		foreach (SimShip simShip in this.m_ship_list)
		{
			if (simShip.m_user_ship_id == user_ship_id)
			{
				return simShip;
			}
		}
		return null;
	}

	/// <summary>
	/// Runs the mode callback before updating each ship, once per call.
	/// </summary>
	public void Exec()
	{
		if (!this.m_is_load_complete)
		{
			return;
		}
		this.m_Proc.Execute();
		foreach (SimShip simShip in this.m_ship_list)
		{
			simShip.Exec();
		}
	}

	/// <summary>
	/// Because delegates and Func are cleared first, each Init_ method starts with no handlers; a
	/// value not listed leaves the manager with none.
	/// </summary>
	public void ChangeFormationSetMode(FormationSetMode set_mode)
	{
		this.InitEventDelegate();
		this.m_set_mode = set_mode;
		this.m_Proc.Func = null;
		switch (set_mode)
		{
		case FormationSetMode.NONE:
			this.Init_NONE();
			break;
		case FormationSetMode.SELECT_SHIP:
			this.Init_SELECT_SHIP();
			break;
		case FormationSetMode.MOVE_SHIP:
			this.Init_MOVE_SHIP();
			break;
		case FormationSetMode.BUILD_TEMP:
			this.Init_BUILD_TEMP();
			break;
		case FormationSetMode.DRAG_BUILD:
			this.Init_DRAG_BUILD();
			break;
		case FormationSetMode.MOVE_TEMP:
			this.Init_MOVE_TEMP();
			break;
		case FormationSetMode.DOCK_OUT:
			this.Init_DOCK_OUT();
			break;
		case FormationSetMode.DRAG_DOCK_OUT:
			this.Init_DRAG_DOCK_OUT();
			break;
		}
	}

	/// <summary>
	/// Passing null only deselects the current ship.
	/// </summary>
	public void SelectSimShip(SimShip ship)
	{
		if (this.m_selected_sim_ship != null)
		{
			this.m_selected_sim_ship.ReleaseSelectShip();
		}
		if (ship != null)
		{
			ship.SelectShip();
		}
		this.m_selected_sim_ship = ship;
	}

	/// <summary>
	/// Returns to idle: selection cleared, camera dragging enabled and, in the main simulation, the
	/// UI tap handler, ship panel and position arrow reset.
	/// </summary>
	private void Init_NONE()
	{
		if (this.m_selected_sim_ship != null)
		{
			this.SelectSimShip(null);
		}
		this.SetCameraDragMovable(true);
		if (this.m_sim_main != null)
		{
			this.m_sim_main.GetSimUI.SetSimUITapEvent();
			this.m_sim_main.GetSimUI.m_fleet_set_ui.CancellSelectShip();
			this.m_sim_main.GetSimUI.m_sim_arrow.SetActivePosArrow(false);
		}
	}

	public void SelectShip(SimShip ship)
	{
		this.SelectSimShip(ship);
		this.ChangeFormationSetMode(FormationSetMode.SELECT_SHIP);
	}

	/// <summary>
	/// An unknown id selects null, which clears the selection but still enters SELECT_SHIP.
	/// </summary>
	public void SelectShip(long user_ship_id)
	{
		SimShip simShip = this.GetSimShip(user_ship_id);
		this.SelectShip(simShip);
	}

	/// <summary>
	/// A temporary ship is discarded here; an overlapping ship snaps back to its last confirmed
	/// position with an error message; otherwise the new spot is saved.
	/// </summary>
	public void ConfirmShipPos()
	{
		if (this.m_selected_sim_ship != null)
		{
			if (this.m_selected_sim_ship.m_is_temp)
			{
				this.m_ship_list.Remove(this.m_selected_sim_ship);
				UnityEngine.Object.Destroy(this.m_selected_sim_ship.gameObject);
			}
			else if (!this.IsNotOverlapOtherShip(this.m_selected_sim_ship))
			{
				this.ResetShipPos(this.m_selected_sim_ship, Localization.Get("SHIP_PLACEMENT_ERROR_PLACE_POINT"));
			}
			else
			{
				this.SetShipPos();
			}
		}
	}

	/// <summary>
	/// Compares truncated integers, so stored (10, 20) and position (10.7, 0, 20.2) count as
	/// unchanged and nothing is recorded. A real move is written to the record and queued with
	/// placement 1.
	/// </summary>
	public void SetShipPos()
	{
		Vector3 localPosition = this.m_selected_sim_ship.transform.localPosition;
		SvShipAllData svShipAllData = UserDataManager.Ships[this.m_selected_sim_ship.m_user_ship_id];
		if (svShipAllData.pos_x != (int)localPosition.x || svShipAllData.pos_y != (int)localPosition.z)
		{
			this.m_selected_sim_ship.SetShipPos(localPosition);
			svShipAllData.pos_x = (int)localPosition.x;
			svShipAllData.pos_y = (int)localPosition.z;
			this.AddMovedShipList(this.m_selected_sim_ship.m_user_ship_id, (int)this.m_selected_sim_ship.m_ship_pos.x, (int)this.m_selected_sim_ship.m_ship_pos.z, 1);
		}
	}

	/// <summary>
	/// Creates the dictionary on first use and overwrites any earlier entry for the same ship.
	/// </summary>
	private void AddMovedShipList(long user_ship_id, int pos_x, int pos_z, int placement_id)
	{
		if (this.m_moved_ship_list == null)
		{
			this.m_moved_ship_list = new Dictionary<long, MovedShip>();
		}
		MovedShip movedShip = null;
		if (!this.m_moved_ship_list.ContainsKey(user_ship_id))
		{
			movedShip = new MovedShip();
			this.m_moved_ship_list.Add(user_ship_id, movedShip);
		}
		else
		{
			movedShip = this.m_moved_ship_list[user_ship_id];
		}
		movedShip.user_ship_id = user_ship_id;
		movedShip.pos_x = pos_x;
		movedShip.pos_z = pos_z;
		movedShip.placement_id = placement_id;
	}

	/// <summary>
	/// Moves the ship back to its last confirmed m_ship_pos; an empty message shows nothing.
	/// </summary>
	public void ResetShipPos(SimShip sim_ship, string message)
	{
		sim_ship.transform.localPosition = sim_ship.m_ship_pos;
		if (message != string.Empty)
		{
			SingletonBase<UIInstantMessage>.Instance.Add(message);
		}
		if (sim_ship != null)
		{
			sim_ship.ChangeMateral(false);
		}
	}

	private void SetCameraDragMovable(bool movable)
	{
		if (this.m_sim_main != null)
		{
			this.m_sim_main.GetCamera.DragMovable = movable;
		}
	}

	/// <summary>
	/// Tests the axis-aligned collider bounds against every other ship in the list; the ship itself
	/// is skipped by reference.
	/// </summary>
	public bool IsNotOverlapOtherShip(SimShip sim_ship)
	{
		foreach (SimShip simShip in this.m_ship_list)
		{
			if (simShip != sim_ship && simShip.m_ship_box_colli.bounds.Intersects(sim_ship.m_ship_box_colli.bounds))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The temporary ship is added and selected, then moved to free space and the camera follows.
	/// Over the ship count it is marked and DOCK_OUT starts; at level 0 BUILD_TEMP waits for the
	/// build to be confirmed; a built ship is placed at once by DockOutConfirm.
	/// </summary>
	public void BuildTempUserShip(long user_ship_id)
	{
		SimShip simShip = this.InstantiateSimShip();
		Vector3 localPosition = this.m_initial_build_pos.localPosition;
		simShip.LoadSimShip(this.m_ship_list.Count, user_ship_id, localPosition);
		simShip.m_is_temp = true;
		this.m_ship_list.Add(simShip);
		this.SelectSimShip(simShip);
		Vector3 emptySpacePos = this.GetEmptySpacePos(simShip);
		this.m_sim_main.GetCamera.MoveHorizontal(emptySpacePos, this.m_sim_main.GetCamera.transform.rotation, this.m_sim_main.GetCamera.camera.orthographicSize, 0.2f, UITweener.Method.EaseInOut);
		SvShipAllData svShipAllData = UserDataManager.Ships[user_ship_id];
		if (SimFunc.IsOverSimShipCount(user_ship_id))
		{
			simShip.ChangeMateral(true);
			this.ChangeFormationSetMode(FormationSetMode.DOCK_OUT);
		}
		else if (svShipAllData.level == 0)
		{
			this.ChangeFormationSetMode(FormationSetMode.BUILD_TEMP);
		}
		else
		{
			svShipAllData.placement_id = 1;
			base.StartCoroutine(this.DockOutConfirm(simShip));
		}
	}

	/// <summary>
	/// Steps back while the ship overlaps another; once clear but outside the fleet area or on an
	/// island, it moves one column left and restarts from the front. With slide length 10 and base
	/// (0,0,0), two overlaps give (0,0,-20), then an area miss gives (-10,0,0). After 51 steps the
	/// next area base is tried; when all are used, the ship returns to its start. Returns a world
	/// position, not a local one.
	/// </summary>
	public Vector3 GetEmptySpacePos(SimShip new_ship)
	{
		int back_count = 0;
		int left_count = 0;
		Vector3 start_pos = new_ship.transform.localPosition;
		Vector3 base_pos = start_pos;
		int try_count = 0;
		int area_index = 0;
		while (true)
		{
			if (!this.IsNotOverlapOtherShip(new_ship))
			{
				back_count++;
				Vector3 position = base_pos + Vector3.back * (float)this.m_slide_length * (float)back_count + Vector3.left * (float)this.m_slide_length * (float)left_count;
				new_ship.SetShipPos(position);
			}
			else if (!new_ship.IsInsideFleetArea() || SimIslandColChecker.Instance.IsContainChildrenBounds(new_ship))
			{
				left_count++;
				back_count = 0;
				Vector3 position2 = base_pos + Vector3.back * (float)this.m_slide_length * (float)back_count + Vector3.left * (float)this.m_slide_length * (float)left_count;
				new_ship.SetShipPos(position2);
			}
			else
			{
				break;
			}
			try_count++;
			if (try_count > 50)
			{
				if (area_index < this.m_area_base_pos.Length)
				{
					base_pos = this.m_area_base_pos[area_index].transform.localPosition;
					back_count = 0;
					left_count = 0;
					area_index++;
					try_count = 0;
				}
				else
				{
					new_ship.SetShipPos(start_pos);
					break;
				}
			}
		}
		return new_ship.transform.position;
	}

	/// <summary>
	/// Ignored while a drag build is already running. If the raycast misses, only a log is written
	/// and the ship is placed at the origin; y is forced to 0 either way.
	/// </summary>
	public void BuildTempUserShipDragOut(long user_ship_id, Vector2 pos)
	{
		if (this.m_set_mode == FormationSetMode.DRAG_BUILD)
		{
			return;
		}
		SimShip simShip = this.InstantiateSimShip();
		Vector3 zero = Vector3.zero;
		if (!this.TryGetScreenToOceanPoint(pos, out zero))
		{
			Debug.Log("ship_pos error");
		}
		zero.y = 0f;
		simShip.LoadSimShip(this.m_ship_list.Count, user_ship_id, zero);
		simShip.transform.localPosition = zero;
		simShip.m_is_temp = true;
		this.m_ship_list.Add(simShip);
		this.SelectSimShip(simShip);
		this.m_sim_main.GetSimUI.SetFleetSetTapEvent();
		SvShipAllData svShipAllData = UserDataManager.Ships[user_ship_id];
		if (SimFunc.IsOverSimShipCount(user_ship_id))
		{
			simShip.ChangeMateral(true);
			// Over the ship count or already built: both paths go to drag dock-out, with only the
			// first marking the ship.
			this.ChangeFormationSetMode(FormationSetMode.DRAG_DOCK_OUT);
		}
		else if (svShipAllData.level > 0)
		{
			this.ChangeFormationSetMode(FormationSetMode.DRAG_DOCK_OUT);
		}
		else
		{
			// A level-0 ship shows its overlap state in the panel and arrow before drag-build mode
			// starts.
			this.m_sim_main.GetSimUI.m_fleet_set_ui.OnSelectShip(this.m_selected_sim_ship, this.IsNotOverlapOtherShip(this.m_selected_sim_ship));
			this.m_sim_main.GetSimUI.m_sim_arrow.OnSelectShip(this.m_selected_sim_ship);
			this.ChangeFormationSetMode(FormationSetMode.DRAG_BUILD);
		}
	}

	/// <summary>
	/// Casts from the main camera against layer 12 only, with no distance limit; on a miss the
	/// point is zero and the result false.
	/// </summary>
	private bool TryGetScreenToOceanPoint(Vector2 pos, out Vector3 ocean_point)
	{
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit raycastHit;
		LayerMask layerMask = 1 << 12;
		if (Physics.Raycast(ray, out raycastHit, float.PositiveInfinity, layerMask))
		{
			ocean_point = raycastHit.point;
			return true;
		}
		ocean_point = Vector3.zero;
		return false;
	}

	private SimShip InstantiateSimShip()
	{
		GameObject gameObject = SceneManager.Instantiate(this.m_sim_ship_prefab) as GameObject;
		gameObject.transform.parent = base.gameObject.transform;
		SimShip component = gameObject.GetComponent<SimShip>();
		return component;
	}

	/// <summary>
	/// Removes the selected ship only if it is temporary, then always returns to NONE.
	/// </summary>
	public void DestroyTempUserShip()
	{
		if (this.m_selected_sim_ship != null && this.m_selected_sim_ship.m_is_temp)
		{
			this.m_ship_list.Remove(this.m_selected_sim_ship);
			UnityEngine.Object.Destroy(this.m_selected_sim_ship.gameObject);
		}
		this.ChangeFormationSetMode(FormationSetMode.NONE);
	}

	/// <summary>
	/// An overlap shows an error and discards the temporary ship; otherwise its current spot is
	/// confirmed and the build starts in the background while the mode returns to NONE.
	/// </summary>
	public void BuildParmanentUserShip()
	{
		if (!this.CanBuild(this.m_selected_sim_ship))
		{
			this.DestroyTempUserShip();
		}
		else
		{
			this.m_selected_sim_ship.PlayWakeEffect();
			this.m_selected_sim_ship.SetShipPos(this.m_selected_sim_ship.transform.localPosition);
			base.StartCoroutine(this.StartBuildUserShip(this.m_selected_sim_ship));
			this.ChangeFormationSetMode(FormationSetMode.NONE);
		}
	}

	private bool CanBuild(SimShip sim_ship)
	{
		if (!this.IsNotOverlapOtherShip(sim_ship))
		{
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SHIP_PLACEMENT_ERROR_PLACE_POINT"));
			return false;
		}
		return true;
	}

	public void ReplaceShip(SimShip before_ship, SimShip after_ship)
	{
		base.StartCoroutine(this._ReplaceShip(before_ship, after_ship));
	}

	/// <summary>
	/// The removed ship is queued with placement 0 and put away.
	/// </summary>
	private IEnumerator _ReplaceShip(SimShip before_ship, SimShip after_ship)
	{
		if (before_ship != null)
		{
			this.m_ship_list.Remove(before_ship);
			this.AddMovedShipList(before_ship.m_user_ship_id, (int)before_ship.m_ship_pos.x, (int)before_ship.m_ship_pos.z, 0);
			UserDataManager.Ships[before_ship.m_user_ship_id].placement_id = 0;
			before_ship.PutAway();
		}
		// Waits until before_ship equals null, which by Unity's overloaded equality happens once
		// its object is destroyed.
		while (before_ship != null)
		{
			yield return null;
		}
		if (after_ship != null)
		{
			after_ship.ChangeMateral(false);
			// A level-0 replacement goes through BuildParmanentUserShip, which acts on the
			// selected ship rather than after_ship.
			if (after_ship.m_ship_level == 0)
			{
				this.BuildParmanentUserShip();
			}
			else
			{
				base.StartCoroutine(this.DockOutConfirm(after_ship));
			}
		}
		yield break;
	}

	/// <summary>
	/// Queues the ship as placed, makes it permanent, then sends all ship positions and waits for
	/// that request before returning to NONE.
	/// </summary>
	private IEnumerator DockOutConfirm(SimShip ship)
	{
		this.AddMovedShipList(ship.m_user_ship_id, (int)ship.m_ship_pos.x, (int)ship.m_ship_pos.z, 1);
		UserDataManager.Ships[ship.m_user_ship_id].placement_id = 1;
		SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SHIP_REPLACE_SET"), ColorType.InstMessage_Accept);
		ship.PlayWakeEffect();
		ship.SetShipPos(ship.transform.localPosition);
		ship.m_is_temp = false;
		base.StartCoroutine(this.m_sim_main.m_sim_com.MoveAllUserShip());
		while (!this.m_sim_main.m_sim_com.isDone)
		{
			yield return null;
		}
		this.ChangeFormationSetMode(FormationSetMode.NONE);
		yield break;
	}

	/// <summary>
	/// Returns four parallel strings, in this order: ids, x, z and placement ids, each joined by
	/// GetUnderScoreString in the same entry order. Reading them clears the pending changes; null
	/// when none are pending, and an empty dictionary is not cleared.
	/// </summary>
	public string[] GetMovedShipList()
	{
		if (this.m_moved_ship_list != null)
		{
			int count = this.m_moved_ship_list.Count;
			ConnectBase connectBase = new ConnectBase();
			if (count > 0)
			{
				List<long> user_ship_ids = new List<long>();
				List<int> pos_x_list = new List<int>();
				List<int> pos_z_list = new List<int>();
				List<int> placement_ids = new List<int>();
				foreach (MovedShip movedShip in this.m_moved_ship_list.Values)
				{
					user_ship_ids.Add(movedShip.user_ship_id);
					pos_x_list.Add(movedShip.pos_x);
					pos_z_list.Add(movedShip.pos_z);
					placement_ids.Add(movedShip.placement_id);
				}
				string[] result = new string[]
				{
					connectBase.GetUnderScoreString<long>(user_ship_ids.ToArray()),
					connectBase.GetUnderScoreString<int>(pos_x_list.ToArray()),
					connectBase.GetUnderScoreString<int>(pos_z_list.ToArray()),
					connectBase.GetUnderScoreString<int>(placement_ids.ToArray())
				};
				this.m_moved_ship_list = null;
				return result;
			}
		}
		return null;
	}

	/// <summary>
	/// Local data is raised a level and marked placed before the request; LevelUp runs only after
	/// the request reports done.
	/// </summary>
	private IEnumerator StartBuildUserShip(SimShip ship)
	{
		SvShipAllData dat = UserDataManager.Ships[ship.m_user_ship_id];
		dat.level++;
		dat.placement_id = 1;
		this.m_sim_main.GetSimUI.m_sim_main_ui.DisableBuildButton();
		this.m_sim_main.m_sim_com.UpgradeUserShip(ship.m_user_ship_id, (int)ship.m_ship_pos.x, (int)ship.m_ship_pos.z, 1);
		while (!this.m_sim_main.m_sim_com.isDone)
		{
			yield return null;
		}
		ship.LevelUp();
		yield break;
	}

	/// <summary>
	/// Proceeds only when SimFunc reports enough drawings for the current level; otherwise a
	/// shortage message is shown.
	/// </summary>
	public void StartUpgradeUserShip(SimShip ship, Action completed = null)
	{
		if (SimFunc.IsHaveEnoughDrawing(ship.m_ship_id, ship.m_ship_level))
		{
			this.UpgrageShip(ship, completed);
		}
		else
		{
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SHIP_UPGRADE_SHORTAGE_DRAWING"));
		}
	}

	/// <summary>
	/// Builds the request from the stored record with placement 0, at the gold cost of the next
	/// level. On success the server record replaces the local one but keeps the local soldiers, and
	/// drawings for the new level are deducted.
	/// </summary>
	public void StartUpgradeUserShipInDock(long user_ship_id)
	{
		SvShipAllData svShipAllData = UserDataManager.Ships[user_ship_id];
		SvShipLevelData svShipLevelData = BaseDataManager.GetSvShipLevelData(svShipAllData.ship_id, svShipAllData.level + 1);
		GameUpgradeUserShipRequest request = GameUpgradeUserShipRequest.Create(user_ship_id, (int)svShipAllData.pos_x, (int)svShipAllData.pos_y, 0);
		ResourceConsumeManager.Consume(ConsumeType.Gold, svShipLevelData.gold, null, true, request, delegate(bool success, ServerWebResponse response)
		{
			if (success)
			{
				GameUpgradeUserShipResponse gameUpgradeUserShipResponse = (GameUpgradeUserShipResponse)response;
				SvShipAllData svShipAllData2 = gameUpgradeUserShipResponse.ships[0];
				if (svShipAllData2 != null)
				{
					SvShipAllData svShipAllData3 = UserDataManager.Ships[svShipAllData2.key];
					svShipAllData2.soldiers = svShipAllData3.soldiers;
					UserDataManager.UpdateShip(svShipAllData2);
					this.ConsumeDrawing(svShipAllData2.ship_id, svShipAllData2.level);
				}
			}
		}, null);
	}

	/// <summary>
	/// Any pending move for this ship is dropped; the request itself carries its current position
	/// with placement 1.
	/// </summary>
	private void UpgrageShip(SimShip ship, Action completed = null)
	{
		if (this.m_moved_ship_list != null && this.m_moved_ship_list.ContainsKey(ship.m_user_ship_id))
		{
			this.m_moved_ship_list.Remove(ship.m_user_ship_id);
		}
		SvShipLevelData sld = ship.m_sv_ship_level_data_next;
		GameUpgradeUserShipRequest request = GameUpgradeUserShipRequest.Create(ship.m_user_ship_id, (int)ship.m_ship_pos.x, (int)ship.m_ship_pos.z, 1);
		// On success: record replaced keeping soldiers, drawings deducted, upgrade tracked, then
		// completed runs, all positions are sent, the ship levels up and the camera centres on it.
		ResourceConsumeManager.Consume(ConsumeType.Gold, sld.gold, null, true, request, delegate(bool success, ServerWebResponse response)
		{
			if (success)
			{
				GameUpgradeUserShipResponse gameUpgradeUserShipResponse = (GameUpgradeUserShipResponse)response;
				SvShipAllData svShipAllData = gameUpgradeUserShipResponse.ships[0];
				if (svShipAllData != null)
				{
					SvShipAllData svShipAllData2 = UserDataManager.Ships[svShipAllData.key];
					svShipAllData.soldiers = svShipAllData2.soldiers;
					UserDataManager.UpdateShip(svShipAllData);
					this.ConsumeDrawing(svShipAllData.ship_id, svShipAllData.level);
					SvShipLevelData svShipLevelData = BaseDataManager.GetSvShipLevelData(svShipAllData.ship_id, svShipAllData.level);
					SingletonBase<ValletorTrackingController>.Instance.trackShipUpgrade(svShipAllData.ship_id, 4, sld.gold, svShipAllData.ship_id, 17, svShipLevelData.req_drawings);
				}
				if (completed != null)
				{
					completed();
				}
				base.StartCoroutine(this.m_sim_main.m_sim_com.MoveAllUserShip());
				ship.LevelUp();
				this.m_sim_main.GetCamera.MoveHorizontal(ship.transform.position, this.m_sim_main.GetCamera.transform.rotation, this.m_sim_main.GetCamera.camera.orthographicSize, 0.2f, UITweener.Method.EaseInOut);
			}
		}, null);
	}

	/// <summary>
	/// Subtracts the requirement of level next_level from the item found with 17 and the ship id;
	/// nothing happens if that item is missing, and the count is not kept above zero.
	/// </summary>
	private void ConsumeDrawing(int ship_id, int next_level)
	{
		SvShipLevelData svShipLevelData = BaseDataManager.GetSvShipLevelData(ship_id, next_level);
		SvItemData itemData = UserDataManager.GetItemData(17, ship_id);
		if (itemData != null)
		{
			itemData.num -= svShipLevelData.req_drawings;
		}
	}

	/// <summary>
	/// Clears the build gauge and levels the ship locally without any server call here.
	/// </summary>
	public void ImmediatelyBuild(SimShip select_ship)
	{
		this.SetBuildGauge(select_ship.gameObject, 0f, 0f);
		select_ship.LevelUp();
		this.ChangeFormationSetMode(FormationSetMode.NONE);
	}

	/// <summary>
	/// Only for a ship being built: the cancel is sent, half the next level's gold is refunded with
	/// integer division (101 gives 50), and build time and flag are cleared. The mode always
	/// returns to NONE.
	/// </summary>
	public void CancelUserShip(SimShip select_ship)
	{
		if (UserDataManager.Ships[select_ship.m_user_ship_id].is_building == 1)
		{
			this.CancelUserShip(select_ship.m_user_ship_id);
			SvShipLevelData svShipLevelData = select_ship.m_sv_ship_level_data_next;
			if (svShipLevelData != null)
			{
				UserDataManager.Param.gold += svShipLevelData.gold / 2;
				SingletonBase<ValletorTrackingController>.Instance.trackCurrencyRecived("ship_upgrade_cancel", RESOURCE_TYPE.GOLD, svShipLevelData.gold / 2);
			}
			SimFunc.GetShipAllData(select_ship.m_user_ship_id).last_build_end_time = 0L;
			SimFunc.GetShipAllData(select_ship.m_user_ship_id).is_building = 0;
			this.SetBuildGauge(select_ship.gameObject, 0f, 0f);
		}
		this.ChangeFormationSetMode(FormationSetMode.NONE);
	}

	private void CancelUserShip(long user_ship_id)
	{
		this.m_sim_main.m_sim_com.CancelUserShip(user_ship_id);
	}

	public void SetBuildGauge(GameObject target, float max, float now)
	{
		this.m_sim_main.GetSimUI.m_sim_build_product.SetBuildGauge(target, max, now);
	}

	/// <summary>
	/// Each input entry point forwards only when the current mode has set a handler.
	/// </summary>
	public void OnTap(Vector2 pos)
	{
		if (this.onTapEvent != null)
		{
			this.onTapEvent(pos);
		}
	}

	public void OnDragMove(Vector2 pos, Vector2 delta)
	{
		if (this.onDragMoveEvent != null)
		{
			this.onDragMoveEvent(pos, delta);
		}
	}

	public void OnDragEnd(Vector2 end_pos)
	{
		if (this.onDragEndEvent != null)
		{
			this.onDragEndEvent(end_pos);
		}
	}

	public void OnLongPress(Vector2 pos)
	{
		if (this.onLongPressEvent != null)
		{
			this.onLongPressEvent(pos);
		}
	}

	public void OnPress(int fingerIndex, Vector2 fingerPos)
	{
		if (this.onPressEvent != null)
		{
			this.onPressEvent(fingerIndex, fingerPos);
		}
	}

	public delegate void OnTapDelegate(Vector2 tap_pos);

	public delegate void OnDragMoveDelegate(Vector2 drag_pos, Vector2 delta);

	public delegate void OnDragEndDelegate(Vector2 end_pos);

	public delegate void OnLongPressDelegate(Vector2 pos);

	public delegate void OnPressDelegate(int fingerIndex, Vector2 fingerPos);

	/// <summary>
	/// One pending entry; placement_id is 1 when the ship is placed on the map and 0 when it is
	/// removed.
	/// </summary>
	private class MovedShip
	{
		public long user_ship_id;

		public int pos_x;

		public int pos_z;

		public int placement_id;
	}
}
