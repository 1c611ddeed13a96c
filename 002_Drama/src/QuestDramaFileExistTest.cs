/*
 * Checks that the start and end drama scripts named by every quest exist as resources. After the
 * network helper is ready and a 3-second wait, it walks questList and builds each path from
 * FormatPath, the name and ".txt". Every missing file goes into one message, and the test then
 * fails once or passes.
 */
using UnityEngine;
using Master;
using System.Collections;

public class QuestDramaFileExistTest : MonoBehaviour
{
	private GameObject go_test_network_accessor;

	private bool IsValid(string name)
	{
		// "NONE", null and empty names mean the quest has no drama, so they are not checked.
		return name != "NONE" && !string.IsNullOrEmpty(name);
	}
	private string GetErrorMessage(SvQuestData dat, bool is_start)
	{
		// Example: quest 101 with a missing start file gives the ID, St: and the name, followed by
		// a newline.
		string ret = "QuestId:" + dat.id + "  ";
		if (is_start)
		{
			ret += "St: " + dat.start_drama_name + System.Environment.NewLine;
		}
		else
		{
			ret += "Ed: " + dat.end_drama_name + System.Environment.NewLine;
		}
		
		return ret;
	}

	IEnumerator Start ()
	{
		// ネット通信用のクラスを追加する
		gameObject.AddComponent<TestNetWorkAccessor>();
		
		// ネットワークが使用できる状態になるまで待機
		while(TestNetWorkAccessor.ReadyToTest == false) {
			yield return null;
		}
		
		yield return new WaitForSeconds(3.0f);

		string error_message = "以下のファイルが存在しませんでした\n";

		// リソースファイルが存在するかどうかを判断
		bool error = false;
		foreach (var item in BaseDataManager.GetBaseData().questList)
		{
			if (IsValid(item.Value.start_drama_name))
			{
				string path = Drama.LoadRequierment.FormatPath + item.Value.start_drama_name + ".txt";
				// A null result from ResourceLoader.Load counts as a missing file.
				if (ResourceLoader.Load(path) == null) {
					error_message += GetErrorMessage(item.Value, true);
					error = true;
            	}
			}

			if (IsValid(item.Value.end_drama_name))
			{
				string path = Drama.LoadRequierment.FormatPath + item.Value.end_drama_name + ".txt";
				if (ResourceLoader.Load(path) == null) {
					error_message += GetErrorMessage(item.Value, false);
					error = true;
            	}
			}
		}
		if (error)
		{
        	IntegrationTest.Fail(gameObject, error_message);
        }
        else
        {
			IntegrationTest.Pass(gameObject);
        }

	}
}
