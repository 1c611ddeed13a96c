/// <summary>
/// Builds a session-bound POST to atom/AtomInvite.do on the common base URL that carries a campaign
/// id and a platform, then parses the reply into an invite URL and an invite code. Create stores
/// both arguments and installs RequestFactory and ResponseFactory in the inherited delegates. When
/// invoked, RequestFactory turns the stored fields into a form. ResponseFactory supplies the empty
/// response that ParseResponse fills by stepping the helper's parser.
/// </summary>
public class AtomAtomInviteRequest : ServerWebRequestFunctions
{
	private AtomAtomInviteRequest(System.String campaign_id, System.Int32 platform) : base()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.campaign_id = campaign_id;
		this.platform = platform;
	}

	public static AtomAtomInviteRequest Create(System.String campaign_id, System.Int32 platform)
	{
		return new AtomAtomInviteRequest(campaign_id, platform);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The base URL is joined with no separator, so it must already end in one: a base of
		// "base/" gives "base/atom/AtomInvite.do".
		string url = stBaseURL + "atom/AtomInvite.do";
		UnityEngine.WWWForm post = new UnityEngine.WWWForm();
		post.AddField("campaign_id", campaign_id);
		// The integer is posted as decimal text, so platform 2 is sent as "2".
		post.AddField("platform", platform.ToString());

		ServerWebRequest req = new ServerWebRequest(url, post, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "AtomAtomInvite", funcs);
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
		return new AtomAtomInviteResponse();
	}

	public System.String campaign_id;
	public System.Int32 platform;
}

public class AtomAtomInviteResponse : ServerWebResponse
{
	public AtomAtomInviteResponse():base()
	{
		// Both strings start empty rather than null, so they hold non-null values before the
		// parser runs.
		invite_url = string.Empty;
		invite_code = string.Empty;
		__type	=	"AtomAtomInvite";
	}

	/// <summary>
	/// Each step of the helper's parser runs inside the try. An exception is stored with
	/// SetException and ends the iteration instead of reaching the caller. Each yield hands back
	/// the inner enumerator object itself, not its Current.
	/// </summary>
	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_AtomAtomInviteResponse(dictionary, this);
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
	
	public System.String invite_url;
	public System.String invite_code;
}
