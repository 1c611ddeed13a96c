using UnityEngine;

/// <summary>
/// A battle effect instance: its particle systems and animations, gathered from the effect's
/// object so the skill direction can keep them running while time is stopped.
/// One instance of BtlEffectManager's pool: it plays its particles and animations, ends by itself
/// after its length unless it loops, and fades out when ended.
/// </summary>
public class BtlEffect : MonoBehaviour
{
	private const float DEFAULT_LENGTH = 1.0f;	// seconds of an effect with no particles or clips

	public ParticleSystem[]	m_ps	= new ParticleSystem[0];
	public Animation[]		m_anim	= new Animation[0];
	public int m_eff_id;
	public int m_uniq;
	public bool m_loop;
	public bool m_no_time_stop;
	public float m_speed = 1f;

	private float m_timer;
	private float m_length = DEFAULT_LENGTH;
	private float m_fade_timer = -1f;

	public bool IsPlaying
	{
		get { return gameObject.activeSelf; }
	}

	private void Awake()
	{
		m_ps	= GetComponentsInChildren<ParticleSystem>(true);
		m_anim	= GetComponentsInChildren<Animation>(true);
	}

	/// <summary>
	/// Takes the effect's parts and works out how long one play lasts (the longest particle
	/// system or clip).
	/// </summary>
	public void Load(int eff_id)
	{
		m_eff_id = eff_id;
		Awake();
		m_length = DEFAULT_LENGTH;
		bool found = false;
		foreach (ParticleSystem ps in m_ps)
		{
			float len = ps.duration + ps.startLifetime;
			m_length = found ? Mathf.Max(m_length, len) : len;
			found = true;
		}
		foreach (Animation anim in m_anim)
		{
			if (anim.clip == null) { continue; }
			m_length = found ? Mathf.Max(m_length, anim.clip.length) : anim.clip.length;
			found = true;
		}
		m_length = Mathf.Max(m_length, 0.1f);
	}

	public void Play(int uniq, Vector3 pos, Quaternion rot, bool loop, bool play_anim, bool anim_reverse, bool no_time_stop)
	{
		m_uniq = uniq;
		m_loop = loop;
		m_no_time_stop = no_time_stop;
		m_speed = 1f;
		m_timer = 0f;
		m_fade_timer = -1f;
		transform.position = pos;
		transform.rotation = rot;
		transform.localScale = Vector3.one;
		gameObject.SetActive(true);
		foreach (ParticleSystem ps in m_ps)
		{
			ps.playbackSpeed = m_speed;
			ps.Play(true);
		}
		foreach (Animation anim in m_anim)
		{
			if (play_anim || anim.playAutomatically)
			{
				PlayAnimation(anim, anim_reverse);
			}
		}
	}

	public void PlayAnimation(bool is_reverse)
	{
		foreach (Animation anim in m_anim)
		{
			PlayAnimation(anim, is_reverse);
		}
	}

	private void PlayAnimation(Animation anim, bool is_reverse)
	{
		if (anim == null || anim.clip == null)
		{
			return;
		}
		string name = anim.clip.name;
		AnimationState state = anim[name];
		if (state != null)
		{
			state.speed = is_reverse ? -Mathf.Abs(m_speed) : Mathf.Abs(m_speed);
			state.time = is_reverse ? state.length : 0f;
		}
		anim.Play(name);
	}

	public void SetSpeed(float speed)
	{
		m_speed = (speed > 0f) ? speed : 1f;
		foreach (ParticleSystem ps in m_ps)
		{
			ps.playbackSpeed = m_speed;
		}
	}

	/// <summary>
	/// Ends the effect after fade seconds (at once with 0).
	/// </summary>
	public void End(float fade)
	{
		if (!IsPlaying)
		{
			return;
		}
		if (fade <= 0f)
		{
			Stop();
			return;
		}
		if (m_fade_timer < 0f)
		{
			m_fade_timer = fade;
			foreach (ParticleSystem ps in m_ps) { ps.Stop(true); }
		}
	}

	public void Stop()
	{
		foreach (ParticleSystem ps in m_ps) { ps.Stop(true); }
		foreach (Animation anim in m_anim) { anim.Stop(); }
		m_fade_timer = -1f;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Steps the effect by frame_time seconds (the battle's frame time, which stops with a skill
	/// unless the effect runs through it).
	/// </summary>
	public void Exec(float frame_time)
	{
		if (!IsPlaying)
		{
			return;
		}
		float dt = frame_time * m_speed;
		if (m_fade_timer >= 0f)
		{
			m_fade_timer -= dt;
			if (m_fade_timer <= 0f) { Stop(); }
			return;
		}
		m_timer += dt;
		if (!m_loop && m_timer >= m_length)
		{
			Stop();
		}
	}
}
