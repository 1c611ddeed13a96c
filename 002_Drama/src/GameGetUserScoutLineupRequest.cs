/*
 * Builds the session-bound request for the scout shop lineup with an empty form. RequestFactory
 * reads NetworkContext.commonURL itself instead of taking a base URL. The constructor registers it
 * and ResponseFactory as the delegates the base class calls.
 */
using UnityEngine;

/// <summary>
/// Asks for the scout shop's current lineup.
/// </summary>
public class GameGetUserScoutLineupRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameGetUserScoutLineupRequest()
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
	}

	public static GameGetUserScoutLineupRequest Create()
	{
		return new GameGetUserScoutLineupRequest();
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// This gives the common base followed by "game/GetUserScoutLineup.do"; the name string
		// "GameGetUserScoutLineup" passed below mirrors that path.
		string url = NetworkContext.commonURL + "game/GetUserScoutLineup.do";

		WWWForm wwwform = new WWWForm();

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserScoutLineup", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	/// <summary>
	/// Static, so the delegate holds no reference to this request object, and each call makes a new
	/// reply object.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetUserScoutLineupResponse();
	}
}
