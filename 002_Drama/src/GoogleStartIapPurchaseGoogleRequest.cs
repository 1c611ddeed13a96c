/*
 * Builds the server call that opens a Google Play purchase of one gem product. Create keeps the
 * product id; the constructor registers RequestFactory and ResponseFactory with the base class,
 * which calls them to make the request and an empty GoogleStartIapPurchaseGoogleResponse for the
 * reply. The product id is posted to google/StartIapPurchaseGoogle.do with sessionExist set and
 * the SIM server type. The reply's unique id is what the completing request later sends.
 */
using UnityEngine;

/// <summary>
/// Request that starts a Google Play purchase of one gem product on the server; the reply names the
/// store's item and the purchase's unique id.
/// </summary>
public class GoogleStartIapPurchaseGoogleRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// A string id, sent without conversion; an empty or unknown id is not checked here.
	/// </summary>
	public string product_id;

	private GoogleStartIapPurchaseGoogleRequest(string product_id)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.product_id = product_id;
	}

	public static GoogleStartIapPurchaseGoogleRequest Create(string product_id)
	{
		return new GoogleStartIapPurchaseGoogleRequest(product_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "google/StartIapPurchaseGoogle.do";

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("product_id", this.product_id );


		// This name must match the __type set in GoogleStartIapPurchaseGoogleResponse.
		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GoogleStartIapPurchaseGoogle", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	/// <summary>
	/// Fixed to NetworkContext.commonURL, which is read when the request is built rather than at
	/// Create.
	/// </summary>
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GoogleStartIapPurchaseGoogleResponse();
	}
}
