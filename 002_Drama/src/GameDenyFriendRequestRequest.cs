/*
 * Builds the post for game/DenyFriendRequest.do with a single user_id. The constructor stores the
 * id and binds RequestFactory and ResponseFactory to the base delegates. RequestFactory supplies
 * NetworkContext.commonURL so RequestFactory_Common can build the form and a ServerWebRequest
 * labelled "GameDenyFriendRequest", matching the __type of GameDenyFriendRequestResponse.
 */
using LitJson;
using UnityEngine;

public class GameDenyFriendRequestRequest : ServerWebRequestFunctions
{
	public int user_id;

	private GameDenyFriendRequestRequest(int user_id)
		: base()
	{
		// Binding the instance method means the delegate reads this object's user_id when the
		// request is built.
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_id = user_id;
	}

	public static GameDenyFriendRequestRequest Create(int user_id)
	{
		return new GameDenyFriendRequestRequest(user_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// No separator is inserted: a base of "B/" yields "B/game/DenyFriendRequest.do".
		string url		= stBaseURL + "game/DenyFriendRequest.do";

		WWWForm wwwform = new WWWForm();
		// The int is posted as text; for example, 77 is sent as "77".
		wwwform.AddField("user_id", this.user_id.ToString() );


		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameDenyFriendRequest", funcs);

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
		return new GameDenyFriendRequestResponse();
	}
}
