/*
 * Loads a drama and the assets it needs, and holds the state that commands read while they parse.
 * Load stores the story, chapter and episode in static fields, then a coroutine fetches the format
 * text, builds a Drama.CommandParser from it and either switches to the drama scene with the
 * collected asset paths or loads those assets and optionally creates the DramaPlayer. RequestInit
 * separately schedules BuildDictionary through m_proc, which Update runs every frame until the
 * data tables are loaded. UnloadCurrent releases what Load brought in and resets the stored state.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DramaDataManager : SingletonBase<DramaDataManager> 
{
	const string CHARACTER_DRAMA_DIR = "CharaStroy";		//キャラ同士のドラマストーリーフォルダ
	static bool s_is_loading = false;
	/// <summary>
	/// IsJoinInValid is true for any nonzero value, and that makes CommandParser append a
	/// JoinInCommand.
	/// </summary>
	public static int s_joinin_hero_id = 0;//===仲間加入できるようにするためのHeroID
	public static bool s_joinin_sent_inbox;
	private CharacterReplacer m_replace_chara;
	private CrewWork m_crew_work;

	/// <summary>
	/// ドラマ読み込み中か
	/// </summary>
	public static bool IsLoading
	{
		get
		{
			return s_is_loading;
		}
	}
	
	/// <summary>
	/// ドラマ読み込みを終了しているか
	/// </summary>
	public static bool IsFinished
	{
		get
		{
			// True only when the player reports done and no load is running.
			return DramaPlayer.IsFinished() && !s_is_loading;
		}
	}
	
	/// <summary>
	/// 仲間加入フラグがあるか
	/// </summary>
	public static bool IsJoinInValid
	{
		get
		{
			return s_joinin_hero_id != 0;
		}
	}

	/// <summary>
	/// 味方入れ替えクラスへのアクセスポート
	/// </summary>
	public CharacterReplacer EnteringHero
	{
		get
		{
			return m_replace_chara;
		}
	}

	/// <summary>
	/// 味方入れ替えクラスへのアクセスポート
	/// </summary>
	public CrewWork EnteringCrew
	{
		get
		{
			return m_crew_work;
		}
	}
	
	/// <summary>
	/// 初期化 (アセット構築も含む)
	/// </summary>
	public void RequestInit()
	{
		// Update keeps calling BuildDictionary each frame until it clears m_proc.Func itself.
		m_proc.Func = BuildDictionary;
	}
	
	public List<int> GetHeroIdList(int chara_id)
	{
		if(m_chara_hero_id.ContainsKey(chara_id) == true)return m_chara_hero_id[chara_id];
		
		return null;
	}
	
	public int GetHeroIdNotMob(int chara_id)
	{
		// Returns the first hero in list order whose is_mob is not 1; 0 means none was found or
		// the character has no list.
		var list = GetHeroIdList(chara_id);
		if(list != null)
		{
			foreach(var hero_id in list)
			{
				var hero = BaseDataManager.GetBaseData().heroList[hero_id];
				if (hero.is_mob == 1)
				{
					continue;
				}
				else
				{
					return hero.id;
				}
			}
		}
		return 0;
	}
	
	/// <summary>
	/// 辞書を生成
	/// </summary>
	private void BuildDictionary()
	{
		// Tables still loading: return and retry on the next Update, leaving m_proc.Func set.
		if(DataTableManager.IsLoading() == true)return;
		// Cleared first so a second call rebuilds the map instead of adding duplicates.
		m_chara_hero_id.Clear();
		
		Dictionary<IPrimaryKey, object> hero_conditions = DataTableManager.GetDatas<ClHeroData>();

		// 対応付けリストの構築
		foreach (KeyValuePair<IPrimaryKey, object> pair in hero_conditions)
		{
			IdKey hero_id = (IdKey)pair.Key;
			ClHeroData hero_condition = (ClHeroData)pair.Value;

			// Skipped: heroes with no character, heroes missing from heroList, and heroes whose
			// personal awaken_level is -1.
			if (hero_condition.character_id == 0)
			{
				continue;
			}

			if (!BaseDataManager.GetBaseData().heroList.ContainsKey(hero_id.id))
			{
				continue;
			}

			var hero = BaseDataManager.GetBaseData().heroList[hero_id.id];
			var personal = BaseDataManager.GetBaseData().heroPersonalList[hero.personal_id];
			if ( personal.awaken_level == -1 )
				continue;	//	覚醒できないキャラはスルー

			ClHeroData data = (ClHeroData)pair.Value;
			// Several heroes can share a character id, so each id maps to a list in the order the
			// table is enumerated.
			if (!m_chara_hero_id.ContainsKey(data.character_id))
			{
				List<int> list = new List<int>();
				list.Add(hero_id.id);
				m_chara_hero_id.Add(data.character_id, list);
			}
			else
			{
				m_chara_hero_id[data.character_id].Add(hero_id.id);
			}
		}
		m_proc.Func = null;
	}

	private void Update()
	{
		if (m_proc.Func != null)
		{
			m_proc.Execute();
		}
	}

		
	/// <summary>
	/// 次のシーンへドラマのシーンから移行
	/// </summary>
	/// <param name="file_path">ドラマファイルのパス</param>
	public void RequestChangeScene_BeforeRTS(string file_path)
	{
		m_is_before_rts = true;
		RequestChangeScene(null, file_path);
	}

	/// <summary>
	/// 前のシーンへドラマのシーンから移行
	/// </summary>
	/// <param name="file_path">ドラマファイルのパス</param>
	public void RequestChangeScene_Back(string file_path)
	{
		var param = new ChangeSceneParam(
			"back",
			SceneManager.Type.Object,
			false,
			false,
			false,
			true,
			true,
			true);
			
		RequestChangeScene(param, file_path);
	}

	/// <summary>
	/// 次のシーンへドラマのシーンから移行
	/// </summary>
	/// <param name="next_scene">移行先のシーン</param>
	/// <param name="file_path">ドラマファイルのパス</param>
	public void RequestChangeScene(ChangeSceneParam next_scene, string file_path)
	{
		// 指定のパスを分解
		var paths = file_path.Split('/');

		m_change_scene_param = next_scene;
		// file_path needs at least three parts split by '/'; "s/c/e" loads story s, chapter c,
		// episode e, and fewer parts throw IndexOutOfRangeException.
		Load(paths[0], paths[1], paths[2], false, 0, true);
	}

	/// <summary>
	/// 次のシーンへドラマのシーンから移行
	/// </summary>
	/// <param name="next_scene">移行先のシーン</param>
	/// <param name="story">ストーリー名</param>
	/// <param name="chapter">チャプター名</param>
	/// <param name="episode">エピソード名</param>
	public void RequestChangeScene(ChangeSceneParam next_scene, string story, string chapter, string episode)
	{
		m_change_scene_param = next_scene;
		Load(story, chapter, episode, false, 0, true);
	}
	
	public void Load(string file_path, bool auto_instantiate = true)
	{
		// 指定のパスを分解
		var paths = file_path.Split('/');
		Load(paths[0], paths[1], paths[2], auto_instantiate);
	}
	
	/// <summary>
	/// ドラマの読み込み
	/// </summary>
	/// <param name="story">ストーリー名</param>
	/// <param name="chapter">チャプター名</param>
	/// <param name="episode">エピソード名</param>
	/// <param name="auto_instantiate">ロード完了後に自動的に生成するか</param>
	/// <param name="user_crew_id">クルー画面で表示するクルーのユーザーID</param>
	/// <param name="transit_drama_scene">フォーマット読み込み後にドラマ用のシーンへ遷移するか</param>
	public void Load(string story, string chapter, string episode, bool auto_instantiate = true, long user_crew_id = 0, bool transit_drama_scene = false)
	{
		string path = string.Format("{0}{1}/{2}/{3}.txt", Drama.LoadRequierment.FormatPath, story, chapter, episode);
		m_format_path = path;
		s_Story = story;
		s_Chapter = chapter;
		s_Episode = episode;

		// With a zero id an earlier CrewWork is kept; only UnloadCurrent clears it.
		if (user_crew_id != 0)
		{
			m_crew_work = new CrewWork(user_crew_id);
		}
		
		this.auto_instantiate = auto_instantiate;
		
		// On an inactive object no coroutine starts, so nothing loads, s_is_loading stays as it
		// was and no spinner shows.
		if( this.gameObject.activeSelf )
		{
			s_is_loading = true;
			SystemFunction.ShowIndicator(true, Spinner.Msg.Loading);
			StartCoroutine( DownloadOrLoadFormat(transit_drama_scene) );
		}
	}
	
	/// <summary>
	/// フォーマットを後からダウンロードするかその場で読み込む
	/// </summary>
	/// <returns>The or load format.</returns>
	IEnumerator DownloadOrLoadFormat(bool transit_darama_scene)
	{
		AssetBundleManager.LoadFile(m_format_path,false);
		// Polls once per frame until the asset bundle manager reports done.
		while (!AssetBundleManager.IsDone)
		{
			yield return null;
		}
		
		// 新規フォーマットの解析
		this.Parse();
		// Both branches need m_parser: ChangeScene hands its asset paths to the drama scene, while
		// the other branch loads them here first.
		if (transit_darama_scene)
		{
			s_is_loading = false;
			SystemFunction.ShowIndicator(false, Spinner.Msg.Loading);
			ChangeScene();
		}
		else
		{
			// もう一度アセット読み込みを始める
			StartCoroutine(this.DownloadOrLoadAssets());
		}
	}
	
	public void SetReplaceChara(int story_main_hero_id = 0)
	{
		// A nonzero hero id creates a new CharacterReplacer; set it before Load, because
		// PutCharaCommand consults EnteringHero while the format is parsed.
		if (story_main_hero_id != 0)
		{
			m_replace_chara = new CharacterReplacer(story_main_hero_id);
		}
		else
		{
			m_replace_chara = null;
		}
	}
	
	/// <summary>
	/// フォーマットを解析
	/// </summary>
	private void Parse()
	{
		// s_Story and s_Chapter were set in Load, and TEXT commands build their paths from them
		// while this parser runs.
		TextAsset data = (TextAsset)ResourceLoader.Load(m_format_path);
		m_parser = new Drama.CommandParser(data.text);
	}
	
	/// <summary>
	/// ドラマ用のシーンへ遷移する
	/// </summary>
	private void ChangeScene()
	{
		SceneManager.ChangeScene(
			"drama",
			SceneManager.Type.Object,
			false,
			false,
			false,
			true,
			true,
			true,
			new KeyValuePair<string, object>(string.Empty, m_parser.GetLoadAssetPaths()));
	}
	
	/// <summary>
	/// ドラマのアセットバンドルをダウンロードまたはロード
	/// </summary>
	private IEnumerator DownloadOrLoadAssets()
	{
		var dict = new Dictionary<string, object>();
		// The empty key carries the parsed path enumerator as the only entry of the load request.
		dict[string.Empty] = m_parser.GetLoadAssetPaths();
		AssetBundleManager.Load("drama", dict);
		while (!AssetBundleManager.IsDone )
		{
			yield return null;
		}
		
		s_is_loading = false;
		SystemFunction.ShowIndicator(false, Spinner.Msg.Loading);
		
		if (this.auto_instantiate)
		{
			InstantiateDrama();
		}
	}
	
	/// <summary>
	/// ドラマのオブジェクトを生成
	/// </summary>
	public DramaPlayer InstantiateDrama()
	{
		// Returns null when no format has been parsed yet or after UnloadCurrent.
		if (m_parser == null)
		{
			return null;
		}
		
		return DramaPlayer.Instantiate(m_parser);
	}
	
	/// <summary>
	/// 現在ロードしているドラマをアンロードする
	/// </summary>
	public void UnloadCurrent()
	{
		if (m_parser != null)
		{
			var dict = new Dictionary<string, object>();
			// Unloads with the same path list that was loaded, then releases the format file
			// itself.
			dict[string.Empty] = m_parser.GetLoadAssetPaths();
			AssetBundleManager.Unload("drama", dict);
			AssetBundleData.Unload(m_format_path,true);
		}
		
		m_parser = null;
		m_format_path = string.Empty;
		s_Story = string.Empty;
		s_Chapter = string.Empty;
		s_Episode = string.Empty;
		
		// EnteringHero and the join-in fields are left untouched.
		this.auto_instantiate = true;
		m_crew_work = null;
		
		s_is_loading = false;
	}
	
	/// <summary>
	/// 現在のストーリー
	/// </summary>
	public static string s_Story = string.Empty;
	
	public static string s_Chapter = string.Empty;
	
	public static string s_Episode = string.Empty;

	public int m_personal_hero_id = 0;
	
	/// <summary>
	/// キャラクターIDをキー値にするヒーローIDリストの辞書
	/// </summary>
	Dictionary<int, List<int>> m_chara_hero_id = new Dictionary<int, List<int>>();
	
	string m_format_path = string.Empty;
	
	Drama.CommandParser m_parser;
	
	Procedure m_proc = new Procedure();
	
	public ChangeSceneParam m_change_scene_param;
	public bool m_is_before_rts = false;
	
	bool auto_instantiate = true;
}
