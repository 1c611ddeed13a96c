/*
 * Defines the base response that parsing fills in, a response used when no other can be built, and
 * the exception types for server and HTTP failures. The access manager treats a response as failed
 * unless res_code is 0 and no exception was recorded, and it copies client_wait into its idle
 * wait.
 */
using System.Collections;
using System.Collections.Generic;
using System;

public abstract class ServerWebResponse
{
	public int res_code;
	public string url;
	public UserData user_data;
	public Exception exception;
	public int client_wait;
	public string __type;

	public abstract IEnumerator ParseResponse( Dictionary<string, object> dictionary );

	public ServerWebResponse()
	{
		// Starts at 1, so a response that is never parsed does not count as a success.
		this.res_code = 1;
		this.url = null;
		this.user_data = null;
		this.exception = null;
		this.__type = string.Empty;
	}
	
	public bool IsSuccess()
	{
		return this.res_code == 0 && null == exception;
	}

	// 最初に発生した例外以外は無視する
	public void SetException( Exception ex )
	{
		// Only the first exception is kept. For example, if ParseResponse has already recorded
		// one, a later SetException call does not replace it.
		if ( null == this.exception )
		{
			this.exception = ex;
		}
	}
}

public class ErrorResponse : ServerWebResponse
{
	public ErrorResponse() : base()
	{
		__type = "Error";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		yield return null;
	}

}

//===================================
// 独自例外
// 独自例外を設定する場所
// 例外調査時にここを検索
public class ServerWebResponseException : System.Exception
{
	public int res_code;

	public ServerWebResponseException(string msg, int res_code)
		: base(msg)
	{
		this.res_code = res_code;
	}
}

public class StatusCodeException : System.Exception
{
	public System.Net.HttpStatusCode statusCode;

	public StatusCodeException(string msg, System.Net.HttpStatusCode stCode)
		: base(msg)
	{
		this.statusCode = stCode;
	}
}
//===================================
