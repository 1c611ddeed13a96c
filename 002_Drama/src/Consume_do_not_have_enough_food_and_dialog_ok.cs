/*
 * Runs the same 0-gem, 200-food, 500-food setup, but accepts the gem top-up dialog and then
 * cancels the shop prompt that follows. ConfirmUseGem starts ConfirmOpenShopDialog when it
 * finishes, so each dialog is looked for one second after the previous step. Either coroutine can
 * lower test_result, and OnFinished reads it to report failure. When both dialogs appear,
 * check_resource decides the result.
 */
using System.Collections;

/// <summary>
/// Consume_do_not_have_enough_food_and_dialog_ok
/// 
/// ・食を消費しようとしたけど、200しかなかった場合にダイアログが出ます。
/// だった場合はジェム0、食200に更新されます。
/// 
/// ダイアログでジェムを消費して食材を補填しますか？でOKをおすと、
/// ショップ画面を開くダイアログが開く
/// </summary>
public class Consume_do_not_have_enough_food_and_dialog_ok : ResourceConsumeTestEntity
{	
	UnityEngine.GameObject go_test_network_accessor;
	bool test_result = true;
	string error_message = string.Empty;
	
	IEnumerator Start ()
	{
		yield return new UnityEngine.WaitForSeconds (0.5f);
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
		
		// With no gems, accepting the top-up and then declining the shop is expected to leave 0
		// gems and 200 food.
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
		
		// FindObjectOfType returns one active DialogBase, so the test assumes the top-up dialog is
		// the only dialog open at this moment.
		var dialog = UnityEngine.GameObject.FindObjectOfType<DialogBase> ();
		
		if (dialog == null) {
			test_result = false;
			error_message = "ジェムを消費して補填しますかダイアログが開きませんでした";
		} else {
			dialog.gameObject.SendMessage ("OnReplied", WindowResponse.Reply.Accept);
		}
		// This starts whether or not the first dialog was found; if both are missing,
		// error_message ends up holding the shop-dialog text.
		StartCoroutine (ConfirmOpenShopDialog ());
	}
	
	/// <summary>
	/// ショップを開きますかダイアログを閉じる
	/// </summary>
	public IEnumerator ConfirmOpenShopDialog ()
	{
		yield return new UnityEngine.WaitForSeconds (1.0f);
		
		// This search runs one second after the Accept reply, so it finds whatever dialog the
		// accept opened in place of the first one.
		var dialog = UnityEngine.GameObject.FindObjectOfType<DialogBase> ();
		
		if (dialog == null) {
			test_result = false;
			error_message = "ショップを開きますかダイアログが開きませんでした";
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
				error_message = string.Format ("消費量が想定外:ジェム想定値{0} ジェム結果値{1}\nリソースタイプ:{2} 想定値{3} 結果値:{4}", expected_gem, UserDataManager.Cp.cp_total, consume_type, expected_resource, get_resource ());
				IntegrationTest.Fail (gameObject, error_message);
			}
		} else {
			
			IntegrationTest.Fail (gameObject, error_message);
		}
	}
	
}
