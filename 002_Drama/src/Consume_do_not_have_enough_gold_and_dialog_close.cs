/*
 * Runs the gold version of the top-up check: 0 gems and 100 gold, a request for 500 gold, and a No
 * answer to the top-up dialog. Start seeds gems, then gold, with two-second pauses, records the
 * expectation and calls Consume. ConfirmUseGem cancels the dialog after a second. OnFinished
 * passes only if test_result is still true and check_resource matches.
 */
using System.Collections;

/// <summary>
/// Consume_do_not_have_enough_gold_and_dialog_close
/// 
/// ・ゴールドを消費しようとしたけどゴールドが足りない場合にダイアログが出ます。
/// 表示されたダイアログの補填しますかに　いいえを押すとそのまま何もしないで閉じる
/// </summary>
public class Consume_do_not_have_enough_gold_and_dialog_close : ResourceConsumeTestEntity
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
		
		yield return StartCoroutine (init_resource_gem (0));
		yield return new UnityEngine.WaitForSeconds (2.0f);
		// Gold is seeded at 100 so that the 500-gold request falls 400 short and brings up the
		// top-up dialog.
		yield return StartCoroutine (init_resource (TestDbgUserDataRequest.col_type.gold, 100));
		yield return new UnityEngine.WaitForSeconds (2.0f);
		
		consume_type = ConsumeType.Gold;
		use_amount = 500;
		
		setting_test_param ();
		
		// Declining is expected to leave both values as seeded: 0 gems and 100 gold.
		check_resource (0, 100);
		
		ResourceConsumeManager.Consume(
			consume_type, use_amount, 
			OnFinished,	
			true, 
			DbgDbgConsumeResourceRequest.Create (use_amount, dbg_param_type),
			null, null);
		
		// This is started without a yield, so the one-second dialog search runs while Consume is
		// still in progress.
		StartCoroutine (ConfirmUseGem ());
	}
	
	/// <summary>
	/// いいえを押してダイアログを閉じる
	/// </summary>
	public IEnumerator ConfirmUseGem ()
	{
		yield return new UnityEngine.WaitForSeconds (1.0f);
		
		var dialog = UnityEngine.GameObject.FindObjectOfType<DialogBase> ();
		
		if (dialog == null) {
			test_result = false;
			error_message = "ジェムを消費して補填しますかダイアログが開きませんでした";
		} else {
			dialog.gameObject.SendMessage ("OnReplied", WindowResponse.Reply.Cancel);
		}
	}
	
	private void OnFinished (bool consumed)
	{
		if (test_result) {
			if (check_resource ()) {
				IntegrationTest.Pass (gameObject);
			} else {
				// The message reports the gem total from UserDataManager.Cp and, through
				// get_resource, the current amount of the consumed type.
				error_message = string.Format ("消費量が想定外:ジェム想定値{0} ジェム結果値{1}\nリソースタイプ:{2} 想定値{3} 結果値:{4}", expected_gem, UserDataManager.Cp.cp_total, consume_type, expected_resource, get_resource ());
				IntegrationTest.Fail (gameObject, error_message);
			}
		} else {
			IntegrationTest.Fail (gameObject, error_message);
		}
	}
}
