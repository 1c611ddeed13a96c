using UnityEngine;

/// <summary>
/// An icon set into a line of text (the "&lt;icon=name&gt;" tag): a sprite showing the named icon.
/// </summary>
public class UIIcon : MonoBehaviour
{
	public UISprite m_sprite = null;

	public void SetDepth(int depth)
	{
		m_sprite.depth = depth;
	}

	public void SetIcon(string icon_name)
	{
		m_sprite.spriteName = icon_name;
	}
}
