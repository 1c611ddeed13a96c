/*
 * Carries one request's URL, form, reply text, headers and callbacks, and tracks its progress as a
 * Phase that the access manager polls. The phase moves forward only through the Exception and
 * isDone setters. ResetForRetry puts it back to WaitResponse so the same object can be sent again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/**
 * サーバーへのリクエストを行うためのワーカークラス
 *
 */
public class ServerWebRequest
{
	public enum Phase : int
	{
		WaitResponse = 0,
		Complete = 1,
		Error = 2,
		MAX = 3,
	}

	public SERVER_TYPE ServerType;
	public string stURL;                        // リクエストURL
	public WWWForm oWWWForm;                    // POST送信リソース
	public String stReturn;                     // リプライデータ
	public Dictionary<string, string> dcResponseHeader;                               // レスポンスヘッダー
	//================
	// サーバ使用時間内のリトライ対応用
	public bool m_IsTime;
	public string m_RequestType;
	public ServerResponseDelegate m_respDlgt;
	public ServerResponseDelegate m_respErrDlgt;
	public ServerWebAccessManager.ErrorMessageHandler m_errmsgHandler;
	public ServerWebAccessManager.ErrorMessageHandler m_errmsgHandlerFatal;
	public ServerWebRequestFunctions m_FuncObj;

	/// セッションが利用可能かどうか
	public bool sessionExist;
	//================
	public ServerWebRequest( string stURL, WWWForm oWWWForm, ServerResponseDelegate dlgt, ServerResponseDelegate errDlgt, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, string Type, ServerWebRequestFunctions funcObj )
	{
		// commonInitialize must run first because it nulls the delegates and m_FuncObj; swapping
		// the order would wipe the values assigned below.
		this.commonInitialize( stURL, Type );
		
		this.oWWWForm = oWWWForm;
		
		this.m_respDlgt = dlgt;
		this.m_respErrDlgt = errDlgt;
		this.m_errmsgHandler = errmsgHandler;
		this.m_errmsgHandlerFatal = errmsgHandlerFatal;
		this.m_FuncObj = funcObj;
	}

	private Phase ePhase;


	/// フェーズ
	public Phase phase { get { return this.ePhase; } }

	private Exception exception;

	//================================================================
	public Exception Exception
	{
		get
		{
			return this.exception;
		}
		// A non-null exception forces Error, but setting null leaves the phase as it is, so only
		// ResetForRetry or commonInitialize clears an error.
		set
		{
			this.exception = value;
			if (null != exception)
			{
				ePhase = Phase.Error;
			}
		}
	}
	
	//================================================================
	public bool isDone
	{
		get
		{
			return ePhase == Phase.Complete;
		}
		// true moves to Complete even from Error; false returns to WaitResponse unless the request
		// has already failed.
		set
		{
			if (value)
			{
				ePhase = Phase.Complete;
			}
			else if(ePhase != Phase.Error)
			{
				// falseに戻すことは想定外だが、ほかは止める
				ePhase = Phase.WaitResponse;
			}
		}
	}
	
	//================================================================
	// リクエストのエラー
	public bool isError
	{
		get
		{
			return ePhase == Phase.Error;
		}
	}
	
	/**
	 * 	リトライ(再送信)リクエストを作成する
	 * 
	 */
	public void ResetForRetry()
	{
		// URL, form, type, server type and delegates are kept, so the retry resends the same
		// WWWForm, including the _tm_ field added at first dequeue.
		exception = null;
		stReturn = null;
		dcResponseHeader = null;
		ePhase = Phase.WaitResponse;
	}
    protected void commonInitialize( string stURL, string type )
    {
        this.stURL = stURL;
        this.m_RequestType = type;

		exception = null;
		stReturn = null;
        dcResponseHeader = null;
		ePhase = Phase.WaitResponse;
		m_FuncObj = null;
		m_respDlgt = null;
		m_respErrDlgt = null;
		m_errmsgHandler = null;
		m_errmsgHandlerFatal = null;
		sessionExist = true;
		// The facade routes the request to the manager registered for this value, so a request for
		// another server needs it set after construction.
		ServerType = SERVER_TYPE.SIM;
	}
}
