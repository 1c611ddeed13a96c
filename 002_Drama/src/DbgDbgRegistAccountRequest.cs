/*
 * Builds a debug request that registers an account for the given account_id, with the device's
 * uuid, language, platform, platform id, device and carrier. Create copies all seven values onto
 * the object and wires the instance RequestFactory and the static ResponseFactory into the base
 * delegates. RequestFactory passes NetworkContext.commonURL to RequestFactory_Common, which posts
 * the values as form fields to the sim server.
 */
using UnityEngine;

/// <summary>
/// Debug call that registers an account under a chosen account id, with the device details.
/// </summary>
public class DbgDbgRegistAccountRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// All seven fields are read only when the request is built, so they can still be changed after
	/// Create.
	/// </summary>
	public string uuid;

	public string account_id;

	public string language;

	public string platform;

	public int platform_id;

	public string device;

	public string carrier;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private DbgDbgRegistAccountRequest(string uuid, string account_id, string language, string platform, int platform_id, string device, string carrier)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.uuid = uuid;
		this.account_id = account_id;
		this.language = language;
		this.platform = platform;
		this.platform_id = platform_id;
		this.device = device;
		this.carrier = carrier;
	}

	public static DbgDbgRegistAccountRequest Create(string uuid, string account_id, string language, string platform, int platform_id, string device, string carrier)
	{
		return new DbgDbgRegistAccountRequest(uuid, account_id, language, platform, platform_id, device, carrier);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Appended to stBaseURL with no separator.
		string url		= stBaseURL + "dbg/DbgRegistAccount.do";

		WWWForm wwwform = new WWWForm();
		// Strings are sent as given and platform_id as decimal text, so 2 goes as "2". The form
		// keys are the names the endpoint receives.
		wwwform.AddField("uuid", this.uuid);
		wwwform.AddField("account_id", this.account_id);
		wwwform.AddField("language", this.language);
		wwwform.AddField("platform", this.platform);
		wwwform.AddField("platform_id", this.platform_id.ToString());
		wwwform.AddField("device", this.device);
		wwwform.AddField("carrier", this.carrier);

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgRegistAccount", funcs);

		// Sent before the player has a session.
		serverWebRequest.sessionExist = false;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	/// <summary>
	/// Gives each reply a fresh DbgDbgRegistAccountResponse.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new DbgDbgRegistAccountResponse();
	}
}
