/*
 * Builds the session-bound request for the player whose id is user_id. Create stores the id, and
 * the constructor hands RequestFactory and ResponseFactory to the base class as delegates. The
 * form is filled only when the base class calls back.
 */
using UnityEngine;

/// <summary>
/// Asks for another player's data, to visit that player's island.
/// </summary>
public class GameGetUserDataOthersRequest : ServerWebRequestFunctions
{
	public int user_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameGetUserDataOthersRequest(int user_id)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		// Nothing reads this until RequestFactory_Common runs, so a change to this public field
		// before then still reaches the form.
		this.user_id = user_id;
	}

	public static GameGetUserDataOthersRequest Create(int user_id)
	{
		return new GameGetUserDataOthersRequest(user_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/GetUserDataOthers.do";

		WWWForm wwwform = new WWWForm();
		// Sent as decimal text with no range check, so a user_id of 4021 becomes "4021".
		wwwform.AddField("user_id", this.user_id.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserDataOthers", funcs);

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
		return new GameGetUserDataOthersResponse();
	}
}
