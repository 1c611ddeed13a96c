/*
 * Builds the call that asks the root server for each region's root URL. Create runs the
 * constructor, which registers RequestFactory and ResponseFactory as the base class's delegates.
 * RequestFactory then builds a form post to NetworkContext.rootURL, and ResponseFactory makes the
 * empty CommonGetRootUrlsResponse that the reply is parsed into.
 */
using UnityEngine;

/// <summary>
/// Asks the root server for the root URL of each region's server.
/// </summary>
public class CommonGetRootUrlsRequest : ServerWebRequestFunctions
{
	private CommonGetRootUrlsRequest()
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
	}

	public static CommonGetRootUrlsRequest Create()
	{
		return new CommonGetRootUrlsRequest();
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Always the root URL, as there is no base-URL overload like the other common calls have.
		string url = NetworkContext.rootURL + "common/GetRootUrls.do";

		WWWForm wwwform = new WWWForm();
		// Fixed in the form, unlike CommonGetUrlRequest, where Create takes the platform.
		wwwform.AddField("platform", "1");

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CommonGetRootUrls", funcs);

		// Sent before the player has a session.
		serverWebRequest.sessionExist = false;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new CommonGetRootUrlsResponse();
	}
}
