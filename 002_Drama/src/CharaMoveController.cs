using UnityEngine;

/// <summary>
/// Movement of a walking character: it walks over ship decks toward its target, swims where no
/// deck is under it, and stands on its ship while the AI is stopped. Exec picks one ExecMove_*
/// step from the owner's state (AI stopped, attacking or defending side, sea, air, ship, mast);
/// CharaMoveControllerFly overrides them for flyers; CharaMoveControllerGround walks a deck by its
/// ship's path search.
/// </summary>
[System.Serializable]
public class CharaMoveController
{
	/// <summary>
	/// A point to move to instead of the target (set by skills or orders).
	/// </summary>
	[System.Serializable]
	public class ReservePoint
	{
		public Vector3 pos;
		public bool valid;

		public void Init() { valid = false; pos = Vector3.zero; }
		public void Set(Vector3 p) { pos = p; valid = true; }
		public bool IsValid() { return valid; }
	}

	public CharaBase m_owner;
	public ReservePoint m_reserve_point = new ReservePoint();
	public bool m_ocean;			// swimming
	protected Vector3 m_old_pos;
	protected float m_fall_speed;	// vertical speed while falling

	public virtual void Load(CharaBase owner)
	{
		m_owner = owner;
	}

	public virtual void Init()
	{
		m_reserve_point.Init();
		m_ocean = false;
		m_fall_speed = 0f;
		m_old_pos = m_owner.GetPosition();
	}

	public bool IsOcean() { return m_ocean; }

	/// <summary>
	/// One frame of movement: the ExecMove_* step for where the owner is and what it does.
	/// </summary>
	public virtual void Exec()
	{
		bool air = IsAir();
		bool mast = IsMastTarget();
		if (!m_owner.IsNotAiStop())
		{
			if (air) { ExecMove_AiStop_Air(); }
			else if (m_ocean) { ExecMove_AiStop_Ocean(); }
			else { ExecMove_AiStop_Ship(); }
			return;
		}
		bool cannoneer = m_owner.IsCannoneer() && m_owner.m_tgt_object == null && m_owner.m_ship_idx == m_owner.m_my_ship_idx && m_owner.m_ship_pl_idx == m_owner.m_pl_idx;
		if (m_owner.GetMyAD() == AD_TYPE.ATTACK)
		{
			if (cannoneer) { ExecMove_Attack_Cannoneer(); }
			else if (mast && IsMastAttackOK()) { ExecMove_Attack_Mast(); }
			else if (air) { ExecMove_Attack_Air(); }
			else if (m_ocean) { ExecMove_Attack_Ocean(); }
			else { ExecMove_Attack_Ship(); }
		}
		else
		{
			if (cannoneer) { ExecMove_Defense_Cannoneer(); }
			else if (mast && IsMastAttackOK()) { ExecMove_Defense_Mast(); }
			else if (air) { ExecMove_Defense_Air(); }
			else if (m_ocean) { ExecMove_Defense_Ocean(); }
			else { ExecMove_Defense_MyShip(); }
		}
	}

	protected virtual bool IsAir()
	{
		return m_fall_speed < 0f;
	}

	private bool IsMastTarget()
	{
		BtlObject tgt = m_owner.m_tgt_object;
		return tgt != null && tgt.m_obj_mast_data.mast_state == BTL_MAST_STATE.WAIT;
	}

	//==========================================================================
	// steps

	public virtual void ExecMove_AiStop_Ship()
	{
		CheckBoardingShipDead();
		m_owner.SetNextMotion(BTL_MOTION.IDLE, false);
	}

	public virtual void ExecMove_AiStop_Ocean()
	{
		m_owner.SetNextMotion(BTL_MOTION.SWIM, false);
	}

	public virtual void ExecMove_AiStop_Air()
	{
		ExecFall();
	}

	public virtual void ExecMove_Attack_Ocean() { ExecMove_Walk(false); }
	public virtual void ExecMove_Attack_Air() { ExecFall(); }
	public virtual void ExecMove_Attack_Ship() { ExecMove_Walk(false); }
	public virtual void ExecMove_Attack_Mast() { ExecMove_Walk(false); }
	public virtual void ExecMove_Defense_Air() { ExecFall(); }
	public virtual void ExecMove_Defense_MyShip() { ExecMove_Walk(true); }
	public virtual void ExecMove_Defense_Ocean() { ExecMove_Walk(true); }
	public virtual void ExecMove_Defense_Mast() { ExecMove_Walk(true); }

	public virtual void ExecMove_Attack_Cannoneer()
	{
		m_owner.SetNextMotion(BTL_MOTION.IDLE, false);
	}

