/*
 * Builds the request that readies an expedition battle for one quest. The constructor, reached
 * through Create, stores quest_id and registers this instance's RequestFactory and the static
 * ResponseFactory with the base class. RequestFactory supplies NetworkContext.commonURL, and
 * RequestFactory_Common posts quest_id to game/ReadyExpeditionBattle.do on the SIM server with a
 * session required; a new GameReadyExpeditionBattleResponse receives the reply.
 */
using UnityEngine;

/// <summary>
/// Request for game/ReadyExpeditionBattle.do: the expedition quest's enemy, the helpers and what the
/// last expedition battles left of both fleets.
/// </summary>
public class GameReadyExpeditionBattleRequest : ServerWebRequestFunctions
{
	public int quest_id;

	private GameReadyExpeditionBattleRequest(int quest_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.quest_id = quest_id;
	}

	public static GameReadyExpeditionBattleRequest Create(int quest_id)
	{
		return new GameReadyExpeditionBattleRequest(quest_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/ReadyExpeditionBattle.do";
		WWWForm wWWForm = new WWWForm();
		wWWForm.AddField("quest_id", quest_id.ToString());
		// The object initializer sets sessionExist and ServerType right after the constructor runs
		// and before the request is returned, so callers never receive it without them.
		return new ServerWebRequest(url, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReadyExpeditionBattle", funcs)
		{
			sessionExist = true, 
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameReadyExpeditionBattleResponse();
	}
}
