/*
 * Builds the request that takes presents out of the box. The constructor, reached through Create,
 * stores the joined id string and registers this instance's RequestFactory and the static
 * ResponseFactory with the base class. RequestFactory builds everything itself from
 * NetworkContext.commonURL and posts the string to game/ReceivePresent.do on the SIM server with a
 * session required.
 */
using UnityEngine;

/// <summary>
/// Takes presents out of the box (ids joined with "_").
/// </summary>
public class GameReceivePresentRequest : ServerWebRequestFunctions
{
	public string user_present_ids;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameReceivePresentRequest(string user_present_ids)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_present_ids = user_present_ids;
	}

	public static GameReceivePresentRequest Create(string user_present_ids)
	{
		return new GameReceivePresentRequest(user_present_ids);
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		string url = NetworkContext.commonURL + "game/ReceivePresent.do";

		WWWForm wwwform = new WWWForm();
		// The string is sent exactly as the caller built it, with no joining or checking here, so
		// ids 7 and 9 must already read "7_9".
		wwwform.AddField("user_present_ids", this.user_present_ids);

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReceivePresent", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameReceivePresentResponse();
	}
}
