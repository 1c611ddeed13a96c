// Stand-in for Unity's GameObject: components, active state, layers and tags, Find, SendMessage.
// Objects built from a prefab file are assets: they are not in the scene and run no lifecycle until instantiated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A GameObject keeps its components in m_components with its Transform first, and only objects
    /// not built as assets join s_scene, which Find and the tag searches walk. Activity is read up
    /// the Transform parents. SendMessage and its variants go through Messenger to every live
    /// MonoBehaviour on active objects. AddComponent(string) resolves names through TypeFinder,
    /// which caches each answer, misses included.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_scene = new List<GameObject>();

        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_active_self = true;
        internal bool m_is_asset;
        internal bool m_dont_destroy_on_load;

        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted, unlike Unity, which rejects a tag not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool isStatic { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_is_asset = asset;
            m_transform = new Transform();
            m_transform.m_game_object = this;
            m_components.Add(m_transform);
            if (!asset) s_scene.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_active_self; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || m_is_asset) return false;
                for (Transform t = m_transform; t != null; t = t.m_parent)
                    if (!t.m_game_object.m_active_self) return false;
                return true;
            }
        }

        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (m_active_self == value) return;
            bool was = activeInHierarchy;
            m_active_self = value;
            bool now = activeInHierarchy;
            if (was != now) PlayerLoop.OnHierarchyActiveChanged(this, now);
        }

        [Obsolete] public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in m_transform.GetComponentsInChildren<Transform>(true)) t.gameObject.SetActive(state);
        }

        public bool CompareTag(string t) { return tag == t; }

        /// <summary>
        /// Every primitive gets a BoxCollider and no mesh, whereas Unity gives a sphere a
        /// SphereCollider, a capsule a CapsuleCollider, a plane or quad a MeshCollider, and fills
        /// in the mesh.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            go.AddComponent<BoxCollider>();
            return go;
        }

        public Component AddComponent(Type componentType)
        {
            if (m_destroyed) return null;
            if (componentType == typeof(Transform)) return m_transform;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (r == null || GetComponent(r) != null) continue;
                    if (r.IsAbstract) Debug.LogWarning("Adding " + componentType.Name + ": add a component of required type " + r.Name + " first");
                    else AddComponent(r);
                }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_game_object = this;
            m_components.Add(c);
            PlayerLoop.OnComponentAdded(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(string className)
        {
            Type t = TypeFinder.Find(className);
            return t == null ? null : AddComponent(t);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && c.GetType().Name == type) return c;
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            return m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public T[] GetComponents<T>() { return m_components.Where(c => !c.m_destroyed && c is T).Cast<T>().ToArray(); }

        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (Component c in EnumerateInChildren(type, includeInactive)) return c;
            return null;
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return EnumerateInChildren(type, includeInactive).ToArray(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return EnumerateInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); result.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> result) { GetComponentsInChildren(false, result); }

        internal IEnumerable<Component> EnumerateInChildren(Type type, bool includeInactive)
        {
            // Unity searches the object itself even if inactive when asked directly, but skips inactive children.
            if (!includeInactive && !m_is_asset && !activeInHierarchy) yield break;
            foreach (Component c in m_components.ToArray())
                if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                if (child.m_destroyed) continue;
                if (!includeInactive && !child.m_game_object.m_active_self) continue;
                foreach (Component c in child.m_game_object.EnumerateInChildren(type, includeInactive)) yield return c;
            }
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                Component c = t.m_game_object.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        /// <summary>
        /// includeInactive is ignored and inactive parents are searched too, whereas Unity skips
        /// them when it is false.
        /// </summary>
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            for (Transform t = m_transform; t != null; t = t.m_parent) list.AddRange(t.m_game_object.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Messenger.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            for (Transform t = m_transform; t != null; t = t.m_parent) any |= Messenger.Send(t.m_game_object, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = false;
            foreach (Transform t in m_transform.GetComponentsInChildren<Transform>(false)) any |= Messenger.Send(t.m_game_object, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        // Unity 4 shortcuts.
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                string first = path.Split('/')[0];
                foreach (GameObject root in s_scene.ToArray())
                {
                    if (root.m_destroyed || root.m_transform.m_parent != null || root.name != first || !root.activeInHierarchy) continue;
                    Transform found = path.Length == first.Length ? root.m_transform : root.m_transform.Find(path.Substring(first.Length + 1));
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
                return null;
            }
            foreach (GameObject go in s_scene.ToArray())
                if (!go.m_destroyed && go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return s_scene.FirstOrDefault(go => !go.m_destroyed && go.tag == tag && go.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return s_scene.Where(go => !go.m_destroyed && go.tag == tag && go.activeInHierarchy).ToArray();
        }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            PlayerLoop.DestroyGameObject(this);
        }
    }

    // Delivers SendMessage calls: every method of that name on the object's scripts, with or without the argument.
    internal static class Messenger
    {
        public static bool Send(GameObject go, string methodName, object value)
        {
            if (go == null || (!go.m_is_asset && !go.activeInHierarchy)) return false;
            bool any = false;
            foreach (Component c in go.m_components.ToArray())
            {
                if (c.m_destroyed || !(c is MonoBehaviour)) continue;
                MethodInfo m = ReflectionCache.FindMessageMethod(c.GetType(), methodName, value);
                if (m == null) continue;
                any = true;
                object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                try
                {
                    object result = m.Invoke(c, args);
                    if (result is System.Collections.IEnumerator) ((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)result);
                }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
            return any;
        }
    }

    internal static class TypeFinder
    {
        static readonly Dictionary<string, Type> s_cache = new Dictionary<string, Type>();

        // The game's and the plug-ins' scripts live in assemblies that may not be loaded yet.
        static TypeFinder()
        {
            foreach (string a in new[] { "Plugins", "Assembly-CSharp" })
            {
                try { Assembly.Load(a); } catch (System.IO.IOException) { }
            }
        }

        public static Type Find(string name)
        {
            Type t;
            if (s_cache.TryGetValue(name, out t)) return t;
            t = null;
            // The scripts loaded beside this engine (a host may load the game twice, each copy with its own engine).
            foreach (Assembly a in System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(TypeFinder).Assembly).Assemblies)
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                t = types.FirstOrDefault(x => x.FullName == name) ?? types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
                if (t != null) break;
            }
            s_cache[name] = t;
            return t;
        }
    }
}
