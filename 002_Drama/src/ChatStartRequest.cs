/*
 * Builds the chat server's start call. Create stores the key and hooks this instance's
 * RequestFactory and the static ResponseFactory into the base delegates. RequestFactory passes the
 * chat base URL to RequestFactory_Common, which posts the key as a form field to ChatStart.do on a
 * request flagged with a session and the chat server type. ResponseFactory supplies the
 * ChatStartResponse that parses the reply.
 */
using UnityEngine;

/// <summary>
/// Starts chatting on the chat server with the key the chat entry call gave; the reply lists the
/// rooms and the black list.
/// </summary>
public class ChatStartRequest : ServerWebRequestFunctions
{
	public string key;

	/// <summary>
	/// Private, so instances come only through Create.
	/// </summary>
	private ChatStartRequest(string key)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.key = key;
	}

	public static ChatStartRequest Create(string key)
	{
		return new ChatStartRequest(key);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "ChatStart.do";

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("key", this.key);

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatStart", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.CHAT;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// RequestFactory_Common takes the base URL as a parameter; this path always uses
		// NetworkContext.chatURL.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.chatURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new ChatStartResponse();
	}
}
