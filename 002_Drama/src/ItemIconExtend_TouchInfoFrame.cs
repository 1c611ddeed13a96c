using UnityEngine;

/// <summary>
/// Extension of an item icon: while the icon is held, a frame beside it shows the item's name and
/// explanation.
/// </summary>
public class ItemIconExtend_TouchInfoFrame : MonoBehaviour
{
	private ItemIcon			m_icon	= null;
	private TouchInfoFrameBase	m_frame	= null;

	public void SetIcon(ItemIcon icon)
	{
		m_icon = icon;
	}

	private void OnPress(bool pressed)
	{
		if (pressed)
		{
			if (m_icon == null || m_icon.SvData == null)
			{
				return;
			}
			if (m_frame == null)
			{
				m_frame = TouchInfoFrameItem.Create();
			}
			m_frame.Open(m_icon);
		}
		else if (m_frame != null)
		{
			m_frame.Close();
		}
	}

	private void OnDisable()
	{
		if (m_frame != null)
		{
			m_frame.Close();
		}
	}

	private void OnDestroy()
	{
		if (m_frame != null)
		{
			UIManager.DestroyUIObject(m_frame.gameObject);
			m_frame = null;
		}
	}
}
