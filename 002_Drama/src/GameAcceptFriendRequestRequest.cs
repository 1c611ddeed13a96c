/*
 * Builds the post for game/AcceptFriendRequest.do, which carries one user_id. Create keeps the id,
 * and the constructor binds RequestFactory and the static ResponseFactory to the base delegates.
 * RequestFactory passes NetworkContext.commonURL into RequestFactory_Common, which returns a
 * ServerWebRequest labelled "GameAcceptFriendRequest", the same string
 * GameAcceptFriendRequestResponse uses as its __type.
 */
using LitJson;
using UnityEngine;

public class GameAcceptFriendRequestRequest : ServerWebRequestFunctions
{
	public int user_id;

	private GameAcceptFriendRequestRequest(int user_id)
		: base()
	{
		// The bound instance method ties the delegate to this object, so this object's user_id is
		// the one posted.
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_id = user_id;
	}

	public static GameAcceptFriendRequestRequest Create(int user_id)
	{
		return new GameAcceptFriendRequestRequest(user_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Concatenated as is: a base of "B/" gives "B/game/AcceptFriendRequest.do".
		string url		= stBaseURL + "game/AcceptFriendRequest.do";

		WWWForm wwwform = new WWWForm();
		// Sent as decimal text; for example, 1234 becomes "1234".
		wwwform.AddField("user_id", this.user_id.ToString() );


		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameAcceptFriendRequest", funcs);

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
		return new GameAcceptFriendRequestResponse();
	}
}
