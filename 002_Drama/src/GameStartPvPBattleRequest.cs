/*
 * Builds the form post that starts a PvP battle against one opponent, given by user id. Create
 * binds this instance's RequestFactory and the static ResponseFactory into the base class.
 * RequestFactory then passes NetworkContext.commonURL to RequestFactory_Common, which adds the
 * single field and sets sessionExist and the SIM server type.
 */
using UnityEngine;

/// <summary>
/// Request for game/StartPvPBattle.do: starts the PvP battle against the opponent found by
/// game/ReadyPvPBattle.do.
/// </summary>
public class GameStartPvPBattleRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// The opponent's id is read when the request is built, not at Create.
	/// </summary>
	public int user_id;

	private GameStartPvPBattleRequest(int user_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.user_id = user_id;
	}

	public static GameStartPvPBattleRequest Create(int user_id)
	{
		return new GameStartPvPBattleRequest(user_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/StartPvPBattle.do";
		WWWForm wWWForm = new WWWForm();
		// Sent as decimal text; e.g. 5120 posts user_id=5120, with no check here that it matches
		// an earlier ready call.
		wWWForm.AddField("user_id", user_id.ToString());
		return new ServerWebRequest(url, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameStartPvPBattle", funcs)
		{
			sessionExist = true, 
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Another base URL can be used only by calling RequestFactory_Common directly.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameStartPvPBattleResponse();
	}
}
