/// <summary>
/// Creates a chat group room by posting a channel, a title and a password to ChatGroupRoomCreate.do
/// on the chat base URL under SERVER_TYPE.CHAT, and parses the reply into an array of group rooms.
/// Create stores the three values. RequestFactory, installed in the inherited delegate by the
/// constructor, turns them into a form when it is invoked. ResponseFactory supplies the empty
/// response that ParseResponse fills.
/// </summary>
public class ChatGroupRoomCreateRequest : ServerWebRequestFunctions
{
	private ChatGroupRoomCreateRequest(System.Int32 channel, System.String title, System.String password) : base()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.channel = channel;
		this.title = title;
		this.password = password;
	}

	public static ChatGroupRoomCreateRequest Create(System.Int32 channel, System.String title, System.String password)
	{
		return new ChatGroupRoomCreateRequest(channel, title, password);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Like Chat.do, this endpoint has no folder prefix and is appended straight to the chat
		// base URL.
		string url = stBaseURL + "ChatGroupRoomCreate.do";
		UnityEngine.WWWForm post = new UnityEngine.WWWForm();
		// channel is posted as decimal text; title and password are added as plain form fields
		// exactly as they were stored.
		post.AddField("channel", channel.ToString());
		post.AddField("title", title);
		post.AddField("password", password);

		ServerWebRequest req = new ServerWebRequest(url, post, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatGroupRoomCreate", funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.CHAT;

		return req;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The chat base URL is used here, paired with the CHAT server type.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.chatURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new ChatGroupRoomCreateResponse();
	}

	public System.Int32 channel;
	public System.String title;
	public System.String password;
}

public class ChatGroupRoomCreateResponse : ServerWebResponse
{
	public ChatGroupRoomCreateResponse():base()
	{
		// group_room_array remains null unless the parser assigns it, so readers must check for
		// null.
		group_room_array = null;
		__type	=	"ChatGroupRoomCreate";
	}

	/// <summary>
	/// The helper's parser is advanced one step per iteration, and any exception it throws is
	/// stored on this response and stops the loop.
	/// </summary>
	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_ChatGroupRoomCreateResponse(dictionary, this);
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
	
	public SSvChatGroupRoom[] group_room_array;
}
