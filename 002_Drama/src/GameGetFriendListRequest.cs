/*
 * Builds a parameterless post for game/GetFriendList.do. The constructor binds RequestFactory and
 * the static ResponseFactory to the base delegates. RequestFactory fills in
 * NetworkContext.commonURL, and RequestFactory_Common returns a ServerWebRequest labelled
 * "GameGetFriendList", whose reply is a GameGetFriendListResponse.
 */
using LitJson;
using UnityEngine;

public class GameGetFriendListRequest : ServerWebRequestFunctions
{
	private GameGetFriendListRequest()
		: base()
	{
		// The delegate is bound to this instance even though no fields are sent, keeping the same
		// shape as the other request classes here.
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
	}

	public static GameGetFriendListRequest Create()
	{
		return new GameGetFriendListRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// For example, a base of "B/" gives "B/game/GetFriendList.do".
		string url		= stBaseURL + "game/GetFriendList.do";

		// No fields are added, but an empty WWWForm is still handed to ServerWebRequest.
		WWWForm wwwform = new WWWForm();

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetFriendList", funcs);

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
		return new GameGetFriendListResponse();
	}
}
