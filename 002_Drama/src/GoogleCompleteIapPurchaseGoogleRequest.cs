/*
 * Builds the server call that finishes a Google Play purchase. Create keeps the purchase's unique
 * id and the store receipt. The constructor registers RequestFactory and ResponseFactory as the
 * base class's delegates, and the base calls them to get the request and an empty
 * GoogleCompleteIapPurchaseGoogleResponse. RequestFactory_Common posts both strings to
 * google/CompleteIapPurchaseGoogle.do with sessionExist set and the SIM server type.
 */
using UnityEngine;

/// <summary>
/// Request that completes a started Google Play purchase (its unique id) with the store's receipt; the
/// server credits the product's gems.
/// </summary>
public class GoogleCompleteIapPurchaseGoogleRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// The unique id of the purchase being completed, as given when that purchase was started.
	/// </summary>
	public string uniq_id;

	public string receipt;

	private GoogleCompleteIapPurchaseGoogleRequest(string uniq_id, string receipt)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.uniq_id = uniq_id;
		this.receipt = receipt;
	}

	public static GoogleCompleteIapPurchaseGoogleRequest Create(string uniq_id, string receipt)
	{
		return new GoogleCompleteIapPurchaseGoogleRequest(uniq_id, receipt);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "google/CompleteIapPurchaseGoogle.do";

		WWWForm wwwform = new WWWForm();
		// Both values are strings and are added as they are, with no ToString or other conversion,
		// so the receipt reaches the server exactly as it was passed to Create.
		wwwform.AddField("uniq_id", this.uniq_id );
		wwwform.AddField("receipt", this.receipt );


		// This name must match the __type set in GoogleCompleteIapPurchaseGoogleResponse.
		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GoogleCompleteIapPurchaseGoogle", funcs);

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
		return new GoogleCompleteIapPurchaseGoogleResponse();
	}
}
