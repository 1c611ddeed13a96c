using UnityEngine;

/// <summary>
/// Rolls a number (and its gauge, if any) from one value to another over a set time, e.g. gold
/// in the header counting up as it is collected. The value is shown within its maximum unless
/// m_max_over lets it go above.
/// </summary>
public class GaugeAnimation : MonoBehaviour
{
	// Whether the value may be shown above its maximum.
	public bool			m_max_over = false;

	private UISprite	m_gauge;
	private UILabel		m_label;
	private float		m_duration;
	private string		m_format = "{0}";
	private string		m_over_format = "{0}";

	private float		m_from;
	private float		m_to;
	private int			m_max;
	private float		m_time;
	private bool		m_playing;

	public bool IsPlaying
	{
		get { return m_playing; }
	}

	/// <summary>
	/// gauge and label may be null; duration is the seconds a Play takes (0 shows the end at once).
	/// </summary>
	public void Set(UISprite gauge, UILabel label, float duration)
	{
		m_gauge = gauge;
		m_label = label;
		m_duration = duration;
	}

	/// <summary>
	/// format shows the value; over_format shows it when it is above the maximum.
	/// </summary>
	public void SetFormat(string format, string over_format)
	{
		m_format = format;
		m_over_format = over_format;
	}

	public void Play(int from, int to, int max)
	{
		Play(from, to, max, m_max_over);
	}

	public void Play(int from, int to, int max, bool max_over)
	{
		m_max_over = max_over;
		m_from = from;
		m_to = to;
		m_max = max;
		m_time = 0f;
		m_playing = true;
		if (m_duration <= 0f)
		{
			Finish();
		}
		else
		{
			Show(m_from);
		}
	}

	void Update()
	{
		if (!m_playing)
		{
			return;
		}
		m_time += Time.deltaTime;
		if (m_time >= m_duration)
		{
			Finish();
			return;
		}
		Show(Mathf.Lerp(m_from, m_to, m_time / m_duration));
	}

	private void Finish()
	{
		m_playing = false;
		Show(m_to);
	}

	private void Show(float value)
	{
		int shown = Mathf.RoundToInt(value);
		if (!m_max_over && m_max > 0 && shown > m_max)
		{
			shown = m_max;
		}
		if (m_label != null)
		{
			m_label.text = string.Format(shown > m_max ? m_over_format : m_format, shown);
		}
		if (m_gauge != null)
		{
			m_gauge.fillAmount = (m_max > 0) ? Mathf.Clamp01((float)shown / m_max) : 0f;
		}
	}
}
