// Stand-in for NGUI's NGUITools: object helpers the UI code calls (children, layers, active state,
// widget colliders, depths). Sounds are not played here.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// Both overloads return null and play nothing, unlike NGUI, which plays the clip through an
    /// AudioSource on the audio listener's object and returns that source.
    /// </summary>
    public static AudioSource PlaySound(AudioClip clip) { return null; }
    public static AudioSource PlaySound(AudioClip clip, float volume) { return null; }

    public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }
    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        if (go == null) return;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i) SetActive(t.GetChild(i).gameObject, state);
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static GameObject GetRoot(GameObject go)
    {
        if (go == null) return null;
        return go.transform.root.gameObject;
    }

    // A new child (or a copy of the prefab) under the parent, at the parent's origin and on its layer.
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Place(parent, go);
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (go != null) go.name = prefab.name;
        Place(parent, go);
        return go;
    }

    static void Place(GameObject parent, GameObject go)
    {
        if (parent == null || go == null) return;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null) return;
        go.layer = layer;
        SetChildLayer(go.transform, layer);
    }

    public static void SetChildLayer(Transform t, int layer)
    {
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }

    // One above the highest widget depth under the object.
    public static int CalculateNextDepth(GameObject go)
    {
        int depth = -1;
        if (go != null) foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>()) depth = Mathf.Max(depth, w.depth);
        return depth + 1;
    }

    public static BoxCollider AddWidgetCollider(GameObject go) { return AddWidgetCollider(go, false); }

    // Gives the object a box collider fitted to its widget (replacing any other collider).
    public static BoxCollider AddWidgetCollider(GameObject go, bool considerInactive)
    {
        if (go == null) return null;
        Collider col = go.GetComponent<Collider>();
        BoxCollider box = col as BoxCollider;
        if (box == null)
        {
            // The old collider is always removed with DestroyImmediate, even while playing, where
            // NGUI uses Object.Destroy.
            if (col != null) Object.DestroyImmediate(col);
            box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            UIWidget widget = go.GetComponent<UIWidget>();
            if (widget != null) widget.autoResizeBoxCollider = true;
        }
        UpdateWidgetCollider(box, considerInactive);
        return box;
    }

    public static void UpdateWidgetCollider(GameObject go) { UpdateWidgetCollider(go, false); }

    public static void UpdateWidgetCollider(GameObject go, bool considerInactive)
    {
        if (go != null) UpdateWidgetCollider(go.GetComponent<BoxCollider>(), considerInactive);
    }

    public static void UpdateWidgetCollider(BoxCollider box, bool considerInactive)
    {
        if (box == null) return;
        UIWidget w = box.GetComponent<UIWidget>();
        if (w != null)
        {
            Vector3[] c = w.localCorners;
            box.center = Vector3.Lerp(c[0], c[2], 0.5f);
            box.size = c[2] - c[0];
        }
        else
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(box.transform, box.transform, considerInactive);
            box.center = b.center;
            box.size = new Vector3(b.size.x, b.size.y, 0f);
        }
    }

    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        // A Transform passed in goes to Object.Destroy as it is, which Unity refuses for
        // transforms, while NGUI destroys the Transform's GameObject instead.
        Object.Destroy(obj);
    }

    // Widgets under the object look up their panel again (after a re-parent).
    public static void MarkParentAsChanged(GameObject go)
    {
        if (go == null) return;
        foreach (UIRect r in go.GetComponentsInChildren<UIRect>()) r.ParentHasChanged();
    }

    // The camera (highest depth first) that draws the given layer.
    public static Camera FindCameraForLayer(int layer)
    {
        // Only the highest-depth enabled camera that draws the layer is taken; NGUI first tries
        // the cameras that carry a UICamera, then Camera.main, and only then the others.
        int mask = 1 << layer;
        Camera best = null;
        foreach (Camera cam in Camera.allCameras)
            if ((cam.cullingMask & mask) != 0 && (best == null || cam.depth >= best.depth)) best = cam;
        return best;
    }
}
