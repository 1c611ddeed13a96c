/*
 * Builds a request for game/GetUserArea.do with an empty form, because the call takes no
 * arguments, and pairs it with GameGetUserAreaResponse. The private constructor, reached only
 * through Create, registers the two factory delegates. RequestFactory then supplies
 * NetworkContext.commonURL as the base.
 */
using UnityEngine;

public class GameGetUserAreaRequest : ServerWebRequestFunctions
{
	private GameGetUserAreaRequest()
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	}

	public static GameGetUserAreaRequest Create()
	{
		return new GameGetUserAreaRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/GetUserArea.do";
		// No fields are added, but the form is still passed so this call uses the same
		// ServerWebRequest constructor as the others.
		WWWForm wWWForm = new WWWForm();
		// The name matches the __type of GameGetUserAreaResponse.
		return new ServerWebRequest(url, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserArea", funcs)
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
		return new GameGetUserAreaResponse();
	}
}
