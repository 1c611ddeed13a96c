/*
 * Test component that registers a fresh account, logs in with it and sets a user name, exposing
 * completion through isDone. registAccount clears PlayerPrefs and starts one of two registration
 * coroutines. Both send their reply to CallbackRegister, which stores the account id and starts
 * Login. CallbackLogin then sends a name-input request whose callback sets m_Done, which also ends
 * the wait loop in Login. GenerateUserName builds timestamp names and is also used by
 * TestNetWorkAccessor.
 */
using System;
using System.Collections;
using UnityEngine;

public class TestLoginMain : MonoBehaviour
{
	private bool m_Done = false;

	private ConnectBase m_Connector;

	private ServerWebResponse m_Response = null;

	private string account_id;

	private bool new_account = false;

	private LoginUtil.LoginInfo loginInfo;

	// ログインタスク完了したかどうか
	public bool isDone { get { return this.m_Done; } }

	//ログインタスクで新規作成されたユーザーかどうか
	public bool isNewAccount { get { return this.new_account; } }


	/** 初期化 */
	private void Awake()
	{

		this.m_Connector = new ConnectBase();
	}

	void Start()
	{
		m_Done = false;
	}

	// Update is called once per frame
	void Update()
	{
	}


	// unknownでアカウント開始
	public void registAccount(bool useAllShipCharaData)
	{
        UnityEngine.Debug.Log("------Testlogin------") ;

        PlayerPrefs.DeleteAll ();

        this.m_Done = false;

		// ログイン試みる
        if ( useAllShipCharaData )
        {
            // The coroutines are started by name, so renaming RegisterIDWithAllData or RegisterID
            // breaks these calls without any compile error.
            StartCoroutine("RegisterIDWithAllData") ;
        }
        else
        {
		StartCoroutine("RegisterID");
        }
	}



	protected void Destroy()
	{
		if (this.m_Connector != null &&
			this.m_Connector.IsConnecting)
		{
			this.m_Connector.Abort();
		}
		this.m_Connector = null;
		this.m_Response = null;
	}

	public IEnumerator RegisterID()
	{
        UnityEngine.Debug.Log("------Testlogin.RegisterID------") ;
		// With an empty commonURL the coroutine ends without sending a request, and isDone stays
		// false.
		if( NetworkContext.commonURL == string.Empty )
			yield break;

		// 認証要求
		this.loginInfo = new LoginUtil.LoginInfo(string.Empty);
		this.m_Response = null;
		int platform_type = 2;
		this.m_Connector.Request(
			GameRegistAccountRequest.Create(
				this.loginInfo.uuid,
				this.loginInfo.languageISOCode,
				this.loginInfo.platform,
				platform_type,
				this.loginInfo.device,
				this.loginInfo.carrier),
			this.CallbackRegister,
			false,
			true);

	}

	/**
	 * ランダムで作成した名前のアカウントでログイン
	 * 即ログインするので、ユーザ削除バトンが必要ならテスト側で処理してほしいの
	 * 乱数の作成方法によっては、名前がかぶってエラーになることがあります
	 */
	public IEnumerator RegisterIDWithAllData()
	{
        UnityEngine.Debug.Log("------Testlogin.RegisterIDWithAllData------");
        var test_account = GenerateUserName();

        if( NetworkContext.commonURL == string.Empty )
			yield break;

		// 認証要求
		this.loginInfo = new LoginUtil.LoginInfo(string.Empty);
		this.m_Response = null;
		// Uses the test request, whose form carries only the generated name, as dbg_account_id,
		// and which is sent over https.
		this.m_Connector.Request(
			TestGameRegistAccountRequest.Create(test_account, this.loginInfo.uuid, this.loginInfo.languageISOCode, this.loginInfo.platform, this.loginInfo.device, this.loginInfo.carrier),
			this.CallbackRegister,
			false,
			true);

	}


	/**
	  * ログイン送信
	  */
	private IEnumerator Login()
	{
		print("account_id=" + this.account_id);

		if (this.loginInfo == null)
		{
			this.loginInfo = new LoginUtil.LoginInfo(string.Empty);
		}

		this.m_Response = null;
		this.m_Connector.Request(
			GameLoginRequest.Create(this.account_id, 
									this.loginInfo.uuid, 
									string.Empty,
									this.loginInfo.languageISOCode, 
									this.loginInfo.platform, 
									this.loginInfo.device, 
									this.loginInfo.carrier,
									0, 
									string.Empty),
			this.CallbackLogin,
			false,
			false,
			this.ErrorHandlerLogin,
			this.ErrorHandlerLogin);

		// m_Done is set only from the name-input callback inside CallbackLogin, so this loop also
		// covers that second request.
		while (this.m_Done == false)
			yield return null;

		Debug.Log("login Finish:" + this.account_id);

	}

	private void Error()
	{
		if (this.m_Response != null)
			IntegrationTest.Fail(gameObject,"Test Login 失敗しました");
	}

	/**
	  * 認証結果レスポンス
	  */
	private void CallbackRegister(bool success, ServerWebResponse response)
	{
		if (success)
		{
			GameRegistAccountResponse register_response = response as GameRegistAccountResponse;
			// The cast fits both registration paths, because TestGameRegistAccountRequest also
			// builds a GameRegistAccountResponse.
			this.account_id = register_response.account_id;
			//全てのユーザーデータを削除し、新規ユーザーのみの情報を登録する
			PlayerPrefs.DeleteAll();
			// PlayerPrefs is wiped again before the new id is written, so account_id is the only
			// key this callback leaves set.
			PlayerPrefs.SetString("account_id", this.account_id); // local

			StartCoroutine(Login());
		}
	}
	/**
	 * ログイン結果レスポンス
	 */
	private void CallbackLogin(bool success, ServerWebResponse response)
	{
		if (success)
		{
			PlayerPrefs.SetString("account_id", this.account_id); // local
			var account_name = GenerateUserName();

			// アカウント名入力
			this.m_Connector.Request(GameInputUserNameRequest.Create(account_name), 
				(bool success_account, ServerWebResponse resp)=>
				{
					// Completion is flagged whatever success_account is, so isDone does not tell
					// whether the name was accepted.
					m_Done = true;
				}, false, true);


			this.m_Response = response;


		}
	}

	// エラーを処理する
	private bool ErrorHandlerLogin(ServerWebResponse response)
	{
		return true;
	}


	public static string GenerateUserName(){
		var now = DateTime.Now;
		// This is a 12-digit timestamp at one-second resolution, so calls within the same second
		// return the same name.
		string tmp = now.ToString("yyMMddHHmmss");
		return NGWordEscape(tmp);
	}

	private static string NGWordEscape(string str){
		string[] BANNED_STRINGS = { "080", "090"};
		string ESCAPED_STRING = "---";

		// Each banned substring is replaced wherever it occurs; for example, 123080456090 becomes
		// 123---456---.
		foreach (var ns in BANNED_STRINGS)
		{
			if (str.IndexOf(ns) >= 0)
			{
				str = str.Replace(ns, ESCAPED_STRING);
			}
		}
		
		return str;
	}
}
