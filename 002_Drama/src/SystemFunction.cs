using UnityEngine;

/// <summary>
/// Device services the game goes through: values kept on the device (PlayerPrefs, saved at once)
/// and the busy indicator (SystemFunction.Indicator.cs).
/// </summary>
public static partial class SystemFunction
{
	public static void SaveString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
	}

	public static string LoadString(string key, string default_value)
	{
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : default_value;
	}

	public static void SaveInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	public static int LoadInt(string key, int default_value)
	{
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : default_value;
	}

	/// <summary>A value that stays on this device; kept like the others.</summary>
	public static void SaveLocalInt(string key, int value)
	{
		SaveInt(key, value);
	}

	public static int LoadLocalInt(string key, int default_value)
	{
		return LoadInt(key, default_value);
	}
}
