// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout and their styles). Nothing is drawn: each frame's
// OnGUI calls are recorded as a list of controls (shown on the host's screen), and a control whose text the
// host presses answers true once, as a click would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each frame the host calls BeginFrame, which takes at most one queued press. The OnGUI code
    /// then runs: every control appends its kind and text through Record, and a button, toggle,
    /// grid or tab whose text equals the press consumes it in Pressed. EndFrame publishes the list
    /// as s_last_frame and warns when the press met no control. Sliders, fields and scroll views
    /// hand back their input unchanged.
    /// </summary>
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12 }
    public enum ImagePosition { ImageLeft = 0, ImageAbove = 1, ImageOnly = 2, TextOnly = 3 }

    public class Event
    {
        /// <summary>
        /// One fixed event whose type stays Repaint unless code sets it, unlike Unity, which sets
        /// Event.current anew for each Layout, Repaint and input pass of OnGUI.
        /// </summary>
        public static Event current { get; } = new Event();
        public EventType type { get; set; } = EventType.Repaint;
        public Vector2 mousePosition { get; set; }
        public KeyCode keyCode { get; set; }
        public int button { get; set; }
        public void Use() { type = EventType.Used; }
    }

    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public string tooltip = "";
        public GUIContent() { }
        public GUIContent(string text) { this.text = text ?? ""; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text ?? ""; this.image = image; }
        public GUIContent(string text, string tooltip) { this.text = text ?? ""; this.tooltip = tooltip; }
        public static GUIContent none { get { return new GUIContent(""); } }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        /// <summary>
        /// Copies only font, size, style, alignment, wrapping, rich text, fixed size and the normal
        /// text colour, whereas Unity copies every setting, including margins, padding and the
        /// other states.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap; richText = other.richText; fontStyle = other.fontStyle;
            normal.textColor = other.normal.textColor; font = other.font; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
        }
        /// <summary>
        /// Makes a blank style carrying the name, whereas Unity looks the name up in the current
        /// skin.
        /// </summary>
        public static implicit operator GUIStyle(string str) { return new GUIStyle { name = str }; }

        public string name { get; set; } = "";
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public Font font { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public bool stretchWidth { get; set; } = true;
        public bool stretchHeight { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public TextClipping clipping { get; set; }
        public ImagePosition imagePosition { get; set; }
        public RectOffset margin { get; set; } = new RectOffset();
        public RectOffset padding { get; set; } = new RectOffset();
        public RectOffset border { get; set; } = new RectOffset();
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyleState focused { get; set; } = new GUIStyleState();
        public GUIStyleState onNormal { get; set; } = new GUIStyleState();
        public float lineHeight { get { return fontSize == 0 ? 16f : fontSize; } }
        public static GUIStyle none { get { return new GUIStyle(); } }

        /// <summary>
        /// Width is guessed from the character count, unlike Unity, which measures with the font:
        /// "abc" at fontSize 0 gives 3 × 16 × 0.5 = 24 wide by 16 high.
        /// </summary>
        public Vector2 CalcSize(GUIContent content) { return new Vector2((content.text ?? "").Length * lineHeight * 0.5f, lineHeight); }
        /// <summary>
        /// Always one line high whatever the width or wrapping, unlike Unity.
        /// </summary>
        public float CalcHeight(GUIContent content, float width) { return lineHeight; }
    }

    public enum TextClipping { Overflow = 0, Clip = 1 }

    public class GUISkin : ScriptableObject
    {
        public Font font { get; set; }
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle textArea { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
        public GUIStyle window { get; set; } = new GUIStyle();
        public GUIStyle horizontalSlider { get; set; } = new GUIStyle();
        public GUIStyle horizontalSliderThumb { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle scrollView { get; set; } = new GUIStyle();
        /// <summary>
        /// Returns a new blank style for any name instead of the skin's own style.
        /// </summary>
        public GUIStyle GetStyle(string styleName) { return new GUIStyle { name = styleName }; }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public static class GUIUtility
    {
        public static int hotControl { get; set; }
        public static int keyboardControl { get; set; }
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
        public static Vector2 GUIToScreenPoint(Vector2 guiPoint) { return guiPoint; }
        public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) { return screenPoint; }
        /// <summary>
        /// Returns normally, whereas Unity throws to abandon the rest of the OnGUI pass.
        /// </summary>
        public static void ExitGUI() { }
    }

    public static class GUI
    {
        internal static readonly List<string> s_last_frame = new List<string>();
        static readonly List<string> s_this_frame = new List<string>();
        static readonly Queue<string> s_presses = new Queue<string>();
        static string s_press;

        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static GUISkin skin { get; set; } = ScriptableObject.CreateInstance<GUISkin>();
        public static string tooltip { get; set; } = "";

        internal static void QueuePress(string text) { s_presses.Enqueue(text); }

        internal static void BeginFrame()
        {
            s_this_frame.Clear();
            s_press = s_presses.Count > 0 ? s_presses.Dequeue() : null;
        }

        internal static void EndFrame()
        {
            s_last_frame.Clear();
            s_last_frame.AddRange(s_this_frame);
            if (s_press != null) Debug.LogWarning("GUI: no control '" + s_press + "' to press");
            s_press = null;
        }

        internal static void Reset() { s_presses.Clear(); s_last_frame.Clear(); s_press = null; }

        internal static void Record(string kind, string text) { s_this_frame.Add(kind + " " + (text ?? "")); }

        // A control answers a press of its own text once, while GUI is enabled.
        internal static bool Pressed(string kind, string text)
        {
            Record(kind, text);
            if (s_press == null || !enabled || s_press != (text ?? "")) return false;
            s_press = null;
            changed = true;
            return true;
        }

        static string T(GUIContent c) { return c == null ? "" : (c.text ?? ""); }

        public static void Label(Rect position, string text) { Record("label", text); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("label", text); }
        public static void Label(Rect position, GUIContent content) { Record("label", T(content)); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { Record("label", T(content)); }
        public static void Label(Rect position, Texture image) { }
        public static void Box(Rect position, string text) { Record("box", text); }
        public static void Box(Rect position, string text, GUIStyle style) { Record("box", text); }
        public static void Box(Rect position, GUIContent content) { Record("box", T(content)); }
        public static void Box(Rect position, Texture image) { }
        public static bool Button(Rect position, string text) { return Pressed("button", text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Pressed("button", text); }
        public static bool Button(Rect position, GUIContent content) { return Pressed("button", T(content)); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Pressed("button", T(content)); }
        public static bool Button(Rect position, Texture image) { return Pressed("button", image == null ? "" : image.name); }
        /// <summary>
        /// Answers true once per press, not on every frame while held as in Unity.
        /// </summary>
        public static bool RepeatButton(Rect position, string text) { return Pressed("button", text); }
        public static bool Toggle(Rect position, bool value, string text) { return Pressed("toggle", text) ? !value : value; }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, text); }
        public static bool Toggle(Rect position, bool value, GUIContent content) { return Toggle(position, value, T(content)); }
        /// <summary>
        /// No typing reaches a field here, so the text always comes back as given.
        /// </summary>
        public static string TextField(Rect position, string text) { Record("field", text); return text; }
        public static string TextField(Rect position, string text, int maxLength) { Record("field", text); return text; }
        public static string TextField(Rect position, string text, GUIStyle style) { Record("field", text); return text; }
        public static string TextArea(Rect position, string text) { Record("field", text); return text; }
        public static string TextArea(Rect position, string text, GUIStyle style) { Record("field", text); return text; }
        /// <summary>
        /// Sliders and scrollbars take no input and return the value as passed.
        /// </summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) { return value; }
        public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue) { return value; }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }
        public static void BeginGroup(Rect position) { }
        public static void BeginGroup(Rect position, string text) { Record("label", text); }
        public static void BeginGroup(Rect position, GUIStyle style) { }
        public static void EndGroup() { }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void EndScrollView(bool handleScrollWheel) { }
        public static void FocusControl(string name) { }
        public static void SetNextControlName(string name) { }
        /// <summary>
        /// Always empty, since focus is never tracked here.
        /// </summary>
        public static string GetNameOfFocusedControl() { return ""; }
        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }
        public delegate void WindowFunction(int id);
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { Record("window", text); func(id); return clientRect; }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, text); }

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return Choose("grid", selected, texts); }
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style) { return Choose("grid", selected, texts); }
        public static int Toolbar(Rect position, int selected, string[] texts) { return Choose("tab", selected, texts); }
        public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style) { return Choose("tab", selected, texts); }

        /// <summary>
        /// Records each entry, the selected one with "*" after its kind, so a grid at 1 over
        /// ["A","B"] records "grid A" and "grid* B". A press on an entry's text makes that entry
        /// the result. Because Pressed clears the press, only the first of two entries with equal
        /// text can take it.
        /// </summary>
        internal static int Choose(string kind, int selected, string[] texts)
        {
            int result = selected;
            for (int i = 0; i < (texts == null ? 0 : texts.Length); i++)
                if (Pressed(kind + (i == selected ? "*" : ""), texts[i])) result = i;
            return result;
        }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Options ignore their argument, and layout never sizes anything in this stub.
        /// </summary>
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }
        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(); }
        public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }

        public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("label", text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record("label", text); }
        public static void Label(GUIContent content, params GUILayoutOption[] options) { GUI.Record("label", content == null ? "" : content.text); }
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Record("label", content == null ? "" : content.text); }
        public static void Label(Texture image, params GUILayoutOption[] options) { }
        public static void Box(string text, params GUILayoutOption[] options) { GUI.Record("box", text); }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record("box", text); }
        public static void Box(GUIContent content, params GUILayoutOption[] options) { GUI.Record("box", content == null ? "" : content.text); }
        public static void Box(Texture image, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed("button", text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Pressed("button", text); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.Pressed("button", content == null ? "" : content.text); }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Pressed("button", content == null ? "" : content.text); }
        public static bool Button(Texture image, params GUILayoutOption[] options) { return GUI.Pressed("button", image == null ? "" : image.name); }
        public static bool RepeatButton(string text, params GUILayoutOption[] options) { return GUI.Pressed("button", text); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Pressed("toggle", text) ? !value : value; }
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return Toggle(value, text, options); }
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return Toggle(value, content == null ? "" : content.text, options); }
        public static string TextField(string text, params GUILayoutOption[] options) { GUI.Record("field", text); return text; }
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { GUI.Record("field", text); return text; }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record("field", text); return text; }
        public static string TextArea(string text, params GUILayoutOption[] options) { GUI.Record("field", text); return text; }
        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record("field", text); return text; }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
        public static float VerticalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
        public static float HorizontalScrollbar(float value, float size, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return GUI.Choose("grid", selected, texts); }
        public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options) { return GUI.Choose("grid", selected, texts); }
        public static int SelectionGrid(int selected, GUIContent[] contents, int xCount, params GUILayoutOption[] options) { return GUI.Choose("grid", selected, Array.ConvertAll(contents ?? new GUIContent[0], c => c.text)); }
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { return GUI.Choose("tab", selected, texts); }
        public static int Toolbar(int selected, string[] texts, GUIStyle style, params GUILayoutOption[] options) { return GUI.Choose("tab", selected, texts); }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, string text) { GUI.Record("label", text); }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void BeginArea(Rect screenRect, string text, GUIStyle style) { GUI.Record("label", text); }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { return GUI.Window(id, screenRect, func, text); }
    }

    public static class GUILayoutUtility
    {
        /// <summary>
        /// A fixed 100 by 20 rectangle at the origin, not the rectangle of the last control as in
        /// Unity.
        /// </summary>
        public static Rect GetLastRect() { return new Rect(0f, 0f, 100f, 20f); }
        public static Rect GetRect(float width, float height) { return new Rect(0f, 0f, width, height); }
    }
}
