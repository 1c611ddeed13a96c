using UnityEngine;

/// <summary>
/// Button of an event area in the area lists: the area's title over its own banner (MapArea.banner).
/// </summary>
public class MapSpecialEventAreaCell : MonoBehaviour
{
	public UILabel	m_title;
	public UISprite	m_banner;

	public void SetBG(string banner)
	{
		m_banner.spriteName = banner;
	}
}
