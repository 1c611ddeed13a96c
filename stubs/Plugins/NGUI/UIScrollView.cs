// Stand-in for NGUI's UIScrollView: moves its panel's content under a clipped panel. The content
// position is the transform's local position, with the panel's clip offset moved the opposite way, so
// the view holds its position (both are serialized). Dragging (through UIDragScrollView) moves it on
// the allowed axes; on release it is pulled back within bounds (instantly, or with a SpringPanel for
// MomentumAndSpring). Scroll bars follow the position and move it when their value is set.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public bool disableDragIfFits = false;
    public float scrollWheelFactor = 0.25f;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;

    protected Transform mTrans;
    protected UIPanel mPanel;
    protected bool mPressed = false;
    protected bool mDragStarted = false;
    protected Vector3 mMomentum = Vector3.zero;
    protected bool mIgnoreCallbacks = false;

    public Vector3 currentMomentum { get { return mMomentum; } set { mMomentum = value; } }

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    public bool isDragging { get { return mPressed && mDragStarted; } }

    // The content's box in the view's own space.
    public virtual Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, cachedTransform); } }

    public bool canMoveHorizontally
    {
        get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
    }

    public bool canMoveVertically
    {
        get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
    }

    // Whether the content is larger than the view along the axis (so there is something to scroll).
    public virtual bool shouldMoveHorizontally
    {
        get
        {
            float size = bounds.size.x;
            if (panel.clipping == UIPanel.Clipping.SoftClip) size += panel.clipSoftness.x * 2f;
            return Mathf.RoundToInt(size - panel.width) > 0;
        }
    }

    public virtual bool shouldMoveVertically
    {
        get
        {
            float size = bounds.size.y;
            if (panel.clipping == UIPanel.Clipping.SoftClip) size += panel.clipSoftness.y * 2f;
            return Mathf.RoundToInt(size - panel.height) > 0;
        }
    }

    protected virtual bool shouldMove
    {
        get
        {
            if (!disableDragIfFits) return true;
            return (canMoveHorizontally && shouldMoveHorizontally) || (canMoveVertically && shouldMoveVertically);
        }
    }

    void Awake()
    {
        mTrans = transform;
        mPanel = GetComponent<UIPanel>();
        if (mPanel != null && mPanel.clipping == UIPanel.Clipping.None) mPanel.clipping = UIPanel.Clipping.ConstrainButDontClip;
    }

    void Start()
    {
        if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
        if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
        UpdateScrollbars(true);
    }

    // Moves the content by an offset in the view's parent space; the clip region follows the other way.
    public virtual void MoveRelative(Vector3 relative)
    {
        cachedTransform.localPosition += relative;
        Vector2 co = panel.clipOffset;
        co.x -= relative.x;
        co.y -= relative.y;
        panel.clipOffset = co;
        UpdateScrollbars(false);
    }

    // Moves the content by a world-space offset.
    public void MoveAbsolute(Vector3 absolute)
    {
        Vector3 a = cachedTransform.InverseTransformPoint(absolute);
        Vector3 b = cachedTransform.InverseTransformPoint(Vector3.zero);
        MoveRelative(a - b);
    }

    public bool RestrictWithinBounds(bool instant) { return RestrictWithinBounds(instant, true, true); }

    // Brings the content back inside the view; true if it had to move.
    public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
    {
        Bounds b = bounds;
        Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
        if (!horizontal) constraint.x = 0f;
        if (!vertical) constraint.y = 0f;
        if (constraint.sqrMagnitude <= 0.1f) return false;
        if (!instant && dragEffect == DragEffect.MomentumAndSpring)
        {
            Vector3 pos = cachedTransform.localPosition + constraint;
            pos.x = Mathf.Round(pos.x);
            pos.y = Mathf.Round(pos.y);
            SpringPanel.Begin(panel.gameObject, pos, 13f);
        }
        else
        {
            MoveRelative(constraint);
            if (Mathf.Abs(constraint.x) > 0.01f) mMomentum.x = 0f;
            if (Mathf.Abs(constraint.y) > 0.01f) mMomentum.y = 0f;
        }
        return true;
    }

    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }

    public void UpdateScrollbars() { UpdateScrollbars(true); }

    // Sets the scroll bars from the content's position: 0 with the content at its start (left / top),
    // 1 at its end; the bar size is the visible share of the content.
    public virtual void UpdateScrollbars(bool recalculateBounds)
    {
        if (panel == null || (horizontalScrollBar == null && verticalScrollBar == null)) return;
        Bounds b = bounds;
        Vector4 clip = panel.finalClipRegion;
        if (horizontalScrollBar != null && b.size.x > 0f)
        {
            float viewMin = clip.x - clip.z * 0.5f;
            SetBar(horizontalScrollBar, viewMin - b.min.x, b.size.x, clip.z);
        }
        if (verticalScrollBar != null && b.size.y > 0f)
        {
            float viewTop = clip.y + clip.w * 0.5f;
            SetBar(verticalScrollBar, b.max.y - viewTop, b.size.y, clip.w);
        }
    }

    void SetBar(UIProgressBar bar, float scrolled, float contentSize, float viewSize)
    {
        mIgnoreCallbacks = true;
        try
        {
            float range = contentSize - viewSize;
            bar.value = range > 0.001f ? Mathf.Clamp01(scrolled / range) : 0f;
            UIScrollBar sb = bar as UIScrollBar;
            if (sb != null) sb.barSize = contentSize > 0f ? Mathf.Clamp01(viewSize / contentSize) : 1f;
        }
        finally { mIgnoreCallbacks = false; }
    }

    // Places the content by fractions of its scrollable range: x 0 (left) to 1 (right), y 0 (top) to
    // 1 (bottom). With updateScrollbars the clip region alone moves, as NGUI's second pass does.
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        DisableSpring();
        Bounds b = bounds;
        if (b.min.x == b.max.x || b.min.y == b.max.y) return;
        Vector4 clip = panel.finalClipRegion;
        float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
        float left = b.min.x + hx, right = b.max.x - hx;
        float bottom = b.min.y + hy, top = b.max.y - hy;
        if (panel.clipping == UIPanel.Clipping.SoftClip)
        {
            left -= panel.clipSoftness.x;
            right += panel.clipSoftness.x;
            bottom -= panel.clipSoftness.y;
            top += panel.clipSoftness.y;
        }
        float ox = Mathf.Lerp(left, right, x);
        float oy = Mathf.Lerp(top, bottom, y);
        if (!updateScrollbars)
        {
            Vector3 pos = cachedTransform.localPosition;
            if (canMoveHorizontally) pos.x += clip.x - ox;
            if (canMoveVertically) pos.y += clip.y - oy;
            cachedTransform.localPosition = pos;
        }
        if (canMoveHorizontally) clip.x = ox;
        if (canMoveVertically) clip.y = oy;
        Vector4 cr = panel.baseClipRegion;
        panel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
        if (updateScrollbars) UpdateScrollbars(false);
    }

    // Puts the content back at its start, by contentPivot.
    public void ResetPosition()
    {
        if (!NGUITools.GetActive(this)) return;
        Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
        SetDragAmount(pv.x, 1f - pv.y, false);
        SetDragAmount(pv.x, 1f - pv.y, true);
    }

    public void OnScrollBar()
    {
        if (mIgnoreCallbacks) return;
        mIgnoreCallbacks = true;
        float x = horizontalScrollBar != null ? horizontalScrollBar.value : 0f;
        float y = verticalScrollBar != null ? verticalScrollBar.value : 0f;
        SetDragAmount(x, y, false);
        mIgnoreCallbacks = false;
    }

    // Press and release from a UIDragScrollView on the content.
    public void Press(bool pressed)
    {
        if (!enabled || !NGUITools.GetActive(gameObject)) return;
        if (pressed)
        {
            if (!shouldMove) return;
            mPressed = true;
            mDragStarted = false;
            mMomentum = Vector3.zero;
            DisableSpring();
        }
        else if (mPressed)
        {
            mPressed = false;
            if (restrictWithinPanel && panel.clipping != UIPanel.Clipping.None)
                RestrictWithinBounds(dragEffect == DragEffect.None, canMoveHorizontally, canMoveVertically);
            if (mDragStarted && onDragFinished != null) onDragFinished();
            mDragStarted = false;
        }
    }

    // A drag step: the touch's screen delta, carried into the world through the event camera.
    public void Drag()
    {
        if (!mPressed || !enabled || !NGUITools.GetActive(gameObject) || UICamera.currentTouch == null) return;
        if (!mDragStarted)
        {
            mDragStarted = true;
            if (onDragStarted != null) onDragStarted();
        }
        Camera cam = UICamera.currentCamera;
        Vector2 delta = UICamera.currentTouch.delta;
        Vector3 offset;
        if (cam != null)
        {
            Vector3 p = UICamera.currentTouch.pos;
            float z = cam.WorldToScreenPoint(cachedTransform.position).z;
            offset = cam.ScreenToWorldPoint(new Vector3(p.x, p.y, z)) - cam.ScreenToWorldPoint(new Vector3(p.x - delta.x, p.y - delta.y, z));
        }
        else offset = new Vector3(delta.x, delta.y, 0f);

        if (movement == Movement.Horizontal) offset = ProjectWorld(offset, true, false);
        else if (movement == Movement.Vertical) offset = ProjectWorld(offset, false, true);
        else if (movement == Movement.Custom) offset = ProjectWorld(offset, customMovement.x != 0f, customMovement.y != 0f);

        MoveAbsolute(offset);
        if (restrictWithinPanel && panel.clipping != UIPanel.Clipping.None && dragEffect != DragEffect.MomentumAndSpring)
            RestrictWithinBounds(true, canMoveHorizontally, canMoveVertically);
    }

    // Keeps only the allowed local axes of a world offset.
    Vector3 ProjectWorld(Vector3 world, bool keepX, bool keepY)
    {
        Vector3 local = cachedTransform.InverseTransformDirection(world);
        if (!keepX) local.x = 0f;
        if (!keepY) local.y = 0f;
        local.z = 0f;
        return cachedTransform.TransformDirection(local);
    }

    public void Scroll(float delta)
    {
        if (!enabled || !NGUITools.GetActive(gameObject) || scrollWheelFactor == 0f || !shouldMove) return;
        DisableSpring();
        Vector3 offset = movement == Movement.Horizontal ? new Vector3(delta * scrollWheelFactor * 100f, 0f, 0f) : new Vector3(0f, -delta * scrollWheelFactor * 100f, 0f);
        MoveRelative(offset);
        if (restrictWithinPanel) RestrictWithinBounds(true, canMoveHorizontally, canMoveVertically);
    }
}
