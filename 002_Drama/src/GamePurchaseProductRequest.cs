/*
 * Builds the request that buys a shop product. Create passes the product id and the campaign id to
 * the constructor, which stores them and registers this instance's RequestFactory and the static
 * ResponseFactory with the base class. RequestFactory supplies NetworkContext.commonURL, and
 * RequestFactory_Common posts both ids as form fields to game/PurchaseProduct.do on the SIM server
 * with a session required.
 */
using UnityEngine;

/// <summary>
/// Buys a shop product with premium currency.
/// </summary>
public class GamePurchaseProductRequest : ServerWebRequestFunctions
{
	public int product_id;

	public int campaign_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GamePurchaseProductRequest(int product_id, int campaign_id)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.product_id = product_id;
		this.campaign_id = campaign_id;
	}

	public static GamePurchaseProductRequest Create(int product_id, int campaign_id)
	{
		return new GamePurchaseProductRequest(product_id, campaign_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/PurchaseProduct.do";

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("product_id", this.product_id.ToString());
		// campaign_id is added after product_id, and both go out as plain decimal text; for
		// example, ids 5 and 0 are sent as "5" and "0".
		wwwform.AddField("campaign_id", this.campaign_id.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GamePurchaseProduct", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	/// <summary>
	/// The constructor registers this as the response factory; it returns a new
	/// GamePurchaseProductResponse on each call and never reads this request.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new GamePurchaseProductResponse();
	}
}
