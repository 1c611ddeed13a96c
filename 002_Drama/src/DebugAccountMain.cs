/*
 * Registers a new debug account. Awake loads the "get_url" scene additively and queues RegisterID
 * in a Procedure that Update runs every frame. RegisterID waits until a common URL exists, sends
 * one registration request, and clears the queued step. On success the callback replaces all saved
 * prefs with the new account id and server, then changes to boot.
 */
using UnityEngine;

public class DebugAccountMain : SceneObject
{
	bool m_Done = false;
	public bool isDone { get { return m_Done; } }
	protected override void OnSingletonAwake ()
	{
		SceneManager.LoadAdditive("get_url");
		m_Proc.Func = RegisterID;
	}

	protected override void OnSingletonDestroy ()
	{
		m_Proc = null;
		// An in-flight request is aborted when the object goes away, so its callback is not left
		// pending on a destroyed scene object.
		if( m_Connector!= null && m_Connector.IsConnecting ) m_Connector.Abort();
		m_Connector	= null;
	}

	public override bool IsSceneLoadCompleted()
	{
        return( true );
	}

	LoginUtil.LoginInfo					m_loginInfo = null;
	Procedure							m_Proc = new Procedure();
	ConnectBase 						m_Connector = new ConnectBase();
	bool								m_connecting = false;

    string m_account_id = string.Empty;

	public void Update () { m_Proc.Execute(); }

	private void RegisterID()
	{
		// Returning without clearing Func makes Update call RegisterID again each frame until the
		// URL is set.
		if( NetworkContext.commonURL == string.Empty ) return;
		m_loginInfo = new LoginUtil.LoginInfo(string.Empty);

        // デバッグ用
        int a = 2;

		m_Connector.Request(
			DbgDbgRegistAccountRequest.Create(
				m_loginInfo.uuid,
				m_account_id,
				m_loginInfo.languageISOCode,
				m_loginInfo.platform,
                a,
				m_loginInfo.device,
				m_loginInfo.carrier),
			CallbackRegister);
		// Clearing the step right after the request is sent makes the registration go out only
		// once.
		m_Proc.Func = null;
	}

	private void CallbackRegister(bool success, ServerWebResponse response)
	{
		// On failure nothing changes and no step is queued, so the scene stays where it is with no
		// retry.
		if( success )
		{
			DbgDbgRegistAccountResponse res = response as DbgDbgRegistAccountResponse;

			m_account_id		= res.account_id;

			// All saved prefs are wiped first, so only the new account id, an empty hash and the
			// server it was registered on remain when boot runs.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetString(ServerDef.SERVER_URL_PLAYER_PREF, NetworkContext.rootURL);
			PlayerPrefs.SetString("account_hash",string.Empty);
			PlayerPrefs.SetString("account_id",m_account_id);

			m_Proc.Func = null;
			SceneManager.ChangeScene( "boot", SceneManager.Type.Object);
		}
	}
}
