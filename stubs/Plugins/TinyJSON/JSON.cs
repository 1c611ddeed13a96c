// Stand-in for the TinyJSON reader/writer: JSON.Load parses (through System.Text.Json) into TinyJSON's
// Variant tree (ProxyObject, ProxyArray, ProxyString, ProxyNumber, ProxyBoolean; null stays null) and
// JSON.Dump writes a value back as JSON. The game's files only name the namespace; these are the entry
// points of the library.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace TinyJSON
{
    public static class JSON
    {
        public static Variant Load(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return Variant.From(doc.RootElement);
        }

        // Dumps a Variant tree or any plain value (dictionaries, lists, numbers, strings, bools).
        public static string Dump(object data)
        {
            Variant v = data as Variant;
            // TinyJSON's own Dump also takes encode options and writes the public fields of any
            // class object; here any value that is not a Variant goes to MiniJSON.Json.Serialize
            // as it stands.
            return MiniJSON.Json.Serialize(v != null ? v.ToPlain() : data);
        }
    }

    public abstract class Variant
    {
        public virtual Variant this[string key] { get { throw new InvalidCastException("not a ProxyObject"); } set { throw new InvalidCastException("not a ProxyObject"); } }
        public virtual Variant this[int index] { get { throw new InvalidCastException("not a ProxyArray"); } set { throw new InvalidCastException("not a ProxyArray"); } }

        internal abstract object ToPlain();

        internal static Variant From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    ProxyObject o = new ProxyObject();
                    foreach (JsonProperty p in e.EnumerateObject()) o[p.Name] = From(p.Value);
                    return o;
                case JsonValueKind.Array:
                    ProxyArray a = new ProxyArray();
                    foreach (JsonElement x in e.EnumerateArray()) a.Add(From(x));
                    return a;
                case JsonValueKind.String: return new ProxyString(e.GetString());
                case JsonValueKind.Number: return new ProxyNumber(e.GetDouble());
                case JsonValueKind.True: return new ProxyBoolean(true);
                case JsonValueKind.False: return new ProxyBoolean(false);
                default: return null;
            }
        }

        public override string ToString() { return Convert.ToString(ToPlain(), CultureInfo.InvariantCulture); }

        public static implicit operator string(Variant v) { return v == null ? null : v.ToString(); }
        public static implicit operator bool(Variant v) { return Convert.ToBoolean(v.ToPlain(), CultureInfo.InvariantCulture); }
        public static implicit operator int(Variant v) { return Convert.ToInt32(v.ToPlain(), CultureInfo.InvariantCulture); }
        public static implicit operator long(Variant v) { return Convert.ToInt64(v.ToPlain(), CultureInfo.InvariantCulture); }
        public static implicit operator float(Variant v) { return Convert.ToSingle(v.ToPlain(), CultureInfo.InvariantCulture); }
        public static implicit operator double(Variant v) { return Convert.ToDouble(v.ToPlain(), CultureInfo.InvariantCulture); }
    }

    public sealed class ProxyObject : Variant, IEnumerable<KeyValuePair<string, Variant>>
    {
        readonly Dictionary<string, Variant> m_items = new Dictionary<string, Variant>();

        public override Variant this[string key] { get { Variant v; return m_items.TryGetValue(key, out v) ? v : null; } set { m_items[key] = value; } }
        public int Count { get { return m_items.Count; } }

        internal override object ToPlain()
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            foreach (var p in m_items) d[p.Key] = p.Value == null ? null : p.Value.ToPlain();
            return d;
        }

        public IEnumerator<KeyValuePair<string, Variant>> GetEnumerator() { return m_items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public sealed class ProxyArray : Variant, IEnumerable<Variant>
    {
        readonly List<Variant> m_items = new List<Variant>();

        public override Variant this[int index] { get { return m_items[index]; } set { m_items[index] = value; } }
        public int Count { get { return m_items.Count; } }
        public void Add(Variant item) { m_items.Add(item); }

        internal override object ToPlain() { return m_items.ConvertAll(v => v == null ? null : v.ToPlain()); }

        public IEnumerator<Variant> GetEnumerator() { return m_items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public sealed class ProxyString : Variant
    {
        readonly string m_value;
        public ProxyString(string value) { m_value = value; }
        internal override object ToPlain() { return m_value; }
    }

    public sealed class ProxyNumber : Variant
    {
        readonly double m_value;
        public ProxyNumber(double value) { m_value = value; }
        internal override object ToPlain() { return m_value; }
    }

    public sealed class ProxyBoolean : Variant
    {
        readonly bool m_value;
        public ProxyBoolean(bool value) { m_value = value; }
        internal override object ToPlain() { return m_value; }
    }
}
