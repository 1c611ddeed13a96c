/*
 * Keeps every loaded data table and every localized text entry in static dictionaries and serves
 * lookups from them. Loader components register through Add, then hand their parsed tables to
 * AddData or AddText. On removal, a table or text set is dropped only if no loader still
 * registered claims the same type or file. Lookups reuse one shared key object per key kind and
 * return null when the type was never loaded or the key is absent. LoadCommonLoad rebuilds the
 * common loaders on the singleton's GameObject, and Load and Unload add or drop scene-specific
 * ones by scene name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



/// <summary>
/// データテーブル管理クラス.
/// </summary>
public class DataTableManager : SingletonBase<DataTableManager>
{
	/// <summary>
	/// データ群.
	/// </summary>
	private static Dictionary<Type, Dictionary<IPrimaryKey, object>> s_datas = new Dictionary<Type, Dictionary<IPrimaryKey, object>>();
	/// <summary>
	/// 文字データ群.
	/// </summary>
	private static Dictionary<IPrimaryKey, object> s_texts = new Dictionary<IPrimaryKey, object>();
	/// <summary>
	/// Listデータコンポーネント群.
	/// </summary>
	private static List<DataTableLoader> s_table_loader_list = new List<DataTableLoader>();
	private static List<DataTextLoader> s_text_loader_list = new List<DataTextLoader>();

	/// <summary>
	/// id比較用キー.
	/// </summary>
	private static IdKey s_id_comp = new IdKey(-1);
	/// <summary>
	/// ペアid比較用キー.
	/// </summary>
	private static PairIdKey s_pair_comp = new PairIdKey(-1, -1);
	/// <summary>
	/// レベルid比較用キー.
	/// </summary>
	private static LevelKey s_level_comp = new LevelKey(-1, 0);



	/// <summary>
	/// Awake.
	/// </summary>
	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();
	}

	/// <summary>
	/// Releases resources and other cleanup operations before the we are destroyed.
	/// このクラスは破棄される予定がないので呼ばれない
	/// </summary>
	protected override void OnSingletonDestroy()
	{
		base.OnSingletonDestroy();
	}


	/// <summary>
	/// 指定の型のデータがロード済みか調べます.
	/// </summary>
	private static bool IsDataLoaded( Type type )
	{
		// A type counts as loaded only when AddData stored a non-empty table for it, since null or
		// empty tables are never added.
		if( !s_datas.ContainsKey( type ) ) return false;
		return true;
	}



	/// <summary>
	/// データテーブルから、指定IDのレコードを返します.
	/// </summary>
	public static T GetData<T>( int id ) where T : BinaryData
	{
		//テストメニュー
		if (TestDefine.TEST_MODE == true && TestDefine.TEST_CALLBACK != null)
		{
			// In test mode with a callback set, the callback supplies every record and the stored
			// tables are not consulted; the non-generic overload below has no such shortcut.
			return (T)TestDefine.TEST_CALLBACK( id, typeof(T) );
		}

		return (T)GetData( typeof(T), id );
	}

	/// <summary>
	/// データテーブルから、指定IDのレコードを返します.
	/// </summary>
	public static BinaryData GetData( Type type, int id )
	{
		// 指定の型のデータが読み込まれていなかったら
		// Initializerに何か誤りがあるかインポートファイルが存在しないかだと思われ.
		if( !IsDataLoaded( type ) ) return null;

		IDictionary<IPrimaryKey, object> tbl = s_datas[type];

		// The shared key is overwritten before each lookup instead of allocating a new one, so
		// after the call it still holds the last id asked for.
		s_id_comp.id = id;

		// 指定のレコードが無かったら（IDミス？）.
		if( !tbl.ContainsKey( s_id_comp ) ) return null;

		// 指定のレコードが見つかったのでそれを返す.
		return (BinaryData)tbl[s_id_comp];
	}

	/// <summary>
	/// データテーブルから、指定IDのレコードを返します.
	/// </summary>
	public static T GetData<T>( int id_1, int id_2 ) where T : PairIdRecord
	{
		if (TestDefine.TEST_MODE == true && TestDefine.TEST_CALLBACK != null)
		{
			return (T)TestDefine.TEST_CALLBACK( id_1, typeof(T), id_2 );
		}
		// 指定の型のデータが読み込まれていなかったら
		// Initializerに何か誤りがあるかインポートファイルが存在しないかだと思われ.
		if( !IsDataLoaded( typeof(T) ) ) return null;

		// Both fields must be set before the lookup, or a stale id_2 from an earlier call would
		// select another record.
		s_pair_comp.id_1 = id_1;
		s_pair_comp.id_2 = id_2;

		IDictionary<IPrimaryKey, object> tbl = s_datas[typeof(T)];

		// 指定のレコードが無かったら（IDミス？）.
		if( !tbl.ContainsKey( s_pair_comp ) ) return null;

		// 指定のレコードが見つかったのでそれを返す.
		return (T)tbl[s_pair_comp];
	}
	/// <summary>
	/// 指定のタイプのすべてのデータを引く
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <returns></returns>
	public static Dictionary<IPrimaryKey,object> GetDatas<T>() 
	{
		if (TestDefine.TEST_MODE == true && TestDefine.TEST_CALLBACK != null)
		{
			return new Dictionary<IPrimaryKey, object>();
		}
		// 指定の型のデータが読み込まれていなかったら
		// Initializerに何か誤りがあるかインポートファイルが存在しないかだと思われ.
		if( !IsDataLoaded( typeof(T) ) ) return null;


		// This is the stored table itself, not a copy, so a caller that adds or removes entries
		// changes what every later lookup sees.
		return s_datas[typeof(T)];
	}

	/// <summary>
	/// データテーブルから、指定IDのレコードを返します.
	/// </summary>
	public static T GetLevelData<T>( int id, int level ) where T : LevelRecord
	{
		//テストメニュー
		if (TestDefine.TEST_MODE == true && TestDefine.TEST_CALLBACK != null)
		{
			return (T)TestDefine.TEST_CALLBACK( id, typeof(T), level );
		}

		// 指定の型のデータが読み込まれていなかったら
		// Initializerに何か誤りがあるかインポートファイルが存在しないかだと思われ.
		if( !IsDataLoaded( typeof(T) ) ) return null;

		s_level_comp.id = id;
		s_level_comp.level = level;

		IDictionary<IPrimaryKey, object> tbl = s_datas[typeof(T)];

		// 指定のレコードが無かったら（IDミス？）.
		if( !tbl.ContainsKey( s_level_comp ) ) return null;

		// 指定のレコードが見つかったのでそれを返す.
		return (T)tbl[s_level_comp];
	}

	/// <summary>
	/// データテーブルに格納されているデータの数を返します.
	/// </summary>
	public static int GetDataCount( Type type )
	{
		// 指定の型のデータが読み込まれていなかったら
		// Initializerに何か誤りがあるかインポートファイルが存在しないかだと思われ.
		if( !IsDataLoaded( type ) ) return 0;

		IDictionary<IPrimaryKey, object> tbl = s_datas[type];

		// An unloaded type reports 0, the same count an empty table would give, because empty
		// tables are never stored.
		return tbl.Count;
	}

	
	/// <summary>
	/// 文字データテーブルから指定IDのメッセージを取得します.
	/// </summary>
	public static string GetText( int uid )
	{
		// Text lookups share the same id key object as GetData and ignore test mode; a missing id
		// returns null rather than an empty string.
		s_id_comp.id = uid;

		// 指定のレコードが無かったら（IDミス？）.
		if( !s_texts.ContainsKey( s_id_comp ) )
		{
			return null;
		}

		// 指定のレコードが見つかったのでそれを返す.
		return (string)s_texts[s_id_comp];
	}




	// ↓↓↓↓ 以下、TableLoaderから使用 ↓↓↓↓

	/// <summary>
	/// データを追加
	/// </summary>
	public static void AddData( Type data_type, Dictionary<IPrimaryKey, object> data )
	{
		// Null or empty tables are ignored, and for a type already present the first table stays
		// and the new one is dropped.
		if( data == null || data.Count <= 0 ) return;

		// 既に存在したらキャンセル.
		if( s_datas.ContainsKey( data_type ) ) return;

		// データを追加.
		s_datas.Add( data_type, data );
	}

	/// <summary>
	/// データを除去
	/// </summary>
	public static void RemoveData( Type data_type, Dictionary<IPrimaryKey, object> data )
	{
		if( data.Count <= 0 ) return;

		// 他のローダが参照している場合はキャンセル.
		foreach( DataLoaderBase loader in s_table_loader_list )
		{
			DataTableLoader tmp = loader as DataTableLoader;
			// Remove takes the departing loader off the list first, so only other loaders whose
			// DataDefine still names this type keep the table alive.
			if( tmp != null && tmp.DataDefine.ContainsValue( data_type ) ) return;
		}

		s_datas.Remove(data_type);
	}

	/// <summary>
	/// 文字データを追加
	/// </summary>
	public static void AddText( Dictionary<IPrimaryKey, object> data )
	{
		// When two files define the same id, the entry added first is kept and later ones are
		// skipped silently.
		foreach( KeyValuePair<IPrimaryKey, object> p in data )
		{
			if( !s_texts.ContainsKey( p.Key ) )
			{
				s_texts.Add( p.Key, p.Value );
			}
		}
	}

	/// <summary>
	/// 文字データを除去
	/// </summary>
	public static void RemoveText( string file_name, Dictionary<IPrimaryKey, object> data )
	{
		// 他のローダが読み込んでいる場合はキャンセル.
		foreach( DataTextLoader loader in s_text_loader_list )
		{
			foreach( string fname in loader.FileNames )
			{
				// If another registered text loader lists the same file name, the shared entries
				// stay; otherwise every key of this file's table is removed.
				if( fname.Equals( file_name ) ) return;
			}
		}

		// 上記以外の場合は除去.
		foreach( KeyValuePair<IPrimaryKey, object> p in data )
		{
			s_texts.Remove( p.Key );
		}
	}



	public static void Add( DataTableLoader loader )
	{
		// Loaders are deduplicated by concrete type, so a second component of the same class is
		// not registered and its tables never block removal.
		if( s_table_loader_list.Exists( ( i ) => {
			return i.GetType() == loader.GetType();
		} ) ) return;
		s_table_loader_list.Add( loader );
	}

	public static void Add( DataTextLoader loader )
	{
		if( s_text_loader_list.Exists( ( i ) => {
			return i.GetType() == loader.GetType();
		} ) ) return;
		s_text_loader_list.Add( loader );
	}

	public static void Remove( DataTableLoader loader )
	{
		// The loader leaves the list before its tables are removed, because RemoveData and
		// RemoveText scan these lists and its own entry would otherwise keep its data in place.
		s_table_loader_list.Remove( loader );

		// 参照されている数表が無いならば削除（しながらデータを除去しないようにしている）.
		if( loader.Datas == null ) return;

		foreach( KeyValuePair<System.Object, Dictionary<IPrimaryKey, System.Object>> p in loader.Datas )
		{
			// Each Datas key here is cast to the record Type that AddData was given.
			RemoveData( (System.Type)p.Key, p.Value );
		}
	}

	public static void Remove( DataTextLoader loader )
	{
		s_text_loader_list.Remove( loader );

		// 参照されている文字数表が無いならば削除（しながらデータを除去しないようにしている）.
		if( loader.Datas == null ) return;

		foreach( KeyValuePair<System.Object, Dictionary<IPrimaryKey, System.Object>> p in loader.Datas )
		{
			// Text loaders key Datas by file name, as DataTextLoader.ToDictionary stores it, and
			// RemoveText matches on that name.
			RemoveText( (string)p.Key, p.Value );
		}
	}


	public static bool IsLoading()
	{
		foreach( DataLoaderBase loader in s_table_loader_list )
		{
			// Returns true while any registered loader of either kind reports IsLoading, so
			// callers can wait until every table and text file is in.
			if( loader.IsLoading ) return true;
		}

		foreach( DataTextLoader loader in s_text_loader_list )
		{
			if( loader.IsLoading ) return true;
		}

		return false;
	}


	/// <summary>
	/// 最初からバンドルにあるデータをロードする
	/// どのシーンでも使うやつ
	/// </summary>
	public static void LoadCommonLoad() 
	{
		// Existing loaders on the manager's GameObject and its children are unregistered first, so
		// their tables and texts leave the shared dictionaries before new loaders arrive.
		DataTableLoader[] loaders = Instance.gameObject.GetComponentsInChildren<DataTableLoader>();
		foreach(DataTableLoader loader in loaders)
		{
			Remove(loader);
			loader.Destroy();
		}
		
		DataTextLoader[] loaders2 = Instance.gameObject.GetComponentsInChildren<DataTextLoader>();
		foreach(DataTextLoader loader in loaders2)
		{
			Remove(loader);
			loader.Destroy();
		}
		
		// まずはステータス画面で必要なバイナリをロード.
		Instance.gameObject.AddComponent<CommonTblLoad>();
		// New loaders are added only after the old ones were removed above, so AddData does not
		// reject their types as already present.
		Instance.gameObject.AddComponent<CommonTextLoad>();

		// バトルで必要なバイナリをロード.
		Instance.gameObject.AddComponent<BtlTblLoad>();

		//ドラマのかいしほー
		if (DramaDataManager.Instance != null)
			DramaDataManager.Instance.RequestInit();

	}

	/// <summary>
	/// シーン名から読み込むデータが決まる
	/// </summary>
	public static bool Load( string scene )
	{
		// Unknown scene names return false; map, event_map and expedition_map all share LoadMap.
		switch( scene )
		{
		case "logo":		return DataTableManager.LoadLogo();
		case "title":		return DataTableManager.LoadTitle();
		case "battle":		return DataTableManager.LoadBattle();
		case "sim":			return DataTableManager.LoadSim();
		case "map":		    return DataTableManager.LoadMap();
		case "event_map":		    return DataTableManager.LoadMap();
		case "expedition_map":		    return DataTableManager.LoadMap();
		case "edit":		return DataTableManager.LoadEdit();
		}

		return false;
	}
	
	/// <summary>
	/// シーン名から削除するデータが決まる（共通データ以外
	/// </summary>
	public static void Unload( string scene )
	{
		// Only title and edit remove anything, namely the EditTblLoad component their Load added;
		// other scenes and unknown names do nothing.
		switch( scene )
		{
		case "logo":		DataTableManager.UnloadLogo();			break;
		case "title":		DataTableManager.UnloadTitle();			break;
		case "battle":		DataTableManager.UnloadBattle();		break;
		case "sim":			DataTableManager.UnloadSim();			break;
		case "event_map":		DataTableManager.UnloadMap();			break;
		case "expedition_map":	DataTableManager.UnloadMap();			break;
		case "map":		    DataTableManager.UnloadMap();           break;
		case "edit":		DataTableManager.UnloadEdit();			break;
		}
	}
	
	private static bool LoadLogo()
	{
		
		return true;
	}

	private static void UnloadLogo()
	{
	}

	
	private static bool LoadTitle()
	{
		Instance.gameObject.AddComponent<EditTblLoad>();

		return true;
	}
	
	
	private static void UnloadTitle()
	{
		// Title removes the loader through its own Destroy method, while UnloadEdit uses Unity's
		// Object.Destroy on the component.
		DataTableManager.Instance.GetComponent<EditTblLoad>().Destroy();
	}
	
	
	private static bool LoadBattle()
	{
		return true;
	}
	

	private static void UnloadBattle()
	{
	}

	
	private static bool LoadMap()
	{
		
		return true;
	}
	
	
	private static void UnloadMap()
	{
	}
	
	
	private static bool LoadSim()
	{
		return true;
	}

	private static void UnloadSim()
	{
	}


	private static bool LoadEdit()
	{
		Instance.gameObject.AddComponent<EditTblLoad>();

		return true;
	}

	private static void UnloadEdit()
	{
		Destroy(Instance.GetComponent<EditTblLoad>());
	}

}
