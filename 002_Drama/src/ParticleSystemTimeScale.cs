using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the battle's particle systems at the battle speed: while the flag is set they play at the
/// game speed (stopped while the battle is stopped), otherwise at their own speed.
/// </summary>
public class ParticleSystemTimeScale : MonoBehaviour
{
	private List<ParticleSystem> m_list = new List<ParticleSystem>();
	private List<float> m_base_speed = new List<float>();
	private bool m_flag;

	/// <summary>
	/// Collects the particle systems under this object.
	/// </summary>
	public void CalcParticleList()
	{
		Restore();
		m_list.Clear();
		m_base_speed.Clear();
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
		{
			m_list.Add(ps);
			m_base_speed.Add(ps.playbackSpeed);
		}
	}

	public void SetFlag(bool flag)
	{
		m_flag = flag;
		if (!flag)
		{
			Restore();
		}
	}

	private void Restore()
	{
		for (int i = 0; i < m_list.Count; ++i)
		{
			if (m_list[i] != null) { m_list[i].playbackSpeed = m_base_speed[i]; }
		}
	}

	private void Update()
	{
		if (!m_flag)
		{
			return;
		}
		for (int i = 0; i < m_list.Count; ++i)
		{
			if (m_list[i] != null) { m_list[i].playbackSpeed = m_base_speed[i] * BtlDef.GAME_SPEED; }
		}
	}
}
