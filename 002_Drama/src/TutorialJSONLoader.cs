using UnityEngine;

/// <summary>
/// The server replies the intro plays from instead of the server (user data per phase, the two
/// tutorial battles): JSON files in the tutorial download, read by name.
/// </summary>
public static class TutorialJSONLoader
{
	/// <summary>読み込み元（チュートリアル アーカイブ）</summary>
	public const string LOAD_PATH = "Assets/Download/Data/Tutorial/";

	/// <summary>TutorialJSONDumper の保存先（プロジェクト直下）</summary>
	public const string SAVE_PATH = "config/data/tutorial_json/";

	public const string EXTENSION = ".json";

	/// <summary>
	/// The reply named json_name (e.g. "RTS1_START"); null, with an error logged, when the file is
	/// not there.
	/// </summary>
	public static TextAsset Load(string json_name)
	{
		TextAsset text_asset = ResourceLoader.Load(LOAD_PATH + json_name + EXTENSION) as TextAsset;
		if (text_asset == null)
		{
			Debug.LogError("チュートリアルJSONがありません:" + json_name);
		}
		return text_asset;
	}

	/// <summary>
	/// Where the dumper writes the reply named json_name.
	/// </summary>
	public static string GetSavePath(string json_name)
	{
		return System.IO.Path.Combine(System.IO.Path.Combine(Application.dataPath, ".."), SAVE_PATH + json_name + EXTENSION);
	}
}
