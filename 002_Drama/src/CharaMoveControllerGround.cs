using UnityEngine;

/// <summary>
/// Movement of a walking character (キャラコントロール 地上系). On a ship's deck it walks to a goal
/// on that deck cell by cell along the way the ship's path search finds around what blocks it; off
/// the deck, across to another ship, or where no way is found it walks straight as
/// CharaMoveController does.
/// </summary>
[System.Serializable]
public class CharaMoveControllerGround : CharaMoveController
{
	public CharaPathFinding m_chara_path_finding = new CharaPathFinding();
	Ship m_goal_ship;
	int m_goal_cell = -1;		// the goal cell the way was asked for

	public override void Load(CharaBase owner)
	{
		base.Load(owner);
		m_chara_path_finding.Load(owner);
	}

	public override void Init()
	{
		base.Init();
		m_chara_path_finding.Release();
		m_goal_ship = null;
		m_goal_cell = -1;
	}

	public override bool CalcTargetMove(Vector3 tgt_pos, float range, float speed, bool isDirect)
	{
		Ship ship = m_owner.GetRideShip();
		Vector3 d = tgt_pos - m_owner.GetPosition();
		d.y = 0f;
		int goal_cell = (ship != null && !m_ocean) ? ship.Grid.GetCellIndex(tgt_pos) : -1;
		if (goal_cell < 0 || !isDirect || d.magnitude < range)
		{
			return base.CalcTargetMove(tgt_pos, range, speed, isDirect);
		}
		// A goal in a blocked cell (a facility) is reached from the nearest open cell by it.
		if (!ship.Grid.CanPassThrough(goal_cell))
		{
			goal_cell = ship.Grid.GetNearestNeighborCellIndex(tgt_pos, goal_cell, 1);
		}
		if (ship != m_goal_ship || goal_cell != m_goal_cell)
		{
			m_goal_ship = ship;
			m_goal_cell = goal_cell;
			m_chara_path_finding.RequestCalcFindPath(m_owner.GetPosition(), ship.Grid.GetCellCenter(goal_cell), m_owner.m_ship_pl_idx, m_owner.m_ship_idx);
		}
		bool requested = m_chara_path_finding.IsRequested();
		int cell_idx;
		if (!m_chara_path_finding.IsCheckMove(out cell_idx))
		{
			if (requested)
			{
				// waits for the first way
				return false;
			}
			return base.CalcTargetMove(tgt_pos, range, speed, isDirect);
		}
		if (cell_idx == goal_cell)
		{
			return base.CalcTargetMove(tgt_pos, range, speed, isDirect);
		}
		base.CalcTargetMove(ship.Grid.GetCellCenter(cell_idx), 0f, speed, true);
		return false;
	}
}
