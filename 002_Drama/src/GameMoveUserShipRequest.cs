/*
 * Builds the session-bound ship move request. Create stores four strings the caller has formatted,
 * and the constructor registers the request and reply factories with the base class.
 * RequestFactory_Common copies the strings into the form unchanged and posts them to
 * "game/MoveUserShip.do".
 */
using UnityEngine;

/// <summary>
/// Moves the player's ships; every field is an underscore-joined list, one entry per ship, in
/// matching order.
/// </summary>
public class GameMoveUserShipRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// This class neither splits nor counts these strings, so the number of entries in each is not
	/// compared here.
	/// </summary>
	public string user_ship_id;

	public string pos_x;

	public string pos_y;

	public string placement_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameMoveUserShipRequest(string user_ship_id, string pos_x, string pos_y, string placement_id)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_ship_id = user_ship_id;
		this.pos_x = pos_x;
		this.pos_y = pos_y;
		this.placement_id = placement_id;
	}

	public static GameMoveUserShipRequest Create(string user_ship_id, string pos_x, string pos_y, string placement_id)
	{
		return new GameMoveUserShipRequest(user_ship_id, pos_x, pos_y, placement_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/MoveUserShip.do";

		WWWForm wwwform = new WWWForm();
		// For two ships, values such as user_ship_id "12_15", pos_x "4_9", pos_y "2_2" and
		// placement_id "1_1" are posted exactly as written.
		wwwform.AddField("user_ship_id", this.user_ship_id);
		wwwform.AddField("pos_x", this.pos_x);
		wwwform.AddField("pos_y", this.pos_y);
		wwwform.AddField("placement_id", this.placement_id);

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameMoveUserShip", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The base URL is NetworkContext.commonURL, read when RequestFactory runs.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameMoveUserShipResponse();
	}
}
