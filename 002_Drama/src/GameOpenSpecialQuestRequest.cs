/*
 * Sends one special quest id to game/OpenSpecialQuest.do and pairs the call with
 * GameOpenSpecialQuestResponse. Create wraps the private constructor, which stores
 * special_quest_id and registers RequestFactory and ResponseFactory. RequestFactory supplies
 * NetworkContext.commonURL, and RequestFactory_Common appends the path and builds the form from
 * the field's value at that moment.
 */
using UnityEngine;

public class GameOpenSpecialQuestRequest : ServerWebRequestFunctions
{
	public int special_quest_id;

	private GameOpenSpecialQuestRequest(int special_quest_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.special_quest_id = special_quest_id;
	}

	public static GameOpenSpecialQuestRequest Create(int special_quest_id)
	{
		return new GameOpenSpecialQuestRequest(special_quest_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// No separator is added, so the base URL must end with one.
		string url = stBaseURL + "game/OpenSpecialQuest.do";
		WWWForm wWWForm = new WWWForm();
		// The id is sent as decimal text, with no range check here.
		wWWForm.AddField("special_quest_id", special_quest_id.ToString());
		return new ServerWebRequest(url, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameOpenSpecialQuest", funcs)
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
		return new GameOpenSpecialQuestResponse();
	}
}
