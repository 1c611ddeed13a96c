/*
 * Runs one server request at a time per server type as a state machine that Update advances each
 * frame through m_Proc. Queued requests wait in IdlePhase until the previous one is finished and
 * any server-imposed client wait has run out. RequestPhase passes the request to the controller,
 * and ConnectingPhase polls it until it reports Complete or Error. The request is then handed to
 * ServerWebRequestFacade for parsing under a handle that ProcessingPhase polls. A parsed response
 * is queued for GetResponseData and either reported as success or routed into retry, maintenance,
 * normal or fatal error dialogs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// ウェブアクセス管理クラス
public class ServerWebAccessManager : MonoBehaviour
{
	// サーバーウエブアクセス設定用クラス
	public class ConfigParam
	{
		public bool verbose;	// 送受信データ内容をコンソール出力するかどうか
		public ConfigParam()
		{
		}
	}
	/// <summary>
	/// Returning true means the caller handled the error itself, so ProcessingErrorDialog goes
	/// straight to ErrorPhase and shows no built-in dialog; false falls through to the built-in
	/// handling.
	/// </summary>
	public delegate bool ErrorMessageHandler(ServerWebResponse response);
	// キューイングされているリクエストを管理
	Queue<ServerWebRequest> m_WebRequestQueue = null;
	// 処理中のサーバーリクエストのインスタンス
	ServerWebRequest m_CurrentWebRequest = null;

	/// <summary>
	/// Handle from ServerWebRequestFacade.StartResponse for the request being parsed;
	/// ProcessingPhase polls it each frame and ProcessingGetResponse releases it.
	/// </summary>
	int m_FacadeHandle = 0;
	/// <summary>
	/// These three are copied from the current request in ProcessingCallbackDelegate when its
	/// response arrives, so they always belong to the request that produced the last response.
	/// </summary>
	ServerResponseDelegate m_RespDlgt = null;
	ServerResponseDelegate m_RespErrDlgt = null;
	ErrorMessageHandler m_ErrMsgHandler = null;
	/// <summary>
	/// One entry is added per finished request, in arrival order; callers drain it with
	/// GetResponseData, and the retry paths dequeue the failed response before resending so later
	/// reads stay paired with their requests.
	/// </summary>
	Queue<ServerWebResponse> m_WebResponseQueue = null;
	ServerWebResponse m_LastWebResponse = null;
	int m_ResponseWaitCount = 0;
	/// <summary>
	/// Set by ProcessingErrorCheck when a response fails; it decides between ProcessingErrorDialog
	/// and ProcessingSuccess, and is cleared again in ErrorPhase or WaitRetryPhase.
	/// </summary>
	bool m_ErrorFlg = false;
	Exception m_Exception = null;
	/// <summary>
	/// Set only for timeouts and the socket codes listed in ProcessingErrorCheck; it stays set
	/// until WaitRetryPhase clears it and makes the next error dialog a retry dialog.
	/// </summary>
	bool m_RetryFlg = false;
	/// <summary>
	/// Number of IdlePhase frames to wait before dequeuing the next request, taken from the
	/// server's client_wait.
	/// </summary>
	int m_ClientWait = 0;
	/// <summary>
	/// One manager per server type; Init fills it and OnDestroy clears the entry.
	/// </summary>
	private static Dictionary<SERVER_TYPE, ServerWebAccessManager> instanceDic = new Dictionary<SERVER_TYPE, ServerWebAccessManager>();
	// コントローラー
	private IServerWebAccessControl mController = null;
	//================================================================
	// アクセス先サーバータイプ
	public SERVER_TYPE ServerType { get; set; }
	//================================================================
	public ConfigParam Config { get; set; }
	//================================================================
	// 残りリクエスト数
	public int RequestQueueNum { get { return m_WebRequestQueue.Count; } }
	//================================================================
	// 例外情報
	public Exception Exception { get { return m_Exception; } }
	//================================================================
	// レスポンス受信後専用デリゲート
	public Action<ServerWebResponse> ResponseDelegate { get; set; }
	//================================================================
	private Procedure m_Proc = new Procedure();

	//================================================================
	// 生成時の初期化はここでAwake()を使う。
	private void Awake()
	{
		// FIFO ( First In First Out )
		m_WebRequestQueue = new Queue<ServerWebRequest>();
		m_WebResponseQueue = new Queue<ServerWebResponse>();
	}

	private void Start()
	{
		// The state machine starts idle; every phase below replaces the handler in m_Proc to move
		// on.
		m_Proc.Func = IdlePhase;
	}

	private void Update()
	{
		m_Proc.Execute();
	}
	//================================================================
	private void IdlePhase()
	{
		// A new request is taken only when the client wait has run out and nothing is in flight,
		// so requests never overlap.
		if (IdlePhaseClientWait() && m_WebRequestQueue.Count > 0 && m_CurrentWebRequest == null)
		{
			m_CurrentWebRequest = m_WebRequestQueue.Dequeue();
			
			// ローカル端末の現在時刻(チック数)を格納
			var now = System.DateTime.Now;

			// The field is added once, at dequeue time; retries re-enter at RequestPhase and reuse
			// the form, so the tick value is not refreshed.
			m_CurrentWebRequest.oWWWForm.AddField("_tm_", now.Ticks.ToString());

			m_Proc.FuncExec = RequestPhase;
		}
	}

	/// <summary>
	/// Counts m_ClientWait down one step per call. For example, with 3 the calls return false at 3,
	/// 2 and 1 and true on the fourth call, giving three frames of delay.
	/// </summary>
	bool IdlePhaseClientWait()
	{
		//===============================================
		// LIMITED_TERM_HTTP_ERRと同様のウェイト処理
		if (m_ClientWait == 0)
		{
			// これ以上待つ必要がない
			return true;
		}
		// 待つ
		m_ClientWait--;
		return false;
	}

	private void RequestPhase()
	{
		// Stays in RequestPhase, calling the controller again next frame, until the controller
		// accepts the request.
		if (mController.Receive(m_CurrentWebRequest))
		{
			m_Proc.FuncExec = ConnectingPhase;
		}
	}

	private void ConnectingPhase()
	{
		ServerWebRequest.Phase phase = m_CurrentWebRequest.phase;
		
		// Success and failure both go on to parsing; the facade turns a request exception into a
		// failed response so both reach the same error check.
		if (ServerWebRequest.Phase.Complete == phase || ServerWebRequest.Phase.Error == phase)
		{
			// A fresh handle per response; the cleared last response and wait count start polling
			// from zero.
			m_FacadeHandle = ServerWebRequestFacade.StartResponse( m_CurrentWebRequest );

			m_LastWebResponse = null;
			m_ResponseWaitCount = 0;

			m_Proc.FuncExec = ProcessingPhase;
		} 
	}
	
	private void ProcessingPhase()
	{
		m_ResponseWaitCount++;

		m_LastWebResponse = ServerWebRequestFacade.GetResponse( m_FacadeHandle );

		// GetResponse returns null until the facade's coroutine has stored the parsed response, so
		// this phase simply polls.
		if ( m_LastWebResponse != null )
		{
			// 受信して
			ServerWebResponse wk = ProcessingGetResponse();
			// エラーチェックして
			ProcessingErrorCheck(wk);
			// デリゲートコールして
			ProcessingCallbackDelegate(wk);
			// エラー時発生のダイアログ処理して
			if ( m_ErrorFlg )
			{
				// ProcessingCallbackDelegate must have run first, since the dialog logic reads the
				// m_ErrMsgHandler it copies.
				ProcessingErrorDialog(wk);
			}
			else
			{
				// 正常時はスルー
				ProcessingSuccess();
			}
		}
	}
	
	/// <summary>
	/// Ends a failed request for good: the error delegate runs, and every pending request and
	/// unread response is dropped, so one failure cancels all queued work.
	/// </summary>
	private void ErrorPhase()
	{
		if (m_RespErrDlgt != null)
		{
			m_RespErrDlgt( ServerType );
		}

		SystemFunction.ClearIndicator();
		
		m_ErrorFlg = false;
		
		m_WebRequestQueue.Clear();
		m_WebResponseQueue.Clear();
		m_CurrentWebRequest = null;
		
		m_Proc.FuncExec = IdlePhase;

	}

	/// <summary>
	/// Idle state while a retry or fatal dialog is open; the dialog buttons move the machine on.
	/// </summary>
	private void WaitRetryPhase()
	{
		SystemFunction.ClearIndicator();
		
		m_RetryFlg = false;	// ERROR_BUTTON_RETRYの次回押下のためにリトライフラグを解除する
		m_ErrorFlg = false;	// ダイアログがフリーズする件対策
	}
	//================================================================
	//==============================
	ServerWebResponse ProcessingGetResponse()
	{
		// The dictionary slot is set to null, so later GetResponse calls for this handle see
		// nothing and the response is read only once.
		ServerWebRequestFacade.EndResponse(m_FacadeHandle);

		ServerWebResponse wk = m_LastWebResponse;

		// 受信したデータを保存して、
		m_WebResponseQueue.Enqueue(wk);

		// Every response, successful or not, sets the wait that IdlePhaseClientWait counts down
		// before the next request.
		m_ClientWait = m_LastWebResponse.client_wait;

		if (Config.verbose)
		{
			string str = "Call class name : <color=#ffffff" + "ff>" + m_CurrentWebRequest.m_RequestType + "</color> / res_code:" + wk.res_code;

			if (null != wk.exception)
			{
				str += " / Error:" + wk.exception.Message;
			}
		}
		return wk;
	}
	//==============================
	void ProcessingSuccess()
	{
		if (m_RespDlgt != null)
		{
			m_RespDlgt( ServerType );
		}

		// Clearing the current request is what lets IdlePhase take the next one.
		m_CurrentWebRequest = null;

		m_Proc.FuncExec = IdlePhase;

	}

	/// <summary>
	/// Order of precedence: the request's own error handler, then the retry dialog for retryable
	/// errors, then the maintenance dialog for res_code -4, then the dialog chosen from the
	/// server's res code table.
	/// </summary>
	void ProcessingErrorDialog(ServerWebResponse wk)
	{
		// 本クラスで解決しない場合は、ダイアログを開いてくれ

		// 外部デリゲート処理(errmsgHandlerの戻りがfalseの場合は後続処理する）
		if (m_ErrMsgHandler != null && m_ErrMsgHandler(wk))
		{
			m_Proc.FuncExec = ErrorPhase;
			return;
		}

		if (m_RetryFlg)
		{
			ProcessingErrorDialogRetry();
		}
		else
		{
			// res_code -4 is checked before the table lookup and always opens the maintenance
			// dialog, using the response URL as an optional link.
			if (wk.res_code == -4)
			{
				ProcessingErrorDialogMaintenance(wk.url);
			}
			else
			{
				// GetErrorType maps state 0 and 1 to the normal dialog and 2, including unknown
				// codes, to the fatal one.
				switch (GetErrorType(wk.res_code))
				{
				case 0:
					ProcessingErrorDialogNormal();
					break;
				case 1:
					ProcessingErrorDialogNormal();
					break;
				case 2:
					ProcessingErrorDialogFatal();
					break;
				}
			}
		}	
	}

	void ProcessingErrorDialogFatal()
	{
		// The first button reads the failed response off the queue, resets the same request and
		// sends it again from RequestPhase; the second ends the request and calls
		// SceneManager.ReDownload.
		SystemDialog.Open
			(
				NetworkExceptionDialog.GetMessage(NetworkExceptionDialog.CALLER_ID.WEBACCESS_FATAL, m_Exception),
				null,
				null,
				delegate()
				{
					// リフレッシュ系でエラーが返ってくる場合用に、
					GetResponseData();
		
					// リトライを可能とする
					m_CurrentWebRequest.ResetForRetry();
					m_Proc.Func = RequestPhase;
				},
				Localization.Get("ERROR_BUTTON_RETRY"),
				delegate()
				{
					m_Proc.FuncExec = ErrorPhase;
					SceneManager.ReDownload();
				},
				Localization.Get("ERROR_BUTTON_FATAL"),
				false
			);

		// Waits in WaitRetryPhase until a button is pressed.
		m_Proc.FuncExec = WaitRetryPhase;
	}

	void ProcessingErrorDialogMaintenance(string url)
	{
		System.Action cb1;
		string label1;
		// The URL button is offered only when the server sent a non-empty URL; otherwise no second
		// button is passed.
		if (!string.IsNullOrEmpty(url))
		{
			cb1 = () => Application.OpenURL(url);
			label1 = Localization.Get("ERROR_BUTTON_MAINTENANCE");
		}
		else
		{
			cb1 = null;
			label1 = null;
		}

		SystemDialog.Open
			(
				m_Exception.Message,
				null,
				null,
				delegate()
				{
					m_Proc.FuncExec = ErrorPhase;
					SceneManager.ReDownload();
				},
				Localization.Get("ERROR_BUTTON_FATAL"),
				cb1, label1, true
			);

		// Clears the handler in m_Proc, so this manager does not move on until a dialog button
		// sets a phase again.
		m_Proc.Func = null;
	}

	void ProcessingErrorDialogNormal()
	{
		//==============================
		// ウィンドウ表示
		NetworkExceptionDialog.Request(
			NetworkExceptionDialog.CALLER_ID.WEBACCESS_NORMAL,
			m_Exception,
			null,
			Localization.Get("DIALOG_BUTTON_OK"));

		// Unlike the retry and fatal paths, this goes straight to ErrorPhase while the dialog is
		// still open.
		m_Proc.FuncExec = ErrorPhase;
	}

	void ProcessingErrorDialogRetry()
	{
		// The retry button reads the failed response off the queue first, so the next
		// GetResponseData returns the retried request's response.
		NetworkExceptionDialog.Request(
					NetworkExceptionDialog.CALLER_ID.WEBACCESS_RETRY,
					m_Exception,

					delegate()
					{
						// 応急手当としてこの場で受け取る
						GetResponseData();
		
						//===============================
						// 再リクエスト対応
						//===============================
						// リトライを可能とする
						m_CurrentWebRequest.ResetForRetry();
						m_Proc.Func = RequestPhase;
						//===============================
					},
					Localization.Get("ERROR_BUTTON_RETRY"));

		m_Proc.FuncExec = WaitRetryPhase;
	}

	void ProcessingCallbackDelegate(ServerWebResponse wk)
	{
		// Only ResponseDelegate is called here; the request's success or error delegate runs
		// later, in ProcessingSuccess or ErrorPhase.
		m_RespDlgt = m_CurrentWebRequest.m_respDlgt;
		m_RespErrDlgt = m_CurrentWebRequest.m_respErrDlgt;
		m_ErrMsgHandler = m_CurrentWebRequest.m_errmsgHandler;

		if (ResponseDelegate != null)
		{
			ResponseDelegate(wk);
		}
	}

	void ProcessingErrorCheck(ServerWebResponse wk)
	{
		if ( !wk.IsSuccess() )
		{
			m_Exception = wk.exception;
				
			// Only timeouts and the socket codes below make an error retryable; any other failure
			// gets a maintenance, normal or fatal dialog.
			if (m_Exception is System.TimeoutException)
			{
				m_RetryFlg = true;
			}
			else if (m_Exception is System.Net.Sockets.SocketException)
			{
				// SocketErrorCode is cast to its int value to match against the Windows Sockets
				// numbers below.
				var se = m_Exception as System.Net.Sockets.SocketException;
				// The Windows Sockets code on every runtime (ErrorCode is the platform's own number off Windows).
				switch ((int)se.SocketErrorCode)
				{
					//送信先が見つからない
					case 10051:
					case 10060:
					case 11001:
						m_RetryFlg = true;
						break;
				}
			}

			m_ErrorFlg = true;
		}
	}

	/// <summary>
	/// Looks up res_code in the base data's resCodeList and returns its state. Missing base data or
	/// an unlisted code gives 2, which ProcessingErrorDialog treats as fatal.
	/// </summary>
	private int GetErrorType(int res_code)
	{
		if (BaseDataManager.GetBaseData() == null)
		{
			return 2;
		}

		SvResCodeData data = Array.Find(BaseDataManager.GetBaseData().resCodeList, a => a.res == res_code);
		if (data == null)
		{
			return 2;
		}
		
		return data.state;
	}

	//================================================================
	private void OnDestroy()
	{
		// シーン破棄でクリアしたければここで
		this.m_WebRequestQueue.Clear();
		this.m_WebResponseQueue.Clear();
		// The entry is checked against this instance so a duplicate destroyed in Init does not
		// clear the registered one. The key is kept with a null value, so Instance then returns
		// null while Init still treats the type as taken.
		if ( instanceDic.ContainsKey( ServerType ) && instanceDic[ ServerType ] == this )
		{
			instanceDic[ ServerType ] = null;
		}
	}
	//================================================================
	public static ServerWebAccessManager Instance( SERVER_TYPE serverType )
	{
		// Returns null both for a type never registered and for one whose manager was destroyed.
		if ( instanceDic.ContainsKey( serverType ) == false )
		{
			return null;
		}
		return instanceDic[ serverType ];
	}

	public ServerWebAccessManager Init( SERVER_TYPE serverType, IServerWebAccessControl controller, ConfigParam config )
	{
		ServerType 	= serverType;
		Config 		= config;

		// 外部コントローラー
		mController = controller;

		// A second manager for the same type destroys its own GameObject and returns null, so
		// callers must use the returned value; TEST_MODE destroys it immediately instead of at the
		// end of the frame.
		if ( instanceDic.ContainsKey( serverType ) )
		{
			if (TestDefine.TEST_MODE)
			{
				DestroyImmediate(this.gameObject);
			}
			else
			{
				Destroy(this.gameObject);
			}
			return null;
		}
		instanceDic[ serverType ] = this;

		// The registered manager survives scene loads, which keeps its queues and registry entry
		// across scenes.
		DontDestroyOnLoad(this.gameObject);

		return this;
	}


	//================================================================
	// WebRequestオブジェクト(ServerWebRequestの子)を投入、ここからの発生は１リクエスト１レスポンスで常に対になる
	public void Request(ServerWebRequest oServerWebRequest)
	{
		// Each queued request yields exactly one queued response, unless it is aborted or dropped
		// by ErrorPhase.
		m_WebRequestQueue.Enqueue(oServerWebRequest);
	}

	/// レスポンスデータ取得
	public ServerWebResponse GetResponseData()
	{
		// Queue.Dequeue throws InvalidOperationException when the queue is empty, so call it only
		// after a response has arrived.
		return this.m_WebResponseQueue.Dequeue();
	}
	
	/// リクエスト取り消し
	public void Abort(ServerWebRequest oServerWebRequest)
	{
		// An in-flight request is stopped through the controller and the machine goes back to
		// idle.
		if (m_CurrentWebRequest == oServerWebRequest)
		{
			//通信ストップ
			mController.Abort(m_CurrentWebRequest);

			//通信破棄(int除外)
			m_CurrentWebRequest = null;

			m_Proc.FuncExec = IdlePhase;
		}
		else if (m_WebRequestQueue.Contains(oServerWebRequest))
		{
			// Queue has no removal by item, so the queue is rebuilt without every entry that is
			// reference-equal to the aborted request, keeping the others in order.
			Queue<ServerWebRequest> newQueue = new Queue<ServerWebRequest>();
			foreach (var wk in m_WebRequestQueue)
			{
				if (wk != oServerWebRequest)
				{
					newQueue.Enqueue(wk);
				}
			}

			m_WebRequestQueue = newQueue;
		}
	}
	//================================================================
}
