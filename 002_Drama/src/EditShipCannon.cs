using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A cannon node of an edited ship as a tap object: tapped while the ship's info is shown, it
/// lists the cannon kind the ship's level data puts on that node. Cannons are not victory
/// condition targets.
/// </summary>
public class EditShipCannon : EditTapObject
{
	private const float TAP_SIZE = 2.0f;

	private Dictionary<string, string> m_info_dict = new Dictionary<string, string>();

	/// <summary>
	/// index is the cannon node's number (the _basecannon_NN_ node, 0 to 13).
	/// </summary>
	public void Load(int ship_index, int index)
	{
		Load(string.Format("砲台:{0}", index), 0, ship_index, index, TAP_OBJ_TYPE.SHIP_OBJECT);
		AddTapCollider(Vector3.one * TAP_SIZE);
	}

	public override void OnTapEvent()
	{
		m_info_dict.Clear();
		m_info_dict.Add("INDEX", m_index.ToString());
		EditShip ship = GetComponentInParent<EditShip>();
		if (ship != null && ship.m_cl_level_data != null && ship.m_cl_level_data.cannon != null
			&& m_index < ship.m_cl_level_data.cannon.Length)
		{
			m_info_dict.Add("CANNON", ship.m_cl_level_data.cannon[m_index].ToString());
		}

		var info_ui = EditMain.Instance.EditUI.Info;
		info_ui.BeginInfo();
		info_ui.AddInfoHeader(m_name);
		info_ui.AddInfoBody(m_info_dict);
		info_ui.EndInfo();
	}
}
