// Stand-in for the SimpleAI kit's SteeringAgentComponent: moves its object along a path, waypoint by
// waypoint at m_maxSpeed units a second, facing the way it goes, and sends OnSteeringRequestSucceeded
// to its object on arriving at the last point.
using UnityEngine;

public class SteeringAgentComponent : MonoBehaviour
{
    public float m_maxSpeed = 5f;
    public float m_arrivalDistance = 0.1f;

    Vector3[] m_path;
    int m_next;

    public bool IsSteering
    {
        get { return m_path != null; }
    }

    public void SteerAlongPath(Vector3[] path)
    {
        m_path = path != null && path.Length > 0 ? path : null;
        m_next = 0;
    }

    public void StopSteering()
    {
        m_path = null;
    }

    void Update()
    {
        if (m_path == null) return;
        float step = m_maxSpeed * Time.deltaTime;
        Vector3 pos = transform.position;
        while (true)
        {
            Vector3 to = m_path[m_next] - pos;
            float dist = to.magnitude;
            bool last = m_next == m_path.Length - 1;
            if (dist <= step || dist <= m_arrivalDistance)
            {
                // Reached (or close enough to) this waypoint; the rest of the step goes on to the next.
                if (dist <= step)
                {
                    pos = m_path[m_next];
                    step -= dist;
                }
                if (last)
                {
                    transform.position = pos;
                    m_path = null;
                    SendMessage("OnSteeringRequestSucceeded", SendMessageOptions.DontRequireReceiver);
                    return;
                }
                m_next++;
                continue;
            }
            pos += to / dist * step;
            Vector3 flat = new Vector3(to.x, 0f, to.z);
            if (flat.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(flat);
            break;
        }
        transform.position = pos;
    }
}
