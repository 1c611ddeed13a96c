using UnityEngine;

/// <summary>
/// A trap of a facility: when an enemy character comes within its range it sets off its attack
/// there, then waits its interval; a trap with a count is spent after that many.
/// </summary>
public class ShipObjectTrap : ShipObjectComponent
{
	private ShipObjectTrapData m_trap_data;
	private AttackData m_attack_data;
	private float m_timer;
	private int m_count;

	public override void Load()
	{
		base.Load();
		m_trap_data = DataTableManager.GetData<ShipObjectTrapData>((int)m_ship_obj_data.trap_id);
		if (m_trap_data != null && m_trap_data.attack_id != 0)
		{
			m_attack_data = DataTableManager.GetData<AttackData>(m_trap_data.attack_id);
			if (BtlMain.GetBtlMain() != null)
			{
				BtlMain.GetBtlMain().m_fly_manager.SetLoadFlyAttackID(m_attack_data, m_pl_idx);
			}
		}
	}

	public override void Init(int ship_idx)
	{
		m_timer = 0f;
		m_count = 0;
	}

	public override void Exec()
	{
		if (m_attack_data == null)
		{
			return;
		}
		if (m_trap_data.count > 0 && m_count >= m_trap_data.count)
		{
			return;
		}
		if (m_timer > 0f)
		{
			m_timer -= BtlFunc.GetFrameTime(false);
			return;
		}
		BtlObject target = FindTarget();
		if (target == null)
		{
			return;
		}
		m_ship_obj.m_attack_uniq = BtlFunc.GetIncreaseAttackUniq();
		m_ship_obj.CalcAttackHitAt(target, m_attack_data, m_ship_obj.m_attack_uniq, 0f, m_ship_obj.GetPosition(), m_ship_obj.GetRotY(), true);
		m_ship_obj.SetFlyAttack(m_trap_data.attack_id, m_attack_data, target, m_ship_obj.GetPosition(), m_ship_obj.GetRotY(), null);
		m_timer = Mathf.Max(m_trap_data.interval, BtlFunc.GetFrameTimeConst());
		++m_count;
	}

	public override bool ExistTarget()
	{
		return FindTarget() != null;
	}

	/// <summary>
	/// The nearest enemy character within the trap's range.
	/// </summary>
	public override BtlObject FindTarget()
	{
		if (m_trap_data == null)
		{
			return null;
		}
		Vector3 pos = m_ship_obj.GetPosition();
		BtlObject best = null;
		float best_d = m_trap_data.range * m_trap_data.range;
		foreach (BtlObject obj in BtlTargetSearch.GetBtlObjectAllList())
		{
			if (obj == null || obj.m_obj_type != BTL_OBJ_TYPE.CHARA || obj.m_pl_idx == m_pl_idx || !obj.IsLive()) { continue; }
			Vector3 d = obj.GetPosition() - pos;
			d.y = 0f;
			if (d.sqrMagnitude <= best_d)
			{
				best = obj;
				best_d = d.sqrMagnitude;
			}
		}
		return best;
	}
}
