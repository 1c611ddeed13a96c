/*
 * Setup component for tutorial tests, separate from TestNetWorkAccessor. Start launches testStart,
 * which fixes the frame rate and the server address and then runs LoadState. LoadState points
 * rootURL at the server, loads get_url, switches to debug_account and registers a timestamp-named
 * account through the debug API. It then waits for the boot scene and LoginMain, runs the optional
 * prepareDelegate and accepts the policy dialog. CallbackRegister stores the account id, writes
 * no_tutorial as false, changes to boot and sets ReadyToTest.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityTest;

public class TestNetWorkAccessor_Tutorial : MonoBehaviour
{
	
    private string DefaultTestServerIPAddress = new Uri(NetworkContext.rootURL ?? "http://10.25.161.24/").Authority;
	/// <summary>
	/// This flag is separate from TestNetWorkAccessor.ReadyToTest. It is set true in
	/// CallbackRegister right after registration, before LoadState has waited for login or the
	/// policy dialog.
	/// </summary>
	public static bool ReadyToTest = false;
	
	public string TestTragetServerIPAddress;


	public bool account_connection_finish { get; private set; }
	
	// 通信
	private ConnectBase m_Connector = new ConnectBase();
	private string ipAddress;
	
	private string m_account_id;

	void Awake()
	{
        ReadyToTest = false;
	}
	
	void Start()
	{
        StartCoroutine(testStart());
	}

    IEnumerator testStart()
    {
        Application.targetFrameRate = 60;
        
        UnityEngine.Debug.LogWarning("== Connect of TestNetworkAccesser TestAPI ==");
        ipAddress = DefaultTestServerIPAddress;
        yield return null;


        StartCoroutine(this.LoadState());
    }

    private void RegisterID()
    {
        System.DateTime now = System.DateTime.Now;
        m_account_id = now.ToString("yyMMddHHmmss");
        // Unlike TestNetWorkAccessor.RegisterID, this keeps the generated timestamp name and sends
        // it with the registration.
        m_account_id = TestLoginMain.GenerateUserName();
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

            PlayerPrefs.SetString("account_id", this.m_account_id);
            account_connection_finish = true;

            // Written after account_id; PlayerPrefs is not cleared in this callback, unlike in
            // TestNetWorkAccessor.
            PlayerPrefs.SetString("no_tutorial", "false");

            SceneManager.ChangeScene("boot", SceneManager.Type.Object, false, false, false, true, true, true);

            ReadyToTest = true;
        }
        else
        {
            Debug.LogError("ログインに失敗している");
        }
    }



    private IEnumerator LoadState()
    {
        NetworkContext.rootURL = "http://" + ipAddress + "/socialsv/";
        SceneManager.LoadAdditive("get_url");
        SceneManager.ChangeScene("debug_account", SceneManager.Type.Object, false, false, false, true, true, true);
        while (!SceneManager.IsDone)
            yield return null;


        this.RegisterID();
        while (!account_connection_finish)
            yield return null;

        // いらないダウンロードのパスを回避
        while (!SceneManager.IsDone)
            yield return null;

        // ログインのメインが終了するまで待つ
        while (SingletonBase<LoginMain>.Instance == null || !SingletonBase<LoginMain>.Instance.isDone)
            yield return null;
            
        if (prepareDelegate != null)
        {
            // Runs to completion after LoginMain is done and before the policy dialog is accepted,
            // so prepareDelegate must be assigned before LoadState reaches this point.
            yield return StartCoroutine(prepareDelegate());
        }
        
        // Checks every frame with no limit, invokes the accept handler once through TestUtil and
        // then leaves the loop.
        while (true)
        {
            GameObject go_plicy = GameObject.Find("dialog_policy");
            if (go_plicy != null)
            {
                PolicyDialog pod = go_plicy.GetComponent<PolicyDialog>();
                UIEventListener accep_button = pod.m_button_accept;
                TestUtil.Invoke<UIEventListener>(accep_button, "OnClick");
                break;
            }
            yield return null;
        }

        yield return TestNetWorkAccessor.TestWaitForSeconds(1.00f);
    }

    /// <summary>
    /// Optional; when it is null, LoadState goes straight from the LoginMain wait to the policy
    /// dialog.
    /// </summary>
    public System.Func<IEnumerator> prepareDelegate;
}
