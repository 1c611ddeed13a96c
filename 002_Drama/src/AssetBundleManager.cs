using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's front for content loading: groups of files by key (a catalogue tag, plus the paths a
/// scene hands in), single files, assets to wait for, and files fetched from the patch server when the
/// device lacks them. IsDone holds once nothing is loading or downloading.
/// </summary>
public static class AssetBundleManager
{
	private static Dictionary<string, List<DownloadData>> s_groups = new Dictionary<string, List<DownloadData>>();
	private static List<DownloadData> s_fetch_queue = new List<DownloadData>();
	private static WWW s_fetch_www = null;

	public static bool IsDone
	{
		get
		{
			if (AssetBundleLoad.Instance != null && AssetBundleLoad.Instance.IsLoad) return false;
			return s_fetch_queue.Count == 0;
		}
	}

	// The paths a caller hands in: strings, arrays or lists of them, nested in a dictionary's values.
	private static void CollectPaths(object value, List<string> into)
	{
		if (value == null) return;
		string s = value as string;
		if (s != null) { into.Add(s); return; }
		IDictionary dict = value as IDictionary;
		if (dict != null) { foreach (object v in dict.Values) CollectPaths(v, into); return; }
		IEnumerable list = value as IEnumerable;
		if (list != null) foreach (object v in list) CollectPaths(v, into);
	}

	private static List<DownloadData> Entries(string key, Dictionary<string, object> dict)
	{
		List<DownloadData> result = new List<DownloadData>();
		List<DownloadData> tagged;
		if (ABD.TagDictionary.TryGetValue(key, out tagged)) result.AddRange(tagged);
		List<string> paths = new List<string>();
		CollectPaths(dict, paths);
		foreach (string p in paths)
		{
			DownloadData data = ABD.GetDataFullPath(p);
			if (data != null && !result.Contains(data)) result.Add(data);
		}
		return result;
	}

	public static void Load(string key, Dictionary<string, object> dict)
	{
		if (!ResourceLoader.NeedDownloadData) return;
		List<DownloadData> entries = Entries(key, dict);
		List<DownloadData> group;
		if (!s_groups.TryGetValue(key, out group)) s_groups[key] = group = new List<DownloadData>();
		foreach (DownloadData data in entries)
		{
			group.Add(data);
			Request(data);
		}
		LoadStorageOrDownloadStart();
	}

	public static void Unload(string key) { Unload(key, null); }

	public static void Unload(string key, Dictionary<string, object> dict)
	{
		if (!ResourceLoader.NeedDownloadData) return;
		List<DownloadData> group;
		if (!s_groups.TryGetValue(key, out group)) return;
		List<DownloadData> entries = dict == null ? new List<DownloadData>(group) : Entries(key, dict);
		foreach (DownloadData data in entries)
		{
			if (!group.Remove(data)) continue;
			AssetBundleData.Unload(data, true);
		}
		if (group.Count == 0) s_groups.Remove(key);
	}

	/// <summary>
	/// Starts loading files; true when some still have to be loaded (immediate ones are loaded now).
	/// </summary>
	public static bool LoadFile(string path, bool immediate = false)
	{
		return LoadFile(new[] { path }, immediate);
	}

	public static bool LoadFile(string[] paths, bool immediate = false)
	{
		if (!ResourceLoader.NeedDownloadData || paths == null) return false;
		bool loading = false;
		foreach (string p in paths)
		{
			DownloadData data = ABD.GetDataFullPath(p);
			if (data == null) continue;
			data.immediate = immediate;
			loading |= Request(data);
			data.immediate = false;
		}
		LoadStorageOrDownloadStart();
		return loading;
	}

	/// <summary>
	/// Marks files for release at the next UnloadExec.
	/// </summary>
	public static void UnloadFile(string path)
	{
		AssetBundleData.AddUnload(path);
	}

	public static void UnloadFile(string[] paths)
	{
		AssetBundleData.AddUnload(paths);
	}

	public static void UnloadExec()
	{
		AssetBundleData.UnloadExec();
	}

	/// <summary>
	/// Loads one asset; the enumerator runs while it loads and then holds the asset as Current.
	/// </summary>
	public static IEnumerator<T> LoadAsset<T>(string path, bool immediate = false) where T : Object
	{
		return new AssetLoader<T>(path, immediate);
	}

	private class AssetLoader<T> : IEnumerator<T> where T : Object
	{
		private readonly string m_path;
		private T m_asset;

		public AssetLoader(string path, bool immediate)
		{
			m_path = path;
			LoadFile(path, immediate);
		}

		public T Current { get { return m_asset; } }
		object IEnumerator.Current { get { return m_asset; } }

		public bool MoveNext()
		{
			DownloadData data = ResourceLoader.NeedDownloadData ? ABD.GetDataFullPath(m_path) : null;
			if (data != null && !data.IsReadyToUse && data.state == DownloadData.STATE.LOADING) return true;
			m_asset = ResourceLoader.Load(m_path) as T;
			return false;
		}

		public void Reset() { }
		public void Dispose() { }
	}

	/// <summary>
	/// Loads files and runs while any of them is still loading.
	/// </summary>
	public static IEnumerator WaitForLoad(string path, bool immediate = false)
	{
		return WaitForLoad(new[] { path }, immediate);
	}

	public static IEnumerator WaitForLoad(string[] paths, bool immediate = false)
	{
		LoadFile(paths, immediate);
		while (!IsDone) yield return null;
	}

	/// <summary>
	/// Queues a file to be loaded from storage, fetched from the patch server first when the device
	/// lacks it; LoadStorageOrDownloadStart starts the queue.
	/// </summary>
	public static void LoadStorageOrDownloadFile(string path, bool useUrlPath = false)
	{
		if (!ResourceLoader.NeedDownloadData) return;
		DownloadData data = ABD.GetDataFullPath(path);
		if (data != null) Request(data);
	}

	/// <summary>
	/// Loads an entry from storage, or queues it to be fetched first when the device lacks it (content put
	/// off at the optional download); true when it still has to be loaded.
	/// </summary>
	private static bool Request(DownloadData data)
	{
		DownloadData target = data.pack ?? data;
		if (target.state == DownloadData.STATE.UNKNOWN) target.CheckState();
		if (!target.NeedDownload) return AssetBundleLoad.Instance.Request(data);
		if (!s_fetch_queue.Contains(target)) s_fetch_queue.Add(target);
		return true;
	}

	public static void LoadStorageOrDownloadStart()
	{
		// A running fetch holds s_fetch_www and takes what is queued meanwhile.
		if (s_fetch_queue.Count > 0 && s_fetch_www == null && AssetBundleLoad.Instance != null) AssetBundleLoad.Instance.StartCoroutine(Fetch());
	}

	private static IEnumerator Fetch()
	{
		while (s_fetch_queue.Count > 0)
		{
			DownloadData data = s_fetch_queue[0];
			string rel = data.path + data.file + "." + data.ext + (data.type == "rawdata" ? string.Empty : ".unity3d");
			s_fetch_www = new WWW(ABD.PATCH_SERVER_URL + rel);
			while (!s_fetch_www.isDone) yield return null;
			if (s_fetch_www.error == null)
			{
				AssetBundleDownload.Store(data, s_fetch_www.bytes, true);
				data.state = DownloadData.STATE.EXISTS;
				AssetBundleLoad.Instance.Request(data);
			}
			else
			{
				data.state = DownloadData.STATE.DL_ERROR;
				Debug.LogWarning("AssetBundleManager: " + rel + ": " + s_fetch_www.error);
			}
			s_fetch_www = null;
			s_fetch_queue.RemoveAt(0);
		}
	}
}
