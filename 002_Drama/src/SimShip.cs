using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ship of the player's fleet on the island (or of a friend's fleet on theirs). Loads its model
/// for its level, is selected and dragged by the fleet's modes, is tinted where it may not stay,
/// leaves a wake (a scene effect), runs its build timer while an upgrade is under way and takes
/// the new level when the upgrade completes, and sails off when put away.
/// </summary>
public class SimShip : SimTapObject
{
	// Layer of the tappable objects on the island.
	const int TAP_OBJ_LAYER = 17;
	// Seconds a ship takes to sail off when put away, and how far it goes.
	const float PUT_AWAY_TIME = 1.0f;
	const float PUT_AWAY_DISTANCE = 30.0f;

	// Where the ship's hero stands: at the model's first hero node when it has one.
	public Transform		m_hero_set_pos;

	[NonSerialized] public long				m_user_ship_id;
	[NonSerialized] public int				m_ship_id;
	[NonSerialized] public int				m_ship_level;
	[NonSerialized] public ClShipData		m_ship_data;
	[NonSerialized] public SvShipLevelData	m_sv_ship_level_data_next;
	// The placed (last confirmed) local position.
	[NonSerialized] public Vector3			m_ship_pos;
	// A ship taken out of the dock or list that is not placed yet.
	[NonSerialized] public bool				m_is_temp;
	// The ship's box, for taps and for overlap with other ships and the island.
	[NonSerialized] public BoxCollider		m_ship_box_colli;

	private ClShipLevelData			m_level_data;
	private CModelBase				m_model;
	private int						m_model_level = -1;
	private ShipMaterialSwitcher	m_mat_switcher;
	private Transform[]				m_model_nodes;
	private List<string>			m_asset_path_list = new List<string>();
	private bool					m_is_selected;
	private bool					m_is_completing;
	private bool					m_is_put_away;
	// The wake effect playing (effect id, and its slot in the scene's effect manager).
	private int						m_wake_id;
	private int						m_wake_index = -1;
	private int						m_wake_uniq = -1;

	public bool IsSelected
	{
		get { return m_is_selected; }
	}

