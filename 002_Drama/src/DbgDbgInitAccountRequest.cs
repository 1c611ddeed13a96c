/*
 * Builds a debug request with an empty form that asks the sim server to reset the player's
 * account. Create wires the instance RequestFactory and the static ResponseFactory into the base
 * delegates. RequestFactory feeds NetworkContext.commonURL into RequestFactory_Common, which
 * appends the endpoint and marks the request as part of the session, bound for the sim server.
 */
using UnityEngine;

/// <summary>
/// Debug call that puts the player's account back to its first state.
/// </summary>
public class DbgDbgInitAccountRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private DbgDbgInitAccountRequest()
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
	}

	public static DbgDbgInitAccountRequest Create()
	{
		return new DbgDbgInitAccountRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The endpoint is appended to stBaseURL with no separator, so the base must end in one.
		string url		= stBaseURL + "dbg/DbgInitAccount.do";

		WWWForm wwwform = new WWWForm();

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgInitAccount", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	/// <summary>
	/// Every call returns a new response object, so each reply gets its own.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new DbgDbgInitAccountResponse();
	}
}
