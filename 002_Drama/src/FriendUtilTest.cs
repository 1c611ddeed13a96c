/*
 * Checks that a friend request can be sent. The coroutine waits for the test network accessor,
 * records the current UserDataManager.UserID, runs LoginCharenge, then sends a FriendUtil request
 * to the recorded ID. The request's isSuccess becomes test_result, and once test_finish is set,
 * Update stops the coroutine and passes or fails the test.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendUtilTest : MonoBehaviour {

	bool test_finish;

	bool test_result = true;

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
			if (test_result)
			{
				IntegrationTest.Pass(gameObject);
			}
			else
			{
				IntegrationTest.Fail(gameObject);
			}
		}
	}

	IEnumerator TestMethod()
	{
		TestNetWorkAccessor test_net_work_accessor = gameObject.AddComponent<TestNetWorkAccessor>();

		while (!TestNetWorkAccessor.ReadyToTest) 
		{
			yield return new WaitForSeconds (0.2f);
		}

		yield return new WaitForSeconds(2.0f);

		int user_01 = UserDataManager.UserID;

		yield return StartCoroutine(test_net_work_accessor.LoginCharenge());

		// A failed login ends the test as failed without sending the request.
		if (!test_net_work_accessor.login_finish) 
		{
			Debug.LogError ("Login Failed.");
			test_result = false;
			test_finish = true;
			yield break;
		}

		yield return new WaitForSeconds(2.0f);

		ConnectBase conn = new ConnectBase();

		FriendUtil.RequestFriend req_friend = FriendUtil.CreateRequestFriend(conn, null);
		
		// The target is the ID recorded before LoginCharenge ran; isDone is polled every frame
		// before isSuccess is read.
		req_friend.SendRequest(user_01, 1);

		while(!req_friend.isDone)
		{
			yield return null;
		}

		test_result = req_friend.isSuccess;

		test_finish = true;
	}
}
