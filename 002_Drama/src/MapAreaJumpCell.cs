using UnityEngine;

/// <summary>
/// Button of a plain sea area in the area lists (the map's area jump list, the drama collection):
/// the area's title on one of the numbered area backgrounds.
/// </summary>
public class MapAreaJumpCell : MonoBehaviour
{
	// Sprite names of the backgrounds, numbered from 1: bg_index 0 is "map_area_jump_bg_01".
	private const string BG_SPRITE_FORMAT = "map_area_jump_bg_{0:00}";

	public UILabel	m_title;
	public UISprite	m_bg;

	/// <summary>
	/// Shows background number bg_index (0 for the first area).
	/// </summary>
	public void SetBG(int bg_index)
	{
		m_bg.spriteName = string.Format(BG_SPRITE_FORMAT, bg_index + 1);
	}
}
