/*
 * Builds the form request that sends one quest id to game/AcceptUserQuest.do and pairs it with
 * GameAcceptUserQuestResponse. Create calls the private constructor, which stores quest_id and
 * registers RequestFactory and ResponseFactory as delegates. RequestFactory then passes
 * NetworkContext.commonURL to RequestFactory_Common, which builds the form.
 */
using UnityEngine;

public class GameAcceptUserQuestRequest : ServerWebRequestFunctions
{
	public string quest_id;

	private GameAcceptUserQuestRequest(string quest_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.quest_id = quest_id;
	}

	public static GameAcceptUserQuestRequest Create(string quest_id)
	{
		return new GameAcceptUserQuestRequest(quest_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The path is appended with no separator, so the base URL must already end with one.
		string url = stBaseURL + "game/AcceptUserQuest.do";
		WWWForm wWWForm = new WWWForm();
		wWWForm.AddField("quest_id", quest_id);
		// The name passed here matches the __type set by GameAcceptUserQuestResponse.
		return new ServerWebRequest(url, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameAcceptUserQuest", funcs)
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
		return new GameAcceptUserQuestResponse();
	}
}
