// Stand-in for the game server's JSON writer: the client's reader (ServerSimpleJSONAsync, all values read as
// text) takes plain numbers, strings, arrays and objects; public fields of the model classes are written
// under their own names. Also small readers for the JSON data files (base data, catalog).
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer.Protocol;

public static class Json
{
    public static readonly JsonSerializerOptions Options = new JsonSerializerOptions
    {
        IncludeFields = true,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        ReadCommentHandling = JsonCommentHandling.Skip,
        AllowTrailingCommas = true,
    };

    static readonly JsonNodeOptions s_nodeOptions = new JsonNodeOptions();
    static readonly JsonDocumentOptions s_documentOptions = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

    /// <summary>A value (a model, a list of them, a number, a string, a node) as a new JSON node.</summary>
    public static JsonNode ToNode(object value)
    {
        if (value is JsonNode node)
        {
            return node.DeepClone();
        }
        return JsonSerializer.SerializeToNode(value, value.GetType(), Options);
    }

    public static string Write(JsonNode node)
    {
        return node.ToJsonString(Options);
    }

    public static T ReadFile<T>(string path)
    {
        return JsonSerializer.Deserialize<T>(File.ReadAllText(path), Options);
    }

    public static JsonNode ReadNode(string path)
    {
        return JsonNode.Parse(File.ReadAllText(path), s_nodeOptions, s_documentOptions);
    }

    /// <summary>A copy of a model (through JSON), so a handed-out entry is not the one kept.</summary>
    public static T Copy<T>(T value)
    {
        return JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(value, Options), Options);
    }

    public static T To<T>(JsonNode node)
    {
        return node.Deserialize<T>(Options);
    }

    // Readers of master data entries: a missing key reads as 0 (or "").
    public static int Int(this JsonNode node, string key)
    {
        JsonNode value = node?[key];
        return value == null ? 0 : (int)value.GetValue<double>();
    }

    public static float Float(this JsonNode node, string key)
    {
        JsonNode value = node?[key];
        return value == null ? 0f : (float)value.GetValue<double>();
    }

    public static string Str(this JsonNode node, string key)
    {
        JsonNode value = node?[key];
        return value == null ? "" : value.ToString();
    }

    public static JsonArray Arr(this JsonNode node, string key)
    {
        return node?[key] as JsonArray ?? new JsonArray();
    }
}
