// Stand-in for NGUI's UICamera: the input path of the UI. Each frame one UICamera (the first enabled
// one, highest camera depth first) reads the engine's pointer (mouse button 0, which also stands for
// touch 0), raycasts through the UI cameras on press and while held, and sends NGUI's messages to the
// object hit (or to fallThrough / genericEventHandler when nothing is hit): OnPress(true/false),
// OnDragStart / OnDrag(delta) / OnDragOver / OnDragOut / OnDragEnd / OnDrop, OnSelect, and OnClick
// (plus OnDoubleClick) when a press that did not become a drag is released over the pressed object.
// genericEventHandler receives a copy of every message.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ClickNotification { None, Always, BasedOnDelta }

    // One pointer's state across frames.
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public Camera pressedCam;
        public GameObject last;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public float pressTime = 0f;
        public float clickTime = float.NegativeInfinity;
        public ClickNotification clickNotification = ClickNotification.Always;
        public bool touchBegan = true;
        public bool pressStarted = false;
        public bool dragStarted = false;
    }

    public static List<UICamera> list = new List<UICamera>();

    public LayerMask eventReceiverMask = -1;
    public bool useMouse = true;
    public bool useTouch = true;
    public bool allowMultiTouch = true;
    public float mouseDragThreshold = 4f;
    public float mouseClickThreshold = 10f;
    public float touchDragThreshold = 40f;
    public float touchClickThreshold = 40f;
    public float rangeDistance = -1f;

    public static Vector2 lastTouchPosition = Vector2.zero;
    public static RaycastHit lastHit;
    public static UICamera current = null;
    public static Camera currentCamera = null;
    public static int currentTouchID = -1;
    public static MouseOrTouch currentTouch = null;
    public static GameObject genericEventHandler;
    public static GameObject fallThrough;
    public static GameObject hoveredObject;
    public static bool isDragging = false;

    static GameObject sSelected;
    static readonly MouseOrTouch sPointer = new MouseOrTouch();
    static bool sPointerDown = false;

    Camera mCam;

    public Camera cachedCamera
    {
        get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam; }
    }

    // The UICamera that handles input: the highest-depth enabled one.
    public static UICamera eventHandler
    {
        get
        {
            foreach (UICamera cam in Sorted())
                if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy) return cam;
            return null;
        }
    }

    public static Camera mainCamera
    {
        get
        {
            UICamera handler = eventHandler;
            return handler != null ? handler.cachedCamera : null;
        }
    }

    public static GameObject selectedObject
    {
        get { return sSelected; }
        set
        {
            if (sSelected == value) return;
            GameObject before = sSelected;
            sSelected = value;
            if (before != null) Notify(before, "OnSelect", false);
            if (value != null) Notify(value, "OnSelect", true);
        }
    }

    public static bool IsHighlighted(GameObject go) { return hoveredObject == go; }

    static List<UICamera> Sorted()
    {
        list.RemoveAll(c => c == null);
        List<UICamera> sorted = new List<UICamera>(list);
        sorted.Sort((a, b) =>
        {
            float da = a.cachedCamera != null ? a.cachedCamera.depth : 0f, db = b.cachedCamera != null ? b.cachedCamera.depth : 0f;
            return db.CompareTo(da);
        });
        return sorted;
    }

    // Sends a message to the object (and a copy to genericEventHandler).
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
            if (genericEventHandler != null && genericEventHandler != go)
                genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }

    // The first collider under a screen point, through the UI cameras (highest depth first), on the
    // layers each camera draws and receives events for.
    public static bool Raycast(Vector3 inPos, out RaycastHit hit)
    {
        foreach (UICamera cam in Sorted())
        {
            if (!cam.enabled || !cam.gameObject.activeInHierarchy) continue;
            Camera c = cam.cachedCamera;
            if (c == null) continue;
            Vector3 vp = c.ScreenToViewportPoint(inPos);
            if (float.IsNaN(vp.x) || float.IsNaN(vp.y) || vp.x < 0f || vp.x > 1f || vp.y < 0f || vp.y > 1f) continue;
            Ray ray = c.ScreenPointToRay(inPos);
            int mask = c.cullingMask & (int)cam.eventReceiverMask;
            float dist = cam.rangeDistance > 0f ? cam.rangeDistance : c.farClipPlane - c.nearClipPlane;
            RaycastHit[] hits = Physics.RaycastAll(ray, dist, mask);
            if (hits.Length == 0) continue;
            hit = hits[0];
            // A raycast with no tap of the host's (the game's own, at a point) takes the hit NGUI ranks in
            // front, the highest raycast depth; a tap keeps the host's target.
            if (Input.s_target == null)
                foreach (RaycastHit h in hits)
                    if (RaycastDepth(h.collider.gameObject) > RaycastDepth(hit.collider.gameObject)) hit = h;
            lastHit = hit;
            currentCamera = c;
            return true;
        }
        hit = new RaycastHit();
        return false;
    }

    // NGUI's raycast depth: the object's widget's (its panel's depth * 1000 plus its own), else the lowest
    // of its children's widgets, else 0.
    static int RaycastDepth(GameObject go)
    {
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null) return (w.panel != null ? w.panel.depth * 1000 : 0) + w.depth;
        int depth = int.MaxValue;
        foreach (UIWidget c in go.GetComponentsInChildren<UIWidget>())
            if (c.enabled) depth = Mathf.Min(depth, (c.panel != null ? c.panel.depth * 1000 : 0) + c.depth);
        return depth == int.MaxValue ? 0 : depth;
    }

    void Awake()
    {
        mCam = GetComponent<Camera>();
    }

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void Update()
    {
        if (eventHandler != this) return;
        current = this;
        if (useTouch || useMouse) ProcessPointer();
        current = null;
    }

    // The engine reports one pointer; it is taken as touch 0 when touch is on, else as the mouse.
    void ProcessPointer()
    {
        bool pressed = Input.GetMouseButtonDown(0);
        bool unpressed = Input.GetMouseButtonUp(0);
        bool held = Input.GetMouseButton(0);
        if (!pressed && !unpressed && !held && !sPointerDown) return;

        Vector2 pos = Input.mousePosition;
        currentTouchID = useTouch ? 0 : -1;
        currentTouch = sPointer;
        if (pressed)
        {
            sPointer.touchBegan = true;
            sPointer.pressTime = RealTime.time;
            sPointer.delta = Vector2.zero;
            sPointer.lastPos = pos;
        }
        else
        {
            sPointer.touchBegan = false;
            sPointer.delta = pos - sPointer.pos;
        }
        sPointer.pos = pos;
        lastTouchPosition = pos;

        RaycastHit hit;
        sPointer.last = sPointer.current;
        GameObject target = Raycast(pos, out hit) ? hit.collider.gameObject : null;
        if (target == null) target = fallThrough;
        if (target == null) target = genericEventHandler;
        sPointer.current = target;
        hoveredObject = target;
        if (pressed) sPointer.pressedCam = currentCamera;
        else if (sPointer.pressed != null) currentCamera = sPointer.pressedCam;

        if (pressed) sPointerDown = true;
        ProcessTouch(pressed, unpressed);
        if (unpressed)
        {
            sPointerDown = false;
            hoveredObject = null;
        }
        sPointer.lastPos = pos;
        currentTouch = null;
        currentTouchID = -1;
    }

    // One step of the current touch: the press, the drag while held, and the release.
    public void ProcessTouch(bool pressed, bool unpressed)
    {
        MouseOrTouch touch = currentTouch;
        if (touch == null) return;
        bool isTouch = useTouch || !useMouse;
        float drag = isTouch ? touchDragThreshold : mouseDragThreshold;
        float click = isTouch ? touchClickThreshold : mouseClickThreshold;
        drag *= drag;
        click *= click;

        if (pressed)
        {
            touch.pressStarted = true;
            if (touch.pressed != null) Notify(touch.pressed, "OnPress", false);
            touch.pressed = touch.current;
            touch.dragged = touch.current;
            touch.clickNotification = ClickNotification.BasedOnDelta;
            touch.totalDelta = Vector2.zero;
            touch.dragStarted = false;
            Notify(touch.pressed, "OnPress", true);
            if (touch.pressed != sSelected) selectedObject = touch.pressed;
        }
        else if (touch.pressed != null && (touch.delta.sqrMagnitude != 0f || touch.current != touch.last))
        {
            touch.totalDelta += touch.delta;
            float mag = touch.totalDelta.sqrMagnitude;
            bool justStarted = false;
            if (!touch.dragStarted && touch.last != touch.current)
            {
                // Moving onto another object starts the drag at once.
                touch.dragStarted = true;
                touch.delta = touch.totalDelta;
                isDragging = true;
                Notify(touch.dragged, "OnDragStart", null);
                Notify(touch.last, "OnDragOver", touch.dragged);
                isDragging = false;
            }
            else if (!touch.dragStarted && drag < mag)
            {
                justStarted = true;
                touch.dragStarted = true;
                touch.delta = touch.totalDelta;
            }
            if (touch.dragStarted)
            {
                isDragging = true;
                if (justStarted)
                {
                    Notify(touch.dragged, "OnDragStart", null);
                    Notify(touch.current, "OnDragOver", touch.dragged);
                }
                else if (touch.last != touch.current)
                {
                    Notify(touch.last, "OnDragOut", touch.dragged);
                    Notify(touch.current, "OnDragOver", touch.dragged);
                }
                Notify(touch.dragged, "OnDrag", touch.delta);
                isDragging = false;
                if (touch.clickNotification == ClickNotification.BasedOnDelta && click < mag)
                    touch.clickNotification = ClickNotification.None;
            }
        }

        if (unpressed)
        {
            touch.pressStarted = false;
            if (touch.pressed != null)
            {
                if (touch.dragStarted)
                {
                    Notify(touch.last, "OnDragOut", touch.dragged);
                    Notify(touch.dragged, "OnDragEnd", null);
                }
                Notify(touch.pressed, "OnPress", false);
                if (touch.dragged == touch.current || (touch.clickNotification != ClickNotification.None && touch.totalDelta.sqrMagnitude < drag))
                {
                    if (touch.clickNotification != ClickNotification.None && touch.pressed == touch.current)
                    {
                        float time = RealTime.time;
                        Notify(touch.pressed, "OnClick", null);
                        if (touch.clickTime + 0.35f > time) Notify(touch.pressed, "OnDoubleClick", null);
                        touch.clickTime = time;
                    }
                }
                else if (touch.dragStarted)
                {
                    Notify(touch.current, "OnDrop", touch.dragged);
                }
            }
            touch.dragStarted = false;
            touch.pressed = null;
            touch.dragged = null;
        }
    }
}
