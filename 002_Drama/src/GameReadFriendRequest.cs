/*
 * Builds the request that marks new friend list entries as read. The constructor, reached through
 * Create, stores target and registers this instance's RequestFactory and the static
 * ResponseFactory with the base class. RequestFactory supplies NetworkContext.commonURL, and
 * RequestFactory_Common posts target to game/ReadFriend.do on the SIM server with a session
 * required.
 */
using UnityEngine;

/// <summary>
/// Marks the new entries of the friend lists (which ones: target) as read.
/// </summary>
public class GameReadFriendRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// This value is sent unchanged as decimal text, and this class gives no meaning to any of its
	/// values.
	/// </summary>
	public int target;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameReadFriendRequest(int target)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.target = target;
	}

	public static GameReadFriendRequest Create(int target)
	{
		return new GameReadFriendRequest(target);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/ReadFriend.do";

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("target", this.target.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReadFriend", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	/// <summary>
	/// This runs each time the base class builds the request, so it reads NetworkContext.commonURL
	/// at that moment rather than when Create was called.
	/// </summary>
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameReadFriendResponse();
	}
}
