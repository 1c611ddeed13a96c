using UnityEngine;

/// <summary>
/// A box that shows one line of text, typed out a few characters a frame, with the "next" arrow
/// shown once the line waits for a tap. Base of the drama's balloons and the island's serif
/// balloon.
/// </summary>
public class TalkBox : MonoBehaviour
{
	public UISprite m_bg;
	public UILabel m_label;
	/// <summary>
	/// The "tap to go on" mark; optional.
	/// </summary>
	public GameObject m_arrow;
	/// <summary>
	/// Typing speed in characters a second (TalkBalloon.GetSpeed).
	/// </summary>
	public float m_chars_per_sec = 100000f;

	private string m_lines = string.Empty;
	private bool m_is_typing = false;
	private float m_type_time = 0f;
	private bool m_enabled = true;

	/// <summary>
	/// The whole line being shown, typed or not.
	/// </summary>
	public string TalkLines { get { return m_lines; } }

	public bool IsTyping { get { return m_is_typing; } }

	/// <summary>
	/// False once SetEnable(false) hid the box.
	/// </summary>
	public bool IsEnabled { get { return m_enabled; } }

	protected virtual void Awake()
	{
		HideArrow();
	}

	protected virtual void Update()
	{
		if (!m_is_typing)
		{
			return;
		}
		m_type_time += Time.deltaTime;
		int count = (int)(m_type_time * m_chars_per_sec);
		int cut = CutIndex(m_lines, count);
		if (cut >= m_lines.Length)
		{
			m_is_typing = false;
			m_label.text = m_lines;
		}
		else
		{
			m_label.text = m_lines.Substring(0, cut);
		}
	}

	/// <summary>
	/// Shows the whole line at once (a tap during typing).
	/// </summary>
	public void SetText(string str)
	{
		SetText(str, false);
	}

	/// <summary>
	/// Starts a line; with do_typing it appears character by character.
	/// </summary>
	public virtual void SetText(string str, bool do_typing)
	{
		m_lines = str ?? string.Empty;
		m_type_time = 0f;
		m_is_typing = do_typing && m_lines.Length > 0;
		m_label.text = m_is_typing ? string.Empty : m_lines;
	}

	/// <summary>
	/// Shows or hides the box's pictures and text; a hidden box forgets its line.
	/// </summary>
	public void SetEnable(bool enable)
	{
		m_enabled = enable;
		if (m_bg != null)
		{
			m_bg.enabled = enable;
		}
		if (m_label != null)
		{
			m_label.enabled = enable;
			if (!enable)
			{
				m_lines = string.Empty;
				m_is_typing = false;
				m_label.text = string.Empty;
			}
		}
		if (!enable)
		{
			HideArrow();
		}
	}

	public void ShowArrow()
	{
		if (m_arrow != null)
		{
			m_arrow.SetActive(true);
		}
	}

	public void HideArrow()
	{
		if (m_arrow != null)
		{
			m_arrow.SetActive(false);
		}
	}

	public void ChangeArrowPosition(Vector2 pos)
	{
		if (m_arrow != null)
		{
			m_arrow.transform.localPosition = new Vector3(pos.x, pos.y, 0f);
		}
	}

	/// <summary>
	/// Index in str after the first count visible characters; NGUI colour codes ("[rrggbb]",
	/// "[-]") are not counted and never cut in two.
	/// </summary>
	private static int CutIndex(string str, int count)
	{
		int i = 0;
		int shown = 0;
		while (i < str.Length)
		{
			int code = CodeLength(str, i);
			if (code > 0)
			{
				i += code;
				continue;
			}
			if (shown >= count)
			{
				break;
			}
			++shown;
			++i;
		}
		return i;
	}

	private static int CodeLength(string str, int i)
	{
		if (str[i] != '[')
		{
			return 0;
		}
		if (i + 2 < str.Length && str[i + 1] == '-' && str[i + 2] == ']')
		{
			return 3;
		}
		if (i + 7 < str.Length && str[i + 7] == ']')
		{
			for (int j = i + 1; j < i + 7; ++j)
			{
				if (!System.Uri.IsHexDigit(str[j]))
				{
					return 0;
				}
			}
			return 8;
		}
		return 0;
	}
}
