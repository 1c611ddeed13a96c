/*
 * Records ranking rows for ten rounds, then tests PvP matching with one more prepared user. Each
 * round logs in again, sets a random level of 20 plus up to 10, plays one PvP battle, adds 900 +
 * 10i ranking points and reads the user's own point back from near_players into user_list. The
 * final user gets level 30 plus up to 10, 10000 gems and 500 points, then requests matching ten
 * times with ready counts 0 to 9, logging each opponent. PvpMatching and CallbackReadyPvPBattle
 * share m_done and resp.
 */
using UnityEngine;
using Master;
using LinqWrapper;
using System.Collections;
using System.Collections.Generic;

public class PvPMatchingCheck : MonoBehaviour 
{
	// テストが完了したかどうか
	bool test_finish = false;
	// テスト結果
	bool test_result = true;
	// 非同期処理終了時のフラグ
	private bool m_done = false;
	// pvpの結果
	private GameReadyPvPBattleResponse resp;
	//WebServerと通信するクラス
	private ConnectBase m_Connector = new ConnectBase();

	void Start()
	{
		// テスト開始
		StartCoroutine("TestMethod");
	}

	void Update()
	{
		// テスト終了時の処理
		if (test_finish) {
			Debug.Log("TEST FINISH!");

			StopCoroutine("TestMethod");
			IntegrationTest.Assert(gameObject, test_result, "Test is fails. check debug log. ");
		}
	}
	
	private IEnumerator TestMethod() {

		// ネット通信用のクラスを追加する
		TestNetWorkAccessor test_network_accessor = gameObject.AddComponent<TestNetWorkAccessor>();
		
		// ネットワークが使用できる状態になるまで待機
		while(TestNetWorkAccessor.ReadyToTest == false) {
			yield return new WaitForSeconds(0.2f);
		}

		// TestUserDataUpdateUtilコンポーネントを追加
		TestUserDataUpdateUtil userdata_util = gameObject.AddComponent<TestUserDataUpdateUtil>();
		// TestUserRankingUtilコンポーネントを追加
		TestUserRankingUtil ranking_util = gameObject.AddComponent<TestUserRankingUtil>();
		// TestPvPBattleコンポーネントを追加
		TestPvPBattleUtil pvp_util = gameObject.AddComponent<TestPvPBattleUtil>();

		// datafile表示用
		List<user> user_list = new List<user>();

		// 経験値を確保する(buildの必要があるので・・・・)
		for (int i = 1; i <= 10; i++)
		{
			
			// ログインチャレンジ
			yield return StartCoroutine(test_network_accessor.LoginCharenge());
		
			// levelをランダムに更新.
			userdata_util.UpdateLevel(20 + (int)(Random.value * 10));
			// Each util call is asynchronous; the coroutine yields one frame at a time until
			// isDone is true.
			while(userdata_util.isDone == false) {
				yield return null;
			}
			// pvpバトルをプレイ
			pvp_util.PvPOneBattlePlay(1, true);

			while(pvp_util.isDone == false) {
				yield return null;
			}
			
			// ランキングポイントを加算
			ranking_util.AddRankingPoint(UserDataManager.UserID, 900 + (i*10));
			
			// Round 1 adds 910 points and round 10 adds 1000.
			while(ranking_util.isDone == false) {
				yield return null;
			}
			
			// ランキングポイントを取得
			ranking_util.GetRankingInfo();
			
			while(ranking_util.isDone == false) {
				yield return null;
			}
			
			// ランキング情報を取得
			GameGetUserPvPRankingResponse ranking_resp = ranking_util.ranking_resp;
			
			// Keeps only this user's entry; indexing [0] throws IndexOutOfRangeException if
			// near_players does not contain the user.
			SvRankingPlayer[] uesr_ranking = ranking_resp.near_players.Where(j=>j.user_id == UserDataManager.UserID).ToArray();
			
			// 出力用リスト
			user u = new user();
			// ユーザーID
			u.userid = UserDataManager.UserID;
			// ユーザーのレベル
			u.level = UserDataManager.Param.level;
			// ユーザーのPvPランキングポイント
			u.pvppoint = uesr_ranking[0].point;
			
			// 出力用にユーザーデータを登録
			user_list.Add(u);
		}

		// ユーザーdataを作成(pvpの対戦に使用)
		// ログインチャレンジ
		yield return StartCoroutine(test_network_accessor.LoginCharenge());
		
		// levelをランダムに更新.
		userdata_util.UpdateLevel(30 + (int)(Random.value * 10));
		while(userdata_util.isDone == false) {
			yield return null;
		}
		// goldを確保する(buildの必要があるので・・・・)
		userdata_util.AddGem(10000);
		
		while(userdata_util.isDone == false) {
			yield return null;
		}
		// pvpバトルをプレイ
		pvp_util.PvPOneBattlePlay(1, true);

		while(pvp_util.isDone == false) {
			yield return null;
		}

		// ランキングポイントを加算
		ranking_util.AddRankingPoint(UserDataManager.UserID, 500);

		while(ranking_util.isDone == false) {
			yield return null;
		}

		// ランキングポイントを取得
		ranking_util.GetRankingInfo();

		while(ranking_util.isDone == false) {
			yield return null;
		}

		// ランキング情報を取得
		GameGetUserPvPRankingResponse my_ranking_resp = ranking_util.ranking_resp;

		// Same lookup for the final user, whose 500 added points are then logged.
		SvRankingPlayer[] my_ranking = my_ranking_resp.near_players.Where(j=>j.user_id == UserDataManager.UserID).ToArray();
		int ranking_point = my_ranking[0].point;
		Debug.Log("ranking_point : " + ranking_point);

		// 対戦相手を取得
		for (int i = 0; i < 10; i++) {

			// マッチング開始
			PvpMatching(i);

			// pvpマッチングが終了するまで待機
			while (m_done == false) {
				// m_done is cleared by PvpMatching and set only by a successful callback, so after
				// this loop resp holds this request's response.
				yield return new WaitForSeconds(0.3f);	// 対戦相手取得中はスリープ
			}

			if (resp != null) {
				// 対戦相手のユーザーID
				int user_id = resp.opponent_data.param.user_id;

				Debug.Log("user_id" + user_id);
			}
		}

		test_finish = true;

	}

	// 対戦相手のマッチング
	void PvpMatching(int ready_count)	{
		m_done = false;
		Debug.Log("== matching ==");


		// The second argument carries the loop counter, 0 through 9.
		m_Connector.Request(GameReadyPvPBattleRequest.Create(0L, ready_count), CallbackReadyPvPBattle
		                          , false
		                          , true
		                          , null
		                          , null
		                          );
	}

	//==================================================================
	// コールバック

	// マッチング
	void CallbackReadyPvPBattle(bool success, ServerWebResponse response) {
		if( success ) {
			resp = response as GameReadyPvPBattleResponse;

			Debug.Log("opponent_data" + resp.opponent_data.param.user_id);

			// Set last, after resp is stored, so the waiting loop never sees a stale response.
			m_done = true;	// 終了

		}
	}


}

// ユーザーのステータス格納用
class user {
	/// <summary>
	/// One row of user_list: id, PvP point and level after a round.
	/// </summary>
	public long userid;
	public int pvppoint;
	public int level;
}
