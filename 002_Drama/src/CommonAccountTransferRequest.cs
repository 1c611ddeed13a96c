using UnityEngine;

/// <summary>
/// Moves an existing account to this device: the account id and the hash of its transfer password,
/// with this device's id and platform.
/// </summary>
public class CommonAccountTransferRequest : ServerWebRequestFunctions
{
	public string account_id;

	public string uuid;

	public string hash;

	public int platform_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private CommonAccountTransferRequest(string account_id, string uuid, string hash, int platform_id)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.account_id = account_id;
		this.uuid = uuid;
		this.hash = hash;
		this.platform_id = platform_id;
	}

	public static CommonAccountTransferRequest Create(string account_id, string uuid, string hash, int platform_id)
	{
		return new CommonAccountTransferRequest(account_id, uuid, hash, platform_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "common/AccountTransfer.do";

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("account_id", this.account_id);
		wwwform.AddField("uuid", this.uuid);
		wwwform.AddField("hash", this.hash);
		wwwform.AddField("platform_id", this.platform_id.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CommonAccountTransfer", funcs);

		// Sent before the player has a session.
		serverWebRequest.sessionExist = false;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The common calls go to the root URL; the other URLs come from the get-URL reply.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.rootURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new CommonAccountTransferResponse();
	}
}
