/*
 * Plays through every quest whose id lies in an inclusive range, as an automated open check. Start
 * prepares the account: it unlocks all quests, raises stamina and plays the in-game tutorial.
 * Then, for each quest, it jumps to the map, sorties, skips dramas, starts the battle, kills the
 * enemies after a time limit, and steps through the result screens. Ship collisions, mismatched
 * item-drop counts and debug breaks set isSccess to false. Update reports pass or fail once Start
 * sets test_finish.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using MapResource;
using MapSettings;
using MapConf;
using UnityEngine;
using SubStage;

/// <summary>
/// UTSクエストOpenチェック.
/// </summary>
public class RTSOpenCheck : RTSOpenCheckUtil
{
	// debug変数
	protected bool test_finish = false; // テスト終了flag
	/// <summary>
	/// Set at the top of each quest iteration. The enemy-kill limit and the time extension both
	/// measure from it, so navigation and drama time count toward them.
	/// </summary>
	protected DateTime start_system_time; // クエスト開始時間
	protected DateTime end_system_time; // クエスト終了時間
	protected int target_quest_id; // 進行中クエストID
	protected bool isSccess = true; // 成功flag
	/// <summary>
	/// Seconds after quest start before the remaining enemies are killed; fort battles use
	/// DEAD_TIME_FORT in its place.
	/// </summary>
	private const int DEAD_TIME_DEFAULT = 50;
	private const int DEAD_TIME_FORT = 25;
	
	// ============START:Debugクエスト指定============
	public int check_quest_id = 101; // チェック開始クエストID
	public int check_quest_id_end = 101; // チェック終了クエストID
	// ============END:Debugクエスト指定============
	
	// アイテムドロップ数チェック無効キャンペーン
	private static readonly CampaignTypeDef[] ITEM_CHECK_INVALID_CAMPAIGNS = new CampaignTypeDef[]
	{	
		CampaignTypeDef.QUEST_SHIP_DRAWING_DROP_RATE,
		CampaignTypeDef.QUEST_HERO_WANTED_POSTER_DROP_RATE,
		CampaignTypeDef.QUEST_CREW_DROP_RATE,
	};
	
	/// <summary>
	/// 開始処理。
	/// </summary>
	IEnumerator Start()
	{		
		// Stays true while the test runs; Update sets it back to false once test_finish is set.
		TestDefine.TEST_BREAK_INVALID = true;
		
		gameObject.AddComponent<TestNetWorkAccessor> ();		
		while (!TestNetWorkAccessor.ReadyToTest) {			
			yield return new WaitForSeconds (0.2f);
		}
	
		// リソース等の読み込みを待つ.
		yield return new WaitForSeconds (3.0f);
		
		// たまにインフォメーションが出て状態が変わらないので一度消せるように.
		ButtonClickUtil.OnClickInfoWindowBackButton ();		
		yield return new WaitForSeconds (1.0f);
		
		// スキップOFF処理
		GameFunction.SetFunctionEnable (GameFunction.Type.SKIP, false);
		// Waits until the tutorial request has completed before quest data is changed.
		yield return StartCoroutine (open_ingame_tutorial());
		// 近海クエストをすべて解放状態にする.
		TestQuestDataChangeUtil data_change_util = gameObject.AddComponent<TestQuestDataChangeUtil> ();
		data_change_util.CrearAllQuest ();
		
		// 終了するまで待つ.
		while (!data_change_util.isDone) {
			yield return null;
		}
		
		// チェックするクエスト一覧
		List<SvQuestData> quest_list = new List<SvQuestData> ();
		// Quests are collected in the order the base-data dictionary enumerates them.
		foreach (SvQuestData quest in BaseDataManager.GetBaseData().questList.Values) {
			if (check_quest_id <= quest.id && quest.id <= check_quest_id_end) {
				quest_list.Add (quest);
			}
		}
		
		// 体力増加用ユーティリティ
		TestUserDataUpdateUtil userParamUtil = gameObject.AddComponent<TestUserDataUpdateUtil>();
		// Stamina max is raised first, so that the later refill through UpdateStamina(stamina_max)
		// has a higher ceiling.
		userParamUtil.UpdateStaminaMax(100);
		
		// 終了するまで待つ.
		while (!userParamUtil.isDone) {
			yield return null;
		}
		
		// クエストチェック
		bool can_check_itemdrop = CanCheckItemDrop();
		if( can_check_itemdrop )
		{
			Debug.LogWarning( ">>>>>>>>> キャンペーン開催中のためアイテムドロップ数チェックは行いません." );		
		}
		
		foreach (SvQuestData quest in quest_list) {			
			start_system_time = DateTime.Now;
			target_quest_id = quest.id;
			Debug.Log ("=====--- OpenCheck quest id:" + target_quest_id + "---=====");
			
			// クエスト消費スタミナよりスタミナが下回った際はスタミナを回復する.
			if (quest.stamina_cost >= UserDataManager.Param.stamina) {
				userParamUtil.UpdateStamina(UserDataManager.Param.stamina_max);
				
				// 終了するまで待つ.
				while (!userParamUtil.isDone) {
					yield return null;
				}
			}
			
			// クエストにジャンプ.
			yield return new WaitForSeconds (0.3f);
			QuestUtil.JumpQuestMap (quest.id);
			
			// 待機
			yield return new WaitForSeconds (2.0f);
			
			// クエスト詳細を開く.
			SvQuestAllData[] quests = (SvQuestAllData[])TestUtil.GetValue<MapQuestList> ( SingletonBase<MapMain>.Instance.m_map_quest_list, "m_quest_list" );
			for (int i = 0; i < quests.Length; ++i) {
				if (quests [i].quest_id == target_quest_id) {
					ButtonClickUtil.OnClickQuestDetailStart (i);
					yield return new WaitForSeconds (1.0f);
					break;
				}
			}
		
			// 出撃する.
			ButtonClickUtil.OnClickSortieSelectStart ();
			yield return new WaitForSeconds (1.0f);
			
			// 提督不在時の確認画面に対するOK押下
			ButtonClickUtil.OnClickYesNoDialogYes();
			yield return new WaitForSeconds(1.0f);
			
			// 部隊選択の決定.
			ButtonClickUtil.OnClickSortieSelectFriend ();
		
			// オープニングドラマがあれば待つ.			
			if (SortieSelect.IsDrama(quest.start_drama_name)) {
				// BGM LOAD時に乗る部分がスキップ可能になるまでにかかる場合があるため
				// もう一回スキップ判定を下せるようにした.
				yield return StartCoroutine (DramaSkip(target_quest_id));
			}
			
			// バトル開始まで待つ.
			while (BtlMain.GetBtlMain () == null || BtlMain.GetBtlMain ().m_mode < BtlMain.BTL_MODE.READY) {
				yield return null;
			}
			
			// 艦との衝突や顔認識エラーを検出するためイベントに登録.
			foreach (BtlPlayer player in BtlMain.GetBtlMain().m_player) {
				foreach (Ship ship in player.m_ship) {
					// A clash counts as a failure only while the battle mode is below LOSE;
					// handlers are added anew each quest on that battle's ships.
					ship.eventClashed += (Ship obj) => {
						if( BtlMain.GetBtlMain ().m_mode < BtlMain.BTL_MODE.LOSE )
						{
							isSccess = false;
							Debug.LogError( string.Format(">>>>>>>>> 船が衝突しています. quest_id:{0}", target_quest_id) );
						}
					};
				}
			}
			
			// プレイヤーが操作を行った時のみ処理を行えるので, 5秒おいてから操作可能にしておく.
			yield return new WaitForSeconds (5f);
			// 戦闘開始.
			ButtonClickUtil.OnClickBattleStart ();
			
			// プレイヤーの操作を無効にする
			BtlDebugParam.DBGPRM.DEBUG_PL_DEAD_ATK = !BtlDebugParam.DBGPRM.DEBUG_PL_DEAD_ATK;
			BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI   = !BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI;
			
			// 結果画面が出力されるまで待ち続ける.
			bool result_wait = true;
			// The limit is chosen once per battle from IsFortBattle.
			int dead_time = (BtlMain.GetBtlMain().IsFortBattle() ? DEAD_TIME_FORT : DEAD_TIME_DEFAULT);
			while (result_wait) {
				// 結果画面が表示されたのかチェック.
				GameObject go_result_window = GameObject.Find ("result_window");
				if(go_result_window == null) { // 詳細結果ダイアログが生成される前.
					yield return new WaitForSeconds(0.5f);
				} else { // 結果画面が表示された.
					
					result_wait = false;
					yield return new WaitForSeconds(0.5f);
				}
				
				// 一定時間たったら敵を全部殺す.
				end_system_time = DateTime.Now;
				TimeSpan battlespan = end_system_time - start_system_time;
				// Example: in a fort battle whose quest started 25 seconds ago, every live enemy
				// ship is killed with DebugDead and every live hero with SetDead(0.1f), unless the
				// battle has already ended.
				if(battlespan.TotalSeconds >= dead_time) {
					if (!BtlMain.GetBtlMain ().m_game_param.m_is_end) {						
						// 敵艦の無力化
						foreach (Ship ship in BtlMain.GetBtlMain().GetBtlPlayer (PLAYER_TYPE.ENEMY).m_ship) {							
							if(ship.IsLive()) {
								ship.DebugDead();
							}
						}
						// 敵兵士の無力化
						foreach (CharaHero hero in BtlMain.GetBtlMain().GetBtlPlayer (PLAYER_TYPE.ENEMY).m_hero) {
							if(hero.IsLive()) {
								hero.SetDead(0.1f);
							}
						}
					}
				}
			}
			
			// プレイヤーの操作を有効にする
			BtlDebugParam.DBGPRM.DEBUG_PL_DEAD_ATK = !BtlDebugParam.DBGPRM.DEBUG_PL_DEAD_ATK;
			BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI   = !BtlDebugParam.DBGPRM.DEBUG_PL_MUTEKI;
			
			// 詳細結果を了承する.
			ButtonClickUtil.OnClickBattleResultNext ();		
			
			// アニメーション待ち
			yield return new WaitForSeconds(2.0f);
			
			// アイテムドロップ数チェック
			if( can_check_itemdrop )
			{
				// The server-side count comes from battle start data and the client-side count
				// from result data. For example, 3 dropping units plus 1 special ship must equal
				// rewards plus crew, 4.
				int sv_item_count = CalcItemDropCount_SV();
				int cl_item_count = CalcItemDropCount_CL();
				if( sv_item_count != cl_item_count )
				{
					isSccess = false;
					Debug.LogError( string.Format(">>>>>>>>> アイテムドロップ数がCLとSVで一致していません. quest_id:{0} CL:{1} SV:{2}", target_quest_id, cl_item_count, sv_item_count) );
				}
			}
			
			// 次に進む
			UIResult ui_result = (UIResult)TestUtil.GetValue<BtlMain>( BtlMain.GetBtlMain (), "m_ui_result" );
			
			if(ui_result != null) {
							
				
				ButtonClickUtil.OnClickBattleResultNext ();
				// CLからPushResult(SVリザルト反映)が帰ってくるまで待つ
				yield return new WaitForSeconds(2.0f);
			}
			
			// WANTED POSTERの保存をしないのでNで選択.
			ButtonClickUtil.OnClickBattleResultFriendNo ();
			
			// エンドドラマがあれば待つ.
			if (SortieSelect.IsDrama(quest.end_drama_name)) {
				// BGM LOAD時に乗る部分がスキップ可能になるまでにかかる場合があるため
				// もう一回スキップ判定を下せるようにした.
				yield return StartCoroutine (DramaSkip(target_quest_id));
			}
			
			// ジャンプ待ち.
			yield return new WaitForSeconds (4.0f);
			end_system_time = DateTime.Now;
			TimeSpan span = (end_system_time - start_system_time);
			// The whole quest duration, from its start to here, is added to the network accessor's
			// time so that long runs are not cut off.
			TestNetWorkAccessor.ExtendTime ((float)span.TotalSeconds);
		}

		// Update turns this into the pass or fail report.
		test_finish = true;
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	void Update()
	{
		// A debug break raised during the run is consumed here, and marks the whole test failed
		// with the current quest id.
		if( TestDefine.TEST_BREAK_FLAG )
		{
			TestDefine.TEST_BREAK_FLAG = false;
			isSccess = false;
			Debug.LogError( ">>>>>>>>> Debug Break発生 :" + target_quest_id );
		}
		
		// From here on, Pass or Fail depends on isSccess, which is false if any quest had a clash,
		// a drop mismatch or a break.
		if( test_finish )
		{
			TestDefine.TEST_BREAK_INVALID = false;
			if( isSccess )
			{
				IntegrationTest.Pass( gameObject );
			}
			else
			{
				IntegrationTest.Fail( gameObject, "エラーが発生しました" );
			}
		}
	}
	
	/// <summary>
	/// 破棄.
	/// </summary>
	void OnDestory()
	{
		// This repeats Update's break check and then logs the current quest id as a possible
		// stall.
		if( TestDefine.TEST_BREAK_FLAG )
		{
			TestDefine.TEST_BREAK_FLAG = false;
			isSccess = false;
			Debug.LogError( ">>>>>>>>> Debug Break発生 :" + target_quest_id );
		}
		Debug.LogError( target_quest_id + "にて進行不能エラーの可能性" );
	}
	
	/// <summary>
	/// ドラマのスキップ処理。
	/// </summary>
	IEnumerator DramaSkip(int quest_id) {
		// Waits 4 seconds, then tries the skip button up to 10 times one second apart, about 4 to
		// 14 seconds in all. It stops at the first successful click and logs an error if none
		// succeeded.
		yield return new WaitForSeconds (4.0f);
		bool is_toutch = false;
		for (int i = 0; i < 10; ++i) {
			if (ButtonClickUtil.OnClickDramaSkip ()) {
				is_toutch = true;
				yield break;
			}
			yield return new WaitForSeconds (1.0f);
		}
		if (!is_toutch) {
			Debug.LogError ( "ドラマがスキップできません.quest_id:" + quest_id );
		}
		yield return null;
	} 
	
	/// <summary>
	/// アイテムドロップ数計算処理.
	/// </summary>
	int CalcItemDropCount_SV()
	{
		// Counts each ship in player_data[1] whose is_drop is 1 and each of its soldiers' heroes
		// with is_drop 1, then adds sp_ship_num. For example, 2 ships plus 1 hero plus 1 gives 4.
		int item_count = 0;
		
		// 船ドロップ分計算
		foreach( BtlStartShipData ship_data in GameWork.s_btl_start_data.player_data[ 1 ].ship_data )
		{
			SvShipAllData ship = ship_data.ship_all_data;
			
			if( ship.is_drop == 1 )
			{
				item_count += 1;
			}
			
			foreach( SvSoldierTeamObj hero in ship.soldiers )
			{
				if( hero.hero.is_drop == 1 )
				{
					item_count += 1;
				}
			}
		}
		
		// 獲得船数分計算
		item_count += GameWork.s_btl_start_data.quest_battle_response.sp_ship_num;		
		return item_count;
	}
	
	int CalcItemDropCount_CL()
	{
		// The client count is the number of reward entries plus the number of crew entries in the
		// stored battle result.
		int item_count = 0;
		SvQuestResultData result_data = GameWork.s_btl_result_data.result_data;
		item_count += result_data.reward_list.Length;
		item_count += result_data.crew_list.Length;
		
		return item_count;
	}
	
	// アイテムドロップ数チェック可能な状態か
	private bool CanCheckItemDrop()
	{	
		// Returns false at the first active campaign from the list; with none active, the check is
		// allowed.
		foreach( CampaignTypeDef campaign_type in ITEM_CHECK_INVALID_CAMPAIGNS )
		{
			if( CampaignUtil.IsCampaignValid( campaign_type ) )
			{
				return false;
			}
		}
		
		return true;
	}
}
