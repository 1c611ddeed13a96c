/*
 * Builds the request that registers a new account for this device. Create passes the device's
 * identifiers to the constructor, which stores them and registers this instance's RequestFactory
 * and the static ResponseFactory with the base class. RequestFactory supplies
 * NetworkContext.commonURL, and RequestFactory_Common posts all six values as form fields to
 * game/RegistAccount.do on the SIM server. Unlike the other requests in this document, it does not
 * require an existing session.
 */
using UnityEngine;

/// <summary>
/// Registers a new account for this device.
/// </summary>
public class GameRegistAccountRequest : ServerWebRequestFunctions
{
	public string uuid;

	public string language;

	public string platform;

	/// <summary>
	/// This is the only numeric field; it is turned into decimal text, while the other five strings
	/// are sent as given.
	/// </summary>
	public int platform_id;

	public string device;

	public string carrier;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameRegistAccountRequest(string uuid, string language, string platform, int platform_id, string device, string carrier)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.uuid = uuid;
		this.language = language;
		this.platform = platform;
		this.platform_id = platform_id;
		this.device = device;
		this.carrier = carrier;
	}

	public static GameRegistAccountRequest Create(string uuid, string language, string platform, int platform_id, string device, string carrier)
	{
		return new GameRegistAccountRequest(uuid, language, platform, platform_id, device, carrier);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/RegistAccount.do";

		WWWForm wwwform = new WWWForm();
		// Fields are added in the constructor's parameter order, and each form field is named
		// after its class field.
		wwwform.AddField("uuid", this.uuid);
		wwwform.AddField("language", this.language);
		wwwform.AddField("platform", this.platform);
		wwwform.AddField("platform_id", this.platform_id.ToString());
		wwwform.AddField("device", this.device);
		wwwform.AddField("carrier", this.carrier);

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameRegistAccount", funcs);

		// Sent before the player has a session.
		serverWebRequest.sessionExist = false;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		// This returns a GameRegistAccountResponse, whose account_id field receives the parsed
		// reply.
		return new GameRegistAccountResponse();
	}
}
