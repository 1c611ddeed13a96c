/*
 * Component that prepares a logged-in client for integration tests and exposes the static
 * ReadyToTest flag that tests poll. Awake clears PlayerPrefs and BaseDataManager. Start applies
 * the tutorial debug settings, points NetworkContext.rootURL at the chosen server and runs
 * LoadState. LoadState walks the client through debug_account, a debug-API registration, boot, the
 * policy dialog and any download until sim and the base data are ready. It then sets
 * isTestInitFinished, which Update turns into ReadyToTest. ExtendTime and TestWaitForSeconds
 * lengthen the running test's timeout, and LoginCharenge logs in again through TestLoginMain.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityTest;

public class TestNetWorkAccessor : MonoBehaviour
{
	// デフォ接続先IPアドレス
	public static string DefaultTestServerIPAddress = new Uri(NetworkContext.rootURL ?? "http://10.25.161.24/").Authority;
	/// <summary>
	/// This flag is static and shared by every test. Awake resets it and Update sets it true once
	/// initialization ends. AddComponent runs Awake immediately, so a value left over from an
	/// earlier test is cleared before the caller starts polling.
	/// </summary>
	public static bool ReadyToTest = false;


	// 接続先IPアドレス
	// ProposeRequestがゴミ仕様だから、ドメインを書くことができない
	// dbgapi使うために書かねばならない
	// URL指定する方法だと、requestTypeが切り替わらないのでだめ
	public string TestTragetServerIPAddress;


	// 初期化処理が終了したかどうか
	public bool isTestInitFinished { get; private set; }
	public bool useLoginData = true;
	public bool useAllCharaShipData;

	// 各データリクエスト送った時、レスポンス受け取った時にログを吐くかどうか
	// 正常にレスポンス受け取ってるかログで判定したいけど、フラグないとログ多すぎって感じになるから

	public bool OutputConnectLog = false;

	// ログイン時に生成したアカウントのID
	private string m_account_id;

	// ログイン開始〜初期化処理完了までにかかった時間
	private System.DateTime start_system_time;
	public string account_id
	{
		get { return this.m_account_id; }
	}
	/// <summary>
	/// Set by CallbackRegister after a successful debug registration and by LoginCharenge once user
	/// data has loaded; LoadState waits on it.
	/// </summary>
	public bool login_finish { get; private set; }

	// 通信
	private ConnectBase m_Connector = new ConnectBase();
	private string ipAddress;

	void Awake()
	{
		ReadyToTest = false;
		// 何度か立ち上げ時にユーザー情報が残ることがあるので、削除しておく
		// userDataの初期化が行われないので、そっちだけ頼んだ
		PlayerPrefs.DeleteAll();

		// Calls BaseDataManager's static Clear by name through TestUtil, so a rename of that
		// method is not caught at compile time.
		TestUtil.InvokeStatic<BaseDataManager>("Clear", null);
	}

	// Use this for initialization
	void Start()
	{
		// tutorialを一時的に飛ばすための処理
		setTutorialState();

		start_system_time = DateTime.Now;

		Application.targetFrameRate = 60;

		// ビルドバージョンがおかしくなる問題がある模様
		UnityEngine.Debug.LogWarning("== Connect of TestNetWorkAcesser TestAPI ==");
		PlayerPrefs.DeleteAll();

		ipAddress = DefaultTestServerIPAddress;
		if (!string.IsNullOrEmpty(TestTragetServerIPAddress))
			ipAddress = TestTragetServerIPAddress;

		NetworkContext.rootURL = "http://" + ipAddress + "/socialsv/";
		StartCoroutine(this.LoadState());
	}

	void Update()
	{
		if (isTestInitFinished)
		{
			ReadyToTest = true;
		}
	}

	/**
	 * テストケースに応じて、tutorialを飛ばしたかったらテストコードをオーバライドしてください
	 * チュートリアルの状態を変更したい時に使う
	 */
	virtual public void setTutorialState()
	{
		// quest_bg-007 : dq3 1~8
		// quest_bg-006 : dq2 1~16(ハーフだから32個分)
		// quest_bg-005 : dq1 1~16(ハーフだから32個分)

		// 1がどクエ1, 2がどクエ2, 3がどクエ3になることが多い
		// インゲームチュートリアルを飛ばす処理
		// (どクエ3に行くと勝手にチュートリアル戦始まって、艦隊ないから終わる)

		SingletonBase<DebugTutorial>.Instance.ingame.do_debug = true;
		SingletonBase<DebugTutorial>.Instance.ingame.selected_index = 43;

		// イントロチュートリアルを飛ばす処理
		// 始まったと同時に効力発揮
		SingletonBase<DebugTutorial>.Instance.intro.do_debug = true;
		SingletonBase<DebugTutorial>.Instance.intro.selected_index = 15;


	}


	private IEnumerator LoadState()
	{
		NetworkContext.rootURL = "http://" + ipAddress + "/socialsv/";
		SceneManager.LoadAdditive("get_url");
		TestWaitForSeconds(1.00f);


		SceneManager.ChangeScene("debug_account", SceneManager.Type.Object, false, false, false, true, true, true);
		while (!SceneManager.IsDone)
			yield return null;

		yield return new WaitForSeconds(1.0f);

		this.RegisterID();
		// login_finish is set by CallbackRegister, which also starts the boot scene change that
		// the next loop waits on.
		while (!login_finish)
			yield return null;

		 // いらないダウンロードのパスを回避
		while (!SceneManager.IsDone)
			yield return null;

		// 初回はダウンロードを行うのでボタンを押しまくる.
		yield return new WaitForSeconds(3.0f);

		// 利用規約ウィンドウが開いていたら閉じる.
		GameObject go_plicy = null;

		int not_found_count = 0;
		// Checks every 0.5 s until the policy dialog is found and its accept handler invoked. Once
		// not_found_count exceeds 10, from the twelfth check (about 6 s) onward, the test is
		// failed, while polling still continues.
		do
		{
			yield return new WaitForSeconds(0.5f);
			go_plicy = GameObject.Find("dialog_policy");
			if (go_plicy != null)
			{
				PolicyDialog pod = go_plicy.GetComponent<PolicyDialog>();
				UIEventListener accep_button = pod.m_button_accept;
				TestUtil.Invoke<UIEventListener>(accep_button, "OnClick");
			}
			// 5秒間利用規約ウィンドウを見つけトコが出来ないので,諦める.
			if (not_found_count > 10)
				IntegrationTest.Fail(gameObject, "利用規約同意ウィンドウを確認できませんでした.");
			not_found_count++;
		} while (go_plicy == null);

		// dl用
		GameObject go_dounload = GameObject.Find("Button03_ok_short");

		// The download confirm button is optional, and the DownloadMain loop below ends at once
		// when no such window exists.
		if (go_dounload != null)
		{
			UIEventListener accep_button = go_dounload.GetComponent<UIEventListener>();
			TestUtil.Invoke<UIEventListener>(accep_button, "OnClick");
		}

		DownloadMain window = FindObjectOfType<DownloadMain> ();

		while (window != null && !window.isDone) {
			Debug.LogWarning ("Downloading...");
			yield return new WaitForSeconds (0.1f);
		}

		TestWaitForSeconds(3.0f);

		// 調整
		while (!SceneManager.IsDone)
			yield return new WaitForSeconds(0.1f);

		while (SceneManager.CurrentScene.name != "sim")
			yield return new WaitForSeconds(0.5f);
			
		yield return new WaitForSeconds (2.0f);

		// ベースデータ取得がおわっていなかったら、ベースデータ取得だけ終わるのを待つ
		while (SingletonBase<BaseDataConnectMain>.Instance != null && !SingletonBase<BaseDataConnectMain>.Instance.IsCompleted)
		{
			yield return null;
		}


		// -------- チュートリアル ダウンロード終了まで　待ち ----------


		// こっから　テスト関数開始
		isTestInitFinished = true;
		UnityEngine.Debug.LogWarning("== TestNetWorkAcesser initialized. Redy To Test ==");
		Debug.Log("== initialized Time. =="+(DateTime.Now - start_system_time));
		Debug.Log("== UserAccountID :" + PlayerPrefs.GetString("account_id") + " ==");

		// テスト開始にかかった時間分時間延長
		ExtendTime((float)(DateTime.Now - start_system_time).TotalSeconds);
		// 次のテスト開始までに適度な間隔を開ける
		yield return new WaitForSeconds(2.0f);
	}

	private void RegisterID()
	{
		System.DateTime now = System.DateTime.Now;
		m_account_id = now.ToString("yyMMddHHmmss");
		m_account_id = TestLoginMain.GenerateUserName();
		m_account_id = "";
		if (NetworkContext.commonURL == string.Empty)
			return;

		// 認証要求
		LoginUtil.LoginInfo loginInfo = new LoginUtil.LoginInfo(string.Empty);
		int platform_type = 2;
		this.m_Connector.Request(
			DbgDbgRegistAccountRequest.Create(loginInfo.uuid, m_account_id, loginInfo.languageISOCode, loginInfo.platform, platform_type,loginInfo.device, loginInfo.carrier),
			this.CallbackRegister,
			false,
			true);
	}

	/**
	 * ユーザー登録結果レスポンス
	 */
	private void CallbackRegister(bool success, ServerWebResponse response)
	{
		if (success)
		{
			DbgDbgRegistAccountResponse register_response = response as DbgDbgRegistAccountResponse;
			m_account_id = register_response.account_id;

			// 全てのユーザーデータを削除し、新規ユーザーのみの情報を登録する
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetString(ServerDef.SERVER_URL_PLAYER_PREF, NetworkContext.rootURL); // boot reads the server from here
			PlayerPrefs.SetString("account_id", this.m_account_id); // local

			// テストのため親クラスで呼び出し (テストの終了監視のため)
			login_finish = true;
			UnityEngine.Debug.LogWarning("login_finish boot start : " +PlayerPrefs.GetString("account_id") );
			// login_finish is raised before the boot scene change starts, so the next
			// SceneManager.IsDone loop in LoadState waits for it.
			SceneManager.ChangeScene("boot", SceneManager.Type.Object, false, false, false, true, true, true);
		}else{
			Debug.LogError("ログインに失敗している");
		}
	}

	// ログインしなおす
	// 途中で入れ替えるには、なぞの変数が必要になってくるのが怖い
	public IEnumerator LoginCharenge()
	{
		login_finish = false;

		//ダウンロードシーンの表示物を消去するパスワンを通る前に、apiが先に起動するので消えてもらう

		var user_connect_main = (UserDataConnectMain)FindObjectOfType(typeof(UserDataConnectMain));
		// The UserDataConnectMain and GetUrlMain objects from the earlier login are destroyed
		// before TestLoginMain registers a new account.
		if (user_connect_main)
		{
			Destroy(user_connect_main.gameObject);
		}

		var get_url_main = (GetUrlMain)FindObjectOfType(typeof(GetUrlMain));
		if (get_url_main)
		{
			Destroy(get_url_main.gameObject);
		}

		Debug.Log("-----LoginCharenge----");
		var testlogin = gameObject.AddComponent<TestLoginMain>();
		testlogin.registAccount(false);

		while (!testlogin.isDone)
		{
			yield return null;
		}

		// The new id is read from PlayerPrefs, where TestLoginMain's callbacks write account_id.
		m_account_id = PlayerPrefs.GetString("account_id");

		Debug.LogWarning("====== login finish ======");

		// シーン関係なくとりあえずぶっこむ
		string path = "Assets/Resources/Prefabs/Scenes/userdata";
		var prefab = ResourceLoader.Load(path);
		Instantiate(prefab);

		DebugDisp("====== userdata load now ======");

		// onCompleteの後にも何か処理が挟まっているので
		// onCompleteの後を見てユーザーデータ取れたか判定できない
		// もしonComplete来なかったら...?
		// 泣きそうだよ
		// ationを突っ込むべきかなあ
		while (!SingletonBase<UserDataConnectMain>.Instance.IsCompleted
		|| SingletonBase<UserDataManager>.Instance == null
		|| !UserDataManager.IsReady)
		{
			yield return new WaitForSeconds(0.2f);
		}

		DebugDisp("====== userdata load finish ======");

		login_finish = true;
	}

	private void DebugDisp(string data)
	{
		if (OutputConnectLog)
		{
			UnityEngine.Debug.Log(data);
		}
	}

	// ------ static 関数　処理が重すぎて、他の処理巻き込んでtimeout起こすので、適度に猶予時間伸ばしてやる -------
	/**
	 * テスト中で通信処理が走った時に
	 * その処理に相当する時間を余分に確保する
	 */
	public static void ExtendTime(float time=1)
	{
		TestRunner test_runner = UnityEngine.Object.FindObjectOfType<UnityTest.TestRunner>();
		
		if (test_runner == null)
		{
			return;
		}
		
		TestComponent t = test_runner.currentTest;
		
		if (t != null)
			t.timeout += time;
	}
	
	
	public static WaitForSeconds TestWaitForSeconds(float wait)
	{
		// Each wait is matched by an equal timeout increase; for example, TestWaitForSeconds(3)
		// adds 3 s to the timeout and waits 3 s.
		ExtendTime(wait);
		return new WaitForSeconds(wait);
	}
}
