/*
 * Runs a fixed sequence of tutorial steps against the server, then compares each captured server
 * response with the saved JSON of the same name and optionally writes the new JSON and two CSV
 * files. Start logs in, resets the account and turns on the JSON interceptor. It then runs every
 * entry of m_actions in order; after each one it compares that action's captured JSON and dumps it
 * when dump_on is set. The static counters s_stamina, s_gold, s_plunder_gold and
 * s_replace_data_index carry state from one action to the next. The replacement functions use that
 * state to overwrite values that differ between runs before the JSON is written. Update reports
 * the result to the integration test once Start has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using UnityEngine;
using LitJson;

/// <summary>
/// チュートリアルのjsonを保存する
/// シーン0～RTS2開始まで
/// 保存場所 : config/data/tutorial_json
/// ✳IntegrationTestシーンにてマルチデバイスビルドで実行する
/// </summary>
public class TutorialJSONDumper : MonoBehaviour
{
	/// <summary>
	/// When true, every action's JSON and the end-of-tutorial CSV files are written, and the test
	/// passes even if differences were found; when false, only the comparison runs and any
	/// difference fails the test.
	/// </summary>
	protected bool dump_on = true;
	/// <summary>
	/// Set as the last step of Start; until then Update reports nothing.
	/// </summary>
	private bool test_finish = false;
	private bool test_ok = true;

	protected virtual IEnumerator Start()
	{
		Debug.Log("============ TutorialJSONDumper START ============");

		// 差分チェック結果
		List<JSONDumper.CheckUpdatedResult> check_upd_result = new List<JSONDumper.CheckUpdatedResult>();

		// ログイン
		yield return StartCoroutine(Login());

		// アカウント初期化
		yield return StartCoroutine(InitAccount());

		// JSONをインターセプト
		SingletonBase<TutorialJSONInterceptor>.Instance.Enable = true;

		// Order matters: each RTSAction advances s_replace_data_index and changes s_gold and
		// s_stamina, and later dumpers read those values.
		foreach ( ActionBase action in m_actions )
		{
			yield return StartCoroutine(action.Start());

			// IsUpdated makes each dumper fetch its JSON from the interceptor, so it has to run
			// before Dump, which writes the JSON captured here.
			if ( action.IsUpdated() )
			{
				check_upd_result.AddRange(action.GetCheckUpdatedResult);
			}

			if(dump_on)
			{
				action.Dump();
			}

			// Cleared after every action, including actions whose JSON was not dumped.
			SingletonBase<TutorialJSONInterceptor>.Instance.ClearJSON();
		}

		// CSVデータ書き込み
		if ( dump_on ) {
			// Runs after all actions, so s_gold holds its final value and s_replace_data_index is
			// 1, which selects the end-of-tutorial replacement entry.
			WirteCSV_TutorialEnd();
		}

		// 差分が１つでもあったらテスト失敗
		if ( check_upd_result.Count > 0 ) {
			Debug.LogWarning("=== チュートリアルJSONに差分があります. === ");
			// Only results in the Updated state are logged; Same results are also stored in the
			// list, but only Updated ones are printed.
			foreach ( JSONDumper.CheckUpdatedResult result in check_upd_result ) {
				if ( result.state == JSONDumper.CheckUpdatedResult.State.Updated ) {
					Debug.LogWarning(result.message);
				}
			}
			test_ok = false;
		}
		else {
			Debug.Log("=== チュートリアルJSONに差分はありません. ===");
			test_ok = true;
		}

		test_finish = true;
	}

	void Update()
	{
		if ( test_finish ) {
			// With dump_on set the test always passes, because the new files are being recorded as
			// the baseline.
			if ( dump_on || test_ok ) {
				IntegrationTest.Pass(gameObject);
			}
			else {
				IntegrationTest.Fail(gameObject);
			}

			Debug.Log("============ TutorialJSONDumper END ============");
		}
		
	}

	IEnumerator Login()
	{
		// The accessor component reports readiness through the static ReadyToTest flag, which is
		// checked every 0.2 seconds; after that there is a further fixed 3-second wait.
		gameObject.AddComponent<TestNetWorkAccessor>();

		while ( !TestNetWorkAccessor.ReadyToTest ) {
			yield return new WaitForSeconds(0.2f);
		}
		// ログイン内部処理が走っているため待機
		yield return new WaitForSeconds(3f);
	}

	IEnumerator InitAccount()
	{
		// The request is asynchronous; IsDone is set by the response callback and is polled once
		// per frame.
		DbgInitAccount dbg_init = new DbgInitAccount();

		dbg_init.Request();

		while ( !dbg_init.IsDone ) {
			yield return null;
		}

		if ( !dbg_init.IsSuccess ) {
			throw new Exception("DbgInitAccount通信に失敗しました.");
		}

		// Passing false keeps the server's stamina and gold in the local data, so the values
		// recorded below become the starting values for s_stamina and s_gold.
		GetUserData get_user_data = new GetUserData(false);

		get_user_data.Request();

		while ( !get_user_data.IsDone ) {
			yield return null;
		}

		if ( !get_user_data.IsSuccess ) {
			throw new Exception("GetUserData通信に失敗しました.");
		}

		// 所持リソース記録
		s_stamina = UserDataManager.Param.stamina;
		s_gold	  = UserDataManager.Param.gold;
	}

	#region ACTIONS
	/// <summary>
	/// For example, UserData_RTS1 runs while s_replace_data_index is -1, so the level and hero
	/// replacements are skipped; RTS1 raises it to 0 for RTS1_RESULT, UserData_Map1 and
	/// UserData_RTS2; RTS2 raises it to 1 for RTS2_RESULT and later steps. The final action has no
	/// dumpers and only changes state.
	/// </summary>
	private ActionBase[] m_actions = new ActionBase[]
	{
		// RTS1開始前
		new GetUserDataAction_RTS1(
			new JSONDumper("UserData_RTS1", "GetUserData", FuncReplaceJSON_UserData)
		),
		// RTS1
		new RTSAction(101, false,
			new JSONDumper("RTS1_START", "StartQuestBattle", FuncReplaceJSON_is_drop),
			new JSONDumper("RTS1_END", "EndQuestBattle", FuncReplaceJSON_user_param_tag_rts_start),
			new JSONDumper("RTS1_RESULT", "GetUserData", FuncReplaceJSON_UserData)
		),

		// MAP1開始前
		new GetUserDataAction_MAP1(
			new JSONDumper("UserData_Map1", "GetUserData", FuncReplaceJSON_UserData)
		),

		// RTS2開始前
		new GetUserDataAction_RTS2(
			new JSONDumper("UserData_RTS2", "GetUserData", FuncReplaceJSON_UserData)
		),
		// RTS2
		new RTSAction(102, true,
			new JSONDumper("RTS2_START", "StartQuestBattle", FuncReplaceJSON_is_drop, FuncReplaceJSON_plunder_gold),
			new JSONDumper("RTS2_END", "EndQuestBattle", FuncReplaceJSON_user_param_tag_rts_start),
			new JSONDumper("RTS2_RESULT", "GetUserData", FuncReplaceJSON_UserData)
		),

		// MAP2開始前
		new GetUserDataAction_MAP2(
			new JSONDumper("UserData_Map2", "GetUserData", FuncReplaceJSON_UserData)
		),

		// SIM1開始前
		new GetUserDataAction_SIM1(
			new JSONDumper("UserData_Sim1", "GetUserData", FuncReplaceJSON_UserData)
		),

		// チュートリアル終了時
		new GetUserDataAction_End()
	};
	#endregion

	#region JSONDUMPER
	/// <summary>
	/// Holds one saved file name and one server action name. CheckUpdated captures the response for
	/// that action and compares it structurally with the saved file. Dump then applies the
	/// replacement functions and writes the captured text to the file.
	/// </summary>
	private class JSONDumper
	{
		private string m_json_file_name;
		private string m_sv_aciton_name;
		private string m_json;

		/// <summary>
		/// Applied in array order. A FuncReplaceJSON_UserData array passed as the single params
		/// argument becomes this array itself.
		/// </summary>
		private FuncReplaceJSON[] Funcs;
		private List<string> m_messages;

		private CheckUpdatedResult m_result;
		/// <summary>
		/// Starts as Same and is only ever set to Updated.
		/// </summary>
		private CheckUpdatedResult.State m_state;
		
		public JSONDumper(string json_file_name, string sv_aciton_name, params FuncReplaceJSON[] funcs)
		{
			m_json_file_name = json_file_name;
			m_sv_aciton_name = sv_aciton_name;
			Funcs = funcs;

			m_messages  = new List<string>();
			m_state		= CheckUpdatedResult.State.Same; 
		}
		/// <summary>
		/// Pairs the outcome of one comparison with the text that is logged when the outcome is
		/// Updated.
		/// </summary>
		public class CheckUpdatedResult
		{
			public enum State
			{
				Same, 
				Updated
			}

			public CheckUpdatedResult(State state, string message)
			{
				this.state = state;
				this.message = message;
			}
			public State state { get; private set; }
			public string message { get; private set; }
		}

		/// <summary>
		/// 共通処理用のFuncList
		/// </summary>
		private static readonly FuncReplaceJSON[] CommonFuncs = new FuncReplaceJSON[]
		{
			FuncReplaceJSON_comma
		};

		/// <summary>
		/// 差分をチェックする
		/// </summary>
		public CheckUpdatedResult CheckUpdated()
		{
			// Stored in m_json, which Dump later reads, so Dump writes whatever this call
			// captured.
			m_json = SingletonBase<TutorialJSONInterceptor>.Instance.GetJSON(m_sv_aciton_name);
			_CheckUpdated();

			if ( m_state == CheckUpdatedResult.State.Updated ) {
				
				// Detail messages are appended straight after the header sentence, each followed
				// by CRLF.
				string msg = string.Format("{0}.jsonが更新されました.", m_json_file_name);
				foreach ( string umsg in m_messages ) {
					msg += umsg + "\r\n";
				}

				m_result = new CheckUpdatedResult(m_state, msg);
			}
			else {
				m_result = new CheckUpdatedResult(m_state, string.Format("{0}.jsonに変更はありません.", m_json_file_name));
			}

			return m_result;
		}

		/// <summary>
		/// jsonファイル出力
		/// </summary>
		public void Dump()
		{
			// Per-dumper functions run first and the comma splitter runs last. The replacement
			// regexes use '.', which does not match a newline, so splitting lines first would stop
			// patterns such as the campaign and hero blocks from matching.
			if(Funcs != null)
			{
				foreach(FuncReplaceJSON func in Funcs)
				{
					m_json = func(m_json);
				}
			}
			if ( CommonFuncs != null ) {
				foreach ( FuncReplaceJSON func in CommonFuncs ) {
					m_json = func(m_json);
				}
			}

			try {
				// Any write error is logged and then rethrown, which stops the coroutine that
				// called Dump.
				using ( StreamWriter sw = new StreamWriter(TutorialJSONLoader.GetSavePath(m_json_file_name)) ) {
					sw.Write(m_json);
				}
				Debug.Log(string.Format("JSONファイルを出力しました.FILE:{0}.json", m_json_file_name));
			}
			catch ( Exception e ) {
				Debug.LogError(string.Format("JSONファイル出力に失敗しました.FILE:{0}.json", m_json_file_name));
				Debug.LogException(e);
				throw e;
			}
		}

		private void _CheckUpdated()
		{
			// レスポンスが取れていない場合はスキップ
			if ( string.IsNullOrEmpty(m_json) ) {
				// With no captured response the state stays Same, so a missing response never
				// counts as a difference.
				return;
			}

			// The old side is the saved file and the new side is the captured response. Both are
			// parsed into nested dictionaries, lists and values.
			Dictionary<string, object> src = GetOldJSON();
			Dictionary<string, object> dst = GetNewJSON();
			// 現在JSONファイルがない場合はスキップ
			if ( src == null ) {
				return;
			}

			// JSONのチェック
			_CheckUpdated(src, dst, "root");
		}

		/// <summary>
		/// 指定プロパティの比較
		/// </summary>
		private void _CheckUpdated(object src, object dst, string prop_name)
		{
			// ディクショナリ
			if ( src is Dictionary<string, object> ) {
				// NO_CHK_LIST is applied by key name at every depth, both when counting keys and
				// when walking them.
				if ( dst is Dictionary<string, object> ) {

					Dictionary<string, object> ss = ( Dictionary<string, object> )src;
					Dictionary<string, object> ds = ( Dictionary<string, object> )dst;

					// チェック対象外のプロパティを除いた要素数が一致しているかチェック
					int src_count = ss.Keys.Where(key => !NO_CHK_LIST.Contains(key)).Count();
					int dst_count = ds.Keys.Where(key => !NO_CHK_LIST.Contains(key)).Count();

					// For example, old {a:1, res:5} and new {a:1, b:2} give counts 1 and 2, so the
					// object is reported as Updated without checking any of its children.
					if ( src_count != dst_count ) {
						m_messages.Add(string.Format("{0}の{1}のプロパティ数が一致しません. OLD_JSON:{2} NEW_JSON:{3}", m_json_file_name, prop_name, src_count, dst_count));
						m_state = CheckUpdatedResult.State.Updated;
						return;
					}

					// 各プロパティごとにJSON構成が一致しているかチェック
					foreach ( string key in ss.Keys ) {
						// チェック対象外のプロパティはスキップ
						if ( NO_CHK_LIST.Contains(key) ) {
							continue;
						}
						// 該当プロパティが存在するかチェック
						if ( !ds.ContainsKey(key) ) {
							// Returns at once, so the remaining keys of this object are not
							// checked; the message names the parent property, not the missing key.
							m_messages.Add(string.Format("{0}の{1}が存在しません.", m_json_file_name, prop_name));
							m_state = CheckUpdatedResult.State.Updated;
							return;
						}
						// A mismatch in a child does not stop this loop, so several differing
						// siblings can each add a message.
						object ss_p = ss[key];
						object ss_d = ds[key];
						// プロパティの比較
						_CheckUpdated(ss_p, ss_d, key);
					}
				}
				else {
					// Reached when the old value is an object and the new one is not, for example
					// null or a list.
					m_messages.Add(string.Format("{0}の{1}のJSON構成が一致しません. OLD_JSON:{2} NEW_JSON:{3}", m_json_file_name, prop_name, src, dst));
					m_state = CheckUpdatedResult.State.Updated;
					return;
				}
			}
			// リスト
			else if ( src is List<object> ) {
				if ( dst is List<object> ) {

					// Elements are matched by position, so reordering counts as a difference; each
					// element is reported under the list's own property name.
					List<object> sl = ( List<object> )src;
					List<object> dl = ( List<object> )dst;

					// 要素数が一致しているかチェック
					int src_count = sl.Count();
					int dst_count = dl.Count();

					if ( src_count != dst_count ) {
						m_messages.Add(string.Format("{0}の{1}の配列の要素数に差分があります. OLD_JSON:{2} NEW_JSON:{3}", m_json_file_name, prop_name, src_count, dst_count));
						m_state = CheckUpdatedResult.State.Updated;
						return;
					}

					// 各プロパティごとにJSON構成が一致しているかチェック
					for ( int i = 0; i < src_count; ++i ) {
						object ss_p = sl[i];
						object ss_d = dl[i];
						// プロパティの比較
						_CheckUpdated(ss_p, ss_d, prop_name);
					}
				}
				else {
					m_messages.Add(string.Format("{0}の{1}のJSON構成が一致しません. OLD_JSON:{2} NEW_JSON:{3}", m_json_file_name, prop_name, src, dst));
					m_state = CheckUpdatedResult.State.Updated;
					return;
				}
			}
			// 配列
			else if ( src is object[] ) {
				// Same positional rule as for lists, for values the parser returns as object
				// arrays.
				if ( dst is object[] ) {

					object[] so = ( object[] )src;
					object[] od = ( object[] )dst;

					// 要素数が一致しているかチェック
					int src_count = so.Length;
					int dst_count = od.Length;

					if ( src_count != dst_count ) {
						m_messages.Add(string.Format("{0}の{1}の配列の要素数に差分があります. OLD_JSON:{2} NEW_JSON:{3}", m_json_file_name, prop_name, src_count, dst_count));
						m_state = CheckUpdatedResult.State.Updated;
						return;
					}

					// 各プロパティごとにJSON構成が一致しているかチェック
					for ( int i = 0; i < src_count; ++i ) {
						object ss_p = so[i];
						object ss_d = od[i];
						// プロパティの比較
						_CheckUpdated(ss_p, ss_d, prop_name);
					}
				}
				else {
					m_messages.Add(string.Format("{0}の{1}のJSON構成が一致しません. OLD_JSON:{2} NEW_JSON:{3}", m_json_file_name, prop_name, src, dst));
					m_state = CheckUpdatedResult.State.Updated;
					return;
				}
			}
			// 値
			else {
				// Uses the runtime Equals, so a number and a string with the same text are not
				// equal.
				if ( !src.Equals(dst) ) {
					m_messages.Add(string.Format("{0}の{1}の値が一致しません. OLD_JSON:{2} NEW_JSON:{3}", m_json_file_name, prop_name, src, dst));
					m_state = CheckUpdatedResult.State.Updated;
					return;
				}
			}
		}

		/// <summary>
		/// json文字列をロード
		/// </summary>
		/// <returns></returns>
		private Dictionary<string, object> GetNewJSON()
		{
			return ParseJSON(m_json);
		}
		/// <summary>
		/// jsonファイルをロード
		/// </summary>
		/// <returns></returns>
		private Dictionary<string, object> GetOldJSON()
		{
			// The saved baseline comes from TutorialJSONLoader under the same name that Dump
			// writes to.
			TextAsset json_text = TutorialJSONLoader.Load(m_json_file_name);
			return ParseJSON(json_text.text);
		}
		/// <summary>
		/// 文字列をパース
		/// </summary>
		private Dictionary<string, object> ParseJSON(string json)
		{
			ServerSimpleJSON json_parser = new ServerSimpleJSON(json, true);
			return json_parser.parse();
		}
		
	}

	/// <summary>
	/// Keys whose values change between runs or are rewritten before dumping, such as stamina,
	/// gold, level and exp, are listed here. This means the replacement functions affect only the
	/// written files, not the comparison.
	/// </summary>
	private static readonly List<string> NO_CHK_LIST = new List<string>()
	{
		"transaction_id",			//乱数
		"target_server_type",		//乱数
		"res",						//乱数
		"server_time",				//乱数
		"user_id",					//乱数
		"friend_code",				//乱数
		"botcmd",					//乱数
		"client_wait",				//乱数
		"last_build_start_time",	//ランダム
		"last_build_end_time",		//ランダム
		"max_time",					//ランダム
		"pvp_cost_max_time",		//ランダム
		"stamina_max_time",			//ランダム
		"user_hero_id",				//乱数
		"user_ship_id",				//乱数
		"defense_user_ship_id",		//乱数
		"user_ship_obj_id",			//乱数
		"user_landmark_id",			//乱数
		"user_product_id",			//乱数
		"key",						//乱数
		"time_left",				//乱数
		"quests",					//任意
		"stamina",					//任意
		"gold",						//任意
		"campaign",					//任意
		"products",					//任意
		"new_badge_flags",			//任意
		"name",						//任意
		"is_drop",					//任意
		"quest_battle_id",			//乱数
		"reward_list",				//いじれない
		"plunder_gold",				//任意
		"exp",						//任意
		"atk",						//任意
		"level",					//任意
		"hp",						//任意
		"placement_id"				//いじれない
	};

	#endregion

	#region FUNCTION_REPLACE_JSON
	/// <summary>
	/// json置換え関数
	/// </summary>
	private delegate string FuncReplaceJSON(string json);

	/// <summary>
	/// カンマ区切りごとに改行を入れる
	/// </summary>
	private static Regex s_comma_regex = new Regex(",");
	/// <summary>
	/// Puts a line break after every comma, including commas inside string values, so the saved
	/// files can be compared line by line.
	/// </summary>
	private static string FuncReplaceJSON_comma( string json )
	{
		return s_comma_regex.Replace(json, ",\r\n");
	}

	/// <summary>
	/// スタミナ置換え
	/// </summary>
	private static int s_stamina = 0;
	/// <summary>
	/// The closing quote right after stamina means keys such as stamina_max_time do not match.
	/// </summary>
	private static Regex s_stamina_regex = new Regex("\"stamina\":\\d{1,}");
	private static string FuncReplaceJSON_stamina( string json )
	{
		string rep = string.Format("\"stamina\":{0}", s_stamina);
		return s_stamina_regex.Replace(json, rep);
	}

	/// <summary>
	/// ゴールド置換え
	/// </summary>
	private static int s_gold = 0;
	/// <summary>
	/// The opening quote right before gold means plunder_gold does not match; only the plain gold
	/// key is replaced.
	/// </summary>
	private static Regex s_gold_regex = new Regex("\"gold\":\\d{1,}");
	private static string FuncReplaceJSON_gold( string json )
	{
		string rep = string.Format("\"gold\":{0}",s_gold);
		return s_gold_regex.Replace(json, rep);
	}

	/// <summary>
	/// 略奪ゴールド置換え
	/// </summary>
	private static int s_plunder_gold = 0;
	/// <summary>
	/// The first digit must be 1 to 9, so a plunder_gold of 0 is left as it is, while for example
	/// "plunder_gold":350 becomes the summed value from the last RTSAction.
	/// </summary>
	private static Regex s_plunder_gold_regex = new Regex("plunder_gold\":[1-9][0-9]*");
	private static string FuncReplaceJSON_plunder_gold( string json )
	{
		string rep = string.Format("plunder_gold\":{0}", s_plunder_gold);
		return s_plunder_gold_regex.Replace(json, rep);
	}

	/// <summary>
	/// 撃沈の有無を置換え
	/// </summary>
	private static string FuncReplaceJSON_is_drop(string json)
	{
		// A plain text replace: every is_drop with the value 1 becomes 0, and values other than 1
		// stay unchanged.
		string src = "\"is_drop\":1";
		string rep = "\"is_drop\":0";

		return json.Replace(src, rep);
	}

	/// <summary>
	/// キャンペーンをクリア
	/// </summary>
	private static Regex s_campaign = new Regex("\"campaign\":\\[(?<tag>.*?)\\],");
	private static string FuncReplaceJSON_campaign( string json )
	{
		// The lazy match ends at the first "]," so the array contents are dropped and an empty
		// array followed by a comma is written.
		return s_campaign.Replace(json, "\"campaign\":[],");
	}

	/// <summary>
	/// new_badge_flagsをクリア
	/// </summary>
	private static Regex s_new_badge_flags = new Regex("\"new_badge_flags\":\\d{1,}");
	private static string FuncReplaceJSON_new_badge_flags( string json )
	{
		// Every new_badge_flags number in the text becomes 0.
		return s_new_badge_flags.Replace(json, "\"new_badge_flags\":0");
	}

	/// <summary>
	/// heroの置換え
	/// </summary>
	private static Regex s_hero_tag = new Regex("\"hero\":\\{(?<tag>.*?)\\},");
	/// <summary>
	/// Shared by the hero and user-param replacements; each is only applied inside a block that has
	/// already been matched, not to the whole text.
	/// </summary>
	private static Regex s_level = new Regex("\"level\":\\d{1,}");
	private static Regex s_exp = new Regex("\"exp\":\\d{1,}");
	private static Regex s_hp = new Regex("\"hp\":\\d{1,}");
	private static Regex s_atk = new Regex("\"atk\":\\d{1,}");
	private static Regex s_hero_id = new Regex("\"hero_id\":\\d{1,}");
	/// <summary>
	/// Rewrites level, exp, hp and atk inside every "hero" block whose hero_id is in the current
	/// replacement entry; blocks with other ids are left unchanged.
	/// </summary>
	private static string FuncReplaceJSON_hero_tag( string json )
	{
		// 選択データがない場合は置き換えを行わない
		if(s_replace_data_index < 0) {
			return json;
		}

		List<string> messages = new List<string>();
		List<string> reps = new List<string>();

		// The lazy pattern ends each match at the first "}," after the opening brace.
		MatchCollection mc = s_hero_tag.Matches(json);

		foreach(Match m in mc)
		{
			string src = m.Value;
			string rep = m.Value;

			// Returns null when the block has no hero_id or the id is not in the table; the block
			// is then recorded unchanged.
			ReplaceHeroParam param = GetReplaceHeroParam( rep );
			if(param != null)
			{
				if(s_level.IsMatch(rep)) {
					string ep = string.Format("\"level\":{0}", param.level);
					rep = s_level.Replace(rep, ep);
				}
				if(s_exp.IsMatch(rep)) {
					string ep = string.Format("\"exp\":{0}", param.exp);
					rep = s_exp.Replace(rep, ep);
				}
				if(s_hp.IsMatch(rep)) {
					string ep = string.Format("\"hp\":{0}", param.hp);
					rep = s_hp.Replace(rep, ep);
				}
				if(s_atk.IsMatch(rep)) {
					string ep = string.Format("\"atk\":{0}", param.atk);
					rep = s_atk.Replace(rep, ep);
				}
			}

			messages.Add(src);
			reps.Add(rep);
		}

		if(messages.Count > 0)
		{
			for(int i = 0; i < messages.Count; i++)
			{
				// string.Replace changes every copy of a block at once, so a later identical block
				// may already be gone; Contains skips it.
				if(json.Contains(messages[i]))
				{
					json = json.Replace(messages[i], reps[i]);
				}
			}
		}
		
		return json;
	}
	/// <summary>
	/// 置き換えhero_idからパラメータを取得
	/// </summary>
	private static ReplaceHeroParam GetReplaceHeroParam( string json )
	{
		// The id is kept as a string and compared with ReplaceHero.id as text, for example
		// "10100020".
		if(s_hero_id.IsMatch(json)) {
			Match m = s_hero_id.Match(json);
			if(m == null) {
				return null;
			}

			string hero_id = m.Value.Replace("\"hero_id\":", string.Empty);

			// Relies on the caller having checked that s_replace_data_index is 0 or more.
			ReplaceData replace = s_replace_datas[s_replace_data_index];
			foreach(ReplaceHero hero in replace.heros) {
				if(hero.id == hero_id) {
					return hero.param;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// user_paramの置換え
	/// </summary>
	private static Regex s_user_param_tag = new Regex("\"param\":\\{(?<tag>.*?)\\},");
	/// <summary>
	/// Uses the entry for the current index, the same one used by the hero replacement.
	/// </summary>
	private static string FuncReplaceJSON_user_param_tag( string json )
	{
		// 選択データがない場合は置き換えを行わない
		if ( s_replace_data_index < 0 ) {
			return json;
		}

		ReplaceUserParam replace = s_replace_datas[s_replace_data_index].user_param;

		// 現在の選択データから置き換える
		return FuncReplaceJSON_user_param_tag_core(json, replace);
	}

	/// <summary>
	/// Used for EndQuestBattle responses, which use the previous entry; during RTS1 (index 0)
	/// nothing is replaced, and during RTS2 (index 1) entry 0 is used.
	/// </summary>
	private static string FuncReplaceJSON_user_param_tag_rts_start(string json)
	{
		// 選択データがない場合は置き換えを行わない
		if ( s_replace_data_index < 1 ) {
			return json;
		}
		
		// 1つ前の選択データから置き換える
		ReplaceUserParam replace = s_replace_datas[s_replace_data_index - 1].user_param;

		return FuncReplaceJSON_user_param_tag_core(json, replace);
	}

	/// <summary>
	/// Replaces only level and exp inside every "param" block; other fields stay unchanged. It uses
	/// the same collect-then-replace approach as the hero function.
	/// </summary>
	private static string FuncReplaceJSON_user_param_tag_core(string json, ReplaceUserParam param)
	{
		List<string> messages = new List<string>();
		List<string> reps = new List<string>();

		MatchCollection mc = s_user_param_tag.Matches(json);

		foreach ( Match m in mc ) {
			string src = m.Value;
			string rep = m.Value;

			if ( s_level.IsMatch(rep) ) {
				string ep = string.Format("\"level\":{0}", param.level);
				rep = s_level.Replace(rep, ep);
			}
			if ( s_exp.IsMatch(rep) ) {
				string ep = string.Format("\"exp\":{0}", param.exp);
				rep = s_exp.Replace(rep, ep);
			}

			messages.Add(src);
			reps.Add(rep);
		}

		if ( messages.Count > 0 ) {
			for ( int i = 0; i < messages.Count; i++ ) {
				if ( json.Contains(messages[i]) ) {
					json = json.Replace(messages[i], reps[i]);
				}
			}
		}

		return json;
	}

	/// <summary>
	/// 置き換えデータ
	/// </summary>
	private class ReplaceData
	{
		/// <summary>
		/// Entry index 0 holds the values after RTS1 and index 1 holds the values at the end of the
		/// tutorial; s_replace_data_index selects between them.
		/// </summary>
		public ReplaceUserParam user_param;
		public ReplaceHero[] heros;
	}
	/// <summary>
	/// 置き換えユーザーパラメータ
	/// </summary>
	private class ReplaceUserParam
	{
		public int level;
		public int exp;
	}
	/// <summary>
	/// 置き換え戦艦
	/// </summary>
	private class ReplaceHero
	{
		public string id;
		public ReplaceHeroParam param;
	}
	private class ReplaceHeroParam
	{
		public int level;
		public int exp;
		public int hp;
		public int atk;
	}
	/// <summary>
	/// 置き換えデータ
	/// </summary>
	private static readonly ReplaceData[] s_replace_datas = new ReplaceData[]
	{
		// RTS1終了時用
		new ReplaceData()
		{
			// The two entries differ only in exp (65 versus 125) for the user and for both heroes.
			user_param = new ReplaceUserParam()
			{
				level = 1,
				exp = 65
			},
			heros = new ReplaceHero[]
			{
				new ReplaceHero()
				{
					id = "10100020", //ASAMA
					param = new ReplaceHeroParam()
					{
						level = 2,
						exp = 65,
						hp = 1572,
						atk = 2133
					}
				},
				new ReplaceHero()
				{
					id = "10100030", //MYOUKOU
					param = new ReplaceHeroParam()
					{
						level = 2,
						exp = 65,
						hp = 1989,
						atk = 1989
					}
				}
			}
		},
		// チュートリアル終了時用
		new ReplaceData()
		{
			user_param = new ReplaceUserParam()
			{
				level = 1,
				exp = 125
			},
			heros = new ReplaceHero[]
			{
				new ReplaceHero()
				{
					id = "10100020", //ASAMA
					param = new ReplaceHeroParam()
					{
						level = 2,
						exp = 125,
						hp = 1572,
						atk = 2133
					}
				},
				new ReplaceHero()
				{
					id = "10100030", //MYOUKOU
					param = new ReplaceHeroParam()
					{
						level = 2,
						exp = 125,
						hp = 1989,
						atk = 1989
					}
				}
			}
		}
	};
	/// <summary>
	/// 置き換えデータ選択用
	/// </summary>
	private static int s_replace_data_index = -1;
	#endregion

	#region CSV
	/// <summary>
	/// Relative to the process's working directory.
	/// </summary>
	private static readonly string CSV_SAVE_PATH = "../../tools/Convert/Tool/csv/";
	private static readonly string CSV_PARAM = string.Format("{0}{1}", CSV_SAVE_PATH, "tutorial_end_param_data.csv");
	private static readonly string CSV_FROMATION = string.Format("{0}{1}", CSV_SAVE_PATH, "tutorial_end_formation_data.csv");
	/// <summary>
	/// A placeholder for one crew column pair; CREW_MAX fixes the number of crew pairs in every
	/// formation row at 5.
	/// </summary>
	private class TempCrew
	{
		public const int CREW_MAX = 5;

		public string id;
		public string lv;
	}

	/// <summary>
	/// Builds CSV text in memory one line at a time; nothing is written until Write is called.
	/// </summary>
	private class CSVData
	{
		private const string COMMA = ",";

		private string path;
		private int current_index;
		private List<string> datas;

		public CSVData(string path)
		{
			this.path = path;
			current_index = 0;
			datas = new List<string>();
			datas.Add(string.Empty);
		}

		public void Add(string str)
		{
			// Every value is followed by a comma, so each line ends with a trailing comma; for
			// example, Add(3) then Add("NONE") gives "3,NONE,".
			datas[current_index] = datas[current_index] + str + COMMA;
		}
		public void Add(int num)
		{
			datas[current_index] = datas[current_index] + num.ToString() + COMMA;
		}
		/// <summary>
		/// Starts a new empty line; calling it after the last row leaves an empty final line in the
		/// file.
		/// </summary>
		public void NextLine()
		{
			datas.Add(string.Empty);
			current_index++;
		}
		/// <summary>
		/// Any existing file is overwritten. On error the exception is logged and rethrown, so the
		/// second CSV is not written if the first fails.
		/// </summary>
		public void Write()
		{
			try {
				using ( StreamWriter sw = new StreamWriter(path) ) {
					foreach ( string text in datas ) {
						sw.WriteLine(text);
					}
				}
			}
			catch ( Exception e ) {
				Debug.LogError(string.Format("CSVファイルの出力に失敗しました.FILE:{0}", path));
				Debug.LogException(e);
				throw e;
			}
		}
	}

	/// <summary>
	/// チュートリアル終了時のデータをCSVに書き込む
	/// </summary>
	private void WirteCSV_TutorialEnd()
	{
		SvUserParam user_param = UserDataManager.Param;
		SvUserCP user_cp = UserDataManager.Cp;
		SvFriendSummaryData friend_summary = UserDataManager.FriendSummary;

		// ユーザーパラメータ
		CSVData param_csv = new CSVData(CSV_PARAM);
		// One row of ten columns. Gold comes from the tracked s_gold, and level and exp come from
		// the current replacement entry; the other values come from the local user data.
		param_csv.Add(user_cp.cp_free);
		param_csv.Add(s_gold);
		param_csv.Add(user_param.food);
		param_csv.Add(s_replace_datas[s_replace_data_index].user_param.level);
		param_csv.Add(s_replace_datas[s_replace_data_index].user_param.exp);
		param_csv.Add(user_param.gold_max);
		param_csv.Add(user_param.food_max);
		param_csv.Add(user_param.hero_max);
		param_csv.Add(user_param.crew_max);
		param_csv.Add(friend_summary.friend_num_max);

		// 編成
		CSVData formation_csv = new CSVData(CSV_FROMATION);
		// One row per ship, sorted by ship_id so the file's order does not depend on dictionary
		// order.
		List<SvShipAllData> ships = UserDataManager.Ships.Values.OrderBy(ship => ship.ship_id).ToList();
		foreach ( SvShipAllData ship in ships ) {
			formation_csv.Add(ship.ship_id);
			formation_csv.Add(ship.level);
			formation_csv.Add(ship.placement_id);
			formation_csv.Add(Mathf.FloorToInt(ship.pos_x));
			formation_csv.Add(Mathf.FloorToInt(ship.pos_y));

			string hero_id = "NONE";
			string hero_lv = "NONE";
			string hero_exp = "NONE";
			// Every slot starts as "NONE", so ships without a hero or crew still produce the full
			// set of columns.
			TempCrew[] crews = new TempCrew[TempCrew.CREW_MAX];
			for ( int i = 0; i < crews.Length; i++ ) {
				crews[i] = new TempCrew();
				crews[i].id = "NONE";
				crews[i].lv = "NONE";
			}

			SvSoldierTeamObj[] soldiers = ship.soldiers;
			if ( soldiers.Any() ) {
				SvUserHeroData hero = soldiers[0].hero;
				// Only the first soldier's hero is written. The First call throws when that hero's
				// id has no entry in the current replacement table, so every leading hero must be
				// listed there.
				hero_id = hero.hero_id.ToString();

				// 置き換えデータからレベルと経験値を取得
				ReplaceHeroParam param = s_replace_datas[s_replace_data_index].heros
					.Where(item => item.id == hero_id.ToString())
					.Select(item => item.param)
					.First();
				hero_lv = param.level.ToString();
				hero_exp = param.exp.ToString();

				SvUserCrewData[] crew_list = soldiers[0].crew_list;
				if ( crew_list.Any() ) {
					for ( int i = 0; i < crews.Length; i++ ) {
						// Crew beyond the fifth are ignored; fewer crew leave the remaining slots
						// as "NONE".
						if ( crew_list.Length <= i ) {
							break;
						}
						crews[i].id = crew_list[i].crew_id.ToString();
						crews[i].lv = crew_list[i].level.ToString();
					}
				}
			}

			// Each row has 5 ship columns, 3 hero columns and 10 crew columns, 18 in total.
			formation_csv.Add(hero_id);
			formation_csv.Add(hero_lv);
			formation_csv.Add(hero_exp);
			for ( int i = 0; i < crews.Length; i++ ) {
				formation_csv.Add(crews[i].id);
				formation_csv.Add(crews[i].lv);
			}
			formation_csv.NextLine();
		}

		param_csv.Write();
		formation_csv.Write();
	}
	#endregion

	/// <summary>
	/// GetUserData用の置換え関数
	/// </summary>
	private static readonly FuncReplaceJSON[] FuncReplaceJSON_UserData = new FuncReplaceJSON[]
	{
		FuncReplaceJSON_stamina,
		FuncReplaceJSON_gold,
		FuncReplaceJSON_campaign,
		FuncReplaceJSON_new_badge_flags,
		FuncReplaceJSON_user_param_tag,
		FuncReplaceJSON_hero_tag
	};

	#region ACCOUNT
	/// <summary>
	/// Requests the debug account reset; IsDone and IsSuccess are set only in the response
	/// callback.
	/// </summary>
	protected class DbgInitAccount
	{
		public bool IsDone { get; private set; }
		public bool IsSuccess { get; private set; }

		public DbgInitAccount()
		{
		}

		public void Request()
		{
			IsDone = false;

			ConnectBase connect = new ConnectBase();
			connect.Request(DbgDbgInitAccountRequest.Create(), OnRecieveResponse, true);
		}

		private void OnRecieveResponse( bool success, ServerWebResponse resp )
		{
			IsSuccess = success;
			IsDone = true;
		}
	}

	protected class GetUserData
	{
		/// <summary>
		/// When true, a successful response replaces the local stamina and gold with the tracked
		/// s_stamina and s_gold values.
		/// </summary>
		public GetUserData( bool overwrite_local_value = true )
		{
			this.overwrite_local_value = overwrite_local_value;
		}

		public bool IsDone { get; private set; }
		public bool IsSuccess { get; private set; }

		private bool overwrite_local_value;

		public void Request()
		{
			IsDone = false;

			ConnectBase connect = new ConnectBase();
			connect.Request(GameGetUserDataRequest.Create(), OnRecieveResponse );
		}

		private void OnRecieveResponse( bool success, ServerWebResponse response )
		{
			IsSuccess = success;

			if ( IsSuccess ) {
				GameGetUserDataResponse gresponse = response as GameGetUserDataResponse;

				// The user data and server time are updated before the override, so the override
				// always wins for stamina and gold.
				UserDataManager.SetUserData(gresponse.user_data);
				TimeManager.ServerTime = gresponse.server_time;

				if ( overwrite_local_value ) {
					// チュートリアルデータでローカルの所持ステータスを上書き
					UserDataManager.Param.stamina = s_stamina;
					UserDataManager.Param.gold = s_gold;
				}
			}

			// Set whether or not the request succeeded, so callers that only poll IsDone continue
			// after a failure.
			IsDone = true;
		}
	}
	#endregion

	/// <summary>
	/// Base step for m_actions: Start performs the step and IsUpdated compares, and Dump then
	/// writes every dumper passed to the constructor.
	/// </summary>
	private class ActionBase
	{
		protected JSONDumper[] m_dumper;
		
		public ActionBase( params JSONDumper[] dumper)
		{
			m_dumper = dumper;
			GetCheckUpdatedResult = new List<JSONDumper.CheckUpdatedResult>();
		}

		public List<JSONDumper.CheckUpdatedResult> GetCheckUpdatedResult { get; private set; }

		public virtual IEnumerator Start()
		{
			yield break;
		}
		/// <summary>
		/// Adds new results to the list on every call and returns true if any stored result is
		/// Updated; with no dumpers it returns false.
		/// </summary>
		public virtual bool IsUpdated()
		{
			if ( m_dumper != null ) {
				foreach ( JSONDumper jd in m_dumper ) {
					GetCheckUpdatedResult.Add(jd.CheckUpdated());
				}
			}
			return GetCheckUpdatedResult.Where(result => result.state == JSONDumper.CheckUpdatedResult.State.Updated).Count() > 0;
		}
		public virtual void Dump()
		{
			if ( m_dumper != null ) {
				foreach ( JSONDumper jd in m_dumper ) {
					jd.Dump();
				}
			}
		}
	}

	/// <summary>
	/// Fetches user data with the local stamina and gold overridden; the subclasses add nothing
	/// except their type name.
	/// </summary>
	private class GetUserDataAction : ActionBase
	{
		public GetUserDataAction(params JSONDumper[] dumpers) : base( dumpers )
		{}

		public override IEnumerator Start()
		{
			GetUserData get_user_data = new GetUserData(true);

			get_user_data.Request();

			while ( !get_user_data.IsDone ) {
				yield return null;
			}
		}
	}

	private class GetUserDataAction_RTS1 : GetUserDataAction
	{
		public GetUserDataAction_RTS1(params JSONDumper[] dumpers ) : base( dumpers )
		{}
	}


	private class GetUserDataAction_MAP1 : GetUserDataAction
	{
		public GetUserDataAction_MAP1(params JSONDumper[] dumpers) : base(dumpers)
		{ }
	}


	private class GetUserDataAction_RTS2 : GetUserDataAction
	{
		public GetUserDataAction_RTS2(params JSONDumper[] dumpers) : base(dumpers)
		{ }
	}


	private class GetUserDataAction_MAP2 : GetUserDataAction
	{
		public GetUserDataAction_MAP2(params JSONDumper[] dumpers) : base(dumpers)
		{ }
	}


	private class GetUserDataAction_SIM1 : GetUserDataAction
	{
		public GetUserDataAction_SIM1(params JSONDumper[] dumpers) : base(dumpers)
		{ }
	}

	/// <summary>
	/// Has no dumpers. It upgrades the mother ship through the UI and charges the cost to s_gold,
	/// so that the CSV written afterwards shows the gold left.
	/// </summary>
	private class GetUserDataAction_End : GetUserDataAction
	{
		public GetUserDataAction_End(params JSONDumper[] dumpers) : base(dumpers)
		{ }

		public override IEnumerator Start()
		{
			// Each UI step is followed by a fixed wait instead of checking for the screen.
			if(SceneManager.CurrentScene.name != "sim") {
				SceneManager.ChangeScene( "sim", SceneManager.Type.Object, false);
				yield return new WaitForSeconds(2f);
			}
			// 戦艦情報ウィンドウを閉じる
			ButtonClickUtil.OnClickInfoWindowBackButton();
			yield return new WaitForSeconds(2f);

			// 建造船渠へ
			ButtonClickUtil.OnClickBuildButton();
			yield return new WaitForSeconds(2f);

			// 出撃可能リストへ
			ButtonClickUtil.OnSelectTabItem(0);
			yield return new WaitForSeconds(2f);

			// 母船のアップグレード画面表示
			ButtonClickUtil.OnClickShipUpgrade();
			yield return new WaitForSeconds(2f);

			// アプグレ時のゴールド消費を考慮してゴールドを増やしておく
			UserDataManager.Param.gold = TutorialJSONDumper.s_gold;

			// Takes the first ship in dictionary order that ShipUtil reports as a mother ship.
			long select_user_ship_id = 0L;
			// 母船の選択
			foreach ( long user_ship_id in UserDataManager.Ships.Keys ) {
				if ( ShipUtil.IsMotherShip(UserDataManager.Ships[user_ship_id].ship_id) ) {
					select_user_ship_id = user_ship_id;
					break;
				}
			}

			ButtonClickUtil.OnSelectSimShip(select_user_ship_id);
			yield return new WaitForSeconds(2f);

			// アップグレードに必要なゴールド計算
			int ship_id = UserDataManager.Ships[select_user_ship_id].ship_id;
			// The cost read is that of the next level, one above the ship's current level.
			int next_lv = UserDataManager.Ships[select_user_ship_id].level + 1;
			SvShipLevelData ship_level_data = BaseDataManager.GetSvShipLevelData(ship_id, next_lv);

			int upgrdade_gold = ship_level_data.gold;

			// 母船のアップグレード開始
			ButtonClickUtil.OnClickShipUpgrade();
			yield return new WaitForSeconds(2f);

			ButtonClickUtil.OnClickShipUpgrade_ShipUpgradeInfoWindow();
			yield return new WaitForSeconds(3f);

			// 所持ゴールドから差し引く
			TutorialJSONDumper.s_gold -= upgrdade_gold;

			// アプグレ費用が足りない場合は例外
			if(TutorialJSONDumper.s_gold < 1) {
				// For example, s_gold 1000 with a cost of 800 leaves 200 and continues, while a
				// cost of 1000 leaves 0 and throws here.
				throw new Exception("母船のアップグレード費用が足りないため,チュートリアルが正常に行われません.\r\nチュートリアル開始時のゴールド(init_data.xls)を調整してください.");
			}

			// アプグレ完了
			GetUserData get_user_data = new GetUserData(true);

			get_user_data.Request();

			while ( !get_user_data.IsDone ) {
				yield return null;
			}
		}
	}

	/// <summary>
	/// Plays one quest battle to a forced win and updates the tracked stamina and gold; the battle
	/// is driven by polling BtlMain's mode.
	/// </summary>
	private class RTSAction : ActionBase
	{
		public RTSAction(int quest_id, bool stamina_consume, params JSONDumper[] dumpers) : base( dumpers )
		{
			m_quest_id = quest_id;
			m_stamina_consume = stamina_consume;
		}

		private int m_quest_id;
		private bool m_stamina_consume;

		public override IEnumerator Start()
		{
			// キャンペーン有効のためダンプ中止
			if ( IsOccuredInvalidCampain() ) {
				// Campaigns that change quest exp or rewards would change the values the
				// replacement table assumes, so the run stops.
				string err_msg = "獲得経験値 or クエスト報酬に関するキャンペーンが開催中のため処理を中止します.キャンペーンを停止してから再度実行してください.";
				Debug.LogError(err_msg);
				throw new Exception(err_msg);
			}
			
			// 置き換え用データ切り替え
			++s_replace_data_index;

			// The index has already been increased here, so the first RTSAction selects entry 0
			// and the second selects entry 1.
			StartQuestBattle(m_quest_id);

			// スタミナ消費存在
			if ( m_stamina_consume ) {
				// Only actions built with stamina_consume set take the quest's stamina cost off
				// s_stamina.
				s_stamina -= QuestUtil.GetBaseQuestByID(m_quest_id).stamina_cost;
			}

			// Waits until BtlMain exists and its mode has reached the battle scene; the checks
			// rely on the MODE values being ordered through the battle.
			while ( BtlMain.GetBtlMain() == null || BtlMain.GetBtlMain().m_mode < BtlMain.MODE.BATTLE_SCENE ) {
				yield return null;
			}

			// 戦艦の撃沈を強制的にOFF
			foreach ( BtlStartShipData ship_start_data in BtlMain.GetBtlMain().m_start_data.player_data[1].ship_data ) {
				// Sets is_drop to 0 on every ship and hero of start-data player 1, matching the
				// is_drop replacement applied to the dumped start JSON.
				ship_start_data.ship_all_data.is_drop = 0;
				foreach ( SvSoldierTeamObj soldier in ship_start_data.ship_all_data.soldiers ) {
					soldier.hero.is_drop = 0;
				}
			}
			// Plunder is summed only after this point, once the mode has reached TIMEUP.
			while ( BtlMain.GetBtlMain().m_mode < BtlMain.MODE.TIMEUP ) {
				yield return null;
			}

			// バトル終了(ゴールド獲得分)
			int win_gold = QuestUtil.GetBaseQuestByID(m_quest_id).win_gold;

			// Reset before summing, so the value reflects only this battle's enemy ships.
			s_plunder_gold = 0;
			// バトル終了(略奪ゴールド)
			foreach ( Ship ship in BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_ship ) {
				s_plunder_gold += ship.m_sv_level_data.plunder_gold_max;
			}

			// 強制勝利
			BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI = !BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI;
			// Both debug flags are inverted, not set, so their state afterwards depends on their
			// state before this line.
			BtlDebugParam.DBGPRM.DEBUG_PL_DEAD_ATK = !BtlDebugParam.DBGPRM.DEBUG_PL_DEAD_ATK;

			// 撤退のダイアログを待つ
			ButtonClickUtil.OnClickBattleStart();
			yield return new WaitForSeconds(1f);

			// 敵に一瞬だけアタック
			foreach ( Ship ship in BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_ship ) {
				if ( ship.IsLive() ) {
					// Ships that are already dead are skipped.
					ship.DebugDead();
				}
			}
			// 顕現・展開操船を全員殺すとなぜかErrorメッセージが出力される...
			// 母船の顕現・展開操船が殺せず勝利リザルトに遷移できないため, かわりに戦闘可能戦艦は全員殺しておく
			foreach ( CharaHero hero in BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_hero ) {
				if ( hero.IsLive() ) {
					// Every living enemy hero is given a 0.1-second death.
					hero.SetDead(0.1f);
				}
			}

			// Waits until the mode reaches GAME_END before clicking through the result dialogs.
			while ( BtlMain.GetBtlMain().m_mode < BtlMain.MODE.GAME_END ) {
				yield return null;
			}

			ButtonClickUtil.OnClickConfirmDialogOK();
			yield return new WaitForSeconds(1f);
			ButtonClickUtil.OnClickBattleResultNext();
			yield return new WaitForSeconds(1f);

			// 敵艦撃沈時にリザルトページが複数表示されるための対応
			UIResult ui_result = ( UIResult )TestUtil.GetValue<BtlMain>(BtlMain.GetBtlMain(), "m_ui_result");
			// Read from BtlMain's private field through TestUtil; when a result UI still exists,
			// one more Next click is made.
			if ( ui_result != null ) {
				ButtonClickUtil.OnClickBattleResultNext();
				yield return new WaitForSeconds(1f);
			}

			// リソースの更新
			s_gold += win_gold;
			// The quest's win gold and the plunder total are both added to s_gold; for example,
			// 100 win gold and 350 plunder raise s_gold by 450.
			s_gold += s_plunder_gold;
		}

		/// <summary>
		/// クエスト戦開始処理
		/// </summary>
		private void StartQuestBattle( int quest_id )
		{
			// A fresh start-data object is created for each battle so no ships from the previous
			// battle are carried over.
			GameWork.s_btl_start_data = new BtlStartData();

			QuestUtil.SetLastQuest(quest_id);

			// UIの出撃選択時のデータを模倣
			List<SvShipAllData> ships = new List<SvShipAllData>();
			foreach ( SvShipAllData sv_data in UserDataManager.Ships.Values ) {
				// バトルで使用できない戦艦はスキップ
				ClShipData db = DataTableManager.GetData<ClShipData>(sv_data.ship_id);
				// Gold and food resource ships cannot take part in battle and are left out of the
				// sortie list.
				if ( db.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD || db.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD ) {
					continue;
				}

				ships.Add(sv_data);
			}

			// The filtered list goes through the same single-hero rule and sortie setup as a
			// player's selection before the battle starts.
			SortieSelect.RestrictOneHero(ships);
			SortieSelectWindow.SetSortiePlayerData(ships, null);

			// バトル開始
			BtlStart.StartQuestBattle(quest_id);
		}

		/// <summary>
		/// 対象キャンペーンが有効かどうか
		/// </summary>
		private static readonly CampaignTypeDef[] INVALID_CAMPAIGNS = 
		{CampaignTypeDef.QUEST_EXP_RATE, CampaignTypeDef.QUEST_RESOURCE_REWARD_RATE};
		/// <summary>
		/// 対象イベント有効かどうか
		/// </summary>
		private bool IsOccuredInvalidCampain()
		{
			// Returns true as soon as either listed campaign type is active.
			foreach ( CampaignTypeDef def in INVALID_CAMPAIGNS ) {
				if ( CampaignUtil.IsCampaignValid(def) ) {
					return true;
				}
			}
			return false;
		}
	}
}
