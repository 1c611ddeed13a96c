/*
 * Builds a debug request that asks the sim server to set the player parameter named by col. Create
 * stores col, val1 and val2, and the constructor wires the instance RequestFactory and the static
 * ResponseFactory into the base delegates. RequestFactory passes NetworkContext.commonURL to
 * RequestFactory_Common, which posts all three as form fields within the session.
 */
using UnityEngine;

/// <summary>
/// Debug call that sets one player parameter, named by col, to val1.
/// </summary>
public class DbgDbgUserDataRequest : ServerWebRequestFunctions
{
	public string col;

	/// <summary>
	/// val1 carries a number and val2 a text value; both are always sent, whatever col names.
	/// </summary>
	public int val1;

	public string val2;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private DbgDbgUserDataRequest(string col, int val1, string val2)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.col = col;
		this.val1 = val1;
		this.val2 = val2;
	}

	public static DbgDbgUserDataRequest Create(string col, int val1, string val2)
	{
		return new DbgDbgUserDataRequest(col, val1, val2);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Appended to stBaseURL with no separator.
		string url		= stBaseURL + "dbg/DbgUserData.do";

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("col", this.col);
		// val1 goes as decimal text, so -5 is sent as "-5"; col and val2 go as given.
		wwwform.AddField("val1", this.val1.ToString());
		wwwform.AddField("val2", this.val2);

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserData", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new DbgDbgUserDataResponse();
	}
}
