using UnityEngine;

/// <summary>
/// Head of a ship object's detail: its picture, name and level.
/// </summary>
public class ShipObjInfoCell : MonoBehaviour
{
	[SerializeField] private SimShipObjectIcon	m_icon;
	[SerializeField] private UILabel			m_name;
	[SerializeField] private UILabel			m_level;

	public void SetupInfo(int obj_id, int obj_level)
	{
		m_icon.SetTexture(obj_id, obj_level);
		m_name.text = ShipObjectUtil.GetObjName(obj_id);
		m_level.text = string.Format(Localization.Get("SHIP_OBJ_LEVEL"), obj_level);
	}
}
