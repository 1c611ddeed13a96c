using UnityEngine;

/// <summary>
/// Icon of a ship (ship_icon): its name, level, picture and the hero on board, with a selection
/// mark. The sortie window sets it from the player's ship (m_sv_ship_all_data); the got window
/// from a ship id.
/// </summary>
public class ShipIcon : IconBase
{
	// Sprite of a ship's picture, by ship id.
	private const string SHIP_SPRITE_FORMAT = "ship_icon_{0}";

	public UILabel		m_name;
	public UILabel		m_level;
	public UILabel		m_hero_name;
	public UISprite		m_ship_sprite;
	public GameObject	m_selected_mark;

	[System.NonSerialized] public SvShipAllData m_sv_ship_all_data;

	public static ShipIcon Create()
	{
		GameObject prefab = ResourceLoader.Load(CUIPrefabName.SHIP_ICON) as GameObject;
		GameObject obj = (GameObject)Object.Instantiate(prefab);
		return obj.GetComponent<ShipIcon>();
	}

	/// <summary>
	/// Shows one of the player's ships with the hero of its first team.
	/// </summary>
	public void SetShip(SvShipAllData ship)
	{
		m_sv_ship_all_data = ship;
		SetShip(ship.ship_id, ship.level);
		SvUserHeroData hero = (ship.soldiers != null && ship.soldiers.Length > 0) ? ship.soldiers[0].hero : null;
		m_hero_name.text = (hero != null && hero.hero_id != 0) ? HeroUtil.GetName(hero.hero_id) : string.Empty;
	}

	/// <summary>
	/// Shows a ship kind at a level (0: no level shown).
	/// </summary>
	public void SetShip(int ship_id, int level)
	{
		SvShipData data = BaseDataManager.GetSvShipData(ship_id);
		m_name.text = data != null ? data.ship_name : string.Empty;
		m_level.text = level > 0 ? string.Format(Localization.Get("COMMON_ICON_LEVEL"), level) : string.Empty;
		m_ship_sprite.spriteName = string.Format(SHIP_SPRITE_FORMAT, ship_id);
		m_hero_name.text = string.Empty;
		SetSelected(false);
	}

	public void SetSelected(bool selected)
	{
		m_selected_mark.SetActive(selected);
	}

	public bool IsSelected { get { return m_selected_mark.activeSelf; } }
}
