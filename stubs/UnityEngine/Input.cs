// Stand-in for Unity's Input: the host's typed commands stand in for the touch screen. Each queued input
// frame sets the pointer position, whether it is down, and the keys pressed and text typed in that frame; the mouse and
// the first touch report the same pointer.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319, Home = 278 }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public float deltaTime { get; internal set; }
        public int tapCount { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        internal struct Frame
        {
            public Vector2 position;
            public bool down;
            public KeyCode key;
            public string text; // the characters typed in this frame
            public GameObject target; // the object the host means; settles ties between boxes at the same depth
        }

        static readonly Queue<Frame> s_queue = new Queue<Frame>();
        static bool s_down, s_was_down;
        static Vector2 s_pos, s_prev_pos;
        static KeyCode s_key;
        static string s_text = "";

        internal static GameObject s_target;

        public static string inputString { get { return s_text; } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool touchSupported { get { return true; } }
        public static Vector3 mousePosition { get { return new Vector3(s_pos.x, s_pos.y, 0f); } }
        /// <summary>
        /// Fixed at (0, 0, -1), as if the device lay face up and still, whereas Unity reads the
        /// device's accelerometer.
        /// </summary>
        public static Vector3 acceleration { get { return new Vector3(0f, 0f, -1f); } }
        public static bool anyKey { get { return s_down || s_key != KeyCode.None; } }
        public static bool anyKeyDown { get { return (s_down && !s_was_down) || s_key != KeyCode.None; } }

        public static bool GetMouseButton(int button) { return button == 0 && s_down; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_down && !s_was_down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !s_down && s_was_down; }
        /// <summary>
        /// Both branches give 0, so every axis, the scroll wheel included, reads 0 here, whereas
        /// Unity returns the configured axis's current value.
        /// </summary>
        public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? 0f : 0f; }
        /// <summary>
        /// True only in the one frame the key was queued, the same as GetKeyDown, whereas Unity's
        /// GetKey stays true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return key != KeyCode.None && s_key == key; }
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && s_key == key; }
        /// <summary>
        /// Always false here; Unity reports true in the frame a key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetKeyDown(string name) { return s_key != KeyCode.None && s_key.ToString().ToLowerInvariant() == name.ToLowerInvariant(); }
        public static bool GetButtonDown(string name) { return false; }

        public static int touchCount { get { return s_down || s_was_down ? 1 : 0; } }

        public static Touch[] touches
        {
            get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; }
        }

        /// <summary>
        /// The index is ignored, so every index gives the one pointer touch, whereas Unity throws
        /// for an index at or beyond touchCount.
        /// </summary>
        public static Touch GetTouch(int index)
        {
            TouchPhase phase = s_down && !s_was_down ? TouchPhase.Began : !s_down ? TouchPhase.Ended : s_pos != s_prev_pos ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { fingerId = 0, position = s_pos, deltaPosition = s_pos - s_prev_pos, deltaTime = Time.deltaTime, tapCount = 1, phase = phase };
        }

        // Host side: a press at a screen point, held a frame (a finger's tap lasts longer than one frame), and a release.
        internal static void QueueTap(Vector2 position, GameObject target)
        {
            s_queue.Enqueue(new Frame { position = position, down = true, target = target });
            s_queue.Enqueue(new Frame { position = position, down = true, target = target });
            s_queue.Enqueue(new Frame { position = position, down = false, target = target });
        }

        // Host side: press at one point, move to another over some frames, release there.
        internal static void QueueDrag(Vector2 from, Vector2 to, int steps, GameObject target)
        {
            s_queue.Enqueue(new Frame { position = from, down = true, target = target });
            for (int i = 1; i <= steps; i++)
                s_queue.Enqueue(new Frame { position = Vector2.Lerp(from, to, (float)i / steps), down = true });
            s_queue.Enqueue(new Frame { position = to, down = false });
        }

        internal static void QueueKey(KeyCode key)
        {
            s_queue.Enqueue(new Frame { position = s_pos, down = false, key = key });
        }

        internal static void QueueText(string text)
        {
            s_queue.Enqueue(new Frame { position = s_pos, down = false, text = text });
        }

        internal static bool Pending { get { return s_queue.Count > 0; } }

        internal static void BeginFrame()
        {
            s_was_down = s_down;
            s_prev_pos = s_pos;
            s_key = KeyCode.None;
            s_text = "";
            if (s_queue.Count == 0) return;
            Frame f = s_queue.Dequeue();
            s_down = f.down;
            s_pos = f.position;
            s_key = f.key;
            s_text = f.text ?? "";
            if (f.target != null) s_target = f.target;
            if (f.down && !s_was_down) s_prev_pos = s_pos;
        }

        internal static void EndFrame()
        {
            if (!s_down && !s_was_down) s_target = null;
        }

        internal static void Reset()
        {
            s_queue.Clear();
            s_down = s_was_down = false;
            s_key = KeyCode.None;
            s_text = "";
            s_target = null;
        }
    }
}
