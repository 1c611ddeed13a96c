/*
 * Fetches the user's data from the server. Update runs the Procedure each frame, and Connect
 * becomes its FuncExec in OnSingletonAwake. Connect returns early while any GetUrlMain or
 * LoginMain instance is not done. It then sends the request and sets the procedure's Func to null.
 * On success the callback stores user data, game functions and server time and sets IsCompleted;
 * on failure IsCompleted stays false.
 */
using UnityEngine;

public class UserDataConnectMain : SingletonBase<UserDataConnectMain>
{
	private	bool m_Completed			= false;
	private ConnectBase m_Connector		= new ConnectBase();
	private Procedure m_Proc			= new Procedure();

	public	bool IsCompleted
	{
		get { return m_Completed; }
	}

	void Start(){}
	void Update()
	{
		m_Proc.Execute();
	}

	protected override void	OnSingletonAwake()
	{
		m_Proc.FuncExec = Connect;
	}

	protected override void	OnSingletonDestroy()
	{
		m_Proc = null;
		if (m_Connector != null && m_Connector.IsConnecting )
			m_Connector.Abort();
		m_Connector = null;
	}

	void CallbackUserData(bool success, ServerWebResponse response)
	{
		if ( success )
		{
			GameGetUserDataResponse gRes = response as GameGetUserDataResponse;
			UserDataManager.SetUserData( gRes.user_id, gRes.friend_code, gRes.user_data, true);
            GameFunction.SetGameFunctionData(gRes.functions);
			TimeManager.ServerTime = gRes.server_time;
			m_Completed = true;
		}
	}

	void Connect()
	{
		if (SingletonBase<GetUrlMain>.Instance != null  && ! SingletonBase<GetUrlMain>.Instance.isDone)
			return;
		if (SingletonBase<LoginMain>.Instance != null && ! SingletonBase<LoginMain>.Instance.isDone)
			return;
		m_Connector.Request
		(
			GameGetUserDataRequest.Create(), 
			this.CallbackUserData
		);
		m_Proc.Func = null;
	}
}
