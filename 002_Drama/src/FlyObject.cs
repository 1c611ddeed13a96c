using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One flying shot: it waits its start frames, then flies straight (homing on a target) or in an
/// arc (with gravity) to its target point, and where it lands or strikes it checks its hit attack
/// (AttackFlyData.hit_at_id, else the attack that fired it), fires its follow-up shots
/// (bom_at_id) and shows its landing effect. FlyManager pools them.
/// </summary>
public class FlyObject : MonoBehaviour
{
	private const int PATH_DEPTH_MAX = 3;		// follow-up attacks searched for models
	private const float DEFAULT_SPEED = 40f;

	public FLY_FLAG m_flag = FLY_FLAG.NONE;
	public AttackFlyData m_fly_data;
	public int m_fly_id;
	public int m_attack_id;
	public int m_pl_idx;
	public BtlObject m_owner;
	public BtlObject m_target;

	private Ship m_tgt_ship;
	private Vector3 m_tgt_pos;
	private Vector3 m_offset_pos;
	private float m_offset_rot_y;
	private bool m_no_time_stop;

	private Vector3 m_velocity;
	private float m_gravity;
	private float m_wait_timer;
	private float m_fly_timer;
	private float m_arrive_time;		// arc flights land after this many seconds
	private float m_flown;
	private float m_rot_y;
	private int m_hit_count;
	private GameObject m_mdl;
	private string m_mdl_path;
	private int m_eff_idx = -1;
	private int m_eff_uniq = -1;

	public bool IsActive
	{
		get { return m_flag == FLY_FLAG.WAIT || m_flag == FLY_FLAG.PLAY; }
	}

	/// <summary>
	/// Sends the shot: tgt is an object to fly at, tgt_pos a tapped point (offset_pos and
	/// offset_rot_y keep it on tgt_ship as that ship moves and turns).
	/// </summary>
	public void Setup(FlyManager manager, int pl_idx, BtlObject owner, int attack_id, int fly_id, AttackFlyData fly_data, Vector3 pos, float rot_y,
					  bool no_time_stop, BtlObject tgt, Ship tgt_ship, Vector3 tgt_pos, Vector3 offset_pos, float offset_rot_y)
	{
		m_pl_idx = pl_idx;
		m_owner = owner;
		m_attack_id = attack_id;
		m_fly_id = fly_id;
		m_fly_data = fly_data;
		m_no_time_stop = no_time_stop;
		m_target = tgt;
		m_tgt_ship = tgt_ship;
		m_tgt_pos = tgt_pos;
		m_offset_pos = offset_pos;
		m_offset_rot_y = offset_rot_y;
		m_rot_y = rot_y;
		m_hit_count = 0;
		m_flown = 0f;
		m_fly_timer = 0f;
		m_wait_timer = BtlFunc.ChangeFrame2Sec(fly_data.wait, BtlDef.EXCEL_FRAME_RATE);

		transform.position = pos;
		transform.rotation = Quaternion.Euler(0f, rot_y, 0f);
		SetModel(manager, fly_data);
		gameObject.SetActive(true);
		m_flag = FLY_FLAG.WAIT;
		if (m_wait_timer <= 0f)
		{
			Launch();
		}
	}

	private void SetModel(FlyManager manager, AttackFlyData fly_data)
	{
		string path = GetMdlPath(fly_data);
		if (path == m_mdl_path && m_mdl != null)
		{
			m_mdl.SetActive(true);
			return;
		}
		if (m_mdl != null)
		{
			Destroy(m_mdl);
			m_mdl = null;
		}
		m_mdl_path = path;
		if (string.IsNullOrEmpty(path))
		{
			return;
		}
		GameObject prefab = manager.GetModelPrefab(path);
		if (prefab != null)
		{
			m_mdl = SceneManager.Instantiate(prefab) as GameObject;
			if (m_mdl != null)
			{
				m_mdl.transform.parent = transform;
				m_mdl.transform.localPosition = Vector3.zero;
				m_mdl.transform.localRotation = Quaternion.identity;
			}
		}
	}

