using UnityEngine;

/// <summary>
/// The arrows around the selected ship on the island, showing it can be dragged; they follow the
/// ship while it is selected or moved.
/// </summary>
public class SimArrow : MonoBehaviour
{
	const string ARROW_PATH = "Assets/Resources/Prefabs/Interfaces/Sim/eff_position_select_arrow.prefab";

	private GameObject m_arrow_obj;

	public void Load()
	{
		GameObject prefab = ResourceLoader.Load(ARROW_PATH) as GameObject;
		m_arrow_obj = SceneManager.Instantiate(prefab) as GameObject;
		m_arrow_obj.transform.parent = transform;
		m_arrow_obj.transform.localScale *= (float)SimDef.SIM_ARROW_SIZE;
		SetActivePosArrow(false);
	}

	public void SetActivePosArrow(bool active)
	{
		m_arrow_obj.SetActive(active);
	}

	public void OnSelectShip(SimShip ship)
	{
		SetActivePosArrow(ship != null);
		MovePosArrow(ship);
	}

	/// <summary>
	/// A hidden arrow stays hidden; a shown one moves onto the ship.
	/// </summary>
	public void MovePosArrow(SimShip ship)
	{
		if (ship == null || !m_arrow_obj.activeSelf)
		{
			return;
		}
		m_arrow_obj.transform.position = ship.transform.position;
	}
}
