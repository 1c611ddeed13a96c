// The engine stand-in's host side (not a Unity API): what the device and the player do. The Player program
// and the tests start the engine through it, run frames, tap objects, press IMGUI buttons and read the
// screen. It holds no game logic.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class EngineHost
    {
        // A fresh, empty world reading the project's Assets/ and keeping its data in the given folder.
        public static void Start(string projectPath, string persistentDataPath)
        {
            PlayerLoop.Reset();
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            Physics.Reset();
            Application.Reset();
            AssetStore.Reset();
            Application.projectPath = projectPath;
            Application.persistentDataPath = persistentDataPath;
            System.IO.Directory.CreateDirectory(persistentDataPath);
        }

        // Exceptions the game's code threw during the loop (Unity logs them and goes on).
        public static IReadOnlyList<Exception> Exceptions { get { return PlayerLoop.Exceptions; } }

        public static bool QuitRequested { get { return Application.quitRequested; } }

        // Builds a scene prefab (Assets/Scenes/<name>.prefab or Assets/Resources/Prefabs/Scenes/<name>.prefab).
        public static GameObject LoadScene(string name)
        {
            GameObject prefab = PrefabLoader.LoadScene(name);
            if (prefab == null) throw new ArgumentException("no scene prefab '" + name + "'");
            GameObject go = (GameObject)Object.Instantiate(prefab);
            go.name = prefab.name;
            return go;
        }

        public static void Frame() { PlayerLoop.RunFrame(); }

        // The game stops (the host quits or the game called Application.Quit): the scripts hear of it.
        public static void Stop() { PlayerLoop.Quit(); }

        public static void Frames(int n)
        {
            for (int i = 0; i < n && !Application.quitRequested; i++) PlayerLoop.RunFrame();
        }

        // Runs frames until the condition holds; false if it did not within the limit.
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                PlayerLoop.RunFrame();
            }
            return condition();
        }

        static IEnumerable<GameObject> Roots()
        {
            return GameObject.s_scene.Where(g => !g.m_destroyed && g.m_transform.m_parent == null && g.activeInHierarchy).ToList();
        }

        // An active object by its path of names from a root ("ui_root/_camera/ok"); "name[2]" picks the
        // third active sibling of that name.
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim().Trim('/').Split('/');
            IEnumerable<Transform> level = Roots().Select(g => g.transform);
            Transform found = null;
            foreach (string raw in parts)
            {
                string part = raw;
                int index = 0;
                int br = raw.LastIndexOf('[');
                if (br > 0 && raw.EndsWith("]") && int.TryParse(raw.Substring(br + 1, raw.Length - br - 2), out index)) part = raw.Substring(0, br);
                // "name*" matches the names that begin with name (objects named after their instance).
                bool prefix = part.EndsWith("*");
                if (prefix) part = part.TrimEnd('*');
                found = level.Where(t => !t.m_destroyed && t.gameObject.activeInHierarchy && (prefix ? t.gameObject.name.StartsWith(part) : t.gameObject.name == part)).Skip(index).FirstOrDefault();
                if (found == null) return null;
                level = found.m_children.ToList();
            }
            return found == null ? null : found.gameObject;
        }

        // A tap on an object: a touch at its screen point, through the camera that sees its layer.
        public static void Tap(GameObject go)
        {
            Input.QueueTap(ScreenPoint(go), go);
            while (Input.Pending) PlayerLoop.RunFrame();
        }

        public static void Tap(string path)
        {
            GameObject go = Find(path);
            if (go == null) throw new ArgumentException("no active object '" + path + "'");
            Tap(go);
        }

        // A drag from an object by a distance in screen pixels, over some frames.
        public static void Drag(GameObject go, Vector2 delta, int steps)
        {
            Vector2 from = ScreenPoint(go);
            Input.QueueDrag(from, from + delta, Math.Max(1, steps), go);
            while (Input.Pending) PlayerLoop.RunFrame();
        }

        public static void Key(KeyCode key)
        {
            Input.QueueKey(key);
            while (Input.Pending) PlayerLoop.RunFrame();
        }

        // Types text on the device's keyboard (into the text field that is selected) in one frame.
        public static void TypeText(string text)
        {
            Input.QueueText(text);
            while (Input.Pending) PlayerLoop.RunFrame();
        }

        // Presses the IMGUI control (button, toggle, grid or tab item) with this text in the next frame.
        public static void PressGUI(string text)
        {
            GUI.QueuePress(text);
            PlayerLoop.RunFrame();
        }

        public static Vector2 ScreenPoint(GameObject go)
        {
            Collider col = go.GetComponent<Collider>();
            Vector3 world = col != null ? col.bounds.center : go.transform.position;
            Camera cam = CameraFor(go.layer);
            if (cam == null) return new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
            Vector3 p = cam.WorldToScreenPoint(world);
            return new Vector2(p.x, p.y);
        }

        static Camera CameraFor(int layer)
        {
            Camera best = null;
            foreach (Camera c in Camera.allCameras)
                if ((c.cullingMask & (1 << layer)) != 0 && (best == null || c.depth >= best.depth)) best = c;
            return best ?? Camera.main;
        }

        // The active object tree with the texts the objects show, and last frame's IMGUI controls.
        // "*" marks an object that takes taps (an enabled collider).
        public static string ReadScreen(string path = null)
        {
            StringBuilder sb = new StringBuilder();
            if (string.IsNullOrEmpty(path)) foreach (GameObject root in Roots()) Dump(root.transform, 0, sb);
            else
            {
                GameObject go = Find(path);
                if (go == null) return "no active object '" + path + "'\n";
                Dump(go.transform, 0, sb);
            }
            if (GUI.s_last_frame.Count > 0)
            {
                sb.AppendLine("[GUI]");
                foreach (string c in GUI.s_last_frame) sb.AppendLine("  " + c);
            }
            return sb.ToString();
        }

        static void Dump(Transform t, int depth, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(go.name);
            Collider col = go.GetComponent<Collider>();
            if (col != null && col.enabled) sb.Append(" *");
            foreach (string text in Texts(go)) sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
            sb.AppendLine();
            foreach (Transform c in t.m_children.ToList()) Dump(c, depth + 1, sb);
        }

        // The texts an object shows: any enabled component's readable string property "text".
        static IEnumerable<string> Texts(GameObject go)
        {
            foreach (Component c in go.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !b.enabled) continue;
                PropertyInfo p = c.GetType().GetProperty("text", BindingFlags.Instance | BindingFlags.Public, null, typeof(string), Type.EmptyTypes, null);
                if (p == null || !p.CanRead) continue;
                string s = null;
                try { s = p.GetValue(c) as string; } catch (TargetInvocationException) { }
                if (!string.IsNullOrEmpty(s)) yield return s;
            }
        }
    }
}
