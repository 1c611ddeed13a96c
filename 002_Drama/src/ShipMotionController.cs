/*
 * Drives a ship model's legacy Animation component from a table of motions that each subclass
 * supplies. PlayMotion looks a name up in that table, starts it with or without a cross fade and
 * may queue a follow-up motion; Exec starts the queued motion once nothing is playing. Load must
 * run first, because it finds the Ship on the same object and that model's Animation.
 */
using UnityEngine;

/// <summary>
/// 通常艦モーションコントローラー
/// </summary>
public abstract class ShipMotionController : MonoBehaviour
{
	protected class MotionControllData
	{
		public MotionControllData(string motion_name, bool cross_fade)
			: this(motion_name, cross_fade, null, false)
		{ }

		public MotionControllData(string motion_name, bool cross_fade, string next_motion_name, bool next_cross_fade)
		{
			MotionName		= motion_name;
			CrossFade		= cross_fade;
			NextMotionName	= next_motion_name;
			NextCrossFade	= next_cross_fade;
		}

		public string MotionName { get; private set; }
		public bool CrossFade { get; private set; }
		public string NextMotionName { get; private set; }
		public bool NextCrossFade { get; private set; }

		/// <summary>
		/// False for a null or empty follow-up name, which is what the two-argument constructor
		/// always gives.
		/// </summary>
		public bool HasNextMotion
		{
			get { return !string.IsNullOrEmpty(NextMotionName); }
		}
	}

	protected Ship m_owner;
	protected Animation m_animation;
	protected string m_motion_id;
	protected string m_next_motion_id;
	protected bool m_cross_fade;
	protected MotionControllData[] m_motion_ctrl_datas;

	protected abstract MotionControllData[] GetMotionHandleData();

	public virtual void Load()
	{
		m_owner = GetComponent<Ship>();
		m_animation = m_owner.GetMdlNode().animation;
		m_motion_ctrl_datas	= GetMotionHandleData();
	}

	public virtual void Init()
	{
		m_motion_id = null;
		m_next_motion_id = null;
		m_cross_fade = false;
	}

	public virtual void Exec()
	{
		// The queued motion starts with a cross fade once playback stops, and only if it differs
		// from the current motion; the queue is then cleared.
		if (!IsPlayAnimation() && !string.IsNullOrEmpty(m_next_motion_id) && m_motion_id != m_next_motion_id)
		{
			ChangeMotion(m_next_motion_id, true);
			m_next_motion_id = null;
		}
	}

	public virtual void PlayMotion(string motion_name)
	{
		if (m_motion_ctrl_datas == null)
		{
			return;
		}
		foreach (var data in m_motion_ctrl_datas)
		{
			// Names missing from the table are ignored, and only the first matching entry is used.
			if (data.MotionName == motion_name)
			{
				ChangeMotion(motion_name, data.CrossFade);
				if (data.HasNextMotion)
				{
					SetNextMotion(data.NextMotionName, data.NextCrossFade);
				}
				break;
			}
		}
	}

	public virtual float GetMotionTimer()
	{
		// Playback time of the current clip, or 0 when nothing is playing or no Animation was
		// found.
		if (IsPlayAnimation())
		{
			return m_animation[m_motion_id].time;
		}
		return 0.0f;
	}

	protected void ChangeMotion(string motion_name, bool cross_fade)
	{
		// A missing clip triggers a debug warning and break, yet the name is still recorded as the
		// current motion. Cross fades take 0.2 seconds.
		if (m_animation.GetClip(motion_name) == null)
		{
			BtlFunc.DEBUG_WARNING("そのアニメーションはありません。" + motion_name);
			BtlFunc.DEBUG_BREAK();
		}
		else if (cross_fade)
		{
			m_animation.CrossFade(motion_name, 0.2f);
		}
		else
		{
			m_animation.Play(motion_name);
		}

		m_motion_id = motion_name;
	}

	protected void SetNextMotion(string motion_id, bool cross_fade = false)
	{
		// Queuing the motion that is already current is ignored.
		if (motion_id != m_motion_id)
		{
			m_next_motion_id = motion_id;
			m_cross_fade = cross_fade;
		}
	}

	protected bool IsPlayAnimation()
	{
		if (m_animation == null)
		{
			return false;
		}
		return m_animation.isPlaying;
	}
}
