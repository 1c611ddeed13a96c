/*
 * Builds a request for game/GetBattleHelperList.do with an empty form, since the call takes no
 * arguments, and pairs it with GameGetBattleHelperListResponse. Create wraps the private
 * constructor, which registers RequestFactory and ResponseFactory. RequestFactory passes
 * NetworkContext.commonURL on to RequestFactory_Common.
 */
using UnityEngine;

public class GameGetBattleHelperListRequest : ServerWebRequestFunctions
{
	private GameGetBattleHelperListRequest()
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	}

	public static GameGetBattleHelperListRequest Create()
	{
		return new GameGetBattleHelperListRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/GetBattleHelperList.do";
		// The form stays empty, yet it is still handed to ServerWebRequest, which takes the same
		// arguments as the other calls here.
		WWWForm wWWForm = new WWWForm();
		// The name matches the __type of GameGetBattleHelperListResponse.
		return new ServerWebRequest(url, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetBattleHelperList", funcs)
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
		return new GameGetBattleHelperListResponse();
	}
}
