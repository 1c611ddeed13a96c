/// <summary>
/// Sends a POST with an empty body to chat/ChatEntry.do and parses a key string and a list of room
/// names. It goes to the common base URL with SERVER_TYPE.SIM rather than to the chat base. Create
/// takes no arguments, so every instance builds the same request; only the delegates passed to
/// RequestFactory differ.
/// </summary>
public class ChatChatEntryRequest : ServerWebRequestFunctions
{
	private ChatChatEntryRequest() : base()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static ChatChatEntryRequest Create()
	{
		return new ChatChatEntryRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "chat/ChatEntry.do";
		// No fields are added, so the form is posted empty.
		UnityEngine.WWWForm post = new UnityEngine.WWWForm();

		ServerWebRequest req = new ServerWebRequest(url, post, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatChatEntry", funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;

		return req;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new ChatChatEntryResponse();
	}
}

public class ChatChatEntryResponse : ServerWebResponse
{
	public ChatChatEntryResponse():base()
	{
		key = string.Empty;
		// room_list stays null unless the parser assigns it, so callers must null-check it before
		// iterating.
		room_list = null;
		__type	=	"ChatChatEntry";
	}

	/// <summary>
	/// Each parser step is guarded. An exception is stored through SetException and ends
	/// enumeration, and the inner enumerator is yielded as is.
	/// </summary>
	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_ChatChatEntryResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!en.MoveNext())
				{
					break;
				}
			}
			catch (System.Exception ex)
			{
				SetException(ex);
				break;
			}
			yield return en;
		}
	}
	
	public System.String key;
	public System.String[] room_list;
}
