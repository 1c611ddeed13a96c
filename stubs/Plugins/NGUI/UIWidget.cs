// Stand-in for NGUI's UIWidget: a rectangle of the UI holding its colour, pivot, size and depth
// (serialized, so they survive Instantiate), with its corners and bounds in local and world space.
// Nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [HideInInspector] [SerializeField] protected Color mColor = Color.white;
    [HideInInspector] [SerializeField] protected Pivot mPivot = Pivot.Center;
    [HideInInspector] [SerializeField] protected int mWidth = 100;
    [HideInInspector] [SerializeField] protected int mHeight = 100;
    [HideInInspector] [SerializeField] protected int mDepth = 0;

    // The box collider follows the widget's size.
    public bool autoResizeBoxCollider = false;

    protected UIPanel mPanel;

    public Color color
    {
        get { return mColor; }
        set
        {
            if (mColor == value) return;
            mColor = value;
            MarkAsChanged();
        }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set
        {
            if (mColor.a == value) return;
            mColor.a = value;
            MarkAsChanged();
        }
    }

    public virtual int minWidth { get { return 2; } }
    public virtual int minHeight { get { return 2; } }

    public int width
    {
        get { return mWidth; }
        set { SetDimensions(Mathf.Max(value, minWidth), mHeight); }
    }

    public int height
    {
        get { return mHeight; }
        set { SetDimensions(mWidth, Mathf.Max(value, minHeight)); }
    }

    public void SetDimensions(int w, int h)
    {
        if (mWidth == w && mHeight == h) return;
        mWidth = w;
        mHeight = h;
        MarkAsChanged();
        if (autoResizeBoxCollider) ResizeCollider();
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    // Changing the pivot keeps the rectangle where it is on screen (the transform moves instead).
    public Pivot pivot
    {
        get { return mPivot; }
        set
        {
            if (mPivot == value) return;
            Vector3 before = worldCorners[0];
            mPivot = value;
            Vector3 after = worldCorners[0];
            Transform t = cachedTransform;
            Vector3 pos = t.position;
            float z = t.localPosition.z;
            pos.x += before.x - after.x;
            pos.y += before.y - after.y;
            t.position = pos;
            pos = t.localPosition;
            pos.z = z;
            t.localPosition = pos;
            MarkAsChanged();
        }
    }

    public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

    // Bottom-left, top-left, top-right, bottom-right in the widget's own space.
    public virtual Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight;
            float x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
        }
    }

    public virtual Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            Transform t = cachedTransform;
            for (int i = 0; i < 4; ++i) c[i] = t.TransformPoint(c[i]);
            return c;
        }
    }

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(cachedGameObject);
            return mPanel;
        }
        set { mPanel = value; }
    }

    public virtual Material material { get { return null; } set { } }

    public virtual Texture mainTexture
    {
        get { Material mat = material; return mat != null ? mat.mainTexture : null; }
        set { }
    }

    // The widget's box in its own space.
    public Bounds CalculateBounds() { return CalculateBounds(null); }

    // The widget's box in the space of relativeParent (its own space if null).
    public Bounds CalculateBounds(Transform relativeParent)
    {
        Vector3[] c = localCorners;
        if (relativeParent != null)
        {
            Matrix4x4 m = relativeParent.worldToLocalMatrix * cachedTransform.localToWorldMatrix;
            for (int i = 0; i < 4; ++i) c[i] = m.MultiplyPoint3x4(c[i]);
        }
        Bounds b = new Bounds(c[0], Vector3.zero);
        for (int i = 1; i < 4; ++i) b.Encapsulate(c[i]);
        return b;
    }

    public virtual void MarkAsChanged() { }

    public override void ParentHasChanged()
    {
        base.ParentHasChanged();
        mPanel = null;
    }

    public void ResizeCollider()
    {
        if (NGUITools.GetActive(this)) NGUITools.UpdateWidgetCollider(gameObject);
    }

    // Snaps the widget to whole pixels.
    public virtual void MakePixelPerfect()
    {
        Transform t = cachedTransform;
        Vector3 pos = t.localPosition;
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        t.localPosition = pos;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        mPanel = null;
    }

    // NGUI fills the draw buffers here; nothing is drawn in the stand-in.
    public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }
}
