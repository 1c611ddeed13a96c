/*
 * Fills the ship info panel and the tap info list from one shared StringBuilder. SetShipInfo
 * resets the buffer, writes the ship's lines, copies them to the ship label and hides the list. To
 * show the list, call BeginInfo, then AddInfoHeader and AddInfoBody as often as needed, then
 * EndInfo, which copies the buffer and shows the list. Calling SetShipInfo in the middle of that
 * sequence empties what was built.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The formation editor's ship info panel: the selected ship's values, and a list of what was
/// tapped on it (a facility, cannon or the soldiers of a barrack), built as headers each followed
/// by "name : value" lines.
/// </summary>
public class EditInfoUI : MonoBehaviour
{
	[SerializeField] private UILabel			m_ship_name;
	[SerializeField] private UILabel			m_ship_info;
	[SerializeField] private GameObject			m_info_list;
	[SerializeField] private UILabel			m_info_text;
	[SerializeField] private UIEventListener	m_close_button;

	private StringBuilder m_info = new StringBuilder();

	public void Load()
	{
		if (m_close_button != null)
		{
			// EditMain.Instance is looked up when the button is clicked, not when Load runs.
			m_close_button.onClick = (go) => EditMain.Instance.FleetSetMng.OnClick_INFO_CLOSE();
		}
		HideInfoList();
	}

	public void SetShipInfo(EditShipWrapper ship)
	{
		EditShip edit_ship = ship.Ship;
		SvShipAllData data = edit_ship.m_ship_all_data;
		m_ship_name.text = ship.Name;

		BeginInfo();
		AddLine("SHIP_ID", edit_ship.m_ship_id.ToString());
		AddLine("LV", edit_ship.m_level.ToString());
		AddLine("FILE_ID", ship.FILE_ID.ToString());
		AddLine("PLACEMENT_ID", ship.PLACEMENT_ID.ToString());
		AddLine("INDEX", ship.ship_index.ToString());
		// Falls back to "-" when the ship has no client ship data; OBJECT and TEAM fall back to
		// "0" when their arrays are null.
		AddLine("LINE", (edit_ship.m_cl_ship_data != null) ? edit_ship.m_cl_ship_data.sortie_line_type.ToString() : "-");
		AddLine("OBJECT", (data.objdata != null) ? data.objdata.Length.ToString() : "0");
		AddLine("SLOT", edit_ship.GetShipObjectSlotCount().ToString());
		AddLine("TEAM", (data.soldiers != null) ? data.soldiers.Length.ToString() : "0");
		AddLine("POWER", FightingPower.CalcFightingPowerShip(data).ToString());
		m_ship_info.text = m_info.ToString();

		HideInfoList();
	}

	public void HideInfoList()
	{
		m_info_list.SetActive(false);
	}

	public void BeginInfo()
	{
		// Setting Length to 0 empties the buffer but keeps its capacity for reuse.
		m_info.Length = 0;
	}

	public void AddInfoHeader(string header)
	{
		// A header "CANNON" adds the line "[CANNON]".
		m_info.Append("[").Append(header).Append("]\n");
	}

	public void AddInfoBody(Dictionary<string, string> body)
	{
		// Lines come in the dictionary's enumeration order.
		foreach (KeyValuePair<string, string> pair in body)
		{
			AddLine(pair.Key, pair.Value);
		}
	}

	public void EndInfo()
	{
		m_info_text.text = m_info.ToString();
		m_info_list.SetActive(true);
	}

	private void AddLine(string name, string value)
	{
		// AddLine("LV", "5") adds the line "LV : 5", ending in a newline.
		m_info.Append(name).Append(" : ").Append(value).Append("\n");
	}
}
