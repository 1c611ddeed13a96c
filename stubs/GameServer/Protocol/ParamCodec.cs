// Stand-in for the game server's reading of the client's request encoding: the SIM server's "param=" value
// is ServerParamsUtil.Encrypt_Core's output (8 hex digits = the first 4 bytes of MD5(plain); then the hex of
// plain XOR MD5(those 4 bytes); then a 32-hex-digit digest, not needed to read it). Inside is the
// url-encoded form the client built (WWWForm fields plus "_tm_").
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace GameServer.Protocol;

public static class ParamCodec
{
    /// <summary>The plain form text inside an encoded param, or null when it is not one.</summary>
    public static string Decode(string param)
    {
        if (param == null || param.Length < 8 + 32 || param.Length % 2 != 0)
        {
            return null;
        }
        byte[] first4;
        byte[] body;
        try
        {
            first4 = Convert.FromHexString(param.Substring(0, 8));
            body = Convert.FromHexString(param.Substring(8, param.Length - 8 - 32));
        }
        catch (FormatException)
        {
            return null;
        }

        byte[] key = MD5.HashData(first4);
        for (int i = 0; i < body.Length; i++)
        {
            body[i] ^= key[i % key.Length];
        }
        string plain = Encoding.ASCII.GetString(body);

        // The first four bytes are those of MD5(plain): a wrong key gives garbage, which this catches.
        byte[] check = MD5.HashData(Encoding.UTF8.GetBytes(plain));
        for (int i = 0; i < 4; i++)
        {
            if (check[i] != first4[i])
            {
                return null;
            }
        }
        return plain;
    }

    /// <summary>The fields of a url-encoded form ("a=1&amp;b=x%20y"); a repeated name keeps its last value.</summary>
    public static Dictionary<string, string> ParseForm(string form)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        if (string.IsNullOrEmpty(form))
        {
            return fields;
        }
        foreach (string pair in form.Split('&'))
        {
            if (pair.Length == 0)
            {
                continue;
            }
            int eq = pair.IndexOf('=');
            string name = eq < 0 ? pair : pair.Substring(0, eq);
            string value = eq < 0 ? "" : pair.Substring(eq + 1);
            fields[Unescape(name)] = Unescape(value);
        }
        return fields;
    }

    static string Unescape(string text)
    {
        return Uri.UnescapeDataString(text.Replace('+', ' '));
    }
}
