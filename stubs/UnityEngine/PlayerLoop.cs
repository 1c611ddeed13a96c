// The engine stand-in's player loop: Awake/OnEnable when a component joins an active object, Start before its
// first Update, then FixedUpdate, Update, coroutines and Invoke, animations, LateUpdate, OnGUI, end-of-frame
// coroutines, and the Destroy calls of the frame. Lifecycle methods are found by reflection, private ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

// NGUI's stand-in asks which objects are being destroyed at the end of the frame.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Plugins")]

namespace UnityEngine
{
    // Engine-side components that advance with the frame (animations, particles, rigidbodies).
    internal interface IEngineTick
    {
        void Tick(float deltaTime);
    }

    internal static class PlayerLoop
    {
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Component> s_ticking = new List<Component>();
        static readonly List<KeyValuePair<Object, float>> s_destroy_queue = new List<KeyValuePair<Object, float>>();
        static float s_fixed_accumulator;

        // Exceptions thrown by game code during the loop, as Unity logs and survives them.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static void Call(Component c, string method)
        {
            MethodInfo m = ReflectionCache.Lifecycle(c.GetType(), method);
            if (m == null) return;
            try
            {
                object r = m.Invoke(c, null);
                IEnumerator e = r as IEnumerator;
                if (e != null) Coroutines.Start((MonoBehaviour)c, e, null);
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException); }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        static bool InScene(Component c) { return c.m_game_object != null && !c.m_game_object.m_is_asset && !c.m_destroyed; }

        internal static void OnComponentAdded(Component c)
        {
            if (c.m_game_object.m_is_asset) return;
            if (c is IEngineTick) s_ticking.Add(c);
            (c as ParticleSystem)?.OnAdded();
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            s_behaviours.Add(mb);
            if (c.m_game_object.activeInHierarchy) Activate(mb);
        }

