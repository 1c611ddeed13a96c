/*
 * Runs a resource-consume integration test with 0 gems and 200 food, a request for 500 food, and a
 * Cancel answer to the gem top-up dialog. Start seeds the server values, records the expected
 * result and calls ResourceConsumeManager.Consume with OnFinished as the callback. ConfirmUseGem
 * runs alongside it, finds the dialog a second later and replies. OnFinished combines test_result
 * with check_resource to pass or fail.
 */
using System.Collections;

/// <summary>
/// Consume_do_not_have_enough_food_and_dialog_close
/// 
/// ・食を消費しようとしたけど、200しかなかった場合にダイアログが出ます。
/// だった場合はジェム0、食200に更新されます
/// 
/// その後ダイアログで、ジェムを消費して食材を補填しますか？で閉じる
/// </summary>
public class Consume_do_not_have_enough_food_and_dialog_close : ResourceConsumeTestEntity
{	
	/// <summary>
	/// Only ConfirmUseGem lowers this, when it finds no dialog; OnFinished reads it, so a missing
	/// dialog fails the test only if that coroutine ran before the consume callback.
	/// </summary>
	bool test_result = true;
	string error_message = string.Empty;
	
	IEnumerator Start ()
	{
		yield return new UnityEngine.WaitForSeconds (0.2f);
		gameObject.AddComponent<TestNetWorkAccessor> ();
		
		while (!TestNetWorkAccessor.ReadyToTest) {			
			yield return null;
		}
		yield return new UnityEngine.WaitForSeconds (2.0f);
		
		yield return StartCoroutine (init_resource_gem (0));
		yield return StartCoroutine (init_resource (TestDbgUserDataRequest.col_type.food, 200));
		
		consume_type = ConsumeType.Food;
		use_amount = 500;
		
		setting_test_param ();
		
		// The test expects gems and food to stay at 0 and 200 after the cancel, because nothing
		// was topped up.
		check_resource (0, 200);
		
		ResourceConsumeManager.Consume(
			consume_type, use_amount, 
			OnFinished,	
			true, 
			DbgDbgConsumeResourceRequest.Create (use_amount, dbg_param_type),
			null, null);
		
		StartCoroutine (ConfirmUseGem ());
	}
	
	/// <summary>
	/// ジェムを消費して、補填しますかのダイアログを閉じる
	/// </summary>
	public IEnumerator ConfirmUseGem ()
	{
		yield return new UnityEngine.WaitForSeconds (1.0f);
		
		var dialog = UnityEngine.GameObject.FindObjectOfType<DialogBase> ();
		
		if (dialog == null) {
			test_result = false;
			error_message = "ジェムを消費して補填しますかダイアログが開きませんでした";
		} else {
			// SendMessage calls OnReplied on every component of the dialog's GameObject that has
			// that method, passing Cancel as the player's answer.
			dialog.gameObject.SendMessage ("OnReplied", WindowResponse.Reply.Cancel);
		}
	}
	
	private void OnFinished (bool consumed)
	{
		if (test_result) {
			if (check_resource ()) {
				IntegrationTest.Pass (gameObject);
			} else {
				error_message = string.Format ("消費量が想定外:ジェム想定値{0} ジェム結果値{1}\nリソースタイプ:{2} 想定値{3} 結果値:{4}", expected_gem, UserDataManager.Cp.cp_total, consume_type, expected_resource, get_resource ());
				IntegrationTest.Fail (gameObject, error_message);
			}
		} else {
			
			IntegrationTest.Fail (gameObject, error_message);
		}
	}
	
}
