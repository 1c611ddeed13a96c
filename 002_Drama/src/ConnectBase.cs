using System;

/// <summary>
/// One caller's line to the game server: sends a request through the facade, and when the reply is
/// in, merges the reply's user data into UserDataManager and calls back with (success, reply). One
/// request at a time: one made while another is under way waits its turn (the friend window marks its
/// lists read and visits a friend on one line); Abort drops the waiting ones. indicator shows the connecting
/// spinner, whose wall holds touches until the reply (the error dialogs open above it); lock_touch
/// without the spinner turns touches off until the reply. During the intro tutorial the running
/// tutorial phase may answer a request itself, from bundled data.
/// </summary>
public class ConnectBase
{
	private ServerWebRequest m_request = null;
	private Action<bool, ServerWebResponse> m_callback = null;
	private bool m_connecting = false;
	private bool m_indicator = false;
	private bool m_lock_touch = false;
	private System.Collections.Generic.Queue<Action> m_waiting = new System.Collections.Generic.Queue<Action>();

	public bool IsConnecting { get { return m_connecting; } }

	public bool Request(ServerWebRequestFunctions funcs, Action<bool, ServerWebResponse> callback = null, bool indicator = true, bool lock_touch = true, ServerWebAccessManager.ErrorMessageHandler errorMessageHandler = null, ServerWebAccessManager.ErrorMessageHandler errorMessageHandlerFatal = null)
	{
		if (funcs == null) return false;
		if (m_connecting)
		{
			m_waiting.Enqueue(() => Request(funcs, callback, indicator, lock_touch, errorMessageHandler, errorMessageHandlerFatal));
			return true;
		}
		if (TutorialManager.Instance != null && TutorialManager.DummyCommunication(funcs, callback)) return true;

		m_connecting = true;
		m_callback = callback;
		m_indicator = indicator;
		m_lock_touch = lock_touch && !indicator;
		if (m_indicator) SystemFunction.ShowIndicator(true, Spinner.Msg.Connecting);
		if (m_lock_touch) UIManager.LockTouch();
		m_request = ServerWebRequestFacade.Request(OnSuccess, OnError, funcs, errorMessageHandler, errorMessageHandlerFatal);
		return true;
	}

	public bool Request<TReq, TResp>(TReq request, Action<bool, ServerWebResponse> callback, bool indicator = true, bool lock_touch = true, ServerWebAccessManager.ErrorMessageHandler errorMessageHandler = null, ServerWebAccessManager.ErrorMessageHandler errorMessageHandlerFatal = null)
		where TReq : ServerWebRequestFunctions
		where TResp : ServerWebResponse
	{
		return Request((ServerWebRequestFunctions)request, callback, indicator, lock_touch, errorMessageHandler, errorMessageHandlerFatal);
	}

	private void Finish()
	{
		m_connecting = false;
		m_request = null;
		if (m_indicator) SystemFunction.ShowIndicator(false, Spinner.Msg.Connecting);
		if (m_lock_touch) UIManager.UnlockTouch();
		m_indicator = m_lock_touch = false;
	}

	private void OnSuccess(SERVER_TYPE type)
	{
		ServerWebResponse response = ServerWebAccessManager.Instance(type).GetResponseData();
		Action<bool, ServerWebResponse> callback = m_callback;
		Finish();
		if (response != null && response.user_data != null) UserDataManager.SetUserData(response.user_data, false);
		if (callback != null) callback(true, response);
		SendWaiting();
	}

	private void OnError(SERVER_TYPE type)
	{
		ServerWebResponse response = ServerWebAccessManager.Instance(type).GetResponseData();
		Action<bool, ServerWebResponse> callback = m_callback;
		Finish();
		if (callback != null) callback(false, response);
		SendWaiting();
	}

	private void SendWaiting()
	{
		while (!m_connecting && m_waiting.Count > 0) m_waiting.Dequeue()();
	}

	public void Abort()
	{
		m_waiting.Clear();
		if (m_request != null) ServerWebRequestFacade.Abort(m_request);
		Finish();
	}

	/// <summary>
	/// The values joined with "_", as the server reads a list parameter: {1, 2, 3} gives "1_2_3".
	/// </summary>
	public string GetUnderScoreString<T>(T[] values)
	{
		return values == null ? string.Empty : string.Join("_", Array.ConvertAll(values, v => v.ToString()));
	}
}
