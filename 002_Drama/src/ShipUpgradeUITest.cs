/*
 * Upgrades the first fleet ship through the UI and checks the level label afterwards. TestMethod
 * waits for the network accessor, dismisses the startup windows, and raises gold to 5000 through
 * TestUserDataUpdateUtil. It then taps the ship, the fleet upgrade button, the upgrade window's
 * button and the confirmation dialog, pausing a second between steps, and calls LevelCheck. Update
 * asserts test_result once test_finish is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipUpgradeUITest : MonoBehaviour {

	bool test_finish = false;
	bool test_result = true;

	// Use this for initialization
	void Start () {
		StartCoroutine ("TestMethod");
	}

	// Update is called once per frame
	void Update () {
		if (test_finish) {
			// check on main thread.
			Debug.Log ("TEST FINISH!");
			StopCoroutine ("TestMethod");
			IntegrationTest.Assert (gameObject, test_result, "Test is fails. check debug log. ");
		}
	}

	IEnumerator TestMethod() {
		TestNetWorkAccessor testNetWorkAccessor = gameObject.AddComponent<TestNetWorkAccessor>();
		while (!(TestNetWorkAccessor.ReadyToTest))
		{
			yield return new WaitForSeconds(0.2f); ;
		}
		yield return new WaitForSeconds(2f);
			// ログインボーナス演出を飛ばす
			ButtonClickUtil.OnClickLoginBonusWindowBackButton();

		yield return new WaitForSeconds(1f);
		ButtonClickUtil.OnClickInfoWindowBackButton();
		yield return new WaitForSeconds(1f);
		//資金変更

		TestUserDataUpdateUtil testUtil = gameObject.AddComponent<TestUserDataUpdateUtil> ();
		// Waits for isDone so the upgrade is attempted only after the gold change has completed.
		testUtil.UpdateGold (5000);
		while (!testUtil.isDone)
		{
			yield return null;
		}

		yield return new WaitForSeconds(1f);


		//戦艦タップ
		SimShip testShip = SimMain.GetSimMain().GetFleetSetManager.m_ship_list[0];
		testShip.OnTapEvent();
		//改造ボタンタップ
		GameObject testBtn = SimMain.GetSimMain().GetSimUI.m_fleet_set_ui.m_upgrade_button.gameObject;
		// Invokes the button's click handler directly, with no sender.
		UIEventListener.Get(testBtn).onClick(null);

		yield return new WaitForSeconds(1f);

		// 改造ボタンタップ
		ShipUpgradeInfoWindow testGO = ShipUpgradeInfoWindow.Instance;
		UIEventListener.Get(testGO.UpgradeButton).onClick(null);


		yield return new WaitForSeconds(1f);
		// 確認ダイアログ
		ButtonClickUtil.OnClickSystemDialogOK();

		yield return new WaitForSeconds(1f);


		//レベル確認
		LevelCheck ();
		yield return new WaitForSeconds(1f);
		test_finish = true;
	}

	private void LevelCheck()
	{
		UILabel LevelText = SimMain.GetSimMain().GetSimUI.m_fleet_set_ui.LevelLabel;

		// Passes only when the label reads exactly "2", so the tapped ship is expected to start at
		// level 1.
		if (LevelText.text != "2") {
			test_result = false;
		}

	}
}
