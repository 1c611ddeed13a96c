/*
 * Builds the server call that collects resources, sending user_product_id and value exactly as the
 * caller gave them, plus a numeric campaign_id. Create calls the private constructor, which hooks
 * RequestFactory and ResponseFactory into the base class delegates. RequestFactory passes
 * NetworkContext.commonURL to RequestFactory_Common, which fills the form and returns the
 * ServerWebRequest, and ResponseFactory supplies a GameCollectResourcesResponse for the reply.
 */
using UnityEngine;

/// <summary>
/// Collects resources from the player's producers; the ids and the amounts come as underscore-
/// joined lists in matching order.
/// </summary>
public class GameCollectResourcesRequest : ServerWebRequestFunctions
{
	public string user_product_id;

	public string value;

	public int campaign_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameCollectResourcesRequest(string user_product_id, string value, int campaign_id)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		// Both strings are stored as given, with no splitting or checking, so whatever format the
		// server needs must already be in them when Create is called.
		this.user_product_id = user_product_id;
		this.value = value;
		this.campaign_id = campaign_id;
	}

	public static GameCollectResourcesRequest Create(string user_product_id, string value, int campaign_id)
	{
		return new GameCollectResourcesRequest(user_product_id, value, campaign_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/CollectResources.do";

		WWWForm wwwform = new WWWForm();
		// Unlike the numeric field, these two need no ToString. The text is posted unchanged, and
		// nothing on this side checks that the two strings agree with each other.
		wwwform.AddField("user_product_id", this.user_product_id);
		wwwform.AddField("value", this.value);
		wwwform.AddField("campaign_id", this.campaign_id.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameCollectResources", funcs);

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
		return new GameCollectResourcesResponse();
	}
}
