/*
 * Builds the session-bound ship request. Create stores a string user_id and a long user_ship_id,
 * and the constructor registers the factories with the base class. RequestFactory_Common later
 * posts both values to "game/GetUserShip.do" on the base URL it is given.
 */
using UnityEngine;

/// <summary>
/// Asks for a player's ships, or one ship when user_ship_id is not 0; an empty user_id means the
/// player.
/// </summary>
public class GameGetUserShipRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Kept as a string and added to the form without conversion, so its text is sent exactly as
	/// the caller gave it, including an empty string.
	/// </summary>
	public string user_id;

	/// <summary>
	/// Converted with ToString when the form is built, so 0 is sent as "0" and 77 as "77".
	/// </summary>
	public long user_ship_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameGetUserShipRequest(string user_id, long user_ship_id)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_id = user_id;
		this.user_ship_id = user_ship_id;
	}

	public static GameGetUserShipRequest Create(string user_id, long user_ship_id)
	{
		return new GameGetUserShipRequest(user_id, user_ship_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/GetUserShip.do";

		WWWForm wwwform = new WWWForm();
		// The two fields are added with user_id first, then user_ship_id.
		wwwform.AddField("user_id", this.user_id);
		wwwform.AddField("user_ship_id", this.user_ship_id.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserShip", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Supplies NetworkContext.commonURL as the base for RequestFactory_Common.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetUserShipResponse();
	}
}
