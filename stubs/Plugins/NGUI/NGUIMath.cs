// Stand-in for NGUI's NGUIMath: the maths helpers the UI code calls (pivot offsets, widget bounds,
// rectangle constraint, spring damping, hex colour codes).
using UnityEngine;

public static class NGUIMath
{
    // 0xRRGGBB as six hex digits, as NGUI's inline colour codes "[RRGGBB]" are written.
    public static string DecimalToHex(int num)
    {
        num &= 0xFFFFFF;
        return num.ToString("X6");
    }

    // Where the pivot sits inside a widget's rectangle: x 0 (left) to 1 (right), y 0 (bottom) to 1 (top).
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
        return v;
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive) { return CalculateRelativeWidgetBounds(trans, trans, considerInactive); }

    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content) { return CalculateRelativeWidgetBounds(relativeTo, content, false); }

    // The box around the corners of every (enabled) widget under content, in relativeTo's local space.
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
    {
        if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
        bool any = false;
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        Matrix4x4 toLocal = relativeTo.worldToLocalMatrix;
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>(considerInactive))
        {
            if (!considerInactive && !w.enabled) continue;
            Vector3[] corners = w.worldCorners;
            for (int j = 0; j < 4; ++j)
            {
                Vector3 v = toLocal.MultiplyPoint3x4(corners[j]);
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            any = true;
        }
        if (!any) return new Bounds(Vector3.zero, Vector3.zero);
        Bounds b = new Bounds(min, Vector3.zero);
        b.Encapsulate(max);
        return b;
    }

    // The offset that moves the rectangle [minRect, maxRect] inside [minArea, maxArea]; a rectangle
    // larger than the area is only kept from leaving gaps at its edges.
    public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
    {
        Vector2 offset = Vector2.zero;
        float contentX = maxRect.x - minRect.x, contentY = maxRect.y - minRect.y;
        float areaX = maxArea.x - minArea.x, areaY = maxArea.y - minArea.y;
        if (contentX > areaX) { float d = contentX - areaX; minArea.x -= d; maxArea.x += d; }
        if (contentY > areaY) { float d = contentY - areaY; minArea.y -= d; maxArea.y += d; }
        if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
        if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
        if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
        if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
        return offset;
    }

    // A spring step: moves a fraction of the way each millisecond of the frame (frame rate independent).
    public static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        float step = 0.001f * strength;
        return 1f - Mathf.Pow(1f - Mathf.Clamp01(step), ms);
    }

    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
    }

    // Damps a velocity over the frame and returns the distance it covered meanwhile.
    public static Vector2 SpringDampen(ref Vector2 velocity, float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        float perMs = 1f - strength * 0.001f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        float total = Mathf.Pow(perMs, ms);
        Vector2 travelled = velocity * ((total - 1f) / Mathf.Log(perMs));
        velocity = velocity * total;
        return travelled * 0.06f;
    }
}
