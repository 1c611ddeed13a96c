/*
 * Builds the login request. Create stores nine account and device values, and the constructor
 * registers RequestFactory and ResponseFactory with the base class. RequestFactory_Common posts
 * every value to "game/Login.do" on the given base URL. It is the only request in this group built
 * with sessionExist set to false; the others set it true.
 */
using UnityEngine;

/// <summary>
/// Logs the account in with its hash and the device details.
/// </summary>
public class GameLoginRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Every string field is added to the form unchanged and only platform_id is converted, so the
	/// caller must supply the final text, including hash, which this class never computes.
	/// </summary>
	public string account_id;

	public string uuid;

	public string hash;

	public string language;

	public string platform;

	public string device;

	public string carrier;

	/// <summary>
	/// The only number in the form, sent as decimal text, so 2 becomes "2".
	/// </summary>
	public int platform_id;

	public string noah_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameLoginRequest(string account_id, string uuid, string hash, string language, string platform, string device, string carrier, int platform_id, string noah_id)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		// ResponseFactory gives a new GameLoginResponse on every call.
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.account_id = account_id;
		this.uuid = uuid;
		this.hash = hash;
		this.language = language;
		this.platform = platform;
		this.device = device;
		this.carrier = carrier;
		this.platform_id = platform_id;
		this.noah_id = noah_id;
	}

	public static GameLoginRequest Create(string account_id, string uuid, string hash, string language, string platform, string device, string carrier, int platform_id, string noah_id)
	{
		return new GameLoginRequest(account_id, uuid, hash, language, platform, device, carrier, platform_id, noah_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/Login.do";

		WWWForm wwwform = new WWWForm();
		// Fields are added in constructor order, from account_id to noah_id, and none is checked
		// for null or empty here.
		wwwform.AddField("account_id", this.account_id);
		wwwform.AddField("uuid", this.uuid);
		wwwform.AddField("hash", this.hash);
		wwwform.AddField("language", this.language);
		wwwform.AddField("platform", this.platform);
		wwwform.AddField("device", this.device);
		wwwform.AddField("carrier", this.carrier);
		wwwform.AddField("platform_id", this.platform_id.ToString());
		wwwform.AddField("noah_id", this.noah_id);

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameLogin", funcs);

		// Sent before the player has a session.
		serverWebRequest.sessionExist = false;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Login also goes to NetworkContext.commonURL, the same base the session-bound requests
		// use.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameLoginResponse();
	}
}
