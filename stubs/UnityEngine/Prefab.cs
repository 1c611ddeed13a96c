// The engine stand-in's prefabs and Instantiate.
//
// A prefab is a small text file standing in for the editor's wiring. Each line is one of:
//   ClassName                          a component on the root object
//   child a/b : ClassA ClassB          a named child (a path; parents are made as needed; a name may hold ':') with components
//   Class.field = value                a value for a field of the first such component (root first);
//   Class.field.sub.2.x = value        a field inside a [Serializable] field, or of an array's element (by index,
//                                      after a line that sets the array's count);
//   a/b:Class.field = value            the same on a child; a public settable property works as a field, and
//   a/b:GameObject.layer = 22          sets an object's layer (also .tag, .active). Values: a number, true/false, an enum name, text,
//                                      a prefab path ("Assets/….prefab"), "child a/b" (that child or its
//                                      component), "null" (the field stays empty), or for an array/list a count or a comma-separated list.
//   # comment
// The game's serialized reference fields (public or [SerializeField], of a GameObject or Component type)
// that the file leaves empty are then filled with new children named after the field and carrying that
// component, recursively (never a type already on the path); [Serializable] class fields get an instance
// filled the same way; arrays and lists start empty; values keep their defaults.
//
// Instantiate deep-copies an object tree: serialized fields are copied (everything, for the engine's own
// components), references inside the tree are mapped to the copies, [Serializable] values are copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialized
    {
        const BindingFlags kFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_cache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly s_engine = typeof(Object).Assembly;

        public static bool IsEngineType(Type t) { return t.Assembly == s_engine; }

        // Fields Unity would serialize (or, for the engine's own types, all of their state).
        public static FieldInfo[] Fields(Type t)
        {
            FieldInfo[] result;
            if (s_cache.TryGetValue(t, out result)) return result;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type x = t; x != null && x != typeof(Object) && x != typeof(object); x = x.BaseType)
            {
                foreach (FieldInfo f in x.GetFields(kFields))
                {
                    if (x == typeof(Component) || x == typeof(Behaviour) || x == typeof(MonoBehaviour) || x == typeof(Transform)) continue;
                    if (IsEngineType(x)) { if (!f.IsInitOnly) list.Add(f); continue; }
                    if (IsSerialized(f)) list.Add(f);
                }
            }
            return s_cache[t] = list.ToArray();
        }

        public static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType);
        }

        public static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // The element check recurses, so nested collections such as int[][] or List<int[]>
            // count as serializable here, although Unity's serializer does not serialize nested
            // arrays or lists.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) return false;
            if (IsEngineType(t) && t.IsValueType) return true;
            if (t.IsGenericType) return false;
            return t.IsSerializable && !t.IsAbstract;
        }
    }

    internal static class PrefabLoader
    {
        const BindingFlags kAll = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static GameObject LoadScene(string name)
        {
            foreach (string p in new[] { "Assets/Scenes/" + name + ".prefab", "Assets/Resources/Prefabs/Scenes/" + name + ".prefab" })
            {
                string full = AssetStore.FullPath(p);
                if (File.Exists(full)) return (GameObject)AssetStore.LoadFile(full, typeof(GameObject));
            }
            return null;
        }

        // Fields a prefab line sets to null stay empty (no child is made for them).
        static readonly HashSet<(object, FieldInfo)> s_set_null = new HashSet<(object, FieldInfo)>();
        static int s_depth;

        // A prefab a line names is built within the one naming it: the set is cleared once the outer one is done.
        public static GameObject Build(string name, string text, string fileName)
        {
            s_depth++;
            try { return BuildTree(name, text, fileName); }
            finally { if (--s_depth == 0) s_set_null.Clear(); }
        }

        static GameObject BuildTree(string name, string text, string fileName)
        {
            GameObject root = new GameObject(name, true);
            List<string> assignments = new List<string>();
            int lineNo = 0;
            foreach (string raw in text.Split('\n'))
            {
                lineNo++;
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line.StartsWith("child "))
                {
                    int colon = line.IndexOf(" :");
                    string path = (colon < 0 ? line.Substring(6) : line.Substring(6, colon - 6)).Trim();
                    GameObject child = MakeChild(root, path);
                    if (colon >= 0)
                        foreach (string cls in line.Substring(colon + 2).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                            AddNamed(child, cls, fileName, lineNo);
                    continue;
                }
                if (line.Contains("=")) { assignments.Add(line); continue; }
                AddNamed(root, line, fileName, lineNo);
            }
            foreach (string a in assignments) Assign(root, a, fileName);
            Fill(root, new List<Type>());
            return root;
        }

        static void AddNamed(GameObject go, string cls, string fileName, int lineNo)
        {
            Type t = TypeFinder.Find(cls);
            if (t == null || !typeof(Component).IsAssignableFrom(t))
            {
                Debug.LogError("Prefab " + fileName + ":" + lineNo + ": no component class '" + cls + "'");
                return;
            }
            if (t == typeof(Transform) || go.GetComponent(t) != null && t.GetCustomAttribute<DisallowMultipleComponent>() != null) return;
            go.AddComponent(t);
        }

        static GameObject MakeChild(GameObject root, string path)
        {
            Transform t = root.transform;
            foreach (string part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Transform next = t.Find(part);
                if (next == null)
                {
                    GameObject go = new GameObject(part, true);
                    go.transform.SetParent(t, false);
                    next = go.transform;
                }
                t = next;
            }
            return t.gameObject;
        }

        static void Assign(GameObject root, string line, string fileName)
        {
            int eq = line.IndexOf('=');
            string left = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
            GameObject target = root;
            int colon = left.LastIndexOf(':');
            if (colon >= 0)
            {
                target = MakeChild(root, left.Substring(0, colon).Trim());
                left = left.Substring(colon + 1).Trim();
            }
            string[] parts = left.Split('.');
            if (parts[0] == "GameObject" && parts.Length == 2)
            {
                if (parts[1] == "layer") target.layer = int.Parse(value);
                else if (parts[1] == "tag") target.tag = value;
                else if (parts[1] == "active") target.m_active_self = bool.Parse(value);
                else Debug.LogError("Prefab " + fileName + ": GameObject has no '" + parts[1] + "'");
                return;
            }
            Type t = TypeFinder.Find(parts[0]);
            Component comp = t == null ? null : colon >= 0 ? target.GetComponent(t) : root.GetComponentsInChildren(t, true).FirstOrDefault();
            if (comp == null)
            {
                Debug.LogError("Prefab " + fileName + ": no component '" + parts[0] + "' for '" + line + "'");
                return;
            }
            object owner = comp;
            for (int i = 1; i < parts.Length; i++)
            {
                // A number after an array or list field picks its element (set the count first).
                IList list = owner as IList;
                int index;
                if (list != null && int.TryParse(parts[i], out index))
                {
                    Type et = owner.GetType().IsArray ? owner.GetType().GetElementType() : owner.GetType().GetGenericArguments()[0];
                    if (index < 0 || index >= list.Count)
                    {
                        Debug.LogError("Prefab " + fileName + ": no element " + index + " in '" + line + "'");
                        return;
                    }
                    if (i == parts.Length - 1)
                    {
                        list[index] = Parse(et, value, root, parts[i - 1]);
                        return;
                    }
                    if (list[index] == null) list[index] = Activator.CreateInstance(et, true);
                    owner = list[index];
                    continue;
                }
                FieldInfo f = FindField(owner.GetType(), parts[i]);
                PropertyInfo prop = f == null && i == parts.Length - 1 ? owner.GetType().GetProperty(parts[i], BindingFlags.Instance | BindingFlags.Public) : null;
                if (prop != null && prop.CanWrite)
                {
                    prop.SetValue(owner, Parse(prop.PropertyType, value, root, prop.Name));
                    return;
                }
                if (f == null)
                {
                    Debug.LogError("Prefab " + fileName + ": no field '" + parts[i] + "' in " + owner.GetType().Name);
                    return;
                }
                if (i < parts.Length - 1)
                {
                    object inner = f.GetValue(owner);
                    if (inner == null) { inner = Activator.CreateInstance(f.FieldType, true); f.SetValue(owner, inner); }
                    owner = inner;
                    continue;
                }
                f.SetValue(owner, Parse(f.FieldType, value, root, f.Name));
                if (value == "null") s_set_null.Add((owner, f));
            }
        }

        static FieldInfo FindField(Type t, string name)
        {
            for (Type x = t; x != null; x = x.BaseType)
            {
                FieldInfo f = x.GetField(name, kAll | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        static object Parse(Type type, string value, GameObject root, string fieldName)
        {
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                List<object> items = new List<object>();
                int count;
                if (int.TryParse(value, out count) && et != typeof(int))
                {
                    for (int i = 0; i < count; i++) items.Add(NewElement(et, root, fieldName + "_" + i));
                }
                else
                {
                    foreach (string v in value.Split(',')) items.Add(Parse(et, v.Trim(), root, fieldName));
                }
                if (type.IsArray)
                {
                    Array arr = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object o in items) list.Add(o);
                return list;
            }
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value, true);
            if (type == typeof(bool)) return bool.Parse(value);
            if (type == typeof(LayerMask)) return (LayerMask)int.Parse(value, CultureInfo.InvariantCulture);
            if (type.IsPrimitive) return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Vector4) || type == typeof(Color))
            {
                float[] n = value.Trim('(', ')').Split(',').Select(s => float.Parse(s.Trim(), CultureInfo.InvariantCulture)).ToArray();
                if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
                if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
                if (type == typeof(Vector4)) return new Vector4(n[0], n[1], n[2], n[3]);
                return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value == "null") return null;
                if (value.StartsWith("child "))
                {
                    GameObject child = MakeChild(root, value.Substring(6).Trim());
                    return Reference(child, type);
                }
                if (value.EndsWith(".prefab") || value.StartsWith("Assets/"))
                {
                    string full = AssetStore.FullPath(value);
                    if (!File.Exists(full)) return AssetStore.Missing(value, type);
                    Object asset = AssetStore.LoadFile(full, typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) ? typeof(GameObject) : type);
                    GameObject go = asset as GameObject;
                    return go != null ? Reference(go, type) : asset;
                }
            }
            throw new FormatException("cannot read '" + value + "' as " + type.Name);
        }

        static object Reference(GameObject go, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return go;
            if (type == typeof(Transform)) return go.transform;
            return go.GetComponent(type) ?? (type.IsAbstract ? null : go.AddComponent(type));
        }

        static object NewElement(Type et, GameObject root, string childName)
        {
            if (et == typeof(GameObject) || typeof(Component).IsAssignableFrom(et))
            {
                GameObject child = MakeChild(root, childName);
                return Reference(child, et);
            }
            if (et.IsValueType || et == typeof(string)) return et == typeof(string) ? "" : Activator.CreateInstance(et);
            object o = Activator.CreateInstance(et, true);
            return o;
        }

        // Gives the game's empty reference fields new children, as the editor's wiring would have.
        static void Fill(GameObject go, List<Type> path)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is Transform || IsHostType(c.GetType())) continue;
                path.Add(c.GetType());
                FillObject(c, go, go, path);
                path.RemoveAt(path.Count - 1);
            }
            foreach (Transform child in go.transform.m_children.ToArray())
                Fill(child.gameObject, path);
        }

        static bool IsHostType(Type t) { return Serialized.IsEngineType(t) || t.Assembly.GetName().Name == "Plugins"; }

        static void FillObject(object owner, GameObject holder, GameObject go, List<Type> path)
        {
            foreach (FieldInfo f in Serialized.Fields(owner.GetType()))
            {
                if (s_set_null.Contains((owner, f))) continue;
                if (IsHostType(f.DeclaringType) || f.GetCustomAttribute<HideInInspector>() != null) continue;
                Type ft = f.FieldType;
                object current = f.GetValue(owner);
                if (ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract))
                {
                    if (current is Object && (Object)current != null) continue;
                    if (path.Contains(ft)) continue;
                    Transform existing = holder.transform.Find(f.Name);
                    GameObject child = existing != null ? existing.gameObject : MakeChild(holder, f.Name);
                    if (ft == typeof(GameObject)) { f.SetValue(owner, child); continue; }
                    if (ft == typeof(Transform)) { f.SetValue(owner, child.transform); continue; }
                    Component comp = child.GetComponent(ft);
                    bool made = comp == null;
                    if (made) comp = child.AddComponent(ft);
                    f.SetValue(owner, comp);
                    if (made)
                    {
                        // A wired component that takes taps (it has an OnClick or OnPress handler)
                        // sits on an object with a collider, as a button in the editor does.
                        if ((ft.GetMethod("OnClick", kAll) != null || ft.GetMethod("OnPress", kAll) != null) && child.GetComponent<Collider>() == null)
                            child.AddComponent<BoxCollider>();
                        path.Add(ft);
                        FillObject(comp, child, child, path);
                        path.RemoveAt(path.Count - 1);
                    }
                    continue;
                }
                if (ft.IsClass && !ft.IsArray && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && !(ft.IsGenericType) && ft.IsSerializable && !ft.IsAbstract)
                {
                    if (path.Contains(ft)) continue;
                    if (current == null)
                    {
                        ConstructorInfo ctor = ft.GetConstructor(kAll, null, Type.EmptyTypes, null);
                        if (ctor == null) continue;
                        current = ctor.Invoke(null);
                        f.SetValue(owner, current);
                    }
                    if (Serialized.Fields(ft).Any(x => x.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(x.FieldType) || (x.FieldType.IsClass && x.FieldType.IsSerializable && x.FieldType != typeof(string))))
                    {
                        path.Add(ft);
                        Transform existing = holder.transform.Find(f.Name);
                        GameObject box = existing != null ? existing.gameObject : MakeChild(holder, f.Name);
                        FillObject(current, box, box, path);
                        path.RemoveAt(path.Count - 1);
                    }
                    continue;
                }
                if (current == null && (ft.IsArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))))
                    f.SetValue(owner, ft.IsArray ? (object)Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    internal static class Cloner
    {
        public static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null) return CloneAsset(original);
            GameObject source = go ?? comp.gameObject;

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                Component from = pair.Key as Component;
                if (from == null || from is Transform) continue;
                CopyFields(from, (Component)pair.Value, map);
            }

            Transform t = copy.transform;
            if (parent != null) t.SetParent(parent, false);
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            PlaceInScene(copy);
            return go != null ? (Object)copy : (Object)map[comp];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name, true);
            dst.layer = src.layer;
            dst.tag = src.tag;
            dst.m_active_self = src.m_active_self;
            dst.isStatic = src.isStatic;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_game_object = dst;
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)n).m_enabled = b.m_enabled;
                dst.m_components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.m_children)
            {
                if (child.m_destroyed) continue;
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.m_parent = dst.transform;
                dst.transform.m_children.Add(cc.transform);
            }
            return dst;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Serialized.Fields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, 0));
        }

        static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 10) return v;
            Array arr = v as Array;
            if (arr != null)
            {
                Array na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), t.GetElementType(), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) nl.Add(CopyValue(e, t.GetGenericArguments()[0], map, depth + 1));
                return nl;
            }
            if (t.IsValueType) return v;
            if (typeof(Delegate).IsAssignableFrom(t)) return null;
            if (!t.IsSerializable) return v;
            object copy;
            try { copy = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return v; }
            foreach (FieldInfo f in Serialized.Fields(t)) f.SetValue(copy, CopyValue(f.GetValue(v), f.FieldType, map, depth + 1));
            return copy;
        }

        // The copy joins the scene: its scripts wake as Unity's do when an object is instantiated.
        static void PlaceInScene(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            Collect(root, all);
            foreach (GameObject g in all)
            {
                g.m_is_asset = false;
                GameObject.s_scene.Add(g);
            }
            foreach (GameObject g in all)
                foreach (Component c in g.m_components.ToArray())
                    if (!(c is Transform) && !c.m_destroyed && !g.m_destroyed) PlayerLoop.OnComponentAdded(c);
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform c in go.transform.m_children) Collect(c.gameObject, into);
        }

        static Object CloneAsset(Object original)
        {
            if (original is Material) return new Material((Material)original) { name = original.name + "(Clone)" };
            Object copy;
            try { copy = (Object)Activator.CreateInstance(original.GetType(), true); }
            catch (MissingMethodException) { copy = (Object)FormatterlessClone(original); }
            // Every instance field is copied by reference, so arrays, lists and other objects held
            // by the asset are shared between the original and the clone. Unity's Instantiate of
            // an asset such as a ScriptableObject instead copies its serialized fields through
            // serialization.
            for (Type x = original.GetType(); x != null && x != typeof(Object); x = x.BaseType)
                foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, f.GetValue(original));
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static object FormatterlessClone(object o)
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(o.GetType());
        }
    }
}
