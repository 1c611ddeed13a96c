using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the particle systems of an effect object together: on and off, or for a set time.
/// </summary>
public class ParticleManager : MonoBehaviour
{
	private IEnumerator m_timer;

	public bool IsPlaying
	{
		get
		{
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
			{
				if (ps.isPlaying)
				{
					return true;
				}
			}
			return false;
		}
	}

	public void Play()
	{
		StopTimer();
		gameObject.SetActive(true);
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
		{
			ps.Play(false);
		}
	}

	public void Stop()
	{
		StopTimer();
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
		{
			ps.Stop(false);
		}
	}

	/// <summary>
	/// Plays for duration seconds, then stops and calls finished (may be null).
	/// </summary>
	public void StartWithDuraration(float duration, Action finished)
	{
		Play();
		m_timer = StopAfter(duration, finished);
		StartCoroutine(m_timer);
	}

	private IEnumerator StopAfter(float duration, Action finished)
	{
		yield return new WaitForSeconds(duration);
		m_timer = null;
		Stop();
		if (finished != null)
		{
			finished();
		}
	}

	private void StopTimer()
	{
		if (m_timer != null)
		{
			StopCoroutine(m_timer);
			m_timer = null;
		}
	}
}
