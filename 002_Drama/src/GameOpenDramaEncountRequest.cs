/*
 * Builds the request that tells the server a hero's encounter drama was opened. The constructor,
 * reached through Create, stores hero_id and registers this instance's RequestFactory and the
 * static ResponseFactory with the base class. RequestFactory supplies NetworkContext.commonURL,
 * and RequestFactory_Common posts hero_id to game/OpenDramaEncount.do on the SIM server with a
 * session required.
 */
using UnityEngine;

/// <summary>
/// Tells the server that the encounter drama of a hero was opened.
/// </summary>
public class GameOpenDramaEncountRequest : ServerWebRequestFunctions
{
	public int hero_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameOpenDramaEncountRequest(int hero_id)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		// ResponseFactory is static and keeps no state, so every call returns a fresh
		// GameOpenDramaEncountResponse.
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.hero_id = hero_id;
	}

	public static GameOpenDramaEncountRequest Create(int hero_id)
	{
		return new GameOpenDramaEncountRequest(hero_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/OpenDramaEncount.do";

		WWWForm wwwform = new WWWForm();
		// The int goes out as its decimal text, so a hero_id of 42 becomes "42".
		wwwform.AddField("hero_id", this.hero_id.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameOpenDramaEncount", funcs);

		// Flags the request as needing an existing session; the account registration request is
		// the only one in this document that sets this to false.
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
		return new GameOpenDramaEncountResponse();
	}
}
