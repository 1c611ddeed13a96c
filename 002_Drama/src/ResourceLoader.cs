using UnityEngine;

/// <summary>
/// Loads the game's assets by their project path ("Assets/…"). On the device the content listed in the
/// download catalogue comes only from the downloaded bundles (loaded on demand from storage when not in
/// memory yet); what the catalogue does not list ships with the app (Resources) or is art the app lacks.
/// </summary>
public static class ResourceLoader
{
	private const string RESOURCES_PATH = "Assets/Resources/";

	/// <summary>
	/// True where content comes from downloads (the device); the editor reads the project directly.
	/// </summary>
	public static bool NeedDownloadData { get { return !Application.isEditor; } }

	public static Object Load(string path)
	{
		if (string.IsNullOrEmpty(path)) return null;
		if (NeedDownloadData)
		{
			DownloadData data = ABD.GetDataFullPath(path);
			if (data != null)
			{
				if (!data.IsReadyToUse) AssetBundleLoad.LoadNow(data);
				return AssetBundleData.Load(data);
			}
		}
		if (path.StartsWith(RESOURCES_PATH))
		{
			string rel = path.Substring(RESOURCES_PATH.Length);
			int dot = rel.LastIndexOf('.');
			if (dot > rel.LastIndexOf('/')) rel = rel.Substring(0, dot);
			return Resources.Load(rel);
		}
		return Resources.LoadAssetAtPath(path, typeof(Object));
	}

	/// <summary>
	/// Where a raw (non-bundle) file such as sound data is stored.
	/// </summary>
	public static string GetRawFilePath(string path)
	{
		if (NeedDownloadData) return ABD.GetAssetDownloadPath() + path;
		return Application.projectPath + "/" + path;
	}
}
