using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Downloads catalogue entries from the patch server into the download folder, one at a time. Entries
/// are chosen by tag (only those missing or outdated on the device, in the current language). Each
/// stored file's MD5 goes into ABD.FileMD5 and the version file, so the next start finds it current.
/// </summary>
public class AssetBundleDownload : SingletonBase<AssetBundleDownload>
{
	public const string VERSION_FILE = "VersionAssetBundleFiles.txt";
	private const float TIME_OUT = 15f;

	private List<DownloadData> m_queue = new List<DownloadData>();
	private int m_index = 0;
	private WWW m_www = null;
	private float m_timer = 0f;
	private bool m_running = false;
	private bool m_keep_versions = true;
	private long m_total_size = 0;
	private long m_done_size = 0;
	private Action<Exception> m_callback = null;

	public bool IsDownload { get { return m_running; } }

	public bool IsDownloadData { get { return m_index < m_queue.Count; } }

	public long TotalSize { get { return m_total_size; } }

	public long GetProgressFileSize() { return m_done_size; }

	public int GetCurrentCount() { return m_queue.Count - m_index; }

	public void AddDownloadTag(string tag)
	{
		List<DownloadData> list;
		if (!ABD.TagDictionary.TryGetValue(tag, out list)) return;
		foreach (DownloadData data in list)
		{
			DownloadData target = data.pack ?? data;
			if (!target.NeedDownload || !data.UsedInCurrentLanguage || m_queue.Contains(target)) continue;
			m_queue.Add(target);
			m_total_size += target.file_size;
		}
	}

	public void ClearDownload()
	{
		Abort();
		m_queue.Clear();
		m_index = 0;
		m_total_size = 0;
		m_done_size = 0;
	}

	public void DownloadStart(Action<Exception> callback, bool background, bool keep_versions)
	{
		m_callback = callback;
		m_keep_versions = keep_versions;
		m_running = true;
		m_timer = 0f;
	}

	/// <summary>
	/// Goes on from the entry that failed.
	/// </summary>
	public void RetryDownload(Action<Exception> callback)
	{
		DownloadStart(callback, false, m_keep_versions);
	}

	public void Abort()
	{
		if (m_www != null) m_www.Dispose();
		m_www = null;
		m_running = false;
	}

	void Update()
	{
		if (!m_running) return;
		if (m_index >= m_queue.Count)
		{
			Finish(null);
			return;
		}
		DownloadData data = m_queue[m_index];
		string rel = data.path + data.file + "." + data.ext + (data.type == "rawdata" ? string.Empty : ".unity3d");
		if (m_www == null)
		{
			data.state = DownloadData.STATE.DOWNLOADING;
			m_www = new WWW(ABD.PATCH_SERVER_URL + rel);
			m_timer = 0f;
		}
		m_timer += Time.deltaTime;
		if (!m_www.isDone)
		{
			if (m_timer >= TIME_OUT) Fail(data, new AssetBundleDownloadException("Connection time out: " + rel, AssetBundleDownloadException.ERRORCODE.TIMEOUT));
			return;
		}
		if (m_www.error != null)
		{
			Fail(data, new AssetBundleDownloadException(m_www.error + ": " + rel, AssetBundleDownloadException.ERRORCODE.NETWORK));
			return;
		}
		try
		{
			Store(data, m_www.bytes, m_keep_versions);
		}
		catch (IOException ex)
		{
			Fail(data, new AssetBundleDownloadException(ex.Message, AssetBundleDownloadException.ERRORCODE.FILEIO));
			return;
		}
		data.state = DownloadData.STATE.EXISTS;
		m_done_size += data.file_size;
		m_www.Dispose();
		m_www = null;
		m_index++;
	}

	/// <summary>
	/// Stores an entry's downloaded file and its MD5, and writes the version file when keep_versions is set.
	/// </summary>
	public static void Store(DownloadData data, byte[] bytes, bool keep_versions)
	{
		string path = AssetBundleLoad.StoragePath(data);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, bytes);
		ABD.FileMD5[data.id] = data.md5;
		ABD.FileRevision[data.id] = data.revision;
		// The whole file is written again: the reader (AssetBundleData.CheckDataVersion) keeps an id's first line.
		if (keep_versions)
			File.WriteAllLines(ABD.GetAssetDownloadPath() + VERSION_FILE, ABD.FileMD5.Select(p => p.Key + ":" + p.Value + ":" + (ABD.FileRevision.ContainsKey(p.Key) ? ABD.FileRevision[p.Key] : 0)));
	}

	void Fail(DownloadData data, Exception ex)
	{
		data.state = DownloadData.STATE.DL_ERROR;
		if (m_www != null) m_www.Dispose();
		m_www = null;
		Finish(ex);
	}

	void Finish(Exception ex)
	{
		m_running = false;
		if (ex == null)
		{
			m_queue.Clear();
			m_index = 0;
			m_total_size = 0;
			m_done_size = 0;
		}
		Action<Exception> cb = m_callback;
		m_callback = null;
		if (cb != null) cb(ex);
	}
}
