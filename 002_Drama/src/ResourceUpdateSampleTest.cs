/*
 * Integration test that raises each user parameter in TestDbgUserDataRequest.col_type by 15
 * through the debug API and checks that UserDataManager shows the new value, then adds 15 gems and
 * checks cp_total. TestMethod first waits for TestNetWorkAccessor to report ReadyToTest. It then
 * runs one UserUpdateCheck per enum member in declaration order, with waits between requests and a
 * timeout extension after each one. getUserDataValue maps each member to its UserDataManager.Param
 * field and is read both before and after the update. When all checks have run, test_finish lets
 * Update stop the coroutine and assert.
 */
using System.Collections;
using UnityEngine;

// サーバから受け取った食料が、再要求後も持ち越されることを確認するテスト
// （リソースのクリーンアップが走ってないか確認
public class ResourceUpdateSampleTest : UnityEngine.MonoBehaviour
{
	private bool test_finish = false;

	private GameObject go_test_network_accessor;

	private bool test_result = true;

	void Start()
	{
		StartCoroutine("TestMethod");
	}

	void Update()
	{
		if (test_finish)
		{
			Debug.Log("TEST FINISH!");
			StopCoroutine("TestMethod");
			IntegrationTest.Assert(gameObject, test_result, "Test is fails. check debug log. ");
		}
	}

	private IEnumerator TestMethod()
	{
		gameObject.AddComponent<TestNetWorkAccessor>();

		// 初期化待ち
		while (!TestNetWorkAccessor.ReadyToTest)
		{
			yield return new WaitForSeconds(0.2f);
		}


		// 初回の通信処理が重なると待ち時間発生する
		yield return new WaitForSeconds(2.0f);

		// Enum.GetValues yields the members in declaration order. decorationPoint is the only
		// member getUserDataValue has no case for, so it is skipped here rather than compared
		// against -1.
		foreach (TestDbgUserDataRequest.col_type type in System.Enum.GetValues(typeof(TestDbgUserDataRequest.col_type)))
		{
			if (type == TestDbgUserDataRequest.col_type.decorationPoint)
			{
				// UserDataManagerに、勲章ポイントが対応する項目は無いんです
				UnityEngine.Debug.Log("UserDataManagerに勲章ポイントが対応する項目は無いので更新テストをスキップ");
				continue;
			}

			yield return new WaitForSeconds(1.0f);

			// データ更新
			yield return StartCoroutine(UserUpdateCheck(type));

			yield return new WaitForSeconds(2.0f);

			// 各データ送信ごとに適度な間をあける
			TestNetWorkAccessor.ExtendTime(3.0f);
		}

		yield return StartCoroutine(AddGemTest());

		test_finish = true;
	}

	// 元のデータよりも、プラス15しておく
	private IEnumerator UserUpdateCheck(TestDbgUserDataRequest.col_type type)
	{
		// データ更新
		var util = gameObject.AddComponent<TestUserDataUpdateUtil>();

		int before_value = getUserDataValue(type);
		// The update sends an absolute target, not a delta: with gold at 100, UpdateUserData(gold,
		// 115) is sent and 115 is expected afterwards.
		int expect_value = before_value + 15;

		util.UpdateUserData(type, expect_value);
		while (!util.isDone)
		{
			yield return null;
		}

		// The value is read back only after a further 1.5 s wait, which TestWaitForSeconds also
		// adds to the test timeout.
		yield return TestNetWorkAccessor.TestWaitForSeconds(1.5f);

		if (getUserDataValue(type) != expect_value)
		{
			IntegrationTest.Fail(gameObject, type.ToString() + " 更新失敗");
		}
	}

	/**
	 * TestDbgUserDataRequest.col_type から、それに相当するUserDataManagerクラスのMember変数の値を返す
	 * TestDbgUserDataRequest.col_type は定数化できないので、マジックナンバー的なあれになって嫌だよ
	 * 
	 * 現在対応する項目の無いcol_type要素が存在するので、アプデ毎にTestResourceUpdateSampleTest.cs内の、foreachをチェックしてください
	 */
	public int getUserDataValue(TestDbgUserDataRequest.col_type type)
	{
		switch (type)
		{
			case TestDbgUserDataRequest.col_type.crewMax:
				return UserDataManager.Param.crew_max;
			case TestDbgUserDataRequest.col_type.food:
				return UserDataManager.Param.food;
			case TestDbgUserDataRequest.col_type.foodMax:
				return UserDataManager.Param.food_max;
			case TestDbgUserDataRequest.col_type.gold:
				return UserDataManager.Param.gold;
			case TestDbgUserDataRequest.col_type.goldMax:
				return UserDataManager.Param.gold_max;
			case TestDbgUserDataRequest.col_type.heroMax:
				return UserDataManager.Param.hero_max;
			case TestDbgUserDataRequest.col_type.level:
				return UserDataManager.Param.level;
			case TestDbgUserDataRequest.col_type.pvpCost:
				return UserDataManager.Param.pvp_cost;
			case TestDbgUserDataRequest.col_type.pvpCostMax:
				return UserDataManager.Param.pvp_cost_max;
			case TestDbgUserDataRequest.col_type.stamina:
				return UserDataManager.Param.stamina;
			case TestDbgUserDataRequest.col_type.staminaMax:
				return UserDataManager.Param.stamina_max;
			// Unmapped members log an error and return -1; of the current members only
			// decorationPoint reaches this branch.
			default:
				UnityEngine.Debug.LogError("チェック対象外のデータ type:" + type.ToString());
				return -1;
		}
	}

	private IEnumerator AddGemTest()
	{
		// データ更新
		var util = gameObject.AddComponent<TestUserDataUpdateUtil>();

		// 元のデータよりも、プラス15しておく
		int before_value = UserDataManager.Cp.cp_total;
		int expect_value = before_value + 15;

		// Unlike UserUpdateCheck, AddGem is given the amount to add, and cp_total is expected to
		// rise by exactly that amount.
		util.AddGem(15);
		while (!util.isDone)
		{
			yield return null;
		}

		yield return TestNetWorkAccessor.TestWaitForSeconds(1.5f);

		if (UserDataManager.Cp.cp_total != expect_value)
		{
			IntegrationTest.Fail(gameObject, "gem追加失敗した");
		}
	}
}
