/*
 * Builds the session-bound notice that carries one tutorial phase number. Create stores phase, and
 * the constructor registers the factories as delegates on the base class. RequestFactory_Common
 * writes phase into the form and posts it to "game/NotifyIngameTutorial.do".
 */
using UnityEngine;

/// <summary>
/// Tells the server that an in-game tutorial phase was done.
/// </summary>
public class GameNotifyIngameTutorialRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// This public field is read only inside RequestFactory_Common, so its value at that call is
	/// what is sent.
	/// </summary>
	public int phase;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameNotifyIngameTutorialRequest(int phase)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.phase = phase;
	}

	public static GameNotifyIngameTutorialRequest Create(int phase)
	{
		return new GameNotifyIngameTutorialRequest(phase);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/NotifyIngameTutorial.do";

		WWWForm wwwform = new WWWForm();
		// Sent as decimal text with no range check, so phase 3 is posted as "3" and 0 as "0".
		wwwform.AddField("phase", this.phase.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameNotifyIngameTutorial", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Supplies NetworkContext.commonURL as the base for RequestFactory_Common.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameNotifyIngameTutorialResponse();
	}
}
