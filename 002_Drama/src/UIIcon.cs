using UnityEngine;

/// <summary>
/// An icon set into a line of text (the "&lt;icon=name&gt;" tag): a sprite showing the named icon.
/// </summary>
public class UIIcon : MonoBehaviour
{
	public UISprite m_sprite = null;

	public void SetIcon(string icon_name)
	{
		m_sprite.spriteName = icon_name;
	}
}
