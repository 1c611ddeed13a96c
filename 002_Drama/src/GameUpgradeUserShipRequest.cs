/*
 * Builds the server call that upgrades one of the player's ships and says where it stands: the
 * ship id, a grid position and a placement id. Create stores all four values, and the constructor
 * registers RequestFactory and ResponseFactory with the base class. The base later calls them to
 * get the request and an empty GameUpgradeUserShipResponse. RequestFactory_Common posts the four
 * values as form fields to game/UpgradeUserShip.do with sessionExist set and the SIM server type.
 */
using UnityEngine;

/// <summary>
/// Starts the upgrade of one of the player's ships, at the given place.
/// </summary>
public class GameUpgradeUserShipRequest : ServerWebRequestFunctions
{
	public long user_ship_id;

	/// <summary>
	/// pos_x and pos_y are sent as given, with no range check here, so a value such as -3 goes out
	/// as "-3".
	/// </summary>
	public int pos_x;

	public int pos_y;

	public int placement_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameUpgradeUserShipRequest(long user_ship_id, int pos_x, int pos_y, int placement_id)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_ship_id = user_ship_id;
		this.pos_x = pos_x;
		this.pos_y = pos_y;
		this.placement_id = placement_id;
	}

	public static GameUpgradeUserShipRequest Create(long user_ship_id, int pos_x, int pos_y, int placement_id)
	{
		return new GameUpgradeUserShipRequest(user_ship_id, pos_x, pos_y, placement_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/UpgradeUserShip.do";

		// Each value becomes its own field in the order added, all four as decimal text.
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("user_ship_id", this.user_ship_id.ToString());
		wwwform.AddField("pos_x", this.pos_x.ToString());
		wwwform.AddField("pos_y", this.pos_y.ToString());
		wwwform.AddField("placement_id", this.placement_id.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameUpgradeUserShip", funcs);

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
		return new GameUpgradeUserShipResponse();
	}
}