	/// <summary>
	/// Leaves: works out the course to the target point.
	/// </summary>
	private void Launch()
	{
		m_flag = FLY_FLAG.PLAY;
		float speed = (m_fly_data.speed > 0f) ? m_fly_data.speed : DEFAULT_SPEED;
		m_gravity = m_fly_data.gravity;
		Vector3 pos = transform.position;
		Vector3 goal = GetGoal();
		Vector3 ground = goal - pos;
		ground.y = 0f;
		float dist = ground.magnitude;
		if (m_gravity != 0f && dist > 0.01f)
		{
			float horizontal;
			float time = Mathf.Max(dist / speed, 0.05f);
			float vy = BtlFunc.CalcHoubutuLockTime(out horizontal, time, m_gravity, pos, goal);
			m_velocity = ground / dist * horizontal;
			m_velocity.y = vy;
			m_arrive_time = time;
		}
		else
		{
			Vector3 dir = goal - pos;
			if (dir.sqrMagnitude < 0.0001f)
			{
				dir = Quaternion.Euler(0f, m_rot_y, 0f) * Vector3.forward;
			}
			m_velocity = dir.normalized * speed;
			m_arrive_time = (m_target == null) ? dir.magnitude / speed : 0f;
			m_gravity = 0f;
		}
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (m_fly_data.eff_fly != 0 && btl_main != null)
		{
			EffectPlayData eff = DataTableManager.GetData<EffectPlayData>(m_fly_data.eff_fly);
			if (eff != null)
			{
				btl_main.m_effect_manager.SetEffect(ref m_eff_idx, ref m_eff_uniq, eff.eff_id, pos, transform.rotation, true);
			}
		}
	}

	/// <summary>
	/// Where the shot aims: its target, the tapped point, or its reach straight ahead.
	/// </summary>
	private Vector3 GetGoal()
	{
		if (m_fly_data.fly_type == FLY_TYPE.TARGET_BOM || m_fly_data.fly_type == FLY_TYPE.TARGET_TAP)
		{
			if (m_tgt_ship != null && m_tgt_ship.IsLive())
			{
				float turn = m_tgt_ship.GetShipRotY() - m_offset_rot_y;
				return m_tgt_ship.GetShipPosition() + Quaternion.Euler(0f, turn, 0f) * m_offset_pos;
			}
			return m_tgt_pos;
		}
		if (m_target != null && m_target.IsLive())
		{
			return m_target.GetPosition();
		}
		float reach = GetFlyingDistance(m_fly_data);
		if (reach <= 0f) { reach = 50f; }
		Vector3 goal = transform.position + Quaternion.Euler(0f, m_rot_y, 0f) * Vector3.forward * reach;
		if (m_gravity != 0f)
		{
			BtlMain btl_main = BtlMain.GetBtlMain();
			goal.y = (btl_main != null) ? btl_main.GetOceanHeight() : 0f;
		}
		return goal;
	}

	/// <summary>
	/// One frame of flight.
	/// </summary>
	public void Exec()
	{
		float dt = BtlFunc.GetFrameTime(m_no_time_stop);
		if (m_flag == FLY_FLAG.WAIT)
		{
			m_wait_timer -= dt;
			if (m_wait_timer <= 0f)
			{
				Launch();
			}
			return;
		}
		if (m_flag != FLY_FLAG.PLAY)
		{
			return;
		}

		m_fly_timer += dt;
		// Straight shots at a target home in on it.
		if (m_gravity == 0f && m_target != null && m_target.IsLive())
		{
			Vector3 to = m_target.GetPosition() - transform.position;
			float hit_dist = m_target.GetRadius() + Mathf.Max(m_fly_data.hit_radius, 0.5f);
			if (to.magnitude <= hit_dist + m_velocity.magnitude * dt)
			{
				transform.position = m_target.GetPosition();
				Land();
				return;
			}
			m_velocity = to.normalized * m_velocity.magnitude;
		}
		Vector3 pos = transform.position + m_velocity * dt;
		m_velocity.y += m_gravity * dt;
		m_flown += (m_velocity * dt).magnitude;
		transform.position = pos;
		if (m_velocity.sqrMagnitude > 0.0001f)
		{
			transform.rotation = Quaternion.LookRotation(m_velocity);
		}
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (m_eff_idx >= 0 && btl_main != null && m_fly_data.eff_fly != 0)
		{
			EffectPlayData eff = DataTableManager.GetData<EffectPlayData>(m_fly_data.eff_fly);
			if (eff != null) { btl_main.m_effect_manager.SetPos(eff.eff_id, m_eff_idx, m_eff_uniq, pos); }
		}

		bool land = false;
		if (m_arrive_time > 0f && m_fly_timer >= m_arrive_time) { land = true; }
		if (m_fly_data.life_time > 0f && m_fly_timer >= m_fly_data.life_time) { land = true; }
		float reach = GetFlyingDistance(m_fly_data);
		if (m_target == null && reach > 0f && m_flown >= reach) { land = true; }
		if (btl_main != null && pos.y < btl_main.GetOceanHeight() - 1f) { land = true; }
		if (m_fly_timer > 30f) { land = true; }
		if (land)
		{
			Land();
		}
	}

