using Network;
using SGNetwork;
using UnityEngine;

/// <summary>
/// 基礎データを取得するクラス
/// </summary>
public class BaseDataConnectMain : SingletonBase<BaseDataConnectMain> {

	/// <summary>
	/// 完了済み
	/// </summary>
	public bool IsCompleted {
		get { return m_Completed; }
	}
	/// <summary>
	/// Only set on a successful reply; a failed request never completes.
	/// </summary>
	private bool m_Completed = false;


	private ConnectBase m_Connector = new ConnectBase();
	private Procedure m_Proc = new Procedure();


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		m_Proc.Execute();
	}

	protected override void OnSingletonAwake()
	{
		// Connect runs each frame through m_Proc until it clears its own function.
		m_Proc.FuncExec = Connect;
	}

	protected override void OnSingletonDestroy()
	{
		// Cleared first so Update no longer runs the procedure.
		m_Proc = null;
		if (m_Connector != null && m_Connector.IsConnecting)
		{
			m_Connector.Abort();
		}
		m_Connector = null;
	}

	/// <summary>
	/// 受信完了
	/// </summary>
	/// <param name="success"></param>
	/// <param name="response"></param>
	private void CallbackBaseData(bool success, ServerWebResponse response)
	{
		if (success)
		{
			GameGetBaseDataResponse res = response as GameGetBaseDataResponse;
			// Assumes a successful response is always GameGetBaseDataResponse; the as cast would
			// give null otherwise.
			BaseDataManager.SetBaseData(res.basedata);

			m_Completed = true;
		}
	}

	/// <summary>
	/// 接続開始
	/// </summary>
	private void Connect()
	{
		// GetRootUrlsMain.isDone と、 GetUrlMain.isDone の両方がtrueになってからやる
		if (SingletonBase<GetRootUrlsMain>.Instance != null &&
			SingletonBase<GetRootUrlsMain>.Instance.isDone == false) return;

		if (SingletonBase<GetUrlMain>.Instance != null &&
			SingletonBase<GetUrlMain>.Instance.isDone == false) return;

		m_Connector.Request(GameGetBaseDataRequest.Create(), CallbackBaseData);

		// Sent only once; a failed reply is not retried.
		m_Proc.Func = null;
	}
}
