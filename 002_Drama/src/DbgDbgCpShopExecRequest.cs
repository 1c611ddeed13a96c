/*
 * Builds a debug request that posts cp to the sim server's gem-purchase endpoint. Create stores
 * cp, and the constructor wires RequestFactory and the static ResponseFactory into the base
 * delegates.
 */
using UnityEngine;

/// <summary>
/// Debug: adds gems as a gem purchase would.
/// </summary>
public class DbgDbgCpShopExecRequest : ServerWebRequestFunctions
{
	public int cp;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private DbgDbgCpShopExecRequest(int cp)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.cp = cp;
	}

	public static DbgDbgCpShopExecRequest Create(int cp)
	{
		return new DbgDbgCpShopExecRequest(cp);
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The URL is fixed to NetworkContext.commonURL, since this class has no
		// RequestFactory_Common that takes a base URL.
		string url = NetworkContext.commonURL + "dbg/DbgCpShopExec.do";

		WWWForm wwwform = new WWWForm();
		// cp is sent as its decimal text, so 300 goes as "300".
		wwwform.AddField("cp", this.cp.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgCpShopExec", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new DbgDbgCpShopExecResponse();
	}
}
