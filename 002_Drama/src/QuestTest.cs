/*
 * Runs the map's automatic quest play and reports its error flag. TestMethod loads the map scene
 * and waits for MapMain, then loops until m_quest_auto_complete is set. It extends the running
 * test's timeout by 1 second when m_quest_auto_step changes and by 5 seconds whenever a
 * DramaPlayer appears, which it skips.
 */
using UnityEngine;
using System.Collections;

public class QuestTest : MonoBehaviour {
	private GameObject go_test_network_accessor;

	void Start()
	{
		StartCoroutine("TestMethod");
	}

	void Update(){
		if (test_finish) {
			Debug.Log("TEST FINISH!");
		}
	}

	bool test_finish = false;
	/// <summary>
	/// Adds the given seconds to the timeout of the current test of the first TestRunner found.
	/// </summary>
	void ExtendTime(float time = 1)
	{
		UnityTest.TestRunner test_runner = GameObject.FindObjectOfType<UnityTest.TestRunner>();
		UnityTest.TestComponent current_test = test_runner.currentTest;
		current_test.timeout += time;
	}
	
	private IEnumerator TestMethod() {

		gameObject.AddComponent<TestNetWorkAccessor>();
		
		// ネットワークが使用できる状態になるまで待機
		while(TestNetWorkAccessor.ReadyToTest == false) {
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(2.2f);

        SceneManager.ChangeScene("map", SceneManager.Type.Object, false, false, false, true, true, true);

        // マップが生成されるまで待機
		while (!MapMain.Instance) {
            yield return null;
        }

		yield return new WaitForSeconds(0.2f);

		// Starts at 0, so the first nonzero step also earns an extension.
		int test_step_back = 0;
		while (!MapMain.Instance.m_quest_auto_complete)
		{
			int test_step = MapMain.Instance.m_quest_auto_step;
			if (test_step != test_step_back)
			{
				ExtendTime(1.0f);
			}
			test_step_back = test_step;

			DramaPlayer drama = GameObject.FindObjectOfType<DramaPlayer>();
			if (drama != null)
			{
				ExtendTime(5.0f);
				// Waits 2 seconds before and after sending OnSkipClicked, so each drama costs
				// about 4 seconds against the 5 added.
				yield return new WaitForSeconds(2.0f);
				drama.gameObject.SendMessage("OnSkipClicked", drama.gameObject);
				yield return new WaitForSeconds(2.0f);
			}
			yield return null;
		}

		// The pass or fail is decided only by the error flag MapMain set during the automatic run.
		if (MapMain.Instance.m_quest_auto_error)
		{
            IntegrationTest.Fail(gameObject);
	    }
	    else
	    {
            IntegrationTest.Pass(gameObject);
	    }
	}
}
