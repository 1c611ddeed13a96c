using UnityEngine;

/// <summary>
/// One of a ship's objects in a list: its picture and level, and the record it stands for.
/// </summary>
public class SimShipInfoSubObjCell : MonoBehaviour
{
	[SerializeField] private SimShipObjectIcon	m_icon;
	[SerializeField] private UILabel			m_level;

	public SvShipObjectOne m_obj_data;

	public void Setup(SvShipObjectOne obj_data)
	{
		m_obj_data = obj_data;
		m_icon.SetTexture(obj_data.obj_id, obj_data.level);
		m_level.text = string.Format(Localization.Get("SHIP_OBJ_LEVEL"), obj_data.level);
	}
}