        // Runs Awake (once) and OnEnable for a script whose object is now active in the hierarchy.
        static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Call(mb, "Awake");
            }
            if (mb.m_enabled && !mb.m_destroyed && mb.m_game_object.activeInHierarchy)
            {
                if (!mb.m_started) mb.m_start_pending = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void OnHierarchyActiveChanged(GameObject go, bool active)
        {
            if (go.m_is_asset) return;
            List<MonoBehaviour> affected = new List<MonoBehaviour>();
            Collect(go, affected);
            foreach (MonoBehaviour mb in affected)
            {
                if (mb.m_destroyed) continue;
                if (active)
                {
                    if (mb.m_game_object.activeInHierarchy) Activate(mb);
                }
                else
                {
                    Coroutines.Stop(mb, c => true);
                    if (mb.m_awoken && mb.m_enabled) Call(mb, "OnDisable");
                }
            }
        }

        // Scripts of the object and of the children that follow it in and out of the hierarchy.
        static void Collect(GameObject go, List<MonoBehaviour> into)
        {
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour) into.Add((MonoBehaviour)c);
            foreach (Transform child in go.m_transform.m_children.ToArray())
                if (child.m_game_object.m_active_self) Collect(child.m_game_object, into);
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !InScene(b) || !b.m_game_object.activeInHierarchy || !mb.m_awoken) return;
            if (b.m_enabled)
            {
                if (!mb.m_started) mb.m_start_pending = true;
                Call(mb, "OnEnable");
            }
            else Call(mb, "OnDisable");
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_destroy_queue.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
        }

        // An object whose Destroy falls due at the end of this frame: still there, but on its way out.
        internal static bool DestroyPending(Object obj)
        {
            return s_destroy_queue.Any(p => ReferenceEquals(p.Key, obj) && p.Value <= Time.time);
        }

        internal static void DestroyComponent(Component c)
        {
            // Destroying a Transform here destroys its whole GameObject, unlike Unity, which
            // refuses to destroy a Transform component and logs an error saying the game object
            // should be destroyed instead.
            if (c is Transform) { DestroyGameObject(c.m_game_object); return; }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && InScene(c))
            {
                if (mb.m_awoken && mb.m_enabled && c.m_game_object.activeInHierarchy) Call(mb, "OnDisable");
                if (mb.m_awoken) Call(mb, "OnDestroy");
                Coroutines.Stop(mb, x => true);
                Invoker.Cancel(mb, null);
            }
            c.m_destroyed = true;
            c.m_game_object.m_components.Remove(c);
            if (mb != null) s_behaviours.Remove(mb);
            s_ticking.Remove(c);
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.m_destroyed) return;
            bool active = go.activeInHierarchy;
            List<GameObject> all = new List<GameObject>();
            Flatten(go, all);
            if (!go.m_is_asset)
            {
                foreach (GameObject g in all)
                    foreach (Component c in g.m_components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb == null || mb.m_destroyed) continue;
                        if (active && g.activeInHierarchy && mb.m_awoken && mb.m_enabled) Call(mb, "OnDisable");
                    }
                foreach (GameObject g in all)
                    foreach (Component c in g.m_components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb == null || mb.m_destroyed) continue;
                        if (mb.m_awoken) Call(mb, "OnDestroy");
                        Coroutines.Stop(mb, x => true);
                        Invoker.Cancel(mb, null);
                    }
            }
            if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
            foreach (GameObject g in all)
            {
                g.m_destroyed = true;
                foreach (Component c in g.m_components)
                {
                    c.m_destroyed = true;
                    if (c is MonoBehaviour) s_behaviours.Remove((MonoBehaviour)c);
                    s_ticking.Remove(c);
                }
                GameObject.s_scene.Remove(g);
            }
        }

        static void Flatten(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.m_transform.m_children.ToArray()) Flatten(child.m_game_object, into);
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_enabled && mb.m_game_object.activeInHierarchy) yield return mb;
        }

        // One frame of the player loop.
        internal static void RunFrame()
        {
            WWW.WaitForLoopback();
            Time.BeginFrame();
            Input.BeginFrame();

            s_fixed_accumulator += Time.deltaTime;
            int steps = 0;
            // Catch-up is capped at ten fixed steps per frame, and the leftover time stays in the
            // accumulator for later frames; Unity instead bounds catch-up through
            // Time.maximumDeltaTime. For example, a 0.5 s frame with a 0.02 s fixed step would
            // need 25 steps: 10 run here and 0.3 s carries forward.
            while (s_fixed_accumulator >= Time.fixedDeltaTime && steps < 10)
            {
                s_fixed_accumulator -= Time.fixedDeltaTime;
                steps++;
                // Only started scripts get FixedUpdate, and Start runs only after the fixed steps.
                // So a script whose Start is pending skips FixedUpdate on the frame its Start
                // runs, unlike Unity, which calls Start before a script's first FixedUpdate.
                foreach (MonoBehaviour mb in Live()) if (mb.m_started) Call(mb, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Coroutines.Resume(Coroutines.Phase.Fixed);
            }

            foreach (MonoBehaviour mb in Live())
            {
                if (!mb.m_start_pending || mb.m_started) continue;
                mb.m_started = true;
                mb.m_start_pending = false;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in Live()) if (mb.m_started) Call(mb, "Update");

            Invoker.Run();
            Coroutines.Resume(Coroutines.Phase.Update);

            foreach (Component c in s_ticking.ToArray())
            {
                if (c.m_destroyed || !c.m_game_object.activeInHierarchy) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !b.m_enabled) continue;
                try { ((IEngineTick)c).Tick(Time.deltaTime); }
                catch (Exception e) { Report(e); }
            }

            foreach (MonoBehaviour mb in Live()) if (mb.m_started) Call(mb, "LateUpdate");

            GUI.BeginFrame();
            // OnGUI is called once per frame here, between one BeginFrame and one EndFrame,
            // whereas Unity calls it once per GUI event, so at least a Layout pass and a Repaint
            // pass each frame.
            foreach (MonoBehaviour mb in Live()) Call(mb, "OnGUI");
            GUI.EndFrame();

            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            ProcessDestroyQueue();
            Application.ProcessPendingLevel();
            Input.EndFrame();
        }

        static void ProcessDestroyQueue()
        {
            while (true)
            {
                List<KeyValuePair<Object, float>> due = s_destroy_queue.Where(p => p.Value <= Time.time).ToList();
                if (due.Count == 0) return;
                foreach (KeyValuePair<Object, float> p in due) s_destroy_queue.Remove(p);
                foreach (KeyValuePair<Object, float> p in due)
                    if (!p.Key.m_destroyed) p.Key.DestroyNow();
            }
        }

        // Destroys every root object not marked DontDestroyOnLoad (a level change).
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in GameObject.s_scene.ToArray())
                if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_dont_destroy_on_load) go.DestroyNow();
        }

        // The game stops: OnApplicationQuit to the live scripts, as Unity sends it before the application quits.
        internal static void Quit()
        {
            foreach (MonoBehaviour mb in Live()) Call(mb, "OnApplicationQuit");
        }

        // Back to an empty world: for a fresh start in the same process (tests).
        internal static void Reset()
        {
            foreach (GameObject go in GameObject.s_scene.ToArray())
                if (!go.m_destroyed && go.m_transform.m_parent == null) go.DestroyNow();
            GameObject.s_scene.Clear();
            s_behaviours.Clear();
            s_ticking.Clear();
            s_destroy_queue.Clear();
            s_fixed_accumulator = 0f;
            Exceptions.Clear();
            Coroutines.Clear();
            Invoker.Clear();
        }
    }

    internal static class ReflectionCache
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_lifecycle = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        const BindingFlags kAll = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static MethodInfo Lifecycle(Type t, string name)
        {
            Dictionary<string, MethodInfo> map;
            if (!s_lifecycle.TryGetValue(t, out map)) s_lifecycle[t] = map = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (!map.TryGetValue(name, out m))
            {
                m = null;
                for (Type x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
                {
                    m = x.GetMethods(kAll).FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == 0 && !mi.IsAbstract);
                    if (m != null) break;
                }
                map[name] = m;
            }
            return m;
        }

        // A method for SendMessage/StartCoroutine by name: one taking the value, or none.
        public static MethodInfo FindMessageMethod(Type t, string name, object value)
        {
            for (Type x = t; x != null && x != typeof(MonoBehaviour) && x != typeof(object); x = x.BaseType)
            {
                foreach (MethodInfo mi in x.GetMethods(kAll))
                {
                    if (mi.Name != name || mi.IsAbstract) continue;
                    ParameterInfo[] ps = mi.GetParameters();
                    if (ps.Length == 0) return mi;
                    if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return mi;
                }
            }
            return null;
        }
    }

    internal static class Invoker
    {
        class Entry { public MonoBehaviour owner; public string method; public float time; public float repeat; }
        static readonly List<Entry> s_entries = new List<Entry>();

        public static void Add(MonoBehaviour owner, string method, float delay, float repeat)
        {
            s_entries.Add(new Entry { owner = owner, method = method, time = Time.time + Math.Max(0f, delay), repeat = repeat });
        }

        public static void Cancel(MonoBehaviour owner, string method)
        {
            s_entries.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        public static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_entries.Any(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        public static void Run()
        {
            foreach (Entry e in s_entries.ToArray())
            {
                if (!s_entries.Contains(e) || e.time > Time.time) continue;
                if (e.owner.m_destroyed) { s_entries.Remove(e); continue; }
                if (!e.owner.m_game_object.activeInHierarchy) continue;
                if (e.repeat > 0f) e.time += e.repeat; else s_entries.Remove(e);
                MethodInfo m = ReflectionCache.FindMessageMethod(e.owner.GetType(), e.method, null);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called."); continue; }
                try { m.Invoke(e.owner, m.GetParameters().Length == 0 ? null : new object[] { null }); }
                catch (TargetInvocationException ex) { PlayerLoop.Report(ex.InnerException); }
            }
        }

        public static void Clear() { s_entries.Clear(); }
    }
}
