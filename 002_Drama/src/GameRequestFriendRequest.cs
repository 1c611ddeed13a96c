/*
 * Builds the form post that sends a friend request to one player. The constructor, reached only
 * through Create, stores the target and the place. It points the base class's request delegate at
 * this instance's RequestFactory and its response delegate at the static ResponseFactory.
 * RequestFactory fills in the common base URL and hands off to RequestFactory_Common, which writes
 * both ints as form fields.
 */
using UnityEngine;

/// <summary>
/// Sends a friend request to another player; req_place tells where in the game it was sent from.
/// </summary>
public class GameRequestFriendRequest : ServerWebRequestFunctions
{
	public int user_id;

	public int req_place;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameRequestFriendRequest(int user_id, int req_place)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_id = user_id;
		this.req_place = req_place;
	}

	public static GameRequestFriendRequest Create(int user_id, int req_place)
	{
		return new GameRequestFriendRequest(user_id, req_place);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/RequestFriend.do";

		WWWForm wwwform = new WWWForm();
		// Both ints go out as decimal text: user_id 1024 with req_place 3 posts user_id=1024 and
		// req_place=3. Neither value is range-checked here.
		wwwform.AddField("user_id", this.user_id.ToString());
		wwwform.AddField("req_place", this.req_place.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameRequestFriend", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// NetworkContext.commonURL is read on every call, not at Create, so a change to it affects
		// every request built afterwards.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameRequestFriendResponse();
	}
}
