/*
 * Turns a finished ServerWebRequest into a parsed ServerWebResponse in a coroutine and exposes the
 * result through an integer handle. StartResponse issues the handle and starts the coroutine, and
 * the access manager polls GetResponse until it is non-null, then calls EndResponse. The JSON
 * parse and the response's own ParseResponse are both iterated in slices limited by a share of the
 * target frame time, so large replies are spread over several frames. Request builds a request
 * with the caller's factories and queues it on the manager for its server type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Receives the ServerType of the manager that finished the request.
/// </summary>
public delegate void ServerResponseDelegate( SERVER_TYPE responseServerType );

/*************************************************************************************
	ServerWebRequestFacade

	// 1. Request
		// 1-1. ノードを開始するにあたって上記のFactory関数で作成されたServerWebRequestがキューイングされる。

	// 2. StartResponse
		// 2-1. キューイングされたServerWebRequestのリソースがAccessManagerによってWWW通信で送信され、サーバーから受理されればServerResponseが帰ってくる。
		// 2-2. データが受信されるとServerWebResponseのコンバート関数によってレスポンスデータの変換が行われる。
		// 2-3. 上記２つの工程によって一つのServerWebRequestProductが完了する。
*************************************************************************************/
public class ServerWebRequestFacade : SingletonBase< ServerWebRequestFacade >
{
	/// <summary>
	/// Handle to parsed response; a slot holds null while parsing is in progress and again after
	/// EndResponse.
	/// </summary>
	Dictionary<int, ServerWebResponse> dicServerWebResponse = 
		new Dictionary<int, ServerWebResponse>();

	/// <summary>
	/// Pre-incremented in _response, so the first handle is 1 and 0 is never issued.
	/// </summary>
	int mHandleCount;
	/// <summary>
	/// Share of one frame that a parse may run before it yields; mFrameMinProcRate is the least
	/// share it must run after resuming.
	/// </summary>
	public float mFrameOccupyRate = 0.9f;
	public float mFrameMinProcRate = 0.4f;

	ServerWebRequestFacade()
	{
	}

	/*	外部公開用メソッド	*/
	public static ServerWebRequest Request(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebRequestFunctions funcs,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler = null,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal = null )
	{
		// The request is queued at once; its delegates fire later from the access manager.
		return SingletonBase< ServerWebRequestFacade >.Instance._request( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs );
	}

    //===================================================
	// ハンドルを使ってのレスポンスデータの開始
	public static int StartResponse( ServerWebRequest oServerWebRequest )
	{
		return SingletonBase<ServerWebRequestFacade>.Instance._response( oServerWebRequest );
	}

	// ハンドルを使ってのレスポンス
	public static ServerWebResponse GetResponse( int handle )
	{
		// Returns null for an unknown handle, for a parse still running and after EndResponse.
		if (SingletonBase< ServerWebRequestFacade >.Instance.dicServerWebResponse.ContainsKey( handle ))
		{
			return SingletonBase<ServerWebRequestFacade>.Instance.dicServerWebResponse[ handle ];
		}
		return null;
	}

	// ハンドルを使ってのレスポンス終了
	public static void EndResponse( int handle )
	{
		// The key is kept and only its value cleared, so GetResponse returns null for it
		// afterwards.
		SingletonBase<ServerWebRequestFacade>.Instance.dicServerWebResponse[ handle ] = null;
	}


	//通信中止
	public static void Abort(ServerWebRequest oServerWebRequest)
	{
		SingletonBase<ServerWebRequestFacade>.Instance._abort(oServerWebRequest);
	}

	//=======================
	protected override void OnSingletonAwake()
	{
	}
	protected override void OnSingletonDestroy()
	{
		base.StopAllCoroutines();
	}
	//=======================

	private ServerWebRequest _request(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs )
	{
		// The request comes from the caller's factory; a manager must already be registered
		// through Init for its ServerType, because Instance returns null otherwise.
		var req = funcs.ReqFactoryDelegate
			( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs );

		ServerWebAccessManager.Instance( req.ServerType ).Request( req );

		return req;
	}

	private int _response( ServerWebRequest oServerWebRequest )
	{
		// The handle is returned before the coroutine has done any work, so callers must poll for
		// the result.
		int handle = ++mHandleCount;

		base.StartCoroutine(this._response_core(oServerWebRequest, handle));
		return handle;
	}


