using UnityEngine;

/// <summary>
/// A monster in place of a ship: its parts are ShipObjectMonster and it plays its own motions.
/// Its weapons wait for SetAttackReady, which arms the first weapon ready and plays that weapon's
/// attack motion; the hits are timed by the motion timer.
/// </summary>
public class Monster : Ship
{
	private const string IDLE_MOTION = "idle";

	public float m_radius;			// body radius characters are pushed out of

	private string m_motion_name;
	private string m_next_motion_name;
	private bool m_next_cross_fade;
	private float m_motion_timer;
	private bool m_attacking;

	public override bool IsMonster()
	{
		return true;
	}

	public override void Load(BtlPlayer my_player, BtlPlayer en_player, int ship_id, int pl_idx, int idx, SvShipAllData ship_all_data)
	{
		base.Load(my_player, en_player, ship_id, pl_idx, idx, ship_all_data);
		m_radius = Mathf.Max(m_cl_level_data.coll_size_x, m_cl_level_data.coll_size_z) * 0.5f;
	}

	protected override ShipObject LoadShipObjectBasic(GameObject add_obj)
	{
		ShipObjectMonster obj = add_obj.AddComponent<ShipObjectMonster>();
		obj.m_is_basic = true;
		return obj;
	}

	protected override ShipObject LoadShipObjectAdd(GameObject add_obj)
	{
		return add_obj.AddComponent<ShipObjectMonster>();
	}

	public override void Init()
	{
		base.Init();
		m_attacking = false;
		m_next_motion_name = null;
		ChangeMotion(IDLE_MOTION, false);
	}

	public override void Exec()
	{
		base.Exec();
		m_motion_timer += BtlFunc.GetFrameTime(false);
		if (m_next_motion_name != null && !IsMotionPlaying())
		{
			string next = m_next_motion_name;
			m_next_motion_name = null;
			m_attacking = false;
			ChangeMotion(next, m_next_cross_fade);
		}
	}

	private bool IsMotionPlaying()
	{
		Animation anim = m_model_ship.m_mdl.GetComponent<Animation>();
		if (anim == null || string.IsNullOrEmpty(m_motion_name) || anim.GetClip(m_motion_name) == null)
		{
			// Without a clip a motion lasts one second.
			return m_motion_timer < 1.0f;
		}
		return anim.IsPlaying(m_motion_name);
	}

	/// <summary>
	/// Plays a motion of the monster's model from its start.
	/// </summary>
	public void ChangeMotion(string motion_name, bool cross_fade)
	{
		m_motion_name = motion_name;
		m_motion_timer = 0f;
		Animation anim = m_model_ship.m_mdl.GetComponent<Animation>();
		if (anim != null && anim.GetClip(motion_name) != null)
		{
			if (cross_fade) { anim.CrossFade(motion_name); }
			else { anim.Play(motion_name); }
		}
	}

	/// <summary>
	/// Motion that follows when the current one ends.
	/// </summary>
	public void SetNextMotion(string motion_name, bool cross_fade)
	{
		m_next_motion_name = motion_name;
		m_next_cross_fade = cross_fade;
	}

	/// <summary>
	/// Seconds into the current motion.
	/// </summary>
	public float GetMotionTimer()
	{
		return m_motion_timer;
	}

	/// <summary>
	/// A weapon is ready: unless an attack motion runs, arms the first ready weapon and stops the
	/// others.
	/// </summary>
	public void SetAttackReady()
	{
		if (m_attacking)
		{
			return;
		}
		ShipObjectWeaponMonster armed = null;
		foreach (ShipObject obj in GetShipObject())
		{
			if (obj == null || !obj.IsLive()) { continue; }
			ShipObjectWeaponMonster weapon = obj.GetComponent<ShipObjectWeaponMonster>();
			if (weapon != null && weapon.ExistTarget())
			{
				armed = weapon;
				break;
			}
		}
		if (armed == null)
		{
			return;
		}
		m_attacking = true;
		foreach (ShipObject obj in GetShipObject())
		{
			if (obj == null) { continue; }
			foreach (ShipObjectWeaponMonster weapon in obj.GetComponents<ShipObjectWeaponMonster>())
			{
				weapon.SetAttackMonsterWeapon(armed.m_weapon_id);
			}
		}
	}
}
