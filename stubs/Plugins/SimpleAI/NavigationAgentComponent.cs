// Stand-in for the SimpleAI kit's NavigationAgentComponent: "go to this point" for its object. It asks
// the PathAgentComponent for a path, hands the path found to the SteeringAgentComponent, asks again
// every replanInterval seconds (0: never) while under way, and sends its object
// OnNavigationRequestSucceeded on arrival or OnNavigationRequestFailed when no path is found.
using SimpleAI.Navigation;
using UnityEngine;

[RequireComponent(typeof(PathAgentComponent))]
[RequireComponent(typeof(SteeringAgentComponent))]
public class NavigationAgentComponent : MonoBehaviour
{
    Vector3 m_target;
    float m_replan_interval;
    float m_next_replan;
    bool m_navigating;

    public bool IsNavigating
    {
        get { return m_navigating; }
    }

    public bool MoveToPosition(Vector3 targetPosition, float replanInterval)
    {
        m_target = targetPosition;
        m_replan_interval = replanInterval;
        m_next_replan = Time.time + replanInterval;
        m_navigating = GetComponent<PathAgentComponent>().RequestPath(transform.position, targetPosition);
        return m_navigating;
    }

    public void CancelActiveRequest()
    {
        m_navigating = false;
        GetComponent<PathAgentComponent>().CancelActiveRequest();
        GetComponent<SteeringAgentComponent>().StopSteering();
    }

    void Update()
    {
        if (!m_navigating || m_replan_interval <= 0f || Time.time < m_next_replan) return;
        m_next_replan = Time.time + m_replan_interval;
        GetComponent<PathAgentComponent>().RequestPath(transform.position, m_target);
    }

    void OnPathRequestSucceeded(IPathRequestQuery request)
    {
        if (!m_navigating) return;
        GetComponent<SteeringAgentComponent>().SteerAlongPath(request.GetSolutionPath());
    }

    void OnPathRequestFailed()
    {
        if (!m_navigating) return;
        m_navigating = false;
        GetComponent<SteeringAgentComponent>().StopSteering();
        SendMessage("OnNavigationRequestFailed", SendMessageOptions.DontRequireReceiver);
    }

    void OnSteeringRequestSucceeded()
    {
        if (!m_navigating) return;
        m_navigating = false;
        SendMessage("OnNavigationRequestSucceeded", SendMessageOptions.DontRequireReceiver);
    }
}