	/// <summary>
	/// Sets the ship up from the player's ship record: level data, model and position.
	/// </summary>
	public void LoadSimShip(int index, long user_ship_id, Vector3 pos)
	{
		base.Load(TAP_OBJ_TYPE.SHIP, index);
		SetupBody();

		m_user_ship_id = user_ship_id;
		m_is_temp = false;
		m_is_completing = false;
		m_is_put_away = false;

		SvShipAllData ship_all_data = UserDataManager.Ships[user_ship_id];
		m_ship_id = ship_all_data.ship_id;
		m_ship_data = DataTableManager.GetData<ClShipData>(m_ship_id);
		LoadLevel(ship_all_data);
		LoadModel();

		SetShipPos(pos);
		transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Makes the ship a tappable box on the island. The island's trigger areas only see bodies, so
	/// the ship carries one that physics leaves still.
	/// </summary>
	private void SetupBody()
	{
		gameObject.layer = TAP_OBJ_LAYER;

		m_ship_box_colli = GetComponent<BoxCollider>();
		if (m_ship_box_colli == null)
		{
			m_ship_box_colli = gameObject.AddComponent<BoxCollider>();
		}
		m_ship_box_colli.enabled = true;

		Rigidbody body = GetComponent<Rigidbody>();
		if (body == null)
		{
			body = gameObject.AddComponent<Rigidbody>();
		}
		body.isKinematic = true;
		body.useGravity = false;
	}

	private void LoadLevel(SvShipAllData ship_all_data)
	{
		m_ship_level = ship_all_data.level;
		m_sv_ship_level_data_next = BaseDataManager.GetSvShipLevelData(m_ship_id, m_ship_level + 1);

		m_asset_path_list = new List<string>();
		m_asset_path_list.AddRange(ShipBase.GetAssetPath(ship_all_data));
		m_asset_path_list.AddRange(ShipObject.GetAssetPath(ship_all_data, false));
		m_asset_path_list.AddRange(ShipMaterialSwitcher.GetMaterialPath(ship_all_data, PLAYER_TYPE.PLAYER));
	}

	/// <summary>
	/// Builds the model of the current level (a ship not built yet shows its level 1 model).
	/// </summary>
	private void LoadModel()
	{
		int model_level = Mathf.Max(1, m_ship_level);
		if (m_model != null && m_model_level == model_level)
		{
			return;
		}
		if (m_model != null && m_model.m_mdl != null)
		{
			Destroy(m_model.m_mdl);
		}

		ClShipLevelData level_data = DataTableManager.GetLevelData<ClShipLevelData>(m_ship_id, model_level);
		m_level_data = level_data;
		m_model = new CModelBase();
		m_model.Load(ShipBase.GetMdlPath(level_data.base_mdl, m_ship_data.ship_type), transform);
		m_model_level = model_level;

		// The box is the ship's collision size.
		if (level_data.coll_size_x > 0 && level_data.coll_size_z > 0)
		{
			m_ship_box_colli.size = new Vector3(level_data.coll_size_x, level_data.coll_size_y, level_data.coll_size_z);
		}

		m_model_nodes = m_model.m_mdl.GetComponentsInChildren<Transform>(true);
		m_mat_switcher = ShipMaterialSwitcher.AddComponent(m_model.m_mdl, m_ship_id);
		m_mat_switcher.Load(level_data.base_mdl, PLAYER_TYPE.PLAYER);
		ChangeMateral(false);

		// The hero stands on a node of the ship itself, so a model swapped at a level-up keeps it.
		if (m_hero_set_pos == null)
		{
			m_hero_set_pos = new GameObject("hero_set_pos").transform;
			m_hero_set_pos.parent = transform;
			m_hero_set_pos.localPosition = Vector3.zero;
		}
		foreach (Transform node in m_model_nodes)
		{
			if (node.name == BtlFunc.s_btl_hero_node_name[0])
			{
				m_hero_set_pos.position = node.position;
				m_hero_set_pos.rotation = node.rotation;
				break;
			}
		}
	}

	public List<string> GetAssetPathList()
	{
		return m_asset_path_list;
	}

	public void Exec()
	{
		ExecWakeEffect();
		ExecBuildTime();
	}

	/// <summary>
	/// A tap on the ship selects it for the fleet's menu (on the home island only).
	/// </summary>
	public override void OnTapEvent()
	{
		SimMain sim_main = SimMain.GetSimMain();
		if (sim_main == null || m_is_put_away)
		{
			return;
		}
		SeManager.PlaySelect();
		sim_main.GetFleetSetManager.SelectShip(this);
	}

	public override void Cancel()
	{
	}

	public override bool IsSetOK()
	{
		return IsInsideFleetArea() && !SimIslandColChecker.Instance.IsOnIsland(this);
	}

	public void SelectShip()
	{
		m_is_selected = true;
	}

	public void ReleaseSelectShip()
	{
		m_is_selected = false;
	}

	/// <summary>
	/// true shows the warning look of a ship where it may not stay.
	/// </summary>
	public void ChangeMateral(bool is_over)
	{
		if (m_mat_switcher != null)
		{
			m_mat_switcher.ChangeMaterial(is_over, m_model_nodes, null, null);
		}
	}

	// Moves the ship by a world distance while it is dragged.
	public void Move(Vector3 delta)
	{
		transform.position += delta;
	}

	// Places the ship at a local position and keeps it as the placed one.
	public void SetShipPos(Vector3 pos)
	{
		transform.localPosition = pos;
		m_ship_pos = pos;
	}

	public bool IsInsideFleetArea()
	{
		return SimFleetArea.Instance != null && SimFleetArea.Instance.InsideArea(transform.position);
	}

	/// <summary>
	/// The wake of a ship at rest, kept with the ship until it is put away.
	/// </summary>
	public void PlayWakeEffect()
	{
		BtlEffectManager effect_manager = GetEffectManager();
		if (effect_manager == null || m_level_data == null || m_level_data.eff_stop_wake == 0)
		{
			return;
		}
		StopWakeEffect();
		m_wake_id = m_level_data.eff_stop_wake;
		effect_manager.SetEffect(ref m_wake_index, ref m_wake_uniq, m_wake_id, transform.position, transform.eulerAngles.y, true);
	}

	private void StopWakeEffect()
	{
		BtlEffectManager effect_manager = GetEffectManager();
		if (effect_manager != null && m_wake_index != -1 && m_wake_uniq != -1)
		{
			effect_manager.EndEffect(m_wake_id, m_wake_index, m_wake_uniq, 0.2f);
		}
		m_wake_index = -1;
		m_wake_uniq = -1;
	}

	private void ExecWakeEffect()
	{
		BtlEffectManager effect_manager = GetEffectManager();
		if (effect_manager != null && m_wake_index != -1 && m_wake_uniq != -1)
		{
			effect_manager.SetPos(m_wake_id, m_wake_index, m_wake_uniq, transform.position);
		}
	}

	// The effects of the island shown: the player's or the friend's.
	private static BtlEffectManager GetEffectManager()
	{
		if (SimMain.GetSimMain() != null)
		{
			return SimMain.GetSimMain().GetEffectManager;
		}
		if (FriendSimMain.GetFriendSimMain != null)
		{
			return FriendSimMain.GetFriendSimMain.GetEffectManager;
		}
		return null;
	}

	/// <summary>
	/// Takes the level and build state the player's ship record now holds: a running build starts
	/// its timer, a higher level swaps in the new model and shows the level-up popup.
	/// </summary>
	public void LevelUp()
	{
		StartCoroutine(LevelUpCoroutine());
	}

	private IEnumerator LevelUpCoroutine()
	{
		SvShipAllData ship_all_data = SimFunc.GetShipAllData(m_user_ship_id);
		if (ship_all_data == null)
		{
			yield break;
		}

		int before_level = m_ship_level;
		List<string> before_paths = m_asset_path_list;
		LoadLevel(ship_all_data);

		// Assets of the new level are loaded before the model is swapped.
		List<string> add_list = m_asset_path_list.FindAll(p => !before_paths.Contains(p));
		List<string> remove_list = before_paths.FindAll(p => !m_asset_path_list.Contains(p));
		if (add_list.Count > 0)
		{
			IEnumerator itr = AssetBundleManager.WaitForLoad(add_list.ToArray(), true);
			while (itr.MoveNext())
			{
				yield return null;
			}
		}
		int before_wake = (m_level_data != null) ? m_level_data.eff_stop_wake : 0;
		LoadModel();
		if (m_wake_index != -1 && m_level_data.eff_stop_wake != before_wake)
		{
			PlayWakeEffect();
		}
		if (SimMain.GetSimMain() != null)
		{
			FleetSetManager.UpdateAssetBundleLoadTargetPaths(add_list, remove_list);
		}

		if (m_ship_level > before_level)
		{
			SeManager.PlaySE("SIM_04");
			SimLevelUpAnimation.Create(gameObject, Vector3.zero);
		}
	}

	/// <summary>
	/// While an upgrade is under way the gauge counts down; when the time is up the ship record is
	/// fetched again and its new level taken.
	/// </summary>
	private void ExecBuildTime()
	{
		SimMain sim_main = SimMain.GetSimMain();
		if (sim_main == null || m_is_completing || m_is_put_away)
		{
			return;
		}
		SvShipAllData ship_all_data = SimFunc.GetShipAllData(m_user_ship_id);
		if (ship_all_data == null || ship_all_data.is_building != 1)
		{
			return;
		}

		DateTime end_time = TimeUtil.GetDateTime(ship_all_data.last_build_end_time);
		float total = (float)(end_time - TimeUtil.GetDateTime(ship_all_data.last_build_start_time)).TotalSeconds;
		float remain = (float)(end_time - TimeUtil.Now).TotalSeconds;
		if (remain > 0f)
		{
			sim_main.GetFleetSetManager.SetBuildGauge(gameObject, Mathf.Max(total, remain), remain);
		}
		else
		{
			sim_main.GetFleetSetManager.SetBuildGauge(gameObject, 0f, 0f);
			StartCoroutine(CompleteBuild());
		}
	}

	private IEnumerator CompleteBuild()
	{
		m_is_completing = true;
		SimCommunication sim_com = SimMain.GetSimMain().m_sim_com;
		sim_com.GetUserShipOne(m_user_ship_id);
		while (!sim_com.isDone)
		{
			yield return null;
		}
		yield return StartCoroutine(LevelUpCoroutine());
		m_is_completing = false;
	}

	/// <summary>
	/// Takes the ship off the island: it sails off and is then destroyed.
	/// </summary>
	public void PutAway()
	{
		if (m_is_put_away)
		{
			return;
		}
		m_is_put_away = true;
		ReleaseSelectShip();
		m_ship_box_colli.enabled = false;
		StopWakeEffect();
		if (SimMain.GetSimMain() != null)
		{
			SimMain.GetSimMain().GetFleetSetManager.SetBuildGauge(gameObject, 0f, 0f);
		}
		StartCoroutine(PutAwayCoroutine());
	}

	private IEnumerator PutAwayCoroutine()
	{
		Vector3 start = transform.position;
		Vector3 goal = start + Vector3.back * PUT_AWAY_DISTANCE;
		for (float time = 0f; time < PUT_AWAY_TIME; time += Time.deltaTime)
		{
			transform.position = Vector3.Lerp(start, goal, time / PUT_AWAY_TIME);
			yield return null;
		}
		Destroy(gameObject);
	}
}
