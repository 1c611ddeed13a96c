using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A walking character's way over a ship's grid. RequestCalcFindPath takes a pooled path agent of
/// that ship and asks it for a path; IsRequested is true until the answer comes (a later frame),
/// when the agent goes back to the pool. IsCheckMove then tells whether a way was found and the
/// next cell on it that the character has not reached yet (the last one is the goal's cell).
/// </summary>
public class CharaPathFinding
{
	CharaBase m_owner;
	PathAgent m_agent;
	Ship m_ship;
	List<int> m_cells = new List<int>();	// the cells of the way, from the start's
	int m_next;

	public void Load(CharaBase owner)
	{
		m_owner = owner;
	}

	/// <summary>
	/// Asks for a way from start to end (world positions) on the ship ship_idx of player pl_idx.
	/// The way found before stays until the answer, unless it was on another ship or no agent is free.
	/// </summary>
	public void RequestCalcFindPath(Vector3 start, Vector3 end, int pl_idx, int ship_idx)
	{
		Release();
		Ship ship = BtlMain.GetBtlMain().GetShip(pl_idx, ship_idx);
		if (ship != m_ship)
		{
			m_cells.Clear();
		}
		m_ship = ship;
		m_agent = PathAgentPool.GetPathAgent(pl_idx, ship_idx);
		if (m_agent != null)
		{
			m_agent.m_path_finder.RequestPath(ship.ConvertBtlWorldToPathFind(start), ship.ConvertBtlWorldToPathFind(end));
		}
		else
		{
			m_cells.Clear();
		}
	}

	public bool IsRequested()
	{
		if (m_agent == null)
		{
			return false;
		}
		if (m_agent.m_path_finder.IsRequested)
		{
			return true;
		}
		m_cells.Clear();
		m_next = 0;
		Vector3[] path = m_agent.m_path_finder.SolutionPath;
		if (path != null)
		{
			foreach (Vector3 p in path)
			{
				int cell = m_ship.Grid.GetCellIndex(m_ship.ConvertPathFindToBtlWorld(p));
				if (cell >= 0 && (m_cells.Count == 0 || m_cells[m_cells.Count - 1] != cell))
				{
					m_cells.Add(cell);
				}
			}
		}
		Release();
		return false;
	}

	/// <summary>
	/// Whether a way was found; cell_idx is its next cell after the one the character stands in.
	/// </summary>
	public bool IsCheckMove(out int cell_idx)
	{
		cell_idx = -1;
		if (m_cells.Count == 0)
		{
			return false;
		}
		int now = m_cells.IndexOf(m_ship.Grid.GetCellIndex(m_owner.GetPosition()));
		m_next = Mathf.Min(Mathf.Max(m_next, now + 1), m_cells.Count - 1);
		cell_idx = m_cells[m_next];
		return true;
	}

	/// <summary>
	/// Gives the agent back to the pool (a request still running is dropped).
	/// </summary>
	public void Release()
	{
		if (m_agent != null)
		{
			PathAgentPool.Release(ref m_agent);
		}
	}
}