	/// <summary>
	/// Lands where it is: its hit, its follow-up shots and its landing effect, then ends.
	/// </summary>
	private void Land()
	{
		Vector3 pos = transform.position;
		float rot_y = transform.rotation.eulerAngles.y;
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (m_owner != null && btl_main != null)
		{
			int hit_attack_id = (m_fly_data.hit_at_id != 0) ? m_fly_data.hit_at_id : m_attack_id;
			AttackData hit_attack = (hit_attack_id != 0) ? DataTableManager.GetData<AttackData>(hit_attack_id) : null;
			if (hit_attack != null)
			{
				int uniq = BtlFunc.GetIncreaseAttackUniq();
				m_owner.CalcAttackHitAt(m_target, hit_attack, uniq, 0f, pos, rot_y, true);
			}
			if (m_fly_data.bom_at_id != 0)
			{
				AttackData bom = DataTableManager.GetData<AttackData>(m_fly_data.bom_at_id);
				if (bom != null && bom.fly != null)
				{
					foreach (int fly_id in bom.fly)
					{
						if (fly_id != 0)
						{
							btl_main.m_fly_manager.SetFlyObject(m_pl_idx, m_owner, m_fly_data.bom_at_id, fly_id, pos, rot_y, m_no_time_stop, null, null, Vector3.zero, Vector3.zero, 0f);
						}
					}
				}
			}
			if (m_fly_data.eff_bom != 0)
			{
				EffectPlayData eff = DataTableManager.GetData<EffectPlayData>(m_fly_data.eff_bom);
				if (eff != null) { btl_main.m_effect_manager.SetEffectOneshot(eff.eff_id, pos, rot_y); }
			}
		}
		End();
	}

	/// <summary>
	/// Ends the shot without its hit.
	/// </summary>
	public void End()
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (m_eff_idx >= 0 && btl_main != null && m_fly_data != null && m_fly_data.eff_fly != 0)
		{
			EffectPlayData eff = DataTableManager.GetData<EffectPlayData>(m_fly_data.eff_fly);
			if (eff != null) { btl_main.m_effect_manager.EndEffect(eff.eff_id, m_eff_idx, m_eff_uniq, 0f); }
		}
		m_eff_idx = -1;
		m_flag = FLY_FLAG.END;
		m_owner = null;
		m_target = null;
		m_tgt_ship = null;
		if (m_mdl != null) { m_mdl.SetActive(false); }
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Whether the shot can collide now (in flight, past its first frames).
	/// </summary>
	public bool IsCollisionOK()
	{
		return m_flag == FLY_FLAG.PLAY && m_fly_timer > BtlFunc.GetFrameTimeConst();
	}

	/// <summary>
	/// Counts a collision; a wall (is_collider) stops the shot where it is.
	/// </summary>
	public void SetHitCount(bool is_collider, bool is_target)
	{
		++m_hit_count;
		if (is_collider || is_target)
		{
			Land();
		}
	}

	//==========================================================================

	/// <summary>
	/// How far the shot reaches: its dist, else its speed for its life time.
	/// </summary>
	public static float GetFlyingDistance(AttackFlyData fly_data)
	{
		if (fly_data == null)
		{
			return 0f;
		}
		if (fly_data.dist > 0f)
		{
			return fly_data.dist;
		}
		return fly_data.speed * fly_data.life_time;
	}

	public static string GetMdlPath(AttackFlyData fly_data)
	{
		if (fly_data == null || string.IsNullOrEmpty(fly_data.mdl) || fly_data.mdl == "none")
		{
			return string.Empty;
		}
		return BtlDef.FLY_MDL_PATH + fly_data.mdl + ".prefab";
	}

	/// <summary>
	/// Models of every shot the attack fires, its follow-up and hit attacks included.
	/// </summary>
	public static List<string> GetFlyMdlPath(int attack_id)
	{
		List<string> list = new List<string>();
		AddFlyMdlPath(list, attack_id, 0);
		return list;
	}

	private static void AddFlyMdlPath(List<string> list, int attack_id, int depth)
	{
		if (attack_id == 0 || depth > PATH_DEPTH_MAX)
		{
			return;
		}
		AttackData attack_data = DataTableManager.GetData<AttackData>(attack_id);
		if (attack_data == null || attack_data.fly == null)
		{
			return;
		}
		foreach (int fly_id in attack_data.fly)
		{
			if (fly_id == 0) { continue; }
			AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>(fly_id);
			if (fly_data == null) { continue; }
			string path = GetMdlPath(fly_data);
			if (!string.IsNullOrEmpty(path) && !list.Contains(path))
			{
				list.Add(path);
			}
			if (fly_data.bom_at_id != attack_id) { AddFlyMdlPath(list, fly_data.bom_at_id, depth + 1); }
			if (fly_data.hit_at_id != attack_id) { AddFlyMdlPath(list, fly_data.hit_at_id, depth + 1); }
		}
	}
}
