// Stand-in for the MiniJSON reader/writer (MiniJSON.Json): parsing and writing hand on to System.Text.Json.
// A read gives MiniJSON's shapes: Dictionary<string, object>, List<object>, long or double, string, bool,
// null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        // The value the text holds, or null when it is not JSON.
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                    return ToObject(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = ToObject(p.Value);
                    return d;
                case JsonValueKind.Array:
                    List<object> l = new List<object>();
                    foreach (JsonElement x in e.EnumerateArray()) l.Add(ToObject(x));
                    return l;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long n;
                    string raw = e.GetRawText();
                    // A number with no point or exponent that fits a long comes back as a long,
                    // any other as a double; MiniJSON itself looks only for a point.
                    if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out n)) return n;
                    return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        // Dictionaries become objects, lists arrays, numbers numbers, and anything else its text.
        public static string Serialize(object obj)
        {
            MemoryStream ms = new MemoryStream();
            using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(w, obj);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static void Write(Utf8JsonWriter w, object v)
        {
            if (v == null) { w.WriteNullValue(); return; }
            if (v is string) { w.WriteStringValue((string)v); return; }
            if (v is char) { w.WriteStringValue(v.ToString()); return; }
            if (v is bool) { w.WriteBooleanValue((bool)v); return; }
            IDictionary dict = v as IDictionary;
            if (dict != null)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry e in dict)
                {
                    w.WritePropertyName(e.Key.ToString());
                    Write(w, e.Value);
                }
                w.WriteEndObject();
                return;
            }
            IList list = v as IList;
            if (list != null)
            {
                w.WriteStartArray();
                foreach (object x in list) Write(w, x);
                w.WriteEndArray();
                return;
            }
            if (v is float || v is double || v is decimal)
            {
                double d = Convert.ToDouble(v, CultureInfo.InvariantCulture);
                // NaN and the infinities are written as strings, where MiniJSON writes their text
                // bare.
                if (double.IsNaN(d) || double.IsInfinity(d)) w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
                else if (v is float) w.WriteRawValue(((float)v).ToString("R", CultureInfo.InvariantCulture));
                else w.WriteNumberValue(d);
                return;
            }
            if (v is int || v is long || v is short || v is sbyte || v is byte || v is uint || v is ushort)
            {
                w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
                return;
            }
            if (v is ulong) { w.WriteNumberValue((ulong)v); return; }
            w.WriteStringValue(v.ToString());
        }
    }
}
