/*
 * Builds a call to the ConcentToKiyaku path that carries no parameters. Create runs the private
 * constructor, which hooks RequestFactory and ResponseFactory into the base class delegates.
 * RequestFactory gives NetworkContext.commonURL to RequestFactory_Common, which returns the
 * configured ServerWebRequest, and ResponseFactory supplies a GameConcentToKiyakuResponse for the
 * reply.
 */
using UnityEngine;

/// <summary>
/// Tells the server that the player agreed to the terms of use.
/// </summary>
public class GameConcentToKiyakuRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameConcentToKiyakuRequest()
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
	}

	public static GameConcentToKiyakuRequest Create()
	{
		return new GameConcentToKiyakuRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/ConcentToKiyaku.do";

		// The form stays empty, but it is still built and passed, as every request here passes
		// one. Adding a parameter later means adding an AddField call here.
		WWWForm wwwform = new WWWForm();

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameConcentToKiyaku", funcs);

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
		return new GameConcentToKiyakuResponse();
	}
}