	IEnumerator _response_core( ServerWebRequest oServerWebRequest, int handle )
	{
		// 一応初回はnull
		dicServerWebResponse[handle] = null;

		// sig等が失敗した時のnullチェック対応に統一
		ServerWebResponse oResponse = oServerWebRequest.m_FuncObj.RespFactoryDelegate();
		// A factory that returns null still yields a response, as an ErrorResponse, so the error
		// always reaches the manager.
		if (oResponse == null)
		{
			oResponse = new ErrorResponse();
		}
	
		// A transport error skips parsing; the response carries the request's exception and is
		// published at once.
		if (oServerWebRequest.Exception != null)
		{
			oResponse.SetException(oServerWebRequest.Exception);
			dicServerWebResponse[handle] = oResponse;
			yield break;
		}

		ServerSimpleJSONAsync simpleJSON = null;
		try
		{
            // A constructor failure on the reply text is stored as the response's exception and
            // published without parsing.
            simpleJSON = new ServerSimpleJSONAsync(oServerWebRequest.stReturn, true);

		}
		catch (System.Exception e)
		{
			oResponse.SetException(e);
			dicServerWebResponse[handle] = oResponse;
			yield break;
		}

		//================================================================
        float maxWaitTime = 1f / Application.targetFrameRate * mFrameOccupyRate;
		// Per-frame budgets from the target frame rate. At 30 frames per second, maxWaitTime is
		// 1/30 × 0.9 = 0.03 s and minProcTime is 1/30 × 0.4 ≈ 0.0133 s. A negative targetFrameRate
		// makes both limits negative, so the loops yield after every step.
		float minProcTime = 1f / Application.targetFrameRate * mFrameMinProcRate;
		float lastTime = Time.realtimeSinceStartup;
		float lastTime2 = lastTime;

		// json.parse
		var iterator = simpleJSON.parseAsync();

		yield return iterator;

        while (iterator.MoveNext())
        {

			if (simpleJSON.Exception != null)
			{
				oResponse.SetException(simpleJSON.Exception);
				dicServerWebResponse[handle] = oResponse;
				yield break;
			}
			var nextTime = Time.realtimeSinceStartup;
			// Yields only when the slice has used its budget since lastTime and also at least
			// minProcTime since the last resume. Because lastTime is taken before the yield, the
			// frame gap already exceeds the first limit on resume, so the second check is what
			// guarantees each later frame does minProcTime of work.
			if (nextTime - lastTime >= maxWaitTime && nextTime - lastTime2 >= minProcTime)
            {
				yield return iterator;
				// きりのいいとこで返したのではげしくずれるので。
				lastTime = nextTime;
				lastTime2 = Time.realtimeSinceStartup;
			}
        }

		lastTime = Time.realtimeSinceStartup;

		Dictionary<string, object> resultDict = simpleJSON.ResultDictionary;

		// A parse that produced no dictionary is reported as SocketException 10051, one of the
		// codes the manager treats as retryable, so the user gets a retry dialog.
		if (resultDict == null)
		{
			// 通信不良と表示時間テスト
			System.Net.Sockets.SocketException socketEx = new System.Net.Sockets.SocketException(10051);
			oResponse.SetException(socketEx);
			dicServerWebResponse[handle] = oResponse;
			yield break;
		}

        // The response fills itself from the dictionary in steps, under the same time budget as
        // the JSON parse.
        iterator = oResponse.ParseResponse(resultDict);
        yield return iterator;
        while (iterator.MoveNext())
        {
	        // Stops at the first step that records an exception and publishes the partly filled
	        // response, which then fails IsSuccess.
	        if ( null != oResponse.exception )
	        {
	            dicServerWebResponse[ handle ] = oResponse;
	            yield break;
	        }
	        var nextTime = Time.realtimeSinceStartup;
            if (nextTime - lastTime >= maxWaitTime && nextTime - lastTime2 >= minProcTime)
            {
				yield return iterator;
				lastTime = nextTime;
                lastTime2 = Time.realtimeSinceStartup;
            }
        }

        // Publishing the response is what makes the manager's ProcessingPhase see it.
        dicServerWebResponse[handle] = oResponse;
	}

	private void _abort(ServerWebRequest oServerWebRequest)
	{
		// Cancellation is forwarded to the manager that owns the request's server type.
		ServerWebAccessManager.Instance(oServerWebRequest.ServerType).Abort(oServerWebRequest);
	}
}
