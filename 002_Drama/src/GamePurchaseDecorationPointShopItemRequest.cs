/*
 * Builds the request that buys the item in one slot of the decoration point shop. The constructor,
 * reached through Create, stores the slot index and registers this instance's RequestFactory and
 * the static ResponseFactory with the base class. RequestFactory supplies
 * NetworkContext.commonURL, and RequestFactory_Common posts the index to
 * game/PurchaseDecorationPointShopItem.do on the SIM server with a session required.
 */
using UnityEngine;

/// <summary>
/// Buys the item in one slot of the decoration point shop.
/// </summary>
public class GamePurchaseDecorationPointShopItemRequest : ServerWebRequestFunctions
{
	public int index;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GamePurchaseDecorationPointShopItemRequest(int index)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.index = index;
	}

	public static GamePurchaseDecorationPointShopItemRequest Create(int index)
	{
		return new GamePurchaseDecorationPointShopItemRequest(index);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/PurchaseDecorationPointShopItem.do";

		WWWForm wwwform = new WWWForm();
		// No range check happens here, so any int, including a negative one, is sent as its
		// decimal text; for example, -1 is sent as "-1".
		wwwform.AddField("index", this.index.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GamePurchaseDecorationPointShopItem", funcs);

		serverWebRequest.sessionExist = true;

		// SIM is the server type that every request in this document uses.
		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GamePurchaseDecorationPointShopItemResponse();
	}
}
