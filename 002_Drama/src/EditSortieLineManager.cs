using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle's sortie lines (BtlLineManager) for the formation editor: ships are lined up the way
/// the battle lines them up, but a line with more ships than it has slots is not an error here;
/// it is reported through OverFlow, and CanAddShip tells whether a line still has a free slot.
/// </summary>
public class EditSortieLineManager : BtlLineManager
{
	private int[] m_line_ship_count = new int[3];
	private bool m_over_flow;

	public EditSortieLineManager(Vector3 init_pos) : base(init_pos)
	{
		m_sortie_line = new Dictionary<BTL_SORTIE_LINE_TYPE, Queue<Vector3>>();
	}

	/// <summary>
	/// Whether a line got more ships than slots in the last CreateSortieLine.
	/// </summary>
	public bool OverFlow
	{
		get { return m_over_flow; }
	}

	public override void CreateSortieLine(Ship[] ships)
	{
		m_over_flow = false;
		for (int i = 0; i < m_line_ship_count.Length; i++)
		{
			m_line_ship_count[i] = 0;
		}
		foreach (Ship ship in ships)
		{
			m_line_ship_count[(int)ship.m_cl_ship_data.sortie_line_type]++;
		}
		base.CreateSortieLine(ships);
	}

	/// <summary>
	/// A slot of the line; once the line's slots are used up, the ship is left at the start position
	/// and OverFlow is set.
	/// </summary>
	public override Vector3 GetLinePos(BTL_SORTIE_LINE_TYPE line_type, Vector3 forward)
	{
		Queue<Vector3> queue;
		if (!m_sortie_line.TryGetValue(line_type, out queue) || queue.Count <= 0)
		{
			m_over_flow = true;
			return m_init_pos;
		}
		return base.GetLinePos(line_type, forward);
	}

	/// <summary>
	/// Whether one more ship of the line fits.
	/// </summary>
	public bool CanAddShip(BTL_SORTIE_LINE_TYPE line_type)
	{
		return m_line_ship_count[(int)line_type] < MAX_SHIP_PER_LINE;
	}

	/// <summary>
	/// The line's name as the editor's messages show it.
	/// </summary>
	public static string GetLineName(BTL_SORTIE_LINE_TYPE line_type)
	{
		switch (line_type)
		{
			case BTL_SORTIE_LINE_TYPE.FRONT:	return "前衛";
			case BTL_SORTIE_LINE_TYPE.MIDDLE:	return "中衛";
			case BTL_SORTIE_LINE_TYPE.BACK:		return "後衛";
		}
		return line_type.ToString();
	}

	/// <summary>
	/// Lines of more ships than slots get only the slots (the battle's template stops at
	/// MAX_SHIP_PER_LINE).
	/// </summary>
	protected override Queue<Vector3> CreateQueue(BTL_SORTIE_LINE_TYPE line_type, int ship_cnt, Vector3 offset)
	{
		if (ship_cnt > MAX_SHIP_PER_LINE)
		{
			m_over_flow = true;
			ship_cnt = MAX_SHIP_PER_LINE;
		}
		return base.CreateQueue(line_type, ship_cnt, offset);
	}
}
