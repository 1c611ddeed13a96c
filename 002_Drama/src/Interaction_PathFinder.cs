using UnityEngine;
using SimpleAI.Navigation;

/// <summary>
/// Ties a pooled path agent to the path finder of the ship it serves: Init points the agent's
/// path requests at that ship's path manager (and so at that ship's grid). RequestPath asks it for
/// a path; the agent's answer (a later frame) leaves the path found here, or none.
/// </summary>
public class Interaction_PathFinder : MonoBehaviour
{
	private PathAgent			m_agent;
	private PathAgentComponent	m_path_agent;

	public int PlayerIndex { get; private set; }
	public int ShipIndex { get; private set; }
	public bool IsRequested { get; private set; }
	public Vector3[] SolutionPath { get; private set; }

	public void Load()
	{
		m_agent = GetComponentInParent<PathAgent>();
		m_path_agent = (m_agent != null) ? m_agent.m_path_agent : GetComponent<PathAgentComponent>();
	}

	public void Init(int pl_idx, int ship_idx)
	{
		if (m_path_agent == null)
		{
			Load();
		}
		PlayerIndex = pl_idx;
		ShipIndex = ship_idx;
		if (m_agent != null)
		{
			m_agent.m_pl_idx = pl_idx;
			m_agent.m_ship_idx = ship_idx;
		}

		PathFinder finder = BtlMain.GetBtlMain().m_path_find_manager.GetPathFinder(pl_idx, ship_idx);
		if (m_path_agent != null && finder != null)
		{
			m_path_agent.CancelActiveRequest();
			m_path_agent.m_pathManager = finder.m_path_manager;
		}
	}

	// Positions in the path finder's space (Ship.ConvertBtlWorldToPathFind).
	public void RequestPath(Vector3 start, Vector3 end)
	{
		SolutionPath = null;
		IsRequested = m_path_agent.RequestPath(start, end);
	}

	void OnPathRequestSucceeded(IPathRequestQuery request)
	{
		SolutionPath = request.GetSolutionPath();
		IsRequested = false;
	}

	void OnPathRequestFailed()
	{
		SolutionPath = null;
		IsRequested = false;
	}
}
