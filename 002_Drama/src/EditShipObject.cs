using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A facility of an edited ship (on the ShipObject's object) as a tap object: tapped while the
/// ship's info is shown, it lists its values and, in victory condition mode, offers itself as a
/// target. index is the facility's number on the ship (ShipObject.m_index).
/// </summary>
public class EditShipObject : EditTapObject
{
	private ShipObject m_ship_object;
	private bool m_is_basic;
	private Dictionary<string, string> m_info_dict = new Dictionary<string, string>();

	/// <summary>
	/// A facility the ship is built with.
	/// </summary>
	public void LoadBasicFacility(int ship_index, int index)
	{
		m_is_basic = true;
		LoadFacility(ship_index, index);
	}

	/// <summary>
	/// A facility added to the ship.
	/// </summary>
	public void LoadAddFacility(int ship_index, int index)
	{
		m_is_basic = false;
		LoadFacility(ship_index, index);
	}

	/// <summary>
	/// Puts the facility on the tap layer, with a tap collider if it has none of its own.
	/// </summary>
	public void Init()
	{
		if (GetComponent<Collider>() == null)
		{
			AddTapCollider(Vector3.one * SimDef.SHIP_OBJECT_ADD_SIZE * BtlDef.CELL_SIZE);
		}
		gameObject.layer = (int)ShipLayerType.SHIP;
	}

	private void LoadFacility(int ship_index, int index)
	{
		m_ship_object = GetComponent<ShipObject>();
		int obj_id = (m_ship_object != null) ? m_ship_object.m_ship_obj_id : 0;
		int lv = (m_ship_object != null) ? m_ship_object.m_level : 0;
		string name = string.Format("{0}:{1}", m_is_basic ? "基本施設" : "施設", obj_id);
		Load(name, lv, ship_index, index, TAP_OBJ_TYPE.SHIP_OBJECT);
	}

	public override void OnTapEvent()
	{
		var info_ui = EditMain.Instance.EditUI.Info;
		info_ui.BeginInfo();
		info_ui.AddInfoHeader(m_name);
		info_ui.AddInfoBody(CreateInfo());
		info_ui.EndInfo();
		ShowVictoryUI();
	}

	private Dictionary<string, string> CreateInfo()
	{
		m_info_dict.Clear();
		m_info_dict.Add("INDEX", m_index.ToString());
		if (m_ship_object != null)
		{
			m_info_dict.Add("ID", m_ship_object.m_ship_obj_id.ToString());
			m_info_dict.Add("LV", m_ship_object.m_level.ToString());
			if (m_ship_object.m_param != null)
			{
				m_info_dict.Add("HP", m_ship_object.m_param.hp.ToString());
				m_info_dict.Add("ATK", m_ship_object.m_param.atk.ToString());
			}
		}
		return m_info_dict;
	}

	protected override VICTORY_CONDITION_TGT_TYPE GetVitoryCondTgtType()
	{
		return VICTORY_CONDITION_TGT_TYPE.SHIP_OBJECT;
	}
}
