/*
 * Builds a debug request that asks the sim server to take use_amount of the resource named by
 * param_type. Create stores both values, and the constructor wires RequestFactory and the static
 * ResponseFactory into the base delegates. RequestFactory passes NetworkContext.commonURL to
 * RequestFactory_Common, which posts the two values as form fields.
 */
using UnityEngine;

/// <summary>
/// Debug call that takes an amount of one player resource, named by param_type.
/// </summary>
public class DbgDbgConsumeResourceRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Both fields are read only when the request is built, so a change made after Create but
	/// before that point is what gets sent.
	/// </summary>
	public int use_amount;

	public string param_type;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private DbgDbgConsumeResourceRequest(int use_amount, string param_type)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.use_amount = use_amount;
		this.param_type = param_type;
	}

	public static DbgDbgConsumeResourceRequest Create(int use_amount, string param_type)
	{
		return new DbgDbgConsumeResourceRequest(use_amount, param_type);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Passing a different base URL to RequestFactory_Common sends the same call to another
		// server root; it is appended with no separator.
		string url		= stBaseURL + "dbg/DbgConsumeResource.do";

		WWWForm wwwform = new WWWForm();
		// The amount goes as decimal text, so 50 is sent as "50"; param_type goes as given.
		wwwform.AddField("use_amount", this.use_amount.ToString());
		wwwform.AddField("param_type", this.param_type);

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgConsumeResource", funcs);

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
		return new DbgDbgConsumeResourceResponse();
	}
}
