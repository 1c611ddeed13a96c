/*
 * Builds the parameterless GetFormationTeamList call. Create runs the private constructor, which
 * hooks RequestFactory and ResponseFactory into the base class delegates. RequestFactory passes
 * NetworkContext.commonURL to RequestFactory_Common, which builds an empty form, and
 * ResponseFactory supplies a GameGetFormationTeamListResponse.
 */
using UnityEngine;

/// <summary>
/// Asks for the player's soldier formations of every ship placement.
/// </summary>
public class GameGetFormationTeamListRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameGetFormationTeamListRequest()
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
	}

	public static GameGetFormationTeamListRequest Create()
	{
		return new GameGetFormationTeamListRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/GetFormationTeamList.do";

		WWWForm wwwform = new WWWForm();

		// The name string is the path without its "game/" prefix and ".do" suffix, with "Game" in
		// front, which is the same pattern every request here follows.
		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetFormationTeamList", funcs);

		// sessionExist is set to true on every request this class returns, the same as on every
		// other request in these files.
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
		return new GameGetFormationTeamListResponse();
	}
}
