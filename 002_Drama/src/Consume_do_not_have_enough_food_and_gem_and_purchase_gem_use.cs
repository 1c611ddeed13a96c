/*
 * Runs a 1000-food request with 0 gems and 200 food, then walks the purchase path: accept the
 * top-up, accept the shop prompt, click a shop item and accept its confirmation. Each step is a
 * coroutine that starts the next one after a one-second wait. is_test gates OnFinished, so only a
 * callback that arrives after ConfirmUseGem has returned can pass or fail the test. The
 * expectation is 10 gems and 200 food, which means gems must be added along the way.
 */
using System.Collections;


/// <summary>
/// Consume_do_not_have_enough_food_and_gem_and_purchase_gem_use
/// 
/// ・食を消費しようとしたけど、200しかなかった場合にダイアログが出ます。
/// だった場合はジェム0、食200に更新されます。
/// 
/// ダイアログでジェムを消費して食材を補填しますか？でOKをおすとお出して、
/// ショップで購入して、ジェム消費で自動的に食を購入できるか確認
/// </summary>
public class Consume_do_not_have_enough_food_and_gem_and_purchase_gem_use : ResourceConsumeTestEntity
{
	/// <summary>
	/// This becomes true only after ConfirmUseGem returns, about one second after Consume; any
	/// earlier OnFinished call is ignored and neither passes nor fails.
	/// </summary>
	bool is_test = false;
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
		yield return StartCoroutine (init_resource (TestDbgUserDataRequest.col_type.food, 200));
		
		consume_type = ConsumeType.Food;
		use_amount = 1000;
		
		setting_test_param ();
		
		// The test expects 10 gems and 200 food afterwards, compared with the 0-gem start, so it
		// passes only if the purchase path raises the gem total to 10.
		check_resource (10, 200);
		
		ResourceConsumeManager.Consume(
			consume_type, use_amount, 
			OnFinished,	
			true, 
			DbgDbgConsumeResourceRequest.Create (use_amount, dbg_param_type),
			null, null);
		
		// The yield waits only for ConfirmUseGem itself; the shop coroutines it starts are still
		// running when is_test is set.
		yield return StartCoroutine (ConfirmUseGem ());
		
		is_test = true;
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
			dialog.gameObject.SendMessage ("OnReplied", WindowResponse.Reply.Accept);
		}
		StartCoroutine (ConfirmOpenShopDialog ());
	}
	
	/// <summary>
	/// ショップを開きますかダイアログを閉じる
	/// </summary>
	public IEnumerator ConfirmOpenShopDialog ()
	{
		yield return new UnityEngine.WaitForSeconds (1.0f);
		
		var dialog = UnityEngine.GameObject.FindObjectOfType<DialogBase> ();
		
		if (dialog == null) {
			test_result = false;
			error_message = "ショップを開きますかダイアログが開きませんでした";
		} else {
			// Accepting this prompt, unlike the close tests, is what leads on to the shop window.
			dialog.gameObject.SendMessage ("OnReplied", WindowResponse.Reply.Accept);
		}
		
		StartCoroutine (OpenShopWindow ());
	}
	
	/// <summary>
	/// ショップウインドウを表示して、商品をタップしてダイアログが開くか確認
	/// </summary>
	public IEnumerator OpenShopWindow ()
	{
		yield return new UnityEngine.WaitForSeconds (1.0f);
		
		var dialog = UnityEngine.GameObject.FindObjectOfType<ShopWindow> ();
		
		if (dialog == null) {
			test_result = false;
			error_message = "ショップウインドウが開きませんでした";
		} else {
			// This extra second gives the shop window time before the item click is sent.
			yield return new UnityEngine.WaitForSeconds (1.0f);
			
			// A hand-built item with price "100" and no free count is passed through OnItemClicked
			// to every component on the shop window's object that has that method.
			var item = new Shop.ShopItem ();
			item.price = "100";
			item.num_free = 0;
			item.name = "aa";
			
			dialog.gameObject.SendMessage ("OnItemClicked", item);
			StartCoroutine (OnShopItemBuyConfirmDialogOpend ());
		}
	}
	
	/// <summary>
	/// Accepts the DialogBase found one second after the item click, which this scenario expects to
	/// be the purchase confirmation.
	/// </summary>
	IEnumerator OnShopItemBuyConfirmDialogOpend ()
	{
		yield return new UnityEngine.WaitForSeconds (1.0f);
		
		var dialog = UnityEngine.GameObject.FindObjectOfType<DialogBase> ();
		dialog.gameObject.SendMessage ("OnReplied", WindowResponse.Reply.Accept);
	}
	
	private void OnFinished (bool consumed)
	{
		// This outer check drops callbacks that arrive before is_test is set; inside it, the logic
		// matches the other consume tests.
		if (is_test) {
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
	
}
