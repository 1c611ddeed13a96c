using System;
using UnityEngine;

/// <summary>
/// Drives a ship's rigidbody to a target point: it speeds up toward the point, slows down near it
/// and stops when its head reaches (or passes) it, raising eventStoped.
/// </summary>
public class ShipMoveController : MonoBehaviour
{
	private const float ARRIVE_DIST = 1.0f;		// distance that counts as there
	private const float SLOW_DIST = 10.0f;		// distance where it starts to slow down

	public Ship m_clash_tgt_ship;				// ship this one heads for (NEAREST_SHIP moves)

	private Ship m_owner;
	private Rigidbody m_rigidbody;
	private Vector3 m_target;
	private Vector3 m_start_dir;
	private float m_accel = 10f;				// top speed, reached in about a second
	private bool m_move;

	public event Action eventStoped;

	public bool IsMove { get { return m_move; } }
	public bool IsStop { get { return !m_move; } }

	public void Load()
	{
		m_owner = GetComponent<Ship>();
		m_rigidbody = GetComponent<Rigidbody>();
	}

	public void Init()
	{
		m_move = false;
		m_clash_tgt_ship = null;
		m_target = transform.position;
	}

	public void SetAccelration(float accel)
	{
		m_accel = (accel > 0f) ? accel : 10f;
	}

	public bool IsArrived(Vector3 dir)
	{
		dir.y = 0f;
		return dir.sqrMagnitude <= ARRIVE_DIST * ARRIVE_DIST;
	}

	/// <summary>
	/// Sets off toward pos (the point the head should reach).
	/// </summary>
	public void MoveToTarget(Vector3 pos)
	{
		m_target = pos;
		m_start_dir = pos - m_owner.GetHeadPosition();
		m_start_dir.y = 0f;
		m_move = true;
	}

	/// <summary>
	/// One fixed step toward the target.
	/// </summary>
	public void Exec()
	{
		if (!m_move)
		{
			return;
		}
		Vector3 remain = m_target - m_owner.GetHeadPosition();
		remain.y = 0f;
		if (IsArrived(remain) || Vector3.Dot(remain, m_start_dir) <= 0f)
		{
			Stop();
			return;
		}
		float dist = remain.magnitude;
		float max_speed = m_accel * Mathf.Clamp(dist / SLOW_DIST, 0.2f, 1f);
		Vector3 v = m_rigidbody.velocity;
		Vector3 want = remain / dist * max_speed;
		v = Vector3.MoveTowards(v, want, m_accel * Time.fixedDeltaTime);
		v.y = 0f;
		m_rigidbody.velocity = v;
	}

	public void Stop()
	{
		bool was_moving = m_move;
		m_move = false;
		if (m_rigidbody != null)
		{
			m_rigidbody.velocity = Vector3.zero;
		}
		if (was_moving && eventStoped != null)
		{
			eventStoped();
		}
	}

	public void AddForce(Vector3 force, ForceMode mode)
	{
		if (m_rigidbody != null)
		{
			m_rigidbody.AddForce(force, mode);
		}
	}

	public void AddVelocity(Vector3 add_v)
	{
		if (m_rigidbody != null)
		{
			m_rigidbody.velocity += add_v;
		}
	}
}
