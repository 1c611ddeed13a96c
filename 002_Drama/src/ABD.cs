using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The downloadable-content catalogue: what the patch server's list names (each file keyed by its
/// asset path "path + file + '.' + ext"), grouped by directory, category and tag, with the version
/// of the list and the MD5 of each file already stored on the device.
/// </summary>
public static class ABD
{
	/// <summary>
	/// The list's name on the patch server and in the download folder.
	/// </summary>
	public const string DOWNLOAD_TEXT_FILE = "AssetBundleFiles.txt";

	public static int MajorVer;
	public static int MinorVer;
	public static int RevisionVer;

	/// <summary>
	/// The main pack, and the named packs ("Packs/&lt;name&gt;") that share one bundle file.
	/// </summary>
	public static PackData Pack = new PackData();
	public static Dictionary<string, PackData> PackDictionary = new Dictionary<string, PackData>();

	/// <summary>
	/// MD5 and revision of each stored file, by the entry's id.
	/// </summary>
	public static Dictionary<string, string> FileMD5 = new Dictionary<string, string>();
	public static Dictionary<string, int> FileRevision = new Dictionary<string, int>();

	public static string PATCH_SERVER_URL { get { return NetworkContext.assetURL ?? string.Empty; } }

	public static List<DownloadData> Data { get { return Pack.data_list; } }
	public static Dictionary<string, DownloadData> DataDictionary { get { return Pack.data_dic; } }
	public static Dictionary<string, List<DownloadData>> DirectoryDictionary { get { return Pack.directory_dic; } }
	public static Dictionary<string, List<DownloadData>> CategoryDictionary { get { return Pack.category_dic; } }
	public static Dictionary<string, List<DownloadData>> TagDictionary { get { return Pack.tag_dic; } }

	/// <summary>
	/// Where downloaded files are kept, ending with a separator.
	/// </summary>
	public static string GetAssetDownloadPath()
	{
		return Application.persistentDataPath + "/Downloads/";
	}

	/// <summary>
	/// The entry of an asset path, in the main pack or in a named pack; null when the list lacks it.
	/// </summary>
	public static DownloadData GetDataFullPath(string file)
	{
		if (string.IsNullOrEmpty(file)) return null;
		DownloadData data;
		if (Pack.data_dic.TryGetValue(file, out data)) return data;
		foreach (PackData pack in PackDictionary.Values)
			if (pack.data_dic.TryGetValue(file, out data)) return data;
		return null;
	}

	public static void Clear()
	{
		Pack.Clear();
		PackDictionary.Clear();
		FileMD5.Clear();
		FileRevision.Clear();
		MajorVer = MinorVer = RevisionVer = 0;
	}
}
