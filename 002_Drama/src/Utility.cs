using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Small helpers: MD5 digests (of a string's UTF-8 bytes) and setting a layer on a whole object tree.
/// </summary>
public static class Utility
{
	public static byte[] GetMD5Value(string text)
	{
		return GetMD5Value(Encoding.UTF8.GetBytes(text ?? string.Empty));
	}

	public static byte[] GetMD5Value(byte[] data)
	{
		using (MD5 md5 = MD5.Create())
		{
			return md5.ComputeHash(data);
		}
	}

	/// <summary>The digest as 32 lower-case hex digits.</summary>
	public static string GetMD5String(string text)
	{
		byte[] hash = GetMD5Value(text);
		StringBuilder builder = new StringBuilder(hash.Length * 2);
		foreach (byte b in hash)
		{
			builder.Append(b.ToString("x2"));
		}
		return builder.ToString();
	}

	/// <summary>Sets the layer on the object and all below it; inactive ones too unless told not.</summary>
	public static void SetLayerRecursively(GameObject go, int layer, bool include_inactive)
	{
		if (go == null)
		{
			return;
		}
		go.layer = layer;
		foreach (Transform child in go.transform)
		{
			if (include_inactive || child.gameObject.activeSelf)
			{
				SetLayerRecursively(child.gameObject, layer, include_inactive);
			}
		}
	}
}
