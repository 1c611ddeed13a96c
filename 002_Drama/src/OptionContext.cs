using UnityEngine;

/// <summary>
/// The player's sound options, kept on the device: BGM and SE on or off, and their volumes out of
/// VOLUME_MAX.
/// </summary>
public static class OptionContext
{
	public const int VOLUME_MAX = 10;

	public static bool enableBGM
	{
		get { return PlayerPrefs.GetInt("OPTION_ENABLE_BGM", 1) != 0; }
		set { PlayerPrefs.SetInt("OPTION_ENABLE_BGM", value ? 1 : 0); }
	}

	public static bool enableSE
	{
		get { return PlayerPrefs.GetInt("OPTION_ENABLE_SE", 1) != 0; }
		set { PlayerPrefs.SetInt("OPTION_ENABLE_SE", value ? 1 : 0); }
	}

	public static int volumeBGM
	{
		get { return PlayerPrefs.GetInt("OPTION_VOLUME_BGM", VOLUME_MAX); }
		set { PlayerPrefs.SetInt("OPTION_VOLUME_BGM", Mathf.Clamp(value, 0, VOLUME_MAX)); }
	}

	public static int volumeSE
	{
		get { return PlayerPrefs.GetInt("OPTION_VOLUME_SE", VOLUME_MAX); }
		set { PlayerPrefs.SetInt("OPTION_VOLUME_SE", Mathf.Clamp(value, 0, VOLUME_MAX)); }
	}
}
