/*
 * Integration test that starts a TestNetWorkAccessor on its own GameObject, polls the static
 * ReadyToTest flag, has TestQuestDataChangeUtil clear all quests, and then checks the quest data
 * in UserDataManager. When TestMethod finishes it sets test_finish, and Update then stops the
 * coroutine and reports test_result through IntegrationTest.Assert.
 */
using System.Collections;
using UnityEngine;


// 解放されていないクエストを解放しても、クエスト情報を送ると、解放した状態でもどってくる
public class QuestDataChangeSampleTest : UnityEngine.MonoBehaviour
{
	private bool test_finish;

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


		// 各データ送信ごとに適度な間をあける
		yield return TestNetWorkAccessor.TestWaitForSeconds(3.0f);

		// データ更新
		yield return StartCoroutine(OpenQuestTest());

		test_finish = true;
	}

	private IEnumerator OpenQuestTest()
	{
		// データ更新
		var util = gameObject.AddComponent<TestQuestDataChangeUtil>();

		util.CrearAllQuest();
		while (!util.isDone)
		{
			yield return null;
		}

		yield return TestNetWorkAccessor.TestWaitForSeconds(3.0f);


		// The loop stops at the first quest whose is_cleared is not 1, so only one Fail is
		// reported however many quests are still uncleared.
		foreach (var quest in UserDataManager.Quests.Values)
		{
			if (quest.is_cleared != 1)
			{
				IntegrationTest.Fail(gameObject, "開放できていないクエストがある");
				break;
			}
		}
	}
}
