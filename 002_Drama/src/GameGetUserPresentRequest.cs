/*
 * Builds the session-bound request for the player's presents and posts an empty form.
 * RequestFactory builds the URL itself from NetworkContext.commonURL and takes no base URL
 * parameter, so the address is always on the common base.
 */
using UnityEngine;

/// <summary>
/// Asks for the presents in the player's box.
/// </summary>
public class GameGetUserPresentRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameGetUserPresentRequest()
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		// Each base-class call to this delegate gives a fresh GameGetUserPresentResponse.
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
	}

	public static GameGetUserPresentRequest Create()
	{
		return new GameGetUserPresentRequest();
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Read each time RequestFactory runs, so a change to NetworkContext.commonURL affects
		// every later request built here.
		string url = NetworkContext.commonURL + "game/GetUserPresent.do";

		WWWForm wwwform = new WWWForm();

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserPresent", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetUserPresentResponse();
	}
}
