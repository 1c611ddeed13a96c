/*
 * Runs a 500-food request with 10 gems and 200 food, and checks that accepting the top-up spends
 * some gems and all the food. Start seeds both values with two-second pauses in between, logs the
 * gem total, records the expectation and calls Consume. ConfirmUseGem accepts the dialog one
 * second later. OnFinished compares the result with the expected 6 gems and 0 food.
 */
using System.Collections;

/// <summary>
/// Consume_do_not_have_enough_food_and_use_gem
/// 
/// ・食を消費しようとしたけど、200しかなかった場合にダイアログが出ます。
/// だった場合はジェム10、食200に更新されます。
/// 
/// ダイアログでジェムを消費して食材を補填しますか？でOKをおすと
/// ジェム6、食0で表示されるかを確認して終了
/// </summary>
public class Consume_do_not_have_enough_food_and_use_gem : ResourceConsumeTestEntity
{
	UnityEngine.GameObject go_test_network_accessor;
	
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
		
		yield return StartCoroutine (init_resource_gem (10));
		
		yield return new UnityEngine.WaitForSeconds (2.0f);
		
		yield return StartCoroutine (init_resource (TestDbgUserDataRequest.col_type.food, 200));
		yield return new UnityEngine.WaitForSeconds (2.0f);
		// This prints the gem total after both seed requests and before the expectation is
		// recorded.
		UnityEngine.Debug.Log (UserDataManager.Cp.cp_total);
		
		
		consume_type = ConsumeType.Food;
		use_amount = 500;
		
		setting_test_param ();
		
		// Worked numbers: asking for 500 with 200 food leaves a shortfall of 300. The test expects
		// that to cost all 200 food and 4 of the 10 gems, leaving 6 and 0.
		check_resource (6, 0);
		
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
			// Accept is the answer that should trigger the gem-for-food top-up this test measures.
			dialog.gameObject.SendMessage ("OnReplied", WindowResponse.Reply.Accept);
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
