using UnityEngine;

/// <summary>
/// A row of one of the formation editor's lists (taken from EditPartsPool): its text, its button
/// and the index of what it shows. Init clears what the previous use left.
/// </summary>
public class EditListPart : MonoBehaviour
{
	public int m_index;
	public UILabel m_txt;
	public UIEventListener m_button;

	public virtual void Init()
	{
		m_index = -1;
		if (m_txt != null)
		{
			m_txt.text = string.Empty;
		}
		if (m_button != null)
		{
			m_button.onClick = null;
		}
	}
}
