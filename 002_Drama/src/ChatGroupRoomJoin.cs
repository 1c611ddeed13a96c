/// <summary>
/// Joins a chat group room by posting a channel and a password to ChatGroupRoomJoin.do on the chat
/// base URL with SERVER_TYPE.CHAT. The response type declares no payload fields. A caller therefore
/// learns the outcome only from the state of the base response, such as res_code, and from any
/// exception that ParseResponse records.
/// </summary>
public class ChatGroupRoomJoinRequest : ServerWebRequestFunctions
{
	private ChatGroupRoomJoinRequest(System.Int32 channel, System.String password) : base()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.channel = channel;
		this.password = password;
	}

	public static ChatGroupRoomJoinRequest Create(System.Int32 channel, System.String password)
	{
		return new ChatGroupRoomJoinRequest(channel, password);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "ChatGroupRoomJoin.do";
		UnityEngine.WWWForm post = new UnityEngine.WWWForm();
		post.AddField("channel", channel.ToString());
		// Only channel and password are sent; the title belongs to the create request.
		post.AddField("password", password);

		ServerWebRequest req = new ServerWebRequest(url, post, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatGroupRoomJoin", funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.CHAT;

		return req;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The request goes to chatURL, consistent with the CHAT server type above.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.chatURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new ChatGroupRoomJoinResponse();
	}

	public System.Int32 channel;
	public System.String password;
}

public class ChatGroupRoomJoinResponse : ServerWebResponse
{
	public ChatGroupRoomJoinResponse():base()
	{
		// Only the type tag is set, because there are no payload fields to default.
		__type	=	"ChatGroupRoomJoin";
	}

	/// <summary>
	/// A thrown parser step is caught, stored with SetException and ends the iteration; otherwise
	/// the inner enumerator is yielded after each step.
	/// </summary>
	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_ChatGroupRoomJoinResponse(dictionary, this);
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
	

}
