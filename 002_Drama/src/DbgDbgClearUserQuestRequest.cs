/*
 * Builds a debug request with an empty form that asks the sim server to clear the player's quests.
 * Create wires the instance RequestFactory and the static ResponseFactory into the base delegates.
 */
using UnityEngine;

/// <summary>
/// Debug: clears every quest on offer.
/// </summary>
public class DbgDbgClearUserQuestRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private DbgDbgClearUserQuestRequest()
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
	}

	public static DbgDbgClearUserQuestRequest Create()
	{
		return new DbgDbgClearUserQuestRequest();
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// There is no base-URL parameter here, so this call always goes to
		// NetworkContext.commonURL, with "dbg/" put before the endpoint.
		string url = NetworkContext.commonURL + "dbg/DbgClearUserQuest.do";

		WWWForm wwwform = new WWWForm();

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgClearUserQuest", funcs);

		// Sent as part of the player's session.
		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new DbgDbgClearUserQuestResponse();
	}
}
