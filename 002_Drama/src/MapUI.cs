using UnityEngine;

/// <summary>
/// The quest map's screen (MapUIRoot and the event and expedition roots): the map content with
/// its camera, the area's title, the buttons to the next and previous areas, to the hard map and
/// back, to the island and to PvP.
/// </summary>
public class MapUI : MonoBehaviour
{
	public MapCamera		m_map_camera;			// the map content the hub icons sit on
	public UILabel			m_area_title;
	public UIEventListener	m_prev_area_button;
	public UIEventListener	m_next_area_button;
	public UIEventListener	m_hard_button;			// to the hard map, or back from it
	public UILabel			m_hard_label;
	public GameObject		m_obj_sim_button;		// UISprite with a collider: back to the island
	public PvPButton		m_obj_pvp_button;
}
