// Stand-in for NGUI's UIAnchor: places its object at a side or corner of the screen as the UI camera
// sees it (or of a container widget), plus a relative and a pixel offset. By default it does so once.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public Camera uiCamera = null;
    public GameObject container = null;
    public Side side = Side.Center;
    public bool runOnlyOnce = true;
    public Vector2 relativeOffset = Vector2.zero;
    public Vector2 pixelOffset = Vector2.zero;

    bool mStarted = false;

    void Awake()
    {
        if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
    }

    void Start()
    {
        if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        mStarted = true;
        Update();
    }

    void Update()
    {
        if (!mStarted) return;
        Transform t = transform;
        // This stub looks only for a UIWidget on the container, so a container without one falls
        // back to the camera's screen rectangle, unlike NGUI's UIAnchor, which also anchors to a
        // UIPanel container's clip area.
        UIWidget widget = container != null ? container.GetComponent<UIWidget>() : null;
        Vector3 v;
        if (widget != null)
        {
            // The container's corners, in world space.
            Vector3[] c = widget.worldCorners;
            Vector2 f = SideFraction(side);
            v = new Vector3(Mathf.Lerp(c[0].x, c[2].x, f.x), Mathf.Lerp(c[0].y, c[2].y, f.y), t.position.z);
            Vector3 size = c[2] - c[0];
            v.x += relativeOffset.x * size.x;
            v.y += relativeOffset.y * size.y;
            if (t.parent != null)
            {
                Vector3 local = t.parent.InverseTransformPoint(v);
                local.x += pixelOffset.x;
                local.y += pixelOffset.y;
                local.z = t.localPosition.z;
                t.localPosition = local;
            }
            else t.position = v + (Vector3)pixelOffset;
        }
        else if (uiCamera != null)
        {
            // The camera's screen rectangle, in pixels, then back into the world at the object's depth.
            Rect r = uiCamera.pixelRect;
            Vector2 f = SideFraction(side);
            v = new Vector3(r.xMin + r.width * f.x, r.yMin + r.height * f.y, 0f);
            v.x += pixelOffset.x + relativeOffset.x * r.width;
            v.y += pixelOffset.y + relativeOffset.y * r.height;
            if (uiCamera.orthographic)
            {
                v.x = Mathf.Round(v.x);
                v.y = Mathf.Round(v.y);
            }
            v.z = uiCamera.WorldToScreenPoint(t.position).z;
            Vector3 world = uiCamera.ScreenToWorldPoint(v);
            if (t.position != world) t.position = world;
        }
        if (runOnlyOnce && Application.isPlaying) enabled = false;
    }

    static Vector2 SideFraction(Side s)
    {
        switch (s)
        {
            case Side.BottomLeft: return new Vector2(0f, 0f);
            case Side.Left: return new Vector2(0f, 0.5f);
            case Side.TopLeft: return new Vector2(0f, 1f);
            case Side.Top: return new Vector2(0.5f, 1f);
            case Side.TopRight: return new Vector2(1f, 1f);
            case Side.Right: return new Vector2(1f, 0.5f);
            case Side.BottomRight: return new Vector2(1f, 0f);
            case Side.Bottom: return new Vector2(0.5f, 0f);
            default: return new Vector2(0.5f, 0.5f);
        }
    }
}
