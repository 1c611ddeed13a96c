/*
 * Builds the request that fetches the group chat room list. Create makes the object, and its
 * constructor hands its RequestFactory and the static ResponseFactory to the base class as
 * delegates. RequestFactory supplies the chat base URL, and RequestFactory_Common turns it into a
 * session request with an empty form aimed at the chat server. ResponseFactory gives a fresh
 * ChatGroupRoomListResponse for the reply.
 */
using UnityEngine;

/// <summary>
/// Asks the chat server for the list of group chat rooms.
/// </summary>
public class ChatGroupRoomListRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private ChatGroupRoomListRequest()
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
	}

	public static ChatGroupRoomListRequest Create()
	{
		return new ChatGroupRoomListRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The endpoint name is appended with no separator, so the base URL must already end in
		// one.
		string url		= stBaseURL + "ChatGroupRoomList.do";

		// The call takes no parameters, so the form stays empty.
		WWWForm wwwform = new WWWForm();

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatGroupRoomList", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.CHAT;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.chatURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new ChatGroupRoomListResponse();
	}
}
