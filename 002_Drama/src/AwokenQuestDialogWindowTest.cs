/*
 * Drives the game UI and debug server requests to take one hero from an unawakened state through
 * its awakening quests, checking the awakening quest window and button at each stage. TestMethod
 * waits for the test network accessor, closes the startup dialogs, then runs BeforeAwake,
 * DuringAwake and AfterAwake in that order. BeforeAwake records the selected hero's user id in
 * m_select_hero_id, and the later requests and checks depend on that value. Each server call sends
 * through a new ConnectBase and polls a flag that the callback sets, ignoring its success
 * argument. Checks fail through IntegrationTest.Fail, and Update asserts once test_finish is set.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class AwokenQuestDialogWindowTest : MonoBehaviour {
	// テスト用のアイテムを作成する
	private const int COMPOSE_ITEM_CATEGORY = 100;
	private const int COMPOSE_ITEM_ID = 6;
	private const int COMPOSE_ITEM_NUM = 100;

	/// <summary>
	/// No code in this class changes it; failures are reported by IntegrationTest.Fail calls inside
	/// the steps instead.
	/// </summary>
	private bool TEST_SUCCESS = true;

	private bool test_finish;

	private long m_select_hero_id;

	private void Start() {
		StartCoroutine("TestMethod");
	}

	private void Update() {
		// The assert runs on every frame after test_finish is set, not just once.
		if (test_finish) {
			Debug.Log( "TEST FINISH!" );
			IntegrationTest.Assert( this.gameObject, TEST_SUCCESS, "テスト失敗" );
		}
	}

	private IEnumerator TestMethod() {
		// ネットワークテストの初期化マジックナンバー
		gameObject.AddComponent<TestNetWorkAccessor>();
		// Polls every 0.2 s until the accessor is ready. The three button helpers that follow each
		// get 1 s for their window to close.
		while (!TestNetWorkAccessor.ReadyToTest) {
			yield return new WaitForSeconds( 0.2f );
		}

		// おまじない
		ButtonClickUtil.OnClickLoginBonusGotWindowOKButton();
		yield return new WaitForSeconds( 1.0f );
		ButtonClickUtil.OnClickLoginBonusWindowBackButton();
		yield return new WaitForSeconds( 1.0f );
		ButtonClickUtil.OnClickInfoWindowBackButton();
		yield return new WaitForSeconds( 1.0f );

		// 覚醒前のテスト
		yield return StartCoroutine( BeforeAwake() );
		yield return new WaitForSeconds( 3.0f );

		// クエスト発生中
		yield return StartCoroutine( DuringAwake() );
		yield return new WaitForSeconds( 3.0f );

		// 覚醒したあと
		yield return StartCoroutine( AfterAwake() );

		// This is still reached when a step ends early with yield break, because an early exit
		// only returns control here and the next step runs.
		test_finish = true;
	}

	// 覚醒前までのテスト
	private IEnumerator BeforeAwake() {
		Debug.Log( "覚醒前テスト" );

		// 母艦へ
		ButtonClickUtil.OnClickSim2Yadoya();
		yield return new WaitForSeconds( 1.0f );

		// 覚醒させるキャラ
		m_select_hero_id = SimMain.GetSimMain().GetSimUI.m_hero_list_new.HeroInfo.SelectedUserHeroID;

		// A false result means ClickQuestButton has already failed the test, so the step stops.
		if(!ClickQuestButton()) {
			yield break;
		}
		yield return new WaitForSeconds( 1.0f );
		// 覚醒クエストウィンドウが開いたか
		if (HeroAwokenQuestWindow.Instance == null) {
			IntegrationTest.Fail( this.gameObject, "ウィンドウが開いていません" );
			yield break;
		}
		Debug.Log( "覚醒前OK" );
	}

	private IEnumerator DuringAwake() {
		Debug.Log( "覚醒クエスト発生中テスト" );
		// Preparation returns to the sim scene with the awakening quest opened, and
		// ClickQuestButton fails if the button is still disabled.
		yield return StartCoroutine( PreparationDuringAwake() );
		// 母艦へ
		ButtonClickUtil.OnClickSim2Yadoya();
		yield return new WaitForSeconds( 1.0f );

		if (!ClickQuestButton()) {
			yield break;
		}
		yield return new WaitForSeconds( 1.0f );

		// 覚醒クエストウィンドウが開いたか
		if (HeroAwokenQuestWindow.Instance == null) {
			IntegrationTest.Fail( this.gameObject, "ウィンドウが開いていません" );
			yield break;
		}

		yield return StartCoroutine( GoQuest() );
		yield return new WaitForSeconds( 3.0f );

		// GoQuest's Yes press must have reached the scene named "map" within the 3 s wait.
		if (SceneManager.CurrentScene.name != "map") {
			IntegrationTest.Fail( this.gameObject, "クエストに遷移できていません" );
			yield break;
		}

		Debug.Log( "覚醒クエスト発生中OK" );
	}

	private IEnumerator PreparationDuringAwake() {
		Debug.Log( "覚醒準備" );
		// Waits for SceneManager.IsDone every frame before pressing OK on the system dialog.
		SceneManager.ChangeScene( SceneUtil.GetSceneChangeParam( Scene.map ) );
		while (!SceneManager.IsDone) {
			yield return null;
		}
		ButtonClickUtil.OnClickSystemDialogOK();
		yield return new WaitForSeconds( 3.0f );

		// 強化アイテム作成
		// 作成の際に連想配列に存在しているかどうか確認されてしまう。
		//	その為、先にmapシーンに移動して、コネクトし、その後simシーンに戻し、
		//	覚醒クエストを取得できるようにして、覚醒対象のキャラに強化状態にして終わる。
		yield return StartCoroutine( Connect_CreateComposeItem() );
        yield return StartCoroutine( Connect_AddFood() );
		yield return StartCoroutine( Connect_Compose() );
		
		SceneManager.ChangeScene( SceneUtil.GetSceneChangeParam( Scene.sim ) );
		while (!SceneManager.IsDone) {
			yield return null;
		}
		// Uses the hero recorded in BeforeAwake; the request sends that hero's hero_id, not the
		// user hero id.
		yield return StartCoroutine( OpenAwakeningQuest( m_select_hero_id ) );

		Debug.Log( "覚醒準備完了" );
	}

	// 覚醒したあと
	private IEnumerator AfterAwake() {
		Debug.Log( "覚醒後テスト" );
		yield return StartCoroutine( PreparationAfterAwake() );
		yield return new WaitForSeconds( 3.0f );
		// 母艦へ
		ButtonClickUtil.OnClickSim2Yadoya();
		yield return new WaitForSeconds( 1.0f );

		// 覚醒しているか
		if (HeroUtil.IsAwoken( UserDataManager.Heroes[m_select_hero_id].hero_id ) == false) {
			IntegrationTest.Fail( this.gameObject, "覚醒していません" );
			yield break;
		}
		
		// 覚醒後にクエストボタンは無効か
		UIButton btn = QuestButton();
		if (btn == null) {
			IntegrationTest.Fail( this.gameObject, "覚醒クエストボタンを取得できません" );
			yield break;
		}
		// After awakening, the button must exist but be disabled; it is the same last-cell button
		// that ClickQuestButton presses.
		if (btn.isEnabled == true) {
			IntegrationTest.Fail( this.gameObject, "覚醒クエストボタンが押せてしまっています" );
			yield break;
		}
		Debug.Log( "覚醒後OK" );
	}

	private IEnumerator PreparationAfterAwake() {
		Debug.Log( "覚醒クエスト開始" );
		// すべての覚醒クエストを開始させる
		while (true) {
			// Each pass clears the quest whose id is in GameWork.s_map_start_data, following the
			// GoQuest from DuringAwake or from the previous pass, then returns to sim. The loop
			// exits only when the hero reports awakened or when a check ends it with yield break;
			// there is no limit on passes.
			int quest_id = GameWork.s_map_start_data.m_open_quest_id;	
			SvQuestData dat = QuestUtil.GetBaseQuestByID( quest_id );
			Debug.Log(dat.title_text);
			yield return StartCoroutine( QuestClear( quest_id ) );
			// This scene change has no IsDone poll, only a fixed 3 s wait before the awakening
			// check.
			SceneManager.ChangeScene( SceneUtil.GetSceneChangeParam( Scene.sim ) );
			yield return new WaitForSeconds( 3.0f );
			if (HeroUtil.IsAwoken( UserDataManager.Heroes[m_select_hero_id].hero_id )) {
				break;
			}
			// 母艦へ
			ButtonClickUtil.OnClickSim2Yadoya();
			yield return new WaitForSeconds( 1.0f );

			if (!ClickQuestButton()) {
				yield break;
			}
			yield return new WaitForSeconds( 1.0f );

			// 覚醒クエストウィンドウが開いたか
			if (HeroAwokenQuestWindow.Instance == null) {
				IntegrationTest.Fail( this.gameObject, "ウィンドウが開いていません" );
				yield break;
			}

			yield return StartCoroutine( GoQuest() );
			yield return new WaitForSeconds( 3.0f );

			if (SceneManager.CurrentScene.name != "map") {
				IntegrationTest.Fail( this.gameObject, "クエストに遷移できていません" );
				yield break;
			}
		}
		Debug.Log( "すべての覚醒クエスト完了" );
	}

	private IEnumerator QuestClear( int quest_id ) {
		ConnectBase m_connector = new ConnectBase();
		// クエストにかかる処理は同じクラスで行われているので流用
		SvShipAllData[] ships = { 
			UserDataManager.Ships.First().Value
		};
		// The battle uses only the user's first ship; Linq First() throws
		// InvalidOperationException when the user has none. A new TestQuickQuestBattleUtil
		// component is added to this object on each call.
		TestQuickQuestBattleUtil quick_battole_util = gameObject.AddComponent<TestQuickQuestBattleUtil>();
		quick_battole_util.StartQuestBattle( quest_id, ships);
		// get_responsed is polled every 0.3 s, both after starting the battle and after ending it,
		// before the method returns.
		while (quick_battole_util.get_responsed == false) {
			yield return new WaitForSeconds( 0.3f );
		}
		quick_battole_util.EndQuestBattle();
		while(quick_battole_util.get_responsed == false){
			yield return new WaitForSeconds( 0.3f );
		}
		yield break;
	}

	// クエストボタンを押す
	private bool ClickQuestButton() {
		// A missing or disabled button fails the test and returns false so callers can stop their
		// step. Otherwise the NGUI onClick delegate is invoked directly instead of a simulated
		// touch.
		UIButton btn = QuestButton();
		if (btn == null) {
			IntegrationTest.Fail( this.gameObject, "覚醒クエストボタンを取得できません" );
			return false;
		}
		if (!btn.isEnabled) {
			IntegrationTest.Fail( this.gameObject, "覚醒クエストボタンが押せなくなっています" );
			return false;
		}
		// クエストボタン押す
		UIEventListener.Get(btn.gameObject).onClick (btn.gameObject );
		return true;
	}

	private UIButton QuestButton() {
		// スキルリストの一番下にあります
		HeroInfoSkillCell[] cells = SimMain.GetSimMain().GetSimUI.m_hero_list_new.HeroInfo.Attachment.SkillList.ScrollView.GetComponentsInChildren<HeroInfoSkillCell>();
		// 一番下を取得
		HeroInfoSkillCell cell = cells[cells.Length - 1];
		// An empty skill list makes the index -1, which throws IndexOutOfRangeException. A cell
		// with no UIButton yields null, which the callers test for.
		UIButton btn = cell.AwokeQuestButton.GetComponent<UIButton>();

		return btn;
	}

	private IEnumerator GoQuest() {
		// Presses the quest button of the first cell whose button is active. The Yes press 1 s
		// later happens even when the window was not open.
		if (HeroAwokenQuestWindow.Instance != null) {
			HeroAwokenQuestWindowCell[] cells = HeroAwokenQuestWindow.Instance.GetComponentsInChildren<HeroAwokenQuestWindowCell>();
			// 一つしか開始できないようになっているはず
			foreach (HeroAwokenQuestWindowCell cell in cells) {
				if (cell.QuestButton.activeSelf) {
					UIEventListener.Get( cell.QuestButton ).onClick( cell.QuestButton );
					break;
				}
			}
		}
		yield return new WaitForSeconds( 1.0f );
		ButtonClickUtil.OnClickYesNoDialogYes();
		yield break;
	}

	private IEnumerator UpdateHero(long user_hero_id) {
		ConnectBase Connector = new ConnectBase();
		bool end = false;
		SvUserHeroData dat = UserDataManager.Heroes[user_hero_id];
		// Sends the hero's own values back through the debug request, except for the literal 60 as
		// the fifth argument. It resumes once the callback fires, whatever the success flag.
		Connector.Request (DbgDbgUserHeroRequest.Create (
				dat.user_hero_id, dat.hero_id, dat.user_ship_id, dat.defense_user_ship_id, 60, dat.rarity, dat.evolve_count, 
				dat.exp, dat.slot_num, dat.is_locked, "更新"
			), delegate(bool success, ServerWebResponse arg2) {
			end = true;
		}, false, true, null, null);
		while (end == false) {
			yield return null;
		}
		yield break;
	}

	// コンバート時に、現在のレベルになることが処理の内容なので
	// マジックナンバーを使用できない為　APIを使用します。
	private IEnumerator Connect_CreateComposeItem() {
		ConnectBase m_connect = new ConnectBase ();
		bool wait = true;
		// Requests COMPOSE_ITEM_NUM items with COMPOSE_ITEM_CATEGORY and COMPOSE_ITEM_ID. The wait
		// ends when the callback runs, whether or not the request succeeded.
		m_connect.Request(
			DbgDbgUserItemRequest.Create (COMPOSE_ITEM_CATEGORY, COMPOSE_ITEM_ID, COMPOSE_ITEM_NUM),
			delegate(bool success, ServerWebResponse resp) {
				wait = false;
			}, false, true, null, null);
		while ( wait ) {
			yield return null;
		}
	}

    // 燃料追加
    private IEnumerator Connect_AddFood()
    {
        ConnectBase m_connect = new ConnectBase();
        bool wait = true;
        // Same send-and-poll pattern, with "food", 1000000 and an empty string as the request
        // arguments.
        m_connect.Request(
            DbgDbgUserDataRequest.Create("food", 1000000, string.Empty),
            delegate (bool success, ServerWebResponse resp) {
                wait = false;
            }, false, true, null, null);
        while (wait)
        {
            yield return null;
        }
    }

	// 指定キャラに対して、合成
	private IEnumerator Connect_Compose() {
		bool wait = true;
		ConnectBase m_connect = new ConnectBase();
		// Five copies of the item made by Connect_CreateComposeItem are combined into
		// m_select_hero_id, with empty material and extra arrays. This needs both the items and
		// the hero id from BeforeAwake to exist first.
		int[] item_ids = {
			COMPOSE_ITEM_ID, 
			COMPOSE_ITEM_ID, 
			COMPOSE_ITEM_ID, 
			COMPOSE_ITEM_ID, 
			COMPOSE_ITEM_ID, 
		};
		m_connect.Request (GameCombineRequest.Create (m_select_hero_id, new long[0], item_ids, new int[0],0,0), delegate(bool arg1, ServerWebResponse arg2) {
			wait = false;
		}, false, true, null, null);
		while ( wait ) {
			yield return null;
		}
		yield break;
	}

	private IEnumerator OpenAwakeningQuest( long user_hero_id ) {
		ConnectBase Connector = new ConnectBase();
		bool end = false; 
		SvUserHeroData dat = UserDataManager.Heroes[user_hero_id];
		// The awakening quest is opened for the hero_id found under the given user hero id.
		Connector.Request (GameOpenAwakeningQuestRequest.Create (
			dat.hero_id
			), delegate(bool success, ServerWebResponse arg2) {
			end = true;
		}, false, true, null, null);
		while (end == false) {
			yield return null;
		}
		yield break;
	}
}
