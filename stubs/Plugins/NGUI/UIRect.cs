// Stand-in for NGUI's UIRect: the common base of widgets and panels (cached object and transform,
// alpha, the parent rect, and the Start/Update hooks OnInit/OnStart/OnUpdate subclasses override).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    protected GameObject mGo;
    protected Transform mTrans;
    protected UIRect mParent;
    protected bool mStarted = false;
    bool mParentFound = false;
    int mUpdateFrame = -1;

    public GameObject cachedGameObject { get { if (mGo == null) mGo = gameObject; return mGo; } }
    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    // The nearest UIRect above this one.
    public UIRect parent
    {
        get
        {
            if (!mParentFound)
            {
                mParentFound = true;
                Transform p = cachedTransform.parent;
                mParent = p == null ? null : NGUITools.FindInParents<UIRect>(p.gameObject);
            }
            return mParent;
        }
    }

    public abstract float alpha { get; set; }

    // The alpha this rect is drawn with: its own times its parents'.
    public virtual float finalAlpha
    {
        get
        {
            UIRect p = parent;
            return p != null ? p.finalAlpha * alpha : alpha;
        }
    }

    public virtual void ParentHasChanged()
    {
        mParentFound = false;
    }

    protected virtual void Awake()
    {
        mStarted = false;
        mGo = gameObject;
        mTrans = transform;
    }

    protected virtual void OnEnable()
    {
        mParentFound = false;
        if (mStarted) OnInit();
    }

    protected virtual void OnDisable() { }

    protected void Start()
    {
        mStarted = true;
        OnInit();
        OnStart();
    }

    public void Update()
    {
        int frame = Time.frameCount;
        if (mUpdateFrame == frame) return;
        mUpdateFrame = frame;
        OnUpdate();
    }

    protected virtual void OnInit() { }
    protected virtual void OnStart() { }
    protected virtual void OnUpdate() { }
}
