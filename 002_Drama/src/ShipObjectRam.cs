/*
 * Load looks up the ram record and its attack, Init subscribes OnClash once to the owner ship's
 * eventClashed, and Exec counts the cooldown down each frame; OnClash strikes only when the attack
 * exists, the cooldown is over and both sides qualify.
 */
using UnityEngine;

/// <summary>
/// A ram: when its ship clashes with a live enemy ship that rams can damage, it strikes that ship
/// with its attack (at most once per interval).
/// </summary>
public class ShipObjectRam : ShipObjectComponent
{
	private ShipObjectRamData m_ram_data;
	private AttackData m_attack_data;
	private float m_timer;
	/// <summary>
	/// Guards against subscribing OnClash again when Init reruns, which would strike twice per
	/// clash.
	/// </summary>
	private bool m_registered;

	public override void Load()
	{
		base.Load();
		m_ram_data = DataTableManager.GetData<ShipObjectRamData>((int)m_ship_obj_data.ram_id);
		if (m_ram_data != null && m_ram_data.attack != 0)
		{
			m_attack_data = DataTableManager.GetData<AttackData>(m_ram_data.attack);
		}
	}

	public override void Init(int ship_idx)
	{
		m_timer = 0f;
		if (!m_registered && m_ship_obj.m_owner != null)
		{
			m_ship_obj.m_owner.eventClashed += OnClash;
			m_registered = true;
		}
	}

	public override void Exec()
	{
		if (m_timer > 0f)
		{
			m_timer -= BtlFunc.GetFrameTime(false);
		}
	}

	private void OnClash(Ship opposite)
	{
		if (m_attack_data == null || m_timer > 0f || !m_ship_obj.IsLive())
		{
			return;
		}
		// A clash with a ship of the same side is ignored.
		if (opposite == null || opposite.m_pl_idx == m_pl_idx || !opposite.IsLive() || !opposite.CanAttackedByRam())
		{
			return;
		}
		// The strike lands on the opposite ship's basic facility object.
		BtlObject target = opposite.GetBasicFacilityObject();
		if (target == null)
		{
			return;
		}
		m_ship_obj.m_attack_uniq = BtlFunc.GetIncreaseAttackUniq();
		m_ship_obj.CalcAttackHitAt(target, m_attack_data, m_ship_obj.m_attack_uniq, 0f, m_ship_obj.GetPosition(), m_ship_obj.GetRotY(), true);
		// The cooldown is at least 0.5 seconds: an interval of 0.2 or 0 gives 0.5.
		m_timer = Mathf.Max(m_ram_data.interval, 0.5f);
	}

	public override bool ExistTarget()
	{
		return false;
	}
}
