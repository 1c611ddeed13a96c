/*
 * Measures how the observatory landmark changes the hero experience earned from one quick quest
 * battle. TestMethod tops up gems and stamina, runs one battle to record a baseline gain, then ten
 * times upgrades the landmark whose ID is held in LANDMARK_ID_OBSERVATORY, repeats the battle and
 * compares the new gain with the baseline times that level's coefficient. BattleSkip snapshots the
 * first ship's hero before each battle and reloads user data afterwards. CheckUpgrateEffect reads
 * those snapshot fields and the shared base_exp, and appends a row to message, which OutLog prints
 * once at the end. Update reports the outcome after test_finish is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class LandmarkEffectTest : MonoBehaviour {
	
	
	// テストが完了したかどうか
	bool test_finish = false;
	/// <summary>
	/// Cleared before each user data request and set true only by CallbackUserData after a
	/// successful response; BattleSkip polls it.
	/// </summary>
	bool connect_ok = false;
	// 戦闘後のhero経験値オフセット
	int base_exp = 0;
	// テスト結果
	bool test_result = true;
	// 天文台のID
	int LANDMARK_ID_OBSERVATORY = 16;

	//WebServerと通信するクラス
	private ConnectBase m_Connector = new ConnectBase();
	// テスト開始前のhero経験値保管用
	SvUserHeroData target_user_hero_data;
	/// <summary>
	/// Plain int copy of the hero's exp taken before the most recent battle, so the final check in
	/// CheckUpgrateEffect compares against the value from before that battle.
	/// </summary>
	int target_user_hero_data_exp;
	SvLandmarkAllData target_landmark_all_data;

	/// <summary>
	/// One row per CheckUpgrateEffect call: observatory level (or a placeholder when none exists),
	/// coefficient and exp gained.
	/// </summary>
	List<string[]> message = new List<string[]>();

	void Start() {
		// テスト開始
		StartCoroutine("TestMethod");
	}

	void Update() {
		// テスト終了時の処理
		if (test_finish) {
			Debug.Log("TEST FINISH!");

			StopCoroutine("TestMethod");
			// Failures are raised directly by IntegrationTest.Fail in CheckUpgrateEffect;
			// test_result keeps its initial value in this class.
			IntegrationTest.Assert(gameObject, test_result, "Test is fails. check debug log. ");
		}
	}
	
	private IEnumerator TestMethod() {

		// ネット通信用のクラスを追加する
		gameObject.AddComponent<TestNetWorkAccessor>();
		
		// ネットワークが使用できる状態になるまで待機
		while(TestNetWorkAccessor.ReadyToTest == false) {
			yield return new WaitForSeconds(0.2f);
		}
		
		// TestUserDataUpdateUtilコンポーネントを追加
		TestUserDataUpdateUtil util = gameObject.AddComponent<TestUserDataUpdateUtil>();

		// goldを確保する(buildの必要があるので・・・・)
		util.AddGem(100000);

		// AddGemが終了するまで待機
		while(util.isDone == false) {
			yield return null;
		}

		// staminaを確保する(戦闘実行のため)
		util.UpdateStamina(100000);
		
		// Updateが終了するまで待機
		while(util.isDone == false) {
			yield return null;
		}

		// Waits a further 1.5 seconds through the accessor's helper before quest and ship data are
		// read.
		yield return TestNetWorkAccessor.TestWaitForSeconds(1.5f);

		// クエスト情報
		SvQuestAllData quest = UserDataManager.Quests.First().Value;

		// クエストを高速戦闘させる
		yield return StartCoroutine(BattleSkip(quest));

		// This first check runs before any upgrade; if the user has no observatory yet, it is
		// where base_exp is recorded.
		CheckUpgrateEffect();

		// 天文台のLvを上げる
		for (int i = 0; i < 10; i++)
		{
			// 指定した施設のLvを上げる
			TestLandmarkUpgradeUtil land_util = gameObject.AddComponent<TestLandmarkUpgradeUtil>();
			connect_ok = false;
			// Each pass adds a fresh TestLandmarkUpgradeUtil and asks for one level-up, so the ten
			// passes request ten levels.
			land_util.UpGradeLandmark(LANDMARK_ID_OBSERVATORY);
			
			// LandmarkLevelUpが終了するまで待機
			while(land_util.isDone == false) {
				yield return new WaitForSeconds(0.3f);
			}
			// クエストを高速戦闘させる
			yield return StartCoroutine(BattleSkip(quest));
			// Compares this battle's gain with base_exp scaled by the coefficient of the level
			// just reached.
			CheckUpgrateEffect();
		}
		OutLog();

		test_finish = true;

	}
	/// <summary>
	/// Runs one quick battle of the given quest using only the first ship, then reloads user data
	/// so CheckUpgrateEffect sees post-battle experience.
	/// </summary>
	private IEnumerator BattleSkip(SvQuestAllData quest)
	{
		SvShipAllData[] ships = new SvShipAllData[]{UserDataManager.Ships.First().Value};

		// The hero object is kept so that CheckUpgrateEffect can look up its refreshed record in
		// UserDataManager.Heroes by user_hero_id.
		target_user_hero_data = ships[0].soldiers[0].hero;
		target_user_hero_data_exp = target_user_hero_data.exp;

		TestQuickQuestBattleUtil quick_battle_util = gameObject.AddComponent<TestQuickQuestBattleUtil>();
		quick_battle_util.StartQuestBattle(quest.quest_id, ships);
		
		// get_responsed is polled twice, once after the battle start request and once after the
		// end request.
		while(quick_battle_util.get_responsed == false) {
			yield return new WaitForSeconds(0.3f);
		}
		quick_battle_util.EndQuestBattle();
		
		while(quick_battle_util.get_responsed == false) {
			yield return new WaitForSeconds(0.3f);
		}
		
		connect_ok = false;
		RequestUserData();

		// UserDataのRequestが終了するまで待機
		while(connect_ok == false) {
			yield return null;
		}
		// ユーザーデータの準備ができるまで待機
		while(UserDataManager.IsReady == false) {
			// After the response arrives, the coroutine also waits for UserDataManager.IsReady
			// before returning to the caller.
			yield return new WaitForSeconds(0.3f);
		}
	}
	void RequestUserData()
	{
		connect_ok = false;
		m_Connector.Request( GameGetUserDataRequest.Create(), CallbackUserData, true, true, null, null );
	}

	void CallbackUserData(bool success, ServerWebResponse response)
	{
		// On failure nothing is set, so connect_ok stays false.
		if( success )
		{
			GameGetUserDataResponse param = response as GameGetUserDataResponse;
			
			// ユーザーデータ更新
			UserDataManager.SetUserData( param.user_data, true );
			TimeManager.ServerTime = param.server_time;
			
			// 通信終了
			connect_ok = true;
		}
	}
	// レベル別のエフェクトチェック
	void CheckUpgrateEffect()
	{
		// 出力用
		string[] ary = new string[3];

		// 天文台の情報を取得
		SvLandmarkAllData observatory = null;
		// Linear search; the first landmark with the observatory ID wins, and observatory stays
		// null if the user has none.
		foreach (SvLandmarkAllData landmark in UserDataManager.Landmarks.Values)
		{
			if (landmark.landmark_id == LANDMARK_ID_OBSERVATORY)
			{
				observatory = landmark;
				break;
			}
		}
		// When an observatory exists the gain is checked against the baseline; otherwise the gain
		// itself becomes base_exp and the row shows a placeholder level with coefficient 0.
		if (observatory != null)
		{
			// １戦闘の経験値
			int exp = 
				UserDataManager.Heroes[target_user_hero_data.user_hero_id].exp - target_user_hero_data.exp;
		
			ary[0] = ""+ observatory.level;
			// 天文台の経験値効果率
			SvLandmarkData sv_data = BaseDataManager.GetBaseData().landmarkList[observatory.landmark_id];
			// Levels are 1-based: level 1 reads index 0 of the level table.
			float coefficient = sv_data.level[observatory.level - 1].coefficient;
			
			ary[1] = "" + coefficient;
			ary[2] = "" + exp;

			float exps = base_exp * coefficient;
			// Example: base_exp 100 and coefficient 1.2 give 120. A gain of 120 passes, while 119
			// or 121 fails because the difference reaches 1.
			if (Math.Abs(exp - exps) >= 1f) {
				IntegrationTest.Fail(gameObject);
			}
		}	else {
			// 天文台の情報がない時
			base_exp = 
				UserDataManager.Heroes[target_user_hero_data.user_hero_id].exp - target_user_hero_data.exp;
			ary[0] = "なし";
			ary[1] = "0";
			ary[2] = "" + base_exp;
		}
		message.Add(ary);

		// Logs the baseline, not the gain of the current battle.
		Debug.Log("HeroExp is :" + base_exp);
		SvShipAllData[] ships = new SvShipAllData[1];
		foreach (var item in UserDataManager.Ships.Values) {
			ships[0] = item;
			break;
		}

		SvUserHeroData target_user_hero_data_after_battle = ships[0].soldiers[0].hero;
		// Fails if the first ship's hero gained no exp over the value saved before the battle.
		if (target_user_hero_data_exp >= target_user_hero_data_after_battle.exp) {
			IntegrationTest.Fail(gameObject);
		}
	}
	void OutLog ()
	{
		string out_s = "天文台Lv\t効果率\t経験値\n";
		foreach (string[] obj in message)
		{
			// Each row is joined with tabs and has a trailing tab before the newline.
			out_s += obj[0] + "\t" + obj[1] + "\t" + obj[2] + "\t\n";
		}
		Debug.Log(out_s);
	}

}

public class ResultOutData {
	public string level;
	public string effect_value;
}
