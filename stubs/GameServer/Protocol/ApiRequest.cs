// Stand-in for the game server's request reading: one API call's name ("game/Login", "chatsv/Chat") and the
// form fields the client sent, read as the types the client wrote them from (ints and longs as decimal
// text, id lists joined with "_").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer.Protocol;

public sealed class ApiRequest
{
    public ApiRequest(string api, IReadOnlyDictionary<string, string> fields)
    {
        Api = api;
        Fields = fields;
    }

    /// <summary>The API as its URL names it, without the base and ".do": "game/Login", "chatsv/Chat".</summary>
    public string Api { get; }

    public IReadOnlyDictionary<string, string> Fields { get; }

    public bool Has(string name)
    {
        return Fields.ContainsKey(name);
    }

    public string Str(string name, string fallback = "")
    {
        string value;
        return Fields.TryGetValue(name, out value) ? value : fallback;
    }

    public int Int(string name, int fallback = 0)
    {
        int value;
        return int.TryParse(Str(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : fallback;
    }

    public long Long(string name, long fallback = 0)
    {
        long value;
        return long.TryParse(Str(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : fallback;
    }

    public float Float(string name, float fallback = 0)
    {
        float value;
        return float.TryParse(Str(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : fallback;
    }

    /// <summary>The first of several field names that was sent (requests written apart may name a field differently).</summary>
    public string First(params string[] names)
    {
        return names.FirstOrDefault(Has) ?? names[0];
    }

    /// <summary>A list of whole numbers joined by "_" (the client's GetUnderScoreString) or ",".</summary>
    public List<long> LongList(string name)
    {
        List<long> list = new List<long>();
        foreach (string part in Str(name).Split(new[] { '_', ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            long value;
            if (long.TryParse(part.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                list.Add(value);
            }
        }
        return list;
    }

    public List<int> IntList(string name)
    {
        return LongList(name).Select(v => (int)v).ToList();
    }

    public override string ToString()
    {
        return Api + "(" + string.Join(", ", Fields.Where(f => f.Key != "_tm_").Select(f => f.Key + "=" + f.Value)) + ")";
    }
}
