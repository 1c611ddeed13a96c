// Stand-in for the SimpleAI kit's PathManagerComponent: takes path requests on its path grid, runs up
// to m_maxNumberOfPlanners A* planners at once (later requests wait their turn), spends at most
// m_maxNumberOfCyclesPerFrame search steps a frame in all and m_maxNumberOfCyclesPerPlanner per
// planner, fails a search that needs more than m_maxNumberOfNodesPerPlanner cells, and tells each
// request's agent the outcome when its search ends.
using System.Collections.Generic;
using SimpleAI.Navigation;
using UnityEngine;

public class PathManagerComponent : MonoBehaviour
{
    public int m_maxNumberOfNodesPerPlanner = 100;
    public int m_maxNumberOfPlanners = 20;
    public int m_maxNumberOfCyclesPerFrame = 500;
    public int m_maxNumberOfCyclesPerPlanner = 50;

    // The grid searched; when left empty, the PathGridComponent nearest in the hierarchy (on this
    // object, else beside it under a parent).
    public PathGridComponent m_pathTerrainComponent;

    readonly Queue<PathRequest> m_waiting = new Queue<PathRequest>();
    readonly List<PathPlanner> m_planners = new List<PathPlanner>();
    int m_first;

    public PathGrid PathTerrain
    {
        get
        {
            if (m_pathTerrainComponent == null)
            {
                for (Transform t = transform; t != null && m_pathTerrainComponent == null; t = t.parent)
                    m_pathTerrainComponent = t.GetComponentInChildren<PathGridComponent>();
            }
            return m_pathTerrainComponent != null ? m_pathTerrainComponent.PathGrid : null;
        }
    }

    // Queues a search from startPos to goalPos; the agent hears the outcome in a later frame.
    public IPathRequestQuery RequestPathPlan(Vector3 startPos, Vector3 goalPos, IPathAgent agent)
    {
        PathRequest request = new PathRequest(startPos, goalPos, agent);
        m_waiting.Enqueue(request);
        return request;
    }

    // Drops a request that has not finished; its agent is not told.
    public void CancelRequest(IPathRequestQuery request)
    {
        PathRequest r = request as PathRequest;
        if (r != null && (r.m_state == PathRequest.State.Waiting || r.m_state == PathRequest.State.Planning))
            r.m_state = PathRequest.State.Cancelled;
    }

    void Update()
    {
        m_planners.RemoveAll(p => p.m_request.m_state == PathRequest.State.Cancelled);
        while (m_planners.Count < Mathf.Max(1, m_maxNumberOfPlanners) && m_waiting.Count > 0)
        {
            PathRequest r = m_waiting.Dequeue();
            if (r.m_state == PathRequest.State.Cancelled) continue;
            m_planners.Add(new PathPlanner(PathTerrain, m_maxNumberOfNodesPerPlanner, r));
        }

        // The frame's budget goes round the planners, starting one further along each frame.
        int budget = m_maxNumberOfCyclesPerFrame;
        for (int i = 0; i < m_planners.Count && budget > 0; i++)
        {
            PathPlanner p = m_planners[(m_first + i) % m_planners.Count];
            if (!p.Done) budget -= p.Run(Mathf.Min(budget, m_maxNumberOfCyclesPerPlanner));
        }
        m_first = m_planners.Count > 0 ? (m_first + 1) % m_planners.Count : 0;

        foreach (PathPlanner p in m_planners.ToArray())
        {
            if (!p.Done) continue;
            m_planners.Remove(p);
            PathRequest r = p.m_request;
            if (r.m_agent == null) continue;
            if (r.m_state == PathRequest.State.Succeeded) r.m_agent.OnPathRequestSucceeded(r);
            else if (r.m_state == PathRequest.State.Failed) r.m_agent.OnPathRequestFailed();
        }
    }
}
