/*
 * Builds a debug request that asks the sim server to set the player's in-game tutorial progress to
 * ingame_tutorial. Create stores the value, and the constructor wires the instance RequestFactory
 * and the static ResponseFactory into the base delegates. RequestFactory passes
 * NetworkContext.commonURL to RequestFactory_Common, which posts the value as the only form field
 * within the session.
 */
using UnityEngine;

/// <summary>
/// Debug call that sets the player's in-game tutorial progress.
/// </summary>
public class DbgDbgUserIngameTutorialRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Read when the request is built, not at Create, so a later change to it is what gets sent.
	/// </summary>
	public int ingame_tutorial;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private DbgDbgUserIngameTutorialRequest(int ingame_tutorial)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.ingame_tutorial = ingame_tutorial;
	}

	public static DbgDbgUserIngameTutorialRequest Create(int ingame_tutorial)
	{
		return new DbgDbgUserIngameTutorialRequest(ingame_tutorial);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Appended with no separator, so the base must end in one.
		string url		= stBaseURL + "dbg/DbgUserIngameTutorial.do";

		WWWForm wwwform = new WWWForm();
		// Sent as decimal text, so 3 goes as "3".
		wwwform.AddField("ingame_tutorial", this.ingame_tutorial.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserIngameTutorial", funcs);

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
		return new DbgDbgUserIngameTutorialResponse();
	}
}
