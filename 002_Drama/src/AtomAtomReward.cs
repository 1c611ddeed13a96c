/// <summary>
/// Sends a session-bound POST to atom/AtomReward.do on the common base URL with a URL scheme, a
/// platform and noah_id, and reads back a prize pack id and an info message. Create captures the
/// three values and hooks RequestFactory and ResponseFactory into the inherited delegates. The form
/// is therefore built later from the stored public fields, not directly from the Create arguments.
/// </summary>
public class AtomAtomRewardRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// The constructor is private, so Create is the only way to get an instance; the delegates are
	/// assigned here, but neither factory runs until something invokes it.
	/// </summary>
	private AtomAtomRewardRequest(System.String url_scheme, 
		System.Int32 platform, 
		System.String noah_id) : base()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.url_scheme = url_scheme;
		this.platform = platform;
		this.noah_id = noah_id;
	}

	public static AtomAtomRewardRequest Create(System.String url_scheme, 
		System.Int32 platform, 
		System.String noah_id)
	{
		return new AtomAtomRewardRequest(url_scheme, 
			platform, 
			noah_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "atom/AtomReward.do";
		UnityEngine.WWWForm post = new UnityEngine.WWWForm();
		// The strings are posted as given, and platform is posted as its decimal text.
		post.AddField("url_scheme", url_scheme);
		post.AddField("platform", platform.ToString());
		post.AddField("noah_id", noah_id);

		ServerWebRequest req = new ServerWebRequest(url, post, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "AtomAtomReward", funcs);
		req.sessionExist = true;
		// SIM is the server type used by the common-URL requests shown; Chat.do and the group room
		// requests use CHAT instead.
		req.ServerType = SERVER_TYPE.SIM;

		return req;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new AtomAtomRewardResponse();
	}

	public System.String url_scheme;
	public System.Int32 platform;
	public System.String noah_id;
}

public class AtomAtomRewardResponse : ServerWebResponse
{
	public AtomAtomRewardResponse():base()
	{
		// These are the values a caller sees if parsing stops before it assigns the fields.
		prizepack_id = 0;
		info_msg = string.Empty;
		__type	=	"AtomAtomReward";
	}

	/// <summary>
	/// Parser exceptions are recorded on this response through SetException, and iteration then
	/// stops instead of the exception being thrown to whoever drives the coroutine.
	/// </summary>
	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_AtomAtomRewardResponse(dictionary, this);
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
	
	public System.Int32 prizepack_id;
	public System.String info_msg;
}