	public virtual void ExecMove_Defense_Cannoneer()
	{
		m_owner.SetNextMotion(BTL_MOTION.IDLE, false);
	}

	/// <summary>
	/// Walks (or swims) toward the move goal until in attack range. A defender only leaves its
	/// post within its unit type's standby distance and otherwise walks back.
	/// </summary>
	protected void ExecMove_Walk(bool defense)
	{
		BtlObject tgt = m_owner.m_tgt_object;
		if (!m_reserve_point.IsValid() && tgt == null)
		{
			if (defense)
			{
				ReturnHome();
			}
			else
			{
				m_owner.SetNextMotion(m_ocean ? BTL_MOTION.SWIM : BTL_MOTION.IDLE, false);
			}
			return;
		}
		Vector3 goal = GetTargetPos();
		if (defense && !m_reserve_point.IsValid())
		{
			float def_range = (m_owner.m_sv_unit_type_data != null) ? m_owner.m_sv_unit_type_data.def_range : 0f;
			Vector3 d = goal - m_owner.GetHomePos();
			d.y = 0f;
			if (def_range > 0f && d.magnitude > def_range + m_owner.GetAttackRange())
			{
				ReturnHome();
				return;
			}
		}
		float range = m_reserve_point.IsValid() ? 0.5f : m_owner.GetAttackRange() + GetTargetRadius() + m_owner.m_radius;
		bool direct = !m_owner.CheckAttackRange(m_owner.GetPosition(), goal, GetTargetRadius());
		if (CalcTargetMove(goal, range, m_owner.GetMoveSpeed(true), direct))
		{
			if (m_reserve_point.IsValid())
			{
				m_reserve_point.Init();
				m_owner.m_tgt_recalc_timer = 0f;
			}
			m_owner.SetNextMotion(m_ocean ? BTL_MOTION.SWIM : BTL_MOTION.IDLE, false);
		}
		else
		{
			m_owner.SetNextMotion(m_ocean ? BTL_MOTION.SWIM : BTL_MOTION.WALK, false);
		}
	}

	private void ReturnHome()
	{
		if (CalcTargetMove(m_owner.GetHomePos(), 0.5f, m_owner.GetMoveSpeed(true), true))
		{
			m_owner.SetNextMotion(m_ocean ? BTL_MOTION.SWIM : BTL_MOTION.IDLE, false);
		}
		else
		{
			m_owner.SetNextMotion(m_ocean ? BTL_MOTION.SWIM : BTL_MOTION.WALK, false);
		}
	}

	/// <summary>
	/// Falls under gravity until a deck or the sea stops it.
	/// </summary>
	protected void ExecFall()
	{
		m_fall_speed += GetGravity() * BtlFunc.GetFrameTime(false);
		Vector3 pos = m_owner.GetPosition();
		pos.y += m_fall_speed * BtlFunc.GetFrameTime(false);
		m_owner.SetNextMotion(BTL_MOTION.FALL, false);
		SetPosition(pos, true);
	}

	//==========================================================================
	// moving

	/// <summary>
	/// Where it moves to: the reserved point, else its target.
	/// </summary>
	public Vector3 GetTargetPos()
	{
		if (m_reserve_point.IsValid())
		{
			return m_reserve_point.pos;
		}
		if (m_owner.m_tgt_object != null)
		{
			return m_owner.m_tgt_object.GetPosition();
		}
		return m_owner.GetPosition();
	}

	public float GetTargetRadius()
	{
		if (!m_reserve_point.IsValid() && m_owner.m_tgt_object != null)
		{
			return m_owner.m_tgt_object.GetRadius();
		}
		return 0f;
	}

	/// <summary>
	/// Steps toward tgt_pos over the ground plane by speed; true once within range. Without
	/// isDirect (already in range) it does not move.
	/// </summary>
	public virtual bool CalcTargetMove(Vector3 tgt_pos, float range, float speed, bool isDirect)
	{
		Vector3 pos = m_owner.GetPosition();
		Vector3 d = tgt_pos - pos;
		d.y = 0f;
		float dist = d.magnitude;
		// It walks until just inside the range (the range checks are strict).
		if (dist < range || !isDirect)
		{
			return true;
		}
		float step = Mathf.Min(speed, dist - range * 0.9f);
		if (step <= 0f)
		{
			return true;
		}
		Vector3 dir = d / dist;
		m_owner.SetRotY(BtlFunc.CalcTargetAngleXZ(tgt_pos, pos));
		pos += dir * step;
		SetPosition(pos, true);
		return false;
	}

