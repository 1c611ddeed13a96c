/*
 * Builds the form post that looks a player up by friend code, and names GameSearchFriendResponse
 * as the object that receives the answer. Create stores the code and binds RequestFactory and
 * ResponseFactory into the base class. RequestFactory passes NetworkContext.commonURL to
 * RequestFactory_Common, which adds the code as a single form field.
 */
using UnityEngine;

/// <summary>
/// Looks up a player by friend code.
/// </summary>
public class GameSearchFriendRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// As an int, the code is posted as its decimal digits without leading zeros; e.g. 42 goes out
	/// as "42".
	/// </summary>
	public int friend_code;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameSearchFriendRequest(int friend_code)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.friend_code = friend_code;
	}

	public static GameSearchFriendRequest Create(int friend_code)
	{
		return new GameSearchFriendRequest(friend_code);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/SearchFriend.do";

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("friend_code", this.friend_code.ToString());

		// The name "GameSearchFriend" is the same string that GameSearchFriendResponse sets as its
		// __type.
		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSearchFriend", funcs);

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
		// This returns a new object on every call, so no two calls share one friend field.
		return new GameSearchFriendResponse();
	}
}
