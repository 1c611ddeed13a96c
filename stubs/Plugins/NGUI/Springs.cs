// Stand-ins for NGUI's SpringPosition (eases an object's local or world position to a target) and
// SpringPanel (eases a panel's content to a position, moving its clip offset the opposite way, as a
// scroll view does). Both stop and call onFinished once close enough.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
    public delegate void OnFinished();

    public static SpringPosition current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public bool worldSpace = false;
    public bool ignoreTimeScale = false;
    public bool updateScrollView = false;
    public OnFinished onFinished;

    Transform mTrans;
    float mThreshold = 0f;
    UIScrollView mSv;

    void Start()
    {
        mTrans = transform;
        if (updateScrollView) mSv = NGUITools.FindInParents<UIScrollView>(gameObject);
    }

    void Update()
    {
        if (mTrans == null) mTrans = transform;
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        Vector3 pos = worldSpace ? mTrans.position : mTrans.localPosition;
        if (mThreshold == 0f) mThreshold = (target - pos).sqrMagnitude * 0.00001f;
        pos = NGUIMath.SpringLerp(pos, target, strength, delta);
        bool done = mThreshold >= (target - pos).sqrMagnitude;
        if (done) pos = target;
        if (worldSpace) mTrans.position = pos;
        else mTrans.localPosition = pos;
        if (mSv != null) mSv.UpdateScrollbars(true);
        if (!done) return;
        enabled = false;
        if (onFinished != null)
        {
            current = this;
            try { onFinished(); }
            finally { current = null; }
        }
    }

    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null) sp = go.AddComponent<SpringPosition>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        if (!sp.enabled)
        {
            sp.mThreshold = 0f;
            sp.enabled = true;
        }
        return sp;
    }
}

[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public static SpringPanel current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    UIPanel mPanel;
    Transform mTrans;
    UIScrollView mDrag;

    void Start()
    {
        mPanel = GetComponent<UIPanel>();
        mDrag = GetComponent<UIScrollView>();
        mTrans = transform;
    }

    void Update() { AdvanceTowardsPosition(); }

    protected virtual void AdvanceTowardsPosition()
    {
        if (mPanel == null) Start();
        float delta = RealTime.deltaTime;
        bool done = false;
        Vector3 before = mTrans.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, delta);
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
            done = true;
        }
        mTrans.localPosition = after;
        Vector3 offset = after - before;
        Vector2 co = mPanel.clipOffset;
        co.x -= offset.x;
        co.y -= offset.y;
        mPanel.clipOffset = co;
        if (mDrag != null) mDrag.UpdateScrollbars(false);
        if (done && onFinished != null)
        {
            current = this;
            try { onFinished(); }
            finally { current = null; }
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