	/// <summary>
	/// Puts the owner at pos; a walker then stands on the deck or the sea under it.
	/// </summary>
	public virtual void SetPosition(Vector3 pos, bool jihatu)
	{
		int pl_idx, ship_idx, cell_idx;
		float deck_y;
		bool on_ship = BtlTargetSearch.FindShipCell(pos, out pl_idx, out ship_idx, out cell_idx, out deck_y);
		float ground_y = on_ship ? deck_y : BtlMain.GetBtlMain().GetOceanHeight();
		if (m_fall_speed < 0f && pos.y > ground_y)
		{
			// still falling
			m_owner.SetForcePosition(pos);
			m_old_pos = pos;
			return;
		}
		pos.y = ground_y;
		m_fall_speed = 0f;
		m_owner.SetForcePosition(pos);
		if (on_ship)
		{
			if (m_ocean || m_owner.m_ship_pl_idx != pl_idx || m_owner.m_ship_idx != ship_idx)
			{
				RideShip(pl_idx, ship_idx);
			}
		}
		else if (!m_ocean)
		{
			LeaveShip();
			HitOcean();
		}
		m_old_pos = pos;
	}

	/// <summary>
	/// The ship cell under the owner: player and ship index, cell and the deck height there.
	/// </summary>
	protected bool CalcMyFootCellInfo(out int pl_idx, out int ship_idx, out int cell_idx, out float tgt_y)
	{
		return m_owner.CalcMyFootCellInfo(out pl_idx, out ship_idx, out cell_idx, out tgt_y);
	}

	/// <summary>
	/// Checks a fall against the sea and the decks since the last position.
	/// </summary>
	protected void MoveCollision()
	{
		int pl_idx = -1;
		int ship_idx = -1;
		Vector3 now = m_owner.GetPosition();
		COLLISION_HIT_TYPE hit = BtlFunc.CalcMoveCollision(ref pl_idx, ref ship_idx, now, m_old_pos, 0f);
		if (hit == COLLISION_HIT_TYPE.SHIP)
		{
			m_owner.m_ship_pl_idx = pl_idx;
			m_owner.m_ship_idx = ship_idx;
			HitShip();
		}
		else if (hit == COLLISION_HIT_TYPE.OCEAN)
		{
			HitOcean();
		}
		m_old_pos = now;
	}

	private void RideShip(int pl_idx, int ship_idx)
	{
		bool from_sea = m_ocean;
		m_owner.m_ship_pl_idx = pl_idx;
		m_owner.m_ship_idx = ship_idx;
		Ship ship = m_owner.GetRideShip();
		if (ship != null)
		{
			m_owner.transform.parent = ship.transform;
		}
		HitShip();
		if (from_sea)
		{
			m_owner.Jump();
		}
	}

	protected void LeaveShip()
	{
		m_owner.m_ship_pl_idx = -1;
		m_owner.m_ship_idx = -1;
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main != null && btl_main.m_btl_world != null)
		{
			m_owner.transform.parent = btl_main.m_btl_world.transform;
		}
	}

	/// <summary>
	/// Whether the ship it stands on has sunk.
	/// </summary>
	public bool IsOnDeadShip()
	{
		Ship ship = m_owner.GetRideShip();
		return ship != null && !ship.IsLive();
	}

	/// <summary>
	/// When the ship it stands on has sunk, it drops into the sea.
	/// </summary>
	public void CheckBoardingShipDead()
	{
		if (!IsOnDeadShip())
		{
			return;
		}
		LeaveShip();
		m_owner.m_boarding_wait = false;
		Vector3 pos = m_owner.GetPosition();
		pos.y = BtlMain.GetBtlMain().GetOceanHeight();
		m_owner.SetForcePosition(pos);
		HitOcean();
	}

	//==========================================================================
	// events

	public virtual void SetFight()
	{
	}

	public virtual void HitOcean()
	{
		m_ocean = true;
		m_fall_speed = 0f;
		m_owner.HitOcean();
	}

	public virtual void HitShip()
	{
		m_ocean = false;
		m_fall_speed = 0f;
	}

	public virtual float GetGravity()
	{
		return BtlDef.GRAVITY;
	}

	public virtual bool IsMastAttackOK()
	{
		return false;
	}

	/// <summary>
	/// Puts a shadow under the owner when its model has a sprite for it.
	/// </summary>
	public virtual void SetupShadow()
	{
		PackedSprite shadow_sprite = m_owner.GetComponentInChildren<PackedSprite>();
		if (shadow_sprite != null)
		{
			m_owner.m_shadow = shadow_sprite.gameObject.AddComponent<CharaShadow>();
			m_owner.m_shadow.SetOwner(m_owner);
			m_owner.m_shadow.SetSize(m_owner.m_cl_unit_type_data.shadow_size);
		}
	}
}
