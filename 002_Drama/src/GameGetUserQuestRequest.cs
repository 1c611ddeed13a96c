/*
 * Builds a request for game/GetUserQuest.do with an empty form and pairs it with
 * GameGetUserQuestResponse. Create wraps the private constructor, which registers RequestFactory
 * and ResponseFactory. RequestFactory passes NetworkContext.commonURL to RequestFactory_Common,
 * which appends the path and sets sessionExist and ServerType on the request.
 */
using UnityEngine;

public class GameGetUserQuestRequest : ServerWebRequestFunctions
{
	private GameGetUserQuestRequest()
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	}

	public static GameGetUserQuestRequest Create()
	{
		return new GameGetUserQuestRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/GetUserQuest.do";
		// The form is left empty because the call sends no arguments.
		WWWForm wWWForm = new WWWForm();
		// The name matches the __type of GameGetUserQuestResponse.
		return new ServerWebRequest(url, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserQuest", funcs)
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
		return new GameGetUserQuestResponse();
	}
}
