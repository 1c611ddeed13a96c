/// <summary>
/// Posts a chat message to Chat.do on the chat base URL with SERVER_TYPE.CHAT, and parses back an
/// array of chat messages plus an interval. Create takes six values and copies them to public
/// fields. A seventh field, is_localized_version, is not a Create parameter and defaults to true.
/// RequestFactory reads all seven fields when it runs, so any change made to them after Create and
/// before the request is built is what gets sent.
/// </summary>
public class ChatRequest : ServerWebRequestFunctions
{
	private ChatRequest(
		System.String category, 
		System.Int32 channel, 
		System.String message, 
		System.String wis, 
		System.Int32 b, 
		System.Int32 a) : base()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.category = category;
		this.channel = channel;
		this.message = message;
		this.wis = wis;
		this.b = b;
		this.a = a;
	}

	public static ChatRequest Create(
		System.String category, 
		System.Int32 channel, 
		System.String message, 
		System.String wis, 
		System.Int32 b, 
		System.Int32 a)
	{
		return new ChatRequest(
			category, 
			channel, 
			message, 
			wis, 
			b, 
			a);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// There is no folder prefix here, unlike the common-URL endpoints: the URL is the chat
		// base followed directly by "Chat.do".
		string url = stBaseURL + "Chat.do";
		UnityEngine.WWWForm post = new UnityEngine.WWWForm();
		post.AddField("category", category);
		post.AddField("channel", channel.ToString());
		post.AddField("message", message);
		post.AddField("wis", wis);
		post.AddField("b", b.ToString());
		post.AddField("a", a.ToString());
		// bool.ToString yields "True" or "False", capitalised, so the default value posts "True".
		post.AddField("is_localized_version", is_localized_version.ToString());

		ServerWebRequest req = new ServerWebRequest(url, post, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "Chat", funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.CHAT;

		return req;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The base is chatURL, not commonURL, which matches the CHAT server type set in
		// RequestFactory_Common.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.chatURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new ChatResponse();
	}

	public System.String category;
	public System.Int32 channel;
	public System.String message;
	public System.String wis;
	public System.Int32 b;
	public System.Int32 a;
	/// <summary>
	/// The field is initialised at its declaration, so it already holds true before the private
	/// constructor body runs.
	/// </summary>
	public System.Boolean is_localized_version = true;
}

public class ChatResponse : ServerWebResponse
{
	public ChatResponse():base()
	{
		// chat starts null, not as an empty array, so readers must handle null whenever the parser
		// has not assigned it.
		chat = null;
		interval = 0;
		__type	=	"Chat";
	}

	/// <summary>
	/// Failures in the helper's parser end the loop with the exception recorded, so a caller checks
	/// the response state rather than catching.
	/// </summary>
	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_ChatResponse(dictionary, this);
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
	
	public SSvChatMessage[] chat;
	public System.Int32 interval;
}
