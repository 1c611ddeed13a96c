using UnityEngine;

/// <summary>
/// Asks the root server for the other server URLs and the enabled functions, for this build version
/// and platform.
/// </summary>
public class CommonGetUrlRequest : ServerWebRequestFunctions
{
	public string version;

	public int platform;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private CommonGetUrlRequest(string version, int platform)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.version = version;
		this.platform = platform;
	}

	public static CommonGetUrlRequest Create(string version, int platform)
	{
		return new CommonGetUrlRequest(version, platform);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "common/GetUrl.do";

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("version", this.version);
		wwwform.AddField("platform", this.platform.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CommonGetUrl", funcs);

		// Sent before the player has a session.
		serverWebRequest.sessionExist = false;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The common calls go to the root URL; the other URLs come from the get-URL reply.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.rootURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new CommonGetUrlResponse();
	}
}
