/*
 * Keeps a static cache of ShipGridData keyed by grid ID. The cache is filled either lazily, one ID
 * at a time through ResourceLoader, or all at once by scanning the grid_*.txt files on disk. Each
 * file holds a leading path string followed by the grid data, so SaveGridData and Parse must keep
 * that order. Update, add and remove change only the cache until SaveGridData writes one entry
 * back, and WriteCSV turns the whole cache into a ship-by-level table of grid IDs. Every member
 * shares the one dictionary, so LoadGriDataAll replacing it drops anything added or edited
 * earlier.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

/// <summary>
/// グリッドデータマネージャ
/// </summary>
public class GridDataManager : SingletonBase<GridDataManager>
{

	// データの入ってるファイルのパス
	private const string GRID_DATA_PATH = "Assets/Download/Data/Grid/";
	// 変換したCSVデータの保存場所
	private static readonly string SAVE_CSV_DATA_PATH = "/../tools/Convert/Tool/csv/grid_id_map.csv";

	// グリッドデータ
	private static Dictionary<int, ShipGridData> s_datas = new Dictionary<int, ShipGridData>();


	/// <summary>
	/// 指定したグリッドのデータを返す
	/// </summary>
	public static ShipGridData GetGridData(int grid_id)
	{
		// In test mode with a callback set, the callback supplies the data and the cache is
		// neither read nor filled.
		if (TestDefine.TEST_MODE && TestDefine.TEST_CALLBACK != null) {
			return (ShipGridData)TestDefine.TEST_CALLBACK(grid_id, typeof(ShipGridData));
		}

		if (!s_datas.ContainsKey(grid_id))
		{
			string file_path = GetFilePath(grid_id);
			TextAsset text_asset = ResourceLoader.Load(file_path) as TextAsset;
			// On a failed load the editor is paused and null is returned; nothing is cached, so a
			// later call for the same ID tries the file again.
			if (text_asset == null) {
				Debug.Break();
				return null;
			}

			// The first request for an ID parses the file; later requests return the cached
			// object.
			s_datas.Add(grid_id, Parse(new MemoryStream(text_asset.bytes)));
		}
		return s_datas[grid_id];
	}

	/// <summary>
	/// 読み込んでるアセットパスを取得
	/// </summary>
	public static string GetAssetPath(int grid_id)
	{
		return GetFilePath(grid_id);
	}

	/// <summary>
	/// クリア
	/// </summary>
	public static void Clear()
	{
		s_datas.Clear();
	}


	/// <summary>
	/// 全グリッドデータを読み込む
	/// </summary>
	public static void LoadGriDataAll()
	{
		Dictionary<int, Stream> temp_data = new Dictionary<int, Stream>();

		// datasの下のGridデータのファイルを全て取得する
		string[] grid_file_path = Directory.GetFiles(Application.dataPath + "/../Assets/Download/Data/Grid/", "grid_*.txt");
		foreach (var path in grid_file_path)
		{
			// file名の部分のみ取得
			string file_name = Path.GetFileName(path);

			// ファイル名から、IDを取得する
			MatchCollection collection = Regex.Matches(file_name, @"\d");
			// Every digit in the file name is concatenated in order, so grid_0012.txt yields
			// "0012"; a name with no digits is skipped.
			string grid_id_str = string.Empty;
			foreach (Match match in collection) {
				grid_id_str += match.Value;
			}
			if (string.IsNullOrEmpty(grid_id_str)) {
				continue;
			}

			int id = grid_id_str.ToInt();	// ID

			TextAsset text_asset = ResourceLoader.Load(GRID_DATA_PATH + file_name) as TextAsset;
			if (text_asset == null)
			{
				// 死んでいる場合はデータ無いので飛ばす
				continue;
			}
			// Two files that resolve to the same ID make Dictionary.Add throw.
			temp_data.Add(id, new MemoryStream(text_asset.bytes));
		}

		// データ生成
		s_datas = new Dictionary<int, ShipGridData>(temp_data.Count);
		// The cache is replaced, not merged, so entries from earlier GetGridData or AddGridData
		// calls are dropped.
		foreach (var key in temp_data.Keys) {
			s_datas.Add(key, Parse(temp_data[key]));
		}

		// リソース解放
		foreach(Stream value in temp_data.Values) {
			if(value != null) {
				value.Close();
			}
		}
	}

	/// <summary>
	/// IDのリストを取得
	/// </summary>
	public static int[] GetGridIDs()
	{
		return s_datas.Keys.ToArray();
	}

	public static int NextGridID()
	{
		// Returns the highest key plus one, e.g. keys {3, 7} give 8; with an empty cache First
		// throws InvalidOperationException.
		return s_datas.OrderByDescending(n => n.Key).First().Key + 1;
	}

	public static int GetGridDataCount()
	{
		return s_datas.Count;
	}

	public static void UpdateGridData(int grid_id, ShipGridData data) 
	{
		// The indexer adds the entry when the ID is new and replaces it otherwise.
		s_datas[grid_id] = data;
	}

	public static void AddGridData(ShipGridData data)
	{
		// The new entry's ID comes from NextGridID, so this needs at least one grid already
		// cached.
		s_datas.Add(NextGridID(), data);
	}

	public static void RemoveGridData(int grid_id)
	{
		if(s_datas.ContainsKey(grid_id)) {
			s_datas.Remove(grid_id);
		}
	}

	public static void SaveGridData(int grid_id)
	{
		// The ID must already be cached, or the indexer throws KeyNotFoundException.
		ShipGridData save_data = s_datas[grid_id];
		if(save_data != null) {
			string file_path = GetFilePath(grid_id);

			// 保存
			TextWriter tw = new TextWriter(GetFilePath(grid_id));
			// The path string goes first because Parse reads and discards one string before the
			// grid data.
			tw.WriteString(file_path);
			save_data.TextWrite(tw);
			tw.Close();
		}
	}

	/// <summary>
	/// パース
	/// </summary>
	private static ShipGridData Parse(Stream stream)
	{
		ShipGridData data = new ShipGridData();
		TextReader tr = new TextReader(stream);
		// The leading path written by SaveGridData is read only to move past it.
		string file_path = tr.ReadString();
		data.TextRead(tr);
		tr.Close();

		return data;
	}

	public static void DeleteFile(int grid_id)
	{
		string path = GetFilePath(grid_id);
		if(File.Exists(path)) {
			File.Delete(path);
		}
	}

	/// <summary>
	/// パスを取得
	/// </summary>
	private static string GetFilePath(int grid_id)
	{
		// Pads the ID to four digits, e.g. 12 gives grid_0012.txt; longer IDs print in full.
		return GRID_DATA_PATH + string.Format ("grid_{0:0000}.txt", grid_id);
	}

	private class CSVTempData
	{
		public int lv;
		public int grid_id;
		public CSVTempData(int lv, int grid_id)
		{
			this.lv = lv;
			this.grid_id = grid_id;
		}
	}

	/// <summary>
	/// グリッドデータを元にCSVを作成する
	/// マップ情報
	/// </summary>
	public static void WriteCSV()
	{
		// Groups every cached grid by ship ID together with its level, so each ship's grids can be
		// spread across levels.
		Dictionary<int, List<CSVTempData>> temp_id_map = new Dictionary<int, List<CSVTempData>>();

		// テンポラリなものに整頓
		foreach(var grid_id in s_datas.Keys)
		{
			var data = s_datas[grid_id];
			int ship_id = data.m_ship_id;
			int lv = data.m_level;

			// 存在しなければ生成する
			if(!temp_id_map.ContainsKey(ship_id)) {
				temp_id_map[ship_id] = new List<CSVTempData>();
			}

			// リストに登録
			temp_id_map[ship_id].Add(new CSVTempData(lv, grid_id));
		}
		
		// LVに応じたGridIDの割り振りを作成する
		Dictionary<int, List<int>> id_map = new Dictionary<int, List<int>>(temp_id_map.Count);
		foreach (var id in temp_id_map.Keys)
		{
			List<int> list = new List<int>(SimDef.SHIP_LEVEL_MAX);

			// lvがソートされていない為、ここでソートする
			List<CSVTempData> temp_data = temp_id_map[id];
			temp_data = temp_data.OrderBy(n => n.lv).ToList();

			int lv_index = 0;
			CSVTempData grid_data = temp_data[lv_index];
			int next_lv = GetNextLv(lv_index, temp_data);
			// Each level from 1 to SHIP_LEVEL_MAX gets a grid ID. For example, with (lv 1, grid 5)
			// and (lv 4, grid 8), levels 1–3 get 5 and level 4 onward gets 8, because the index
			// only advances when lv reaches the next listed level.
			for(int lv = 1; lv <= SimDef.SHIP_LEVEL_MAX; lv++) {
				if(lv != 1) {
					if(lv == next_lv && lv_index < temp_data.Count - 1) {
						lv_index++;
						grid_data = temp_data[lv_index];
						next_lv = GetNextLv(lv_index, temp_data);
					}
				}
				list.Add(grid_data.grid_id);
			}
			id_map.Add(id, list);
		}

		// 書き出す
		using (StreamWriter sw = new StreamWriter(Application.dataPath + SAVE_CSV_DATA_PATH)) {
			// The header lists ten level columns whatever SHIP_LEVEL_MAX is. Each row is the ship
			// ID, then one grid ID per level, each followed by a comma.
			sw.WriteLine(",1,2,3,4,5,6,7,8,9,10,LV");	// 枠書き込み
			foreach (var id in id_map.Keys)
			{
				// 頭にIDを入れる
				sw.Write (string.Format ("{0},", id));

				List<int> grid_ids = id_map[id];
				foreach (var grid_id in grid_ids) {
					sw.Write (string.Format ("{0},", grid_id));
				}
				sw.WriteLine();
			}
			sw.WriteLine("ID");	// 枠書き込み
		}
	}

	/// <summary>
	/// 次のLVを取得
	/// </summary>
	private static int GetNextLv(int index, List<CSVTempData> lv_list) 
	{
		// At the last entry the index is not advanced, so that entry's own level comes back.
		if(index < lv_list.Count - 1) {
			index++;	// +1にすることで+1されたインデックスの値を返せる
		}
		return lv_list[index].lv;
	}
}
