/*
 * Builds the server call that upgrades one ship part, identified by user_ship_obj_id. The
 * constructor hands RequestFactory and ResponseFactory to the base class. When the base runs
 * RequestFactory, it goes through RequestFactory_Common with NetworkContext.commonURL, which posts
 * the id to game/UpgradeUserShipObj.do with sessionExist set and the SIM server type.
 * ResponseFactory gives the blank GameUpgradeUserShipObjResponse that receives the reply.
 */
using UnityEngine;

/// <summary>
/// Starts the upgrade of one ship part.
/// </summary>
public class GameUpgradeUserShipObjRequest : ServerWebRequestFunctions
{
	public long user_ship_obj_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameUpgradeUserShipObjRequest(long user_ship_obj_id)
		: base()
	{
		// Bound to this instance, so the request built later reads this object's id;
		// ResponseFactory is static and needs no instance.
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_ship_obj_id = user_ship_obj_id;
	}

	public static GameUpgradeUserShipObjRequest Create(long user_ship_obj_id)
	{
		return new GameUpgradeUserShipObjRequest(user_ship_obj_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/UpgradeUserShipObj.do";

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("user_ship_obj_id", this.user_ship_obj_id.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameUpgradeUserShipObj", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Always the common server URL; only callers of RequestFactory_Common can choose another.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameUpgradeUserShipObjResponse();
	}
}
