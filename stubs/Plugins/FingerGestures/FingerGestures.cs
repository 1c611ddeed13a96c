// Stand-in for the FingerGestures plug-in's FingerGestures singleton: it reads the engine's Input each
// frame, recognises one-finger drags, two-finger pinches and two-finger drags, and raises its static
// gesture events; IdleLength is the time since the screen was last touched.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);
    public delegate void PinchEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);
    public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);

    // Screen distance (pixels) a finger must move before a drag starts, and the change of the finger
    // gap (or of the two fingers' midpoint) before a pinch (or two-finger drag) starts.
    public float dragTolerance = 5f;
    public float pinchTolerance = 5f;

    static FingerGestures s_instance;
    static DragMoveEventHandler s_drag_move, s_two_finger_drag_move;
    static PinchEventHandler s_pinch_begin, s_pinch_end;
    static PinchMoveEventHandler s_pinch_move;

    // One finger.
    bool m_down, m_dragging;
    Vector2 m_start_pos, m_last_pos;
    // Two fingers.
    bool m_two_down, m_pinching, m_two_dragging;
    float m_start_gap, m_last_gap;
    Vector2 m_start_mid, m_last_mid, m_pos1, m_pos2;
    float m_last_input_time;

    // The scene's FingerGestures object; made on first use, as the game's scenes carry one.
    public static FingerGestures Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<FingerGestures>();
                if (s_instance == null)
                {
                    GameObject go = new GameObject("FingerGestures");
                    DontDestroyOnLoad(go);
                    s_instance = go.AddComponent<FingerGestures>();
                }
            }
            return s_instance;
        }
    }

    // Seconds since the screen was last touched.
    public float IdleLength
    {
        get { return Time.time - m_last_input_time; }
    }

    public static event DragMoveEventHandler OnDragMove
    {
        add { EnsureInstance(); s_drag_move += value; }
        remove { s_drag_move -= value; }
    }

    public static event DragMoveEventHandler OnTwoFingerDragMove
    {
        add { EnsureInstance(); s_two_finger_drag_move += value; }
        remove { s_two_finger_drag_move -= value; }
    }

    public static event PinchEventHandler OnPinchBegin
    {
        add { EnsureInstance(); s_pinch_begin += value; }
        remove { s_pinch_begin -= value; }
    }

    public static event PinchMoveEventHandler OnPinchMove
    {
        add { EnsureInstance(); s_pinch_move += value; }
        remove { s_pinch_move -= value; }
    }

    public static event PinchEventHandler OnPinchEnd
    {
        add { EnsureInstance(); s_pinch_end += value; }
        remove { s_pinch_end -= value; }
    }

    // A subscriber needs a live recogniser behind the events.
    static void EnsureInstance()
    {
        _ = Instance;
    }

    void Awake()
    {
        if (s_instance == null) s_instance = this;
        m_last_input_time = Time.time;
    }

    void OnDestroy()
    {
        if (s_instance == this) s_instance = null;
    }

    void Update()
    {
        if (s_instance != this) return;

        Touch[] touches = Input.touches;
        if (touches.Length > 0) m_last_input_time = Time.time;
        int active = 0;
        Vector2 p1 = Vector2.zero, p2 = Vector2.zero;
        foreach (Touch t in touches)
        {
            if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
            if (active == 0) p1 = t.position; else if (active == 1) p2 = t.position;
            active++;
        }

        if (active >= 2)
        {
            // A second finger ends the one-finger drag; a finger left alone afterwards starts a new one.
            m_down = m_dragging = false;
            UpdateTwoFingers(p1, p2);
            return;
        }
        EndTwoFingers();

        if (active == 1)
        {
            if (!m_down)
            {
                m_down = true;
                m_dragging = false;
                m_start_pos = m_last_pos = p1;
                return;
            }
            if (!m_dragging && (p1 - m_start_pos).magnitude >= dragTolerance) m_dragging = true;
            if (m_dragging && p1 != m_last_pos)
            {
                Vector2 delta = p1 - m_last_pos;
                m_last_pos = p1;
                if (s_drag_move != null) s_drag_move(p1, delta);
            }
            return;
        }

        // Released: a drag's last movement (the release point) is reported before it ends.
        if (m_down && touches.Length > 0)
        {
            Vector2 pos = touches[0].position;
            if (!m_dragging && (pos - m_start_pos).magnitude >= dragTolerance) m_dragging = true;
            if (m_dragging && pos != m_last_pos && s_drag_move != null) s_drag_move(pos, pos - m_last_pos);
        }
        m_down = m_dragging = false;
    }

    void UpdateTwoFingers(Vector2 p1, Vector2 p2)
    {
        float gap = Vector2.Distance(p1, p2);
        Vector2 mid = (p1 + p2) * 0.5f;
        m_pos1 = p1;
        m_pos2 = p2;
        if (!m_two_down)
        {
            m_two_down = true;
            m_pinching = m_two_dragging = false;
            m_start_gap = m_last_gap = gap;
            m_start_mid = m_last_mid = mid;
            return;
        }

        if (!m_pinching && Mathf.Abs(gap - m_start_gap) >= pinchTolerance)
        {
            m_pinching = true;
            if (s_pinch_begin != null) s_pinch_begin(p1, p2);
        }
        if (m_pinching && gap != m_last_gap)
        {
            float delta = gap - m_last_gap;
            m_last_gap = gap;
            if (s_pinch_move != null) s_pinch_move(p1, p2, delta);
        }

        if (!m_two_dragging && (mid - m_start_mid).magnitude >= dragTolerance) m_two_dragging = true;
        if (m_two_dragging && mid != m_last_mid)
        {
            Vector2 delta = mid - m_last_mid;
            m_last_mid = mid;
            if (s_two_finger_drag_move != null) s_two_finger_drag_move(mid, delta);
        }
    }

    void EndTwoFingers()
    {
        if (!m_two_down) return;
        bool was_pinching = m_pinching;
        m_two_down = m_pinching = m_two_dragging = false;
        if (was_pinching && s_pinch_end != null) s_pinch_end(m_pos1, m_pos2);
    }
}
