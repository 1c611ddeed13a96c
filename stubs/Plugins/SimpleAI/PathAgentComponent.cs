// Stand-in for the SimpleAI kit's PathAgentComponent: asks its path manager for a path and passes the
// outcome to its own object as the messages OnPathRequestSucceeded(IPathRequestQuery) and
// OnPathRequestFailed.
using SimpleAI.Navigation;
using UnityEngine;

public class PathAgentComponent : MonoBehaviour, IPathAgent
{
    // The manager asked; when left empty, the one nearest in the hierarchy.
    public PathManagerComponent m_pathManager;

    IPathRequestQuery m_active;

    public PathManagerComponent PathManager
    {
        get
        {
            for (Transform t = transform; t != null && m_pathManager == null; t = t.parent)
                m_pathManager = t.GetComponentInChildren<PathManagerComponent>();
            return m_pathManager;
        }
    }

    // Replaces any request still running; false when there is no manager to ask.
    public bool RequestPath(Vector3 startPos, Vector3 goalPos)
    {
        CancelActiveRequest();
        PathManagerComponent manager = PathManager;
        if (manager == null) return false;
        m_active = manager.RequestPathPlan(startPos, goalPos, this);
        return true;
    }

    public void CancelActiveRequest()
    {
        if (m_active != null && m_pathManager != null) m_pathManager.CancelRequest(m_active);
        m_active = null;
    }

    // Explicit, so the messages below do not come back to these methods.
    void IPathAgent.OnPathRequestSucceeded(IPathRequestQuery request)
    {
        if (request != m_active) return;
        m_active = null;
        if (this != null) SendMessage("OnPathRequestSucceeded", request, SendMessageOptions.DontRequireReceiver);
    }

    void IPathAgent.OnPathRequestFailed()
    {
        m_active = null;
        if (this != null) SendMessage("OnPathRequestFailed", SendMessageOptions.DontRequireReceiver);
    }
}
