/*
 * Shows a mark at an aimed point for SHOW_TIME seconds. ShowCannonTarget stores the point as an
 * offset from the tapped ship, when there is one, and each Exec call moves the mark with that ship
 * and hides it once the timer runs out.
 */
using UnityEngine;

/// <summary>
/// Shows where a cannon volley was aimed: a mark at the tapped point (on the ship tapped) for a
/// moment.
/// </summary>
public class BtlCannonTargetManager : BtlUIComponent
{
	private const float SHOW_TIME = 1.0f;

	public GameObject m_target_mark;

	private float m_timer;
	private Ship m_ship;
	private Vector3 m_offset;

	public override void Init()
	{
		m_timer = 0f;
		if (m_target_mark != null)
		{
			m_target_mark.SetActive(false);
		}
	}

	public void ShowCannonTarget(Vector3 mark_pos, int ship_pl_idx, int ship_idx)
	{
		m_ship = null;
		if (ship_pl_idx >= 0 && ship_idx >= 0)
		{
			m_ship = BtlMain.GetBtlMain().GetShip(ship_pl_idx, ship_idx);
		}
		// With no ship, the offset is the absolute point, so Exec leaves the mark where it was
		// placed.
		m_offset = (m_ship != null) ? mark_pos - m_ship.GetShipPosition() : mark_pos;
		m_timer = SHOW_TIME;
		if (m_target_mark != null)
		{
			m_target_mark.SetActive(true);
			m_target_mark.transform.position = mark_pos;
		}
	}

	public override void Exec()
	{
		if (m_timer <= 0f || m_target_mark == null)
		{
			return;
		}
		m_timer -= BtlFunc.GetFrameTimeConst();
		m_target_mark.transform.position = (m_ship != null) ? m_ship.GetShipPosition() + m_offset : m_offset;
		if (m_timer <= 0f)
		{
			m_target_mark.SetActive(false);
		}
	}
}
