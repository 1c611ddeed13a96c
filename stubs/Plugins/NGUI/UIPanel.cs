// Stand-in for NGUI's UIPanel: groups widgets, holding its alpha, depth and clipping rectangle (base
// region plus the offset scroll views move it by). Nothing is drawn or clipped; the rectangle is kept
// for the callers that measure against it.
using UnityEngine;

public class UIPanel : UIRect
{
    public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }

    [HideInInspector] [SerializeField] float mAlpha = 1f;
    [HideInInspector] [SerializeField] Clipping mClipping = Clipping.None;
    [HideInInspector] [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [HideInInspector] [SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
    [HideInInspector] [SerializeField] int mDepth = 0;
    [HideInInspector] [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Clipping clipping
    {
        get { return mClipping; }
        set { mClipping = value; }
    }

    public Vector2 clipSoftness
    {
        get { return mClipSoftness; }
        set { mClipSoftness = value; }
    }

    // The clip rectangle as set: centre x, y and size z (width), w (height).
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    // The rectangle in view: the clip region moved by the offset, or the whole screen when not clipping.
    public Vector4 finalClipRegion
    {
        get
        {
            Vector2 size = GetViewSize();
            if (mClipping != Clipping.None) return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
            return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
        }
    }

    public float width { get { return GetViewSize().x; } }
    public float height { get { return GetViewSize().y; } }

    public Matrix4x4 worldToLocal { get { return cachedTransform.worldToLocalMatrix; } }

    // The clip size, or the screen in UI units (the root's pixel adjustment).
    public Vector2 GetViewSize()
    {
        if (mClipping != Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
        UIRoot root = NGUITools.FindInParents<UIRoot>(cachedGameObject);
        float adj = root != null ? root.pixelSizeAdjustment : 1f;
        return new Vector2(Screen.width * adj, Screen.height * adj);
    }

    // Sets the clip rectangle (whole units, even sizes of at least 2, as NGUI keeps them).
    public void SetRect(float x, float y, float width, float height)
    {
        int w = Mathf.FloorToInt(width + 0.5f);
        int h = Mathf.FloorToInt(height + 0.5f);
        w = Mathf.Max(2, (w >> 1) << 1);
        h = Mathf.Max(2, (h >> 1) << 1);
        baseClipRegion = new Vector4(Mathf.Floor(x + 0.5f), Mathf.Floor(y + 0.5f), w, h);
    }

    // The offset that brings the rectangle [min, max] (panel space) inside the visible area.
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 cr = finalClipRegion;
        float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
        Vector2 minArea = new Vector2(cr.x - hx, cr.y - hy);
        Vector2 maxArea = new Vector2(cr.x + hx, cr.y + hy);
        if (mClipping == Clipping.SoftClip)
        {
            minArea += mClipSoftness;
            maxArea -= mClipSoftness;
        }
        return NGUIMath.ConstrainRect(min, max, minArea, maxArea);
    }

    // Moves the target so its widgets lie inside the visible area; true if it moved.
    public bool ConstrainTargetToBounds(Transform target, bool immediate)
    {
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, target);
        Vector3 offset = CalculateConstrainOffset(b.min, b.max);
        if (offset.sqrMagnitude <= 0f) return false;
        if (immediate) target.localPosition += offset;
        else
        {
            SpringPosition sp = SpringPosition.Begin(target.gameObject, target.localPosition + offset, 13f);
            sp.ignoreTimeScale = true;
            sp.worldSpace = false;
        }
        return true;
    }
}
