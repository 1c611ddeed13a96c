using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Brings downloaded content from storage into memory: a bundle becomes the entry's AssetBundle, raw
/// data its bytes. Requests queue and are loaded a few a frame; IsLoad holds while any wait.
/// </summary>
public class AssetBundleLoad : SingletonBase<AssetBundleLoad>
{
	private const int LOADS_PER_FRAME = 8;

	private List<DownloadData> m_queue = new List<DownloadData>();
	private long m_total_size = 0;
	private long m_loaded_size = 0;

	public bool IsLoad { get { return m_queue.Count > 0; } }

	public long TotalSize { get { return m_total_size; } }

	public long GetProgressFileSize() { return m_loaded_size; }

	/// <summary>
	/// Queues an entry (its pack, if it lives in one); true when it still has to be loaded.
	/// </summary>
	public bool Request(DownloadData data)
	{
		if (data == null) return false;
		if (data.pack != null) return Request(data.pack);
		data.refcount++;
		if (data.IsReadyToUse || m_queue.Contains(data)) return !data.IsReadyToUse;
		if (data.immediate)
		{
			LoadNow(data);
			return false;
		}
		if (m_queue.Count == 0)
		{
			m_total_size = 0;
			m_loaded_size = 0;
		}
		data.state = DownloadData.STATE.LOADING;
		m_total_size += data.file_size;
		m_queue.Add(data);
		return true;
	}

	void Update()
	{
		for (int i = 0; i < LOADS_PER_FRAME && m_queue.Count > 0; i++)
		{
			DownloadData data = m_queue[0];
			m_queue.RemoveAt(0);
			LoadNow(data);
			m_loaded_size += data.file_size;
		}
	}

	/// <summary>
	/// The stored file of an entry: bundles carry ".unity3d" after their own name.
	/// </summary>
	public static string StoragePath(DownloadData data)
	{
		string path = ABD.GetAssetDownloadPath() + data.path + data.file + "." + data.ext;
		if (data.type != "rawdata") path += ".unity3d";
		return path;
	}

	/// <summary>
	/// Loads an entry from storage at once; a file not on the device leaves it unloaded.
	/// </summary>
	public static void LoadNow(DownloadData data)
	{
		if (data.pack != null) { LoadNow(data.pack); return; }
		if (data.IsReadyToUse) return;
		string path = StoragePath(data);
		if (!File.Exists(path))
		{
			data.state = DownloadData.STATE.LOAD_ERROR;
			Debug.LogWarning("AssetBundleLoad: " + data.path + data.file + "." + data.ext + " is not downloaded");
			return;
		}
		if (data.type == "rawdata") data.bytes = File.ReadAllBytes(path);
		else data.asset = AssetBundle.CreateFromFile(path);
		data.state = DownloadData.STATE.LOADED;
	}
}
