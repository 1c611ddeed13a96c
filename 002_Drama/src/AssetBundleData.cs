/*
 * Fetches a manifest text file from a patch server, saves it under the download folder and parses
 * it into per-pack indexes, then offers static helpers that load, instantiate, reference-count,
 * cache and unload the asset bundles those entries describe. StartSequence installs Init in
 * m_Proc, and Update calls m_Proc.Execute each frame; each step then picks the next one through
 * CheckNextSequece: Init, DownloadInit, DownloadWait, WriteFile, ReadText, CheckDataVersion,
 * Complete. Any exception a step records in m_Exception stops the chain and is passed once to the
 * error delegate. The static load and unload helpers share m_List (entries waiting for UnloadExec)
 * and m_CachedList (unused bundles kept loaded for reuse).
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class AssetBundleData : MonoBehaviour {

	/// <summary>
	/// Seconds allowed without any rise in download progress before DownloadWait gives up.
	/// </summary>
	private const float CONNECT_TIME_OUT_TIME = 15f;

	//resister complete_delegate
	private System.Action m_CompleteDelegate;
	private System.Action<System.Exception> m_ErrorDelegate;

	/// <summary>
	/// Set by the first Awake only; later instances leave it pointing at the first one.
	/// </summary>
	private static AssetBundleData m_Instance = null;
	public static AssetBundleData Instance { get { return m_Instance; } }

	/// <summary>
	/// Holds the current sequence step; each step replaces m_Proc.Func with the next, or with null
	/// to stop.
	/// </summary>
	private Procedure m_Proc = new Procedure();
	private float m_Timer = 0f;
	/// <summary>
	/// Error recorded by the current step; CheckNextSequece checks it before moving on.
	/// </summary>
	private System.Exception m_Exception = null;
	private WWW m_WWW = null;
	/// <summary>
	/// Highest download progress seen so far, in the same 0-to-1 range as m_WWW.progress.
	/// </summary>
	public float Progress = 0f;
	private string m_Version = null;

	public bool IsComplete{ get; set; }

	public bool isUseProxy = false;

	/// <summary>
	/// Only stores the callbacks and arms Init; the work then runs one step per Update. Each
	/// callback is nulled after its first call, so a new StartSequence is needed to be notified
	/// again.
	/// </summary>
	public void StartSequence(System.Action complete_dlgt, System.Action<Exception> error_dlgt){
		m_CompleteDelegate = complete_dlgt;
		m_ErrorDelegate = error_dlgt;
		m_Proc.Func = Init;
	}

	private void Awake() {
		// make singleton.
		if (m_Instance != null) {
			return;
		}
		m_Instance = this;
	}

	private void Start() {}

	// カスタムアップデート.
	private void Update(){
		m_Proc.Execute();
	}

	void OnDestroy () {
		UnloadAll();
	}

	private void Init(){
		ClearRequest();
		IsComplete = false;
		m_Timer = 0f;
		m_Exception = null;

		m_Version = BundleInfo.GetBuildVersion();

		// create assetsfolder
		if(Directory.Exists(ABD.GetAssetDownloadPath()) == false){
			try{
				Directory.CreateDirectory(ABD.GetAssetDownloadPath());
			}catch(IOException ex){
				// The error is only recorded here; the version read above still counts, and
				// CheckNextSequece below stops the chain.
				m_Exception = new AssetBundleDownloadException(ex.Message, AssetBundleDownloadException.ERRORCODE.FILEIO);
			}
		}

		CheckNextSequece(DownloadInit);
	}

	private void DownloadInit(){
		// Only absolute http or https URLs are accepted; anything else ends the sequence at once
		// with an ArgumentException.
		if(ABD.PATCH_SERVER_URL.StartsWith("http://") == false && ABD.PATCH_SERVER_URL.StartsWith("https://") == false){
			m_Exception = new ArgumentException("Invalid patch server url: " + ABD.PATCH_SERVER_URL);
			CheckNextSequece(null);
			return;
		}

		try{
			//create request
			string url = ABD.PATCH_SERVER_URL + ABD.DOWNLOAD_TEXT_FILE;

			//CFMに合わせて、ユーザーエージェントにゲーム名を設定
			var set = new Dictionary<string,string>();
			set["User-Agent"] = "PatchAgent/1.0";

			// With no form body and only a User-Agent header, the manifest is requested from
			// PATCH_SERVER_URL + DOWNLOAD_TEXT_FILE.
			m_WWW = new WWW(url, null, set);
			Progress = 0f;
		}
		catch(Exception ex){
			m_Exception = ex;
		}

		CheckNextSequece(DownloadWait);;
	}

	private void DownloadWait(){
		// The timer measures stalls, not total time: each rise in progress resets it. For example,
		// if progress climbs every few seconds the download may take a minute, but 15 seconds with
		// no change raises TimeoutException.
		if(m_Timer < CONNECT_TIME_OUT_TIME){
			m_Timer += Time.deltaTime;

			if(Progress < m_WWW.progress){
				Progress = m_WWW.progress;
				m_Timer = 0f;
			}

			// Returns with m_Proc.Func unchanged, so this step runs again next frame until the
			// request finishes.
			if(!m_WWW.isDone) return;
			if(m_WWW.error != null){
				m_Exception = new GeneralException(m_WWW.error);
			}
		}
		else{
			m_Exception = new System.TimeoutException("Connection time out");
		}

		// next sequence...
		CheckNextSequece(WriteFile);
	}

	private void WriteFile(){
		try{
			string path = ABD.GetAssetDownloadPath() + ABD.DOWNLOAD_TEXT_FILE;
			// FileMode.Create truncates any earlier manifest, so the file on disk always matches
			// the latest response. This runs only when DownloadWait recorded no error.
			using (FileStream stream = new FileStream(path,FileMode.Create,FileAccess.ReadWrite)) {
				stream.Write(m_WWW.bytes, 0, m_WWW.bytes.Length);
			}
		}
		catch(IOException ex){
			m_Exception = new AssetBundleDownloadException(ex.Message, AssetBundleDownloadException.ERRORCODE.FILEIO);
		}
		catch(Exception ex){
			m_Exception = ex;
		}

		CheckNextSequece(ReadText);
	}

	private void ReadText(){
		// Counts non-empty lines only, because the continue below skips count++; this makes the
		// first non-empty line the version line.
		int count = 0;
		string line = null;
		// Entries go into the main pack until a [name] header switches to another pack.
		PackData pack = ABD.Pack;
		DownloadData pack_data = null;
		using (StreamReader sr = new StreamReader(ABD.GetAssetDownloadPath() + ABD.DOWNLOAD_TEXT_FILE))
		{
			while ((line = sr.ReadLine()) != null)
			{
				try{
					if(String.IsNullOrEmpty(line)) continue;

					// first line is version_date info. ex)1.0.2013040101
					if(count == 0){
						var ver1 = m_Version.Split('.');
						var ver2 = line.Split('.');

						// Only major and minor must match. For example, local "1.2.x" and server
						// "1.3.y" throw. When m_Version is "no info", the first part already
						// differs, so the check short-circuits and the throw is skipped.
						if(ver1[0] != ver2[0] || ver1[1] != ver2[1]){
							if(string.Compare(m_Version, "no info") != 0){
								throw new VersionMismatchException("Version number mismatch");
							}
						}

						try{
							ABD.MajorVer = int.Parse(ver2[0]);
							ABD.MinorVer = int.Parse(ver2[1]);
							ABD.RevisionVer = int.Parse(ver2[2]);
						}catch(FormatException ex){
							m_Exception = ex;
						}
					}
					else{
						if(line.IndexOf('[') >= 0){
							// Strips the first and last characters, so "[foo]" gives "foo".
							string pack_name = line.Substring(1,line.Length-2);
							if(string.Compare(pack_name, "main") == 0){
								pack = ABD.Pack;
								pack_data = null;
							}
							else{
								string pack_filename = "Packs/" + pack_name;
								pack_data = ABD.GetDataFullPath(pack_filename);
								// A repeated header replaces that pack's earlier PackData, so only
								// entries after the last occurrence remain. Entries that follow
								// get data.pack set to the entry found under "Packs/foo".
								ABD.PackDictionary[pack_filename] = new PackData();
								pack = ABD.PackDictionary[pack_filename];
							}
						}
						else{
							DownloadData data = ResistText(line, pack);
							data.pack = pack_data;
						}
					}
				}catch(Exception ex){
					// The first bad line stops parsing; entries read before it stay registered.
					m_Exception = ex;
					break;
				}
				count++;
			}
		}

		CheckNextSequece(CheckDataVersion);
	}

	private void CheckDataVersion(){
		// Each line is "key:md5:revision". A missing file is not an error, and the sequence simply
		// moves to Complete.
		string path_version = ABD.GetAssetDownloadPath() + "VersionAssetBundleFiles.txt";
		if(File.Exists(path_version)){
			using (StreamReader sr = new StreamReader(path_version))
			{
				string line = null;
				while ((line = sr.ReadLine()) != null)
				{
					try{
						string[] values = line.Split(':');
						// The first line for a key wins; later duplicates are ignored. A revision
						// that does not parse is stored as 0, but a line with fewer than three
						// fields throws and ends the loop.
						if(ABD.FileMD5.ContainsKey(values[0]) == false){
							ABD.FileMD5[values[0]] = values[1];

							int rev = 0;
							int.TryParse(values[2], out rev);
							ABD.FileRevision[values[0]] = rev;
						}
					}catch(Exception ex){
						m_Exception = ex;
						break;
					}
				}
			}
		}

		CheckNextSequece(Complete);
	}

	private void Complete(){
		// Nulling the delegate keeps it to a single call per StartSequence.
		if(m_CompleteDelegate != null){
			m_CompleteDelegate();
			m_CompleteDelegate = null;
		}
		IsComplete = true;
	}

	private void CheckNextSequece(System.Action proc){
		// Any step's error disposes the request, reports through the error delegate at most once,
		// and clears m_Proc.Func so no further step is scheduled.
		if(m_Exception != null){
			ClearRequest();

			if(m_ErrorDelegate != null){
				m_ErrorDelegate(m_Exception);
				m_ErrorDelegate = null;
			}
			m_Proc.Func = null;
		}
		else{
			m_Proc.Func = proc;
		}
	}

	private void ClearRequest(){
		if(m_WWW != null){
			m_WWW.Dispose();
			m_WWW = null;
		}
	}

	/// <summary>
	/// Resets static lookups through ABD.Clear and all sequence state, so StartSequence must run
	/// again before the manifest data can be used.
	/// </summary>
	public void Clear(){
		UnloadAll();
		ABD.Clear();
		IsComplete = false;
		m_CompleteDelegate = null;
		m_ErrorDelegate = null;
		m_Timer = 0f;
		m_Exception = null;
		m_WWW = null;
		m_Version = null;
	}

	public void DeleteFolder()
	{
		//ダウンロードテキストファイルのバージョンファイルを削除
		File.Delete(ABD.GetAssetDownloadPath () + "VersionAssetBundleFiles.txt");

		//Assetフォルダの削除
		DirectoryInfo infoAssets = new DirectoryInfo(ABD.GetAssetDownloadPath () + "/Assets");
		// DirectoryInfo.Delete throws DirectoryNotFoundException if the folder is absent, while
		// File.Delete above does not throw for a missing file.
		infoAssets.Delete(true);

		//Packsフォルダの削除
		DirectoryInfo infoPacks = new DirectoryInfo(ABD.GetAssetDownloadPath () + "/Packs");
		infoPacks.Delete(true);
	}

	public class VersionMismatchException : Exception{
		public VersionMismatchException(string msg):base(msg){
		}
	}

	/// <summary>
	/// Parses one '|'-separated manifest entry:
	/// type|file|ext|path|language|category|md5|loader|tags[|file_size]. For example,
	/// "prefab|Hero|prefab|Chara/|-1|chara|abc|0|a,b" gives key "Chara/Hero.prefab", language -1
	/// (common), tags {"a","b"} and file_size 0. Fewer than nine fields, or a non-numeric language
	/// or loader, throws, which ends ReadText.
	/// </summary>
	private static DownloadData GetDownloadData(string line){
		var splits = line.Split('|');
		DownloadData data = new DownloadData();
		data.type = splits[0];
		data.file = splits[1];
		data.ext = splits[2];
		data.path = splits[3];
		data.language = int.Parse(splits[4]);
		data.category = splits[5];
		data.id = Utility.GetMD5String(data.path+data.file+"."+data.ext);
		data.revision = 0;
		data.md5 = splits[6];
		data.loader = int.Parse(splits[7]);
		data.tags = splits[8].Split(',');
		if(splits.Length > 9) data.file_size = long.Parse(splits[9]);
		// Rejects entries whose combined path resolves outside the download root, for example one
		// containing "../".
		if(!IsInsideDownloadPath(data.path + data.file + "." + data.ext)){
			throw new FormatException("Invalid file entry: " + line);
		}
		return data;
	}

	private static bool IsInsideDownloadPath(string relative){
		string base_path = ABD.GetAssetDownloadPath();
		string root = Path.GetFullPath(string.IsNullOrEmpty(base_path) ? "." : base_path);
		// Appending the separator keeps a sibling folder such as "rootX" from matching the prefix
		// "root".
		if(!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString())){
			root += Path.DirectorySeparatorChar;
		}
		string full = Path.GetFullPath(root + relative);
		return full.StartsWith(root, StringComparison.Ordinal);
	}

	/// <summary>
	/// Adds the entry to every index of the pack. data_dic keeps the last entry for a duplicate
	/// key, while data_list and the grouped lists keep all of them.
	/// </summary>
	private static DownloadData ResistText(string line, PackData pack){
		DownloadData data = GetDownloadData(line);

		pack.data_list.Add(data);
		pack.data_dic[data.path + data.file + "." + data.ext] = data;
		if(pack.directory_dic.ContainsKey(data.path)){
			pack.directory_dic[data.path].Add(data);
		}
		else{
			pack.directory_dic[data.path] = new List<DownloadData>();
			pack.directory_dic[data.path].Add(data);
		}

		if(pack.category_dic.ContainsKey(data.category)){
			pack.category_dic[data.category].Add(data);
		}
		else{
			pack.category_dic[data.category] = new List<DownloadData>();
			pack.category_dic[data.category].Add(data);
		}

		for(int i=0; i<data.tags.Length; ++i){
			if(pack.tag_dic.ContainsKey(data.tags[i])){
				pack.tag_dic[data.tags[i]].Add(data);
			}
			else{
				pack.tag_dic[data.tags[i]] = new List<DownloadData>();
				pack.tag_dic[data.tags[i]].Add(data);
			}
		}
		return data;
	}

	/// <summary>
	/// filename always carries a ".txt" suffix; org_filename keeps the name as given.
	/// </summary>
	public class PackText{
		public string revision;
		public string filename;
		public string org_filename;
		public PackText(string revision, string filename){
			this.revision = revision;
			this.org_filename = filename;
			this.filename = filename + ".txt";
		}
	}

	/// <summary>
	/// Looks in ABD.DataDictionary first, then in each pack's data_dic in dictionary order,
	/// returning the first match; null or empty names return null.
	/// </summary>
	public static UnityEngine.Object Load(string file){
		if(file == null || file == string.Empty) return null;

		if(ABD.DataDictionary.ContainsKey(file)){
			return Load(ABD.DataDictionary[file]);
		}

		// filename指定でファイル検索しに行く
		foreach(PackData pack in ABD.PackDictionary.Values){
			if(pack.data_dic.ContainsKey(file)){
				return Load(pack.data_dic[file]);
			}
		}

		return null;
	}

	public static UnityEngine.Object Load(DownloadData data){
		if(data == null) return null;

		// A packed entry is loaded by its relative path from the pack's bundle; it returns null
		// until that bundle is loaded.
		if(data.pack != null){
			if(data.pack.asset == null) return null;
			return data.pack.asset.Load(data.path + data.file + "." + data.ext);
		}

		if(data.asset == null) return null;

		return data.asset.mainAsset;
	}

	public static byte[] LoadBinary(string file){
		if(!ABD.DataDictionary.ContainsKey(file)) return null;
		return LoadBinary(ABD.DataDictionary[file]);
	}

	/// <summary>
	/// Returns whatever bytes are held; Unload and UnloadExec set them to null once the reference
	/// count drops.
	/// </summary>
	public static byte[] LoadBinary(DownloadData data){
		if(data == null) return null;
		return data.bytes;
	}

	/// <summary>
	/// 引数に指定したアセットを取ってきて、表示するオプションです。destroyしたい場合はGameObject.Destroy等を使ってください。
	/// </summary>
	public static UnityEngine.Object Instantiate(string file){
		if(file == null || file == string.Empty) return null;

		if(ABD.DataDictionary.ContainsKey(file)){
			return Instantiate(ABD.DataDictionary[file]);
		}

		foreach(PackData pack in ABD.PackDictionary.Values){
			if(pack.data_dic.ContainsKey(file)){
				return Instantiate(pack.data_dic[file]);
			}
		}

		return null;
	}

	public static UnityEngine.Object Instantiate(DownloadData data){
		if(data == null) return null;
		UnityEngine.Object obj = Load(data);
		if(obj == null) return null;
		// Returns a new clone, so the caller owns it and must destroy it.
		return GameObject.Instantiate(obj);
	}

	public static void LoadLevel(string file){
		if(!ABD.DataDictionary.ContainsKey(file)) return;
		LoadLevel(ABD.DataDictionary[file]);
	}

	public static void LoadLevel(DownloadData data){
		if(data == null) return;
		if(data.asset == null) return;
		// Only entries of type "scene" whose bundle is already loaded are accepted; the scene is
		// then loaded by data.file as its name.
		if(string.Compare(data.type, "scene") != 0) return;
		Application.LoadLevel(data.file);
	}

	public static AsyncOperation LoadLevelAsync(string file){
		if(!ABD.DataDictionary.ContainsKey(file)) return null;
		return LoadLevelAsync(ABD.DataDictionary[file]);
	}

	public static AsyncOperation LoadLevelAsync(DownloadData data){
		if(data == null) return null;
		if(data.asset == null) return null;
		if(string.Compare(data.type, "scene") != 0) return null;
		return Application.LoadLevelAsync(data.file);
	}

	public static void LoadLevelAdditive(string file){
		if(!ABD.DataDictionary.ContainsKey(file)) return;
		LoadLevelAdditive(ABD.DataDictionary[file]);
	}

	public static void LoadLevelAdditive(DownloadData data){
		if(data == null) return;
		if(data.asset == null) return;
		if(string.Compare(data.type, "scene") != 0) return;
		Application.LoadLevelAdditive(data.file);
	}

	public static void PargeCache(DownloadData data){
		// Evicts only when nothing still holds the entry; an entry whose refcount is above 0 stays
		// in the cache list.
		if(m_CachedList.Contains(data) && data.refcount == 0){
			data.asset.Unload(true);
			data.asset = null;
			m_CachedList.Remove(data);
		}
	}

	public static void CheckCache(DownloadData data){
		// Takes the entry out of the cache list without unloading its bundle, so it becomes owned
		// by its users again.
		if(m_CachedList.Contains(data)){
			m_CachedList.Remove(data);
		}
	}

	public static void EmergencyPargeCache(){
		// Tries at most eight times, always on the oldest cached entry.
		for(int i=0; i < 8; ++i){
			if(m_CachedList.Count > 0){
				PargeCache(m_CachedList[0]);
			}
		}
	}

	public static void PargeCacheAll(){
		// The count is taken first because PargeCache removes from the list, so index 0 is always
		// the next entry.
		int count = m_CachedList.Count;
		for(int i=0; i<count; ++i){
			PargeCache(m_CachedList[0]);
		}
	}

	public static long GetCachedSize ()
	{
		long size = 0;

		foreach (var cachedata in m_CachedList)
		{
			// Entries whose manifest line had no size field count as 0.
			size += cachedata.file_size;
		}

		return size;
	}

	public static int GetCashedCount ()
	{
		return m_CachedList.Count;
	}

	// for immediate unload
	public static void UnloadExec(bool unloadAllLoadedObjects = true){
		// Each occurrence in m_List drops the count by one, so an entry queued twice is released
		// twice.
		foreach(DownloadData data in m_List){
			--data.refcount;
			if(data.refcount > 0) continue;

			if(data.asset != null){
				// Unpacked entries marked expect_cache keep their bundle loaded in the cache list
				// while IsCache is true; every other entry is unloaded now.
				if(data.expect_cache && data.pack == null && IsCache == true){
					if(m_CachedList.Contains(data) == false){
						m_CachedList.Add(data);
					}
				}
				else{
					data.asset.Unload(unloadAllLoadedObjects);
					data.asset = null;
				}
			}
			if(data.bytes != null) data.bytes = null;
			if(data.state == DownloadData.STATE.LOADED) data.state = DownloadData.STATE.EXISTS;
		}
		// The queue empties after every run, so each AddUnload covers one UnloadExec.
		m_List.Clear();
	}

	// ---------- Load Helper functions -----------
	public static bool IsCache = true;
	private static List<DownloadData> m_List = new List<DownloadData>();
	private static List<DownloadData> m_CachedList = new List<DownloadData>();

	/// <summary>
	/// とりあえず利用するコード.
	/// 必要なものはadded
	/// </summary>
	public static DownloadData AddUnload(DownloadData data)
	{
		if(data == null) return null;

		// Packed entries are queued through their pack entry, so the shared bundle is released
		// rather than the member.
		if(data.pack != null){
			return AddUnload(data.pack);
		}

		// An entry with no loaded bundle is returned but not queued, since there is nothing to
		// release.
		if(data.asset == null) return data;

		m_List.Add(data);

		return data;
	}

	/// <summary>
	/// とりあえず破棄で利用するコード.
	/// 必要なものはunload
	/// </summary>
	public static void Unload(DownloadData data, bool unloadAllLoadedObjects){
		if(data == null) return;

		if(data.pack != null){
			// Packed entries release their pack entry instead.
			Unload(data.pack, unloadAllLoadedObjects);
			return;
		}

		--data.refcount;
		if(data.refcount > 0) return;

		if(data.asset != null){
			// Unlike UnloadExec, this path does not exclude packed entries when deciding to cache.
			if(data.expect_cache && IsCache == true){
				if(m_CachedList.Contains(data) == false){
					m_CachedList.Add(data);
				}
			}
			else{
				data.asset.Unload(unloadAllLoadedObjects);
				data.asset = null;
			}
		}
		if(data.bytes != null) data.bytes = null;
		if(data.state == DownloadData.STATE.LOADED) data.state = DownloadData.STATE.EXISTS;
	}

	/// <summary>
	/// とりあえず利用するコード.
	/// 必要なものはadded
	/// </summary>
	public static DownloadData AddUnload(string file){
		// Returns null when ResourceLoader.NeedDownloadData is false; AddUnload(string[]) drops
		// these nulls.
		if(!ResourceLoader.NeedDownloadData) return null;
		return AddUnload(ABD.GetDataFullPath(file));
	}

	public static DownloadData[] AddUnload(string[] files){
		if(files == null) return null;

		List<DownloadData> datas = new List<DownloadData>();
		for(int i=0; i<files.Length; ++i){
			DownloadData data = AddUnload(files[i]);
			if(data != null) datas.Add(data);
		}

		return datas.ToArray();
	}

	public static DownloadData[] AddUnloadDirectory(string path){
		if(!ResourceLoader.NeedDownloadData) return null;

		List<DownloadData> datas = new List<DownloadData>();
		// The path is read from ABD.DirectoryDictionary with no presence check;
		// ContainsKeyDirectory answers that question.
		foreach(DownloadData data in ABD.DirectoryDictionary[path]){
			DownloadData got_data = AddUnload(data);
			if(got_data != null) datas.Add(got_data);
		}

		return datas.ToArray();
	}

	public static DownloadData[] AddUnloadDirectory(string[] paths){
		if(paths == null) return null;

		List<DownloadData> datas = new List<DownloadData>();
		for(int i=0; i<paths.Length; ++i){
			var newdata = AddUnloadDirectory(paths[i]);
			if(newdata != null){
				datas.AddRange(newdata);
			}
		}

		return datas.ToArray();
	}

	public static DownloadData[] AddUnloadCategory(string category){
		if(!ResourceLoader.NeedDownloadData) return null;

		List<DownloadData> datas = new List<DownloadData>();
		foreach(DownloadData data in ABD.CategoryDictionary[category]){
			DownloadData got_data = AddUnload(data);
			if(got_data != null) datas.Add(got_data);
		}

		return datas.ToArray();
	}

	public static DownloadData[] AddUnloadCategory(string[] categories){
		if(categories == null) return null;

		List<DownloadData> datas = new List<DownloadData>();
		for(int i=0; i<categories.Length; ++i){
			var newdata = AddUnloadCategory(categories[i]);
			if(newdata != null){
				datas.AddRange(newdata);
			}
		}

		return datas.ToArray();
	}

	public static DownloadData[] AddUnloadTag(string tag){
		if(!ResourceLoader.NeedDownloadData) return null;

		List<DownloadData> datas = new List<DownloadData>();
		foreach(DownloadData data in ABD.TagDictionary[tag]){
			DownloadData got_data = AddUnload(data);
			if(got_data != null) datas.Add(got_data);
		}

		return datas.ToArray();
	}

	public static DownloadData[] AddUnloadCategoryTag(string category, string tag){
		if(!ResourceLoader.NeedDownloadData) return null;

		List<DownloadData> datas = new List<DownloadData>();
		foreach(DownloadData data in ABD.TagDictionary[tag]){
			// Keeps only entries whose category exactly matches (case-sensitive) among those
			// carrying the tag.
			if(string.Compare(data.category, category) != 0) continue;

			DownloadData got_data = AddUnload(data);
			if(got_data != null) datas.Add(got_data);
		}

		return datas.ToArray();
	}

	/// <summary>
	/// とりあえず破棄で利用するコード.
	/// 必要なものはunload
	/// </summary>
	public static void Unload(string file, bool unloadAllLoadedObjects){
		if(!ResourceLoader.NeedDownloadData) return;
		Unload(ABD.GetDataFullPath(file), unloadAllLoadedObjects);
	}

	public static void Unload(string[] files, bool unloadAllLoadedObjects){
		if(files == null) return;

		for(int i=0; i<files.Length; ++i){
			Unload(files[i], unloadAllLoadedObjects);
		}
	}

	public static void UnloadDirectory(string path, bool unloadAllLoadedObjects){
		if(!ResourceLoader.NeedDownloadData) return;

		foreach(DownloadData data in ABD.DirectoryDictionary[path]){
			Unload(data, unloadAllLoadedObjects);
		}
	}

	public static void UnloadDirectory(string[] paths, bool unloadAllLoadedObjects){
		if(paths == null) return;

		for(int i=0; i<paths.Length; ++i){
			UnloadDirectory(paths[i], unloadAllLoadedObjects);
		}
	}

	public static void UnloadCategory(string category, bool unloadAllLoadedObjects){
		if(!ResourceLoader.NeedDownloadData) return;

		foreach(DownloadData data in ABD.CategoryDictionary[category]){
			Unload(data, unloadAllLoadedObjects);
		}
	}

	public static void UnloadCategory(string[] categories, bool unloadAllLoadedObjects){
		if(categories == null) return;

		for(int i=0; i<categories.Length; ++i){
			UnloadCategory(categories[i], unloadAllLoadedObjects);
		}
	}

	public static void UnloadTag(string tag, bool unloadAllLoadedObjects){
		if(!ResourceLoader.NeedDownloadData) return;

		foreach(DownloadData data in ABD.TagDictionary[tag]){
			Unload(data, unloadAllLoadedObjects);
		}
	}

	public static void UnloadCategoryTag(string category, string tag, bool unloadAllLoadedObjects){
		if(!ResourceLoader.NeedDownloadData) return;

		foreach(DownloadData data in ABD.TagDictionary[tag]){
			if(string.Compare(data.category, category) != 0) continue;
			Unload(data, unloadAllLoadedObjects);
		}
	}

	/// <summary>
	/// アンロードのコードの終端になる場所になります
	/// </summary>
	public static void UnloadAll(){
		//Check pack assets.
		for(int i=0; i<ABD.Data.Count; ++i){
			DownloadData data = ABD.Data[i];
			if(data == null) continue;

			data.refcount = 0;

			if(data.pack != null){
				if(data.pack.asset != null){
					data.pack.asset.Unload(true);
					data.pack.asset = null;
				}
				if(data.pack.bytes != null) data.pack.bytes = null;
				if(data.pack.state == DownloadData.STATE.LOADED) data.pack.state = DownloadData.STATE.EXISTS;
			}
			else{
				if(data.asset != null){
					data.asset.Unload(true);
					data.asset = null;
				}
				if(data.bytes != null) data.bytes = null;
				if(data.state == DownloadData.STATE.LOADED) data.state = DownloadData.STATE.EXISTS;
			}
		}
		// The cache list is cleared after the walk, so cached entries are no longer tracked.
		m_CachedList.Clear();
	}

	public static bool ContainsKeyData(string file){
		return ABD.DataDictionary.ContainsKey(file);
	}

	public static bool ContainsKeyDirectory(string file){
		return ABD.DirectoryDictionary.ContainsKey(file);
	}

	public static bool ContainsKeyCategory(string file){
		return ABD.CategoryDictionary.ContainsKey(file);
	}

	public static bool ContainsKeyTag(string file){
		return ABD.TagDictionary.ContainsKey(file);
	}
	// ---------- ----------
}

public class DownloadData {
	// don't change value.
	public enum STATE : int { 
		UNKNOWN = -1,
		NOT_EXISTS = 0,
		OBSOLETE = 1,
		DOWNLOADING = 2,
		DL_ERROR = 3,
		/// <summary>
		/// Entries leave LOADED only for EXISTS, in Unload, UnloadExec and UnloadAll.
		/// </summary>
		EXISTS = 4,	// -> unload will be EXISTS
		LOADING = 5,
		LOAD_ERROR = 6,
		LOADED = 7,	// -> unload will be EXISTS. avoid to overwrite asset before unload.
	}

	public STATE state = STATE.UNKNOWN;
	public string type;
	public string file;
	public string ext;
	public string path;
	public long file_size = 0;
	public int language;
	public string category;
	public string id;
	public int revision;
	public string md5;
	public int loader;
	public string[] tags;
	/// <summary>
	/// For packed entries this stays unused; pack.asset holds the bundle instead.
	/// </summary>
	public AssetBundle asset;
	public byte[] bytes;
	public DownloadData pack;
	/// <summary>
	/// Unload and UnloadExec treat a count of 0 or less as released; UnloadAll forces it to 0.
	/// </summary>
	public int refcount = 0;
	public bool expect_cache = false;

	public System.Action<DownloadData> dlgt;
	public bool immediate = false;

	public bool NeedDownload{ get { return (state == STATE.NOT_EXISTS || state == STATE.OBSOLETE || state == STATE.DL_ERROR); } }
	public bool Downloading{ get { return (state == STATE.DOWNLOADING); } }
	public bool Exists{ get { return (state == STATE.EXISTS); } }
	public bool Loading{ get { return (state == STATE.LOADING); } }
	/// <summary>
	/// A packed entry counts as ready once its pack's bundle is loaded; otherwise either raw bytes
	/// or a bundle is enough.
	/// </summary>
	public bool IsReadyToUse{
		get{
			if(pack != null){
				return (pack.asset != null);
			}

			return (bytes != null) || (asset != null); 
		}
	}

	public bool UsedInCurrentLanguage{
		get{
			return  IsCurrentLanguage || IsCommonLanguage;
		}
	}

	public bool IsCommonLanguage{
		get{
			// Language -1 marks an entry used by every language.
			return language == -1;
		}
	}

	public bool IsCurrentLanguage{
		get{
			return language == LocalizationManager.CurrentLanguage;
		}
	}

	/// <summary>
	/// Packed entries update their pack entry's state instead of their own. An unloaded entry is
	/// checked on disk: for example, path "Chara/", file "Hero", ext "prefab" of a non-rawdata type
	/// means "&lt;download&gt;/Chara/Hero.prefab.unity3d". The file is EXISTS only if the MD5
	/// recorded for id equals the manifest md5, OBSOLETE otherwise, and NOT_EXISTS if the file is
	/// absent.
	/// </summary>
	public void CheckState(){
		if(pack != null){
			pack.CheckState();
			return;
		}

		if(IsReadyToUse){
			state = STATE.LOADED;
		}
		else{
			// \Documents\Downloads\Hoge\Hoge.unity3d
			string path = ABD.GetAssetDownloadPath() + this.path + file + "." + ext;
			if(string.Compare(type, "rawdata") != 0) path += ".unity3d";
			if(File.Exists(path)){
				if(ABD.FileMD5.ContainsKey(id) && ABD.FileMD5[id] == md5){
					state = STATE.EXISTS;
				}
				else{
					state = STATE.OBSOLETE;
				}
			}
			else{
				state = STATE.NOT_EXISTS;
			}
		}
	}
}

/// <summary>
/// Indexes for one pack, filled by ResistText: every entry in data_list, by "path+file.ext" in
/// data_dic, and grouped by path, category and tag.
/// </summary>
public class PackData{
	public List<DownloadData> data_list = new List<DownloadData>();
	public Dictionary<string, DownloadData> data_dic = new Dictionary<string, DownloadData>();
	public Dictionary<string, List<DownloadData>> directory_dic = new Dictionary<string, List<DownloadData>>();
	public Dictionary<string, List<DownloadData>> category_dic = new Dictionary<string, List<DownloadData>>();
	public Dictionary<string, List<DownloadData>> tag_dic = new Dictionary<string, List<DownloadData>>();

	public void Clear(){
		data_list.Clear();
		data_dic.Clear();
		directory_dic.Clear();
		category_dic.Clear();
		tag_dic.Clear();
	}
}
