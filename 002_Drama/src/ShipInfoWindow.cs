using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Full-screen detail of one ship on the island: picture, name and level, hit points, the hero on
/// board and the ship's objects. Made once by the island's UI and opened for a ship at a time; on
/// closing it reports the ship it showed. On a friend's island it shows the friend's ship.
/// </summary>
public class ShipInfoWindow : FullWindowBase
{
	const string PATH		= "Assets/Resources/Prefabs/Interfaces/Sim/sim_ship_info_new.prefab";
	const string CELL_PATH	= "Assets/Resources/Prefabs/Interfaces/Sim/obj_info_list_cell.prefab";

	[SerializeField] private SetUIParam		m_param;
	[SerializeField] private SimShipIcon	m_ship_icon;
	[SerializeField] private UILabel		m_hp_title;
	[SerializeField] private UILabel		m_hp_value;
	[SerializeField] private UILabel		m_hero_name;
	[SerializeField] private UIGrid			m_obj_grid;

	private long						m_user_ship_id;
	private List<SimMainObjListCell>	m_cells = new List<SimMainObjListCell>();

	public long UserShipID
	{
		get { return m_user_ship_id; }
	}

	public static ShipInfoWindow Create()
	{
		return (ShipInfoWindow)CreateContentAndFullWindow(PATH, PANEL_TYPE.UI_DIALOG);
	}

	/// <summary>
	/// Opens on one of the player's ships; closed gets the ship's id when the window closes.
	/// </summary>
	public void OpenWindow(long user_ship_id, System.Action<long> closed = null)
	{
		OpenShip(user_ship_id, closed);
	}

	/// <summary>
	/// Opens on a ship of the friend whose island is shown (their data is the user data then).
	/// </summary>
	public void OpenWindowFriend(long user_ship_id, System.Action<long> closed = null)
	{
		OpenShip(user_ship_id, closed);
	}

	private void OpenShip(long user_ship_id, System.Action<long> closed)
	{
		m_user_ship_id = user_ship_id;

		SetActiveFullWindow(true);
		SetDelegate();
		Open();

		if (closed != null)
		{
			System.Action action = delegate {
				closed(m_user_ship_id);
			};
			ClosedDelegate += action;
		}

		Setup(UserDataManager.Ships[user_ship_id]);
	}

	private void Setup(SvShipAllData ship_all_data)
	{
		m_param.SetShip(ship_all_data.ship_id, ship_all_data.level);
		m_ship_icon.SetTexture(ship_all_data.ship_id, ship_all_data.level);

		m_hp_title.text = Localization.Get("SHIP_OBJ_HP");
		m_hp_value.text = SimFunc.GetShipHP(ship_all_data) + "/" + SimFunc.GetShipHPMax(ship_all_data);

		SvUserHeroData hero = SimFunc.GetShipHeroData(ship_all_data.key);
		m_hero_name.text = (hero != null) ? HeroUtil.GetName(hero.user_hero_id) : string.Empty;

		SetObjList(ship_all_data);
	}

	/// <summary>
	/// One row per object the ship carries at its level.
	/// </summary>
	private void SetObjList(SvShipAllData ship_all_data)
	{
		foreach (SimMainObjListCell cell in m_cells)
		{
			Destroy(cell.gameObject);
		}
		m_cells.Clear();

		int level = Mathf.Max(1, ship_all_data.level);
		SvShipLevelData level_data = BaseDataManager.GetSvShipLevelData(ship_all_data.ship_id, level);
		if (level_data == null || level_data.obj_list == null)
		{
			return;
		}

		Object prefab = ResourceLoader.Load(CELL_PATH);
		foreach (int obj_id in level_data.obj_list)
		{
			if (obj_id <= 0)
			{
				continue;
			}
			GameObject obj = Instantiate(prefab) as GameObject;
			obj.transform.parent = m_obj_grid.transform;
			obj.transform.localScale = Vector3.one;
			SimMainObjListCell cell = obj.GetComponent<SimMainObjListCell>();
			cell.SetupInfo(obj_id, level, ship_all_data.ship_id);
			m_cells.Add(cell);
		}
		m_obj_grid.Reposition();
	}
}
