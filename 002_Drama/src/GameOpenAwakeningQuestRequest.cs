/*
 * Sends one hero id to game/OpenAwakeningQuest.do and pairs the call with
 * GameOpenAwakeningQuestResponse. Create wraps the private constructor, which stores hero_id and
 * registers RequestFactory and ResponseFactory. RequestFactory passes NetworkContext.commonURL to
 * RequestFactory_Common, which reads hero_id at build time and posts it.
 */
using UnityEngine;

public class GameOpenAwakeningQuestRequest : ServerWebRequestFunctions
{
	public int hero_id;

	private GameOpenAwakeningQuestRequest(int hero_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.hero_id = hero_id;
	}

	public static GameOpenAwakeningQuestRequest Create(int hero_id)
	{
		return new GameOpenAwakeningQuestRequest(hero_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/OpenAwakeningQuest.do";
		// A fresh form is made on each build, so calling the factory twice yields two independent
		// requests.
		WWWForm wWWForm = new WWWForm();
		// The int is sent through ToString, so a hero_id of 0 goes out as 0.
		wWWForm.AddField("hero_id", hero_id.ToString());
		return new ServerWebRequest(url, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameOpenAwakeningQuest", funcs)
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
		return new GameOpenAwakeningQuestResponse();
	}
}
