/*
 * Builds the request that buys one item of the premium shop line-up. Create passes the line-up id
 * and the campaign id to the constructor, which stores them and registers this instance's
 * RequestFactory and the static ResponseFactory with the base class. RequestFactory supplies
 * NetworkContext.commonURL, and RequestFactory_Common posts both ids as form fields to
 * game/PurchasePremiumItem.do on the SIM server with a session required.
 */
using UnityEngine;

/// <summary>
/// Buys one item of the premium shop line-up.
/// </summary>
public class GamePurchasePremiumItemRequest : ServerWebRequestFunctions
{
	public int lineup_id;

	/// <summary>
	/// This value is always sent alongside lineup_id as decimal text, and whatever the caller
	/// gives, 0 included, goes out unchanged.
	/// </summary>
	public int campaign_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GamePurchasePremiumItemRequest(int lineup_id, int campaign_id)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.lineup_id = lineup_id;
		this.campaign_id = campaign_id;
	}

	public static GamePurchasePremiumItemRequest Create(int lineup_id, int campaign_id)
	{
		return new GamePurchasePremiumItemRequest(lineup_id, campaign_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/PurchasePremiumItem.do";

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("lineup_id", this.lineup_id.ToString());
		wwwform.AddField("campaign_id", this.campaign_id.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GamePurchasePremiumItem", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	/// <summary>
	/// RequestFactory_Common takes the base URL as a parameter, so it can also be called with a
	/// base other than NetworkContext.commonURL; this method always passes commonURL.
	/// </summary>
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GamePurchasePremiumItemResponse();
	}
}
