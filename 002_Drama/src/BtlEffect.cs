using UnityEngine;

/// <summary>
/// A battle effect instance: its particle systems and animations, gathered from the effect's
/// object so the skill direction can keep them running while time is stopped.
/// </summary>
public class BtlEffect : MonoBehaviour
{
	public ParticleSystem[]	m_ps	= new ParticleSystem[0];
	public Animation[]		m_anim	= new Animation[0];

	private void Awake()
	{
		m_ps	= GetComponentsInChildren<ParticleSystem>(true);
		m_anim	= GetComponentsInChildren<Animation>(true);
	}
}
