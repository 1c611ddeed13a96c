/*
 * Builds the server call that asks for the list of gem products on sale. It sends an empty form to
 * iap/CpProductList.do. The form is built directly in RequestFactory with
 * NetworkContext.commonURL, since there is no variant taking another base URL. The base class gets
 * a blank IapCpProductListResponse from ResponseFactory to fill.
 */
using UnityEngine;

/// <summary>
/// Asks which gem products the store sells.
/// </summary>
public class IapCpProductListRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private IapCpProductListRequest()
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
	}

	public static IapCpProductListRequest Create()
	{
		return new IapCpProductListRequest();
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		string url = NetworkContext.commonURL + "iap/CpProductList.do";

		// The form stays empty; the request carries no fields, only the session flag and server
		// type set below.
		WWWForm wwwform = new WWWForm();

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "IapCpProductList", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new IapCpProductListResponse();
	}
}
