/// <summary>
/// Posts a single achievement id to game/ReceiveUserAchievementItem.do on the common base URL under
/// SERVER_TYPE.SIM, with sessionExist set to true, and parses one SvAchievement named next from the
/// reply. Create stores the id in a public field. RequestFactory reads that field when it runs, so
/// changing it before the request is built changes what is sent.
/// </summary>
public class GameReceiveUserAchievementItemRequest : ServerWebRequestFunctions
{
	private GameReceiveUserAchievementItemRequest(System.Int32 achievement_id) : base()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.achievement_id = achievement_id;
	}

	public static GameReceiveUserAchievementItemRequest Create(System.Int32 achievement_id)
	{
		return new GameReceiveUserAchievementItemRequest(achievement_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/ReceiveUserAchievementItem.do";
		UnityEngine.WWWForm post = new UnityEngine.WWWForm();
		// The id is posted as decimal text: 15 becomes "15", and a negative id keeps its minus
		// sign.
		post.AddField("achievement_id", achievement_id.ToString());

		ServerWebRequest req = new ServerWebRequest(url, post, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReceiveUserAchievementItem", funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;

		return req;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The common base URL is used unchanged; the endpoint path is appended to it.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameReceiveUserAchievementItemResponse();
	}

	public System.Int32 achievement_id;
}

public class GameReceiveUserAchievementItemResponse : ServerWebResponse
{
	public GameReceiveUserAchievementItemResponse():base()
	{
		// next starts as a new SvAchievement, not null, unlike the array fields in the other
		// responses, which start null.
		next = new SvAchievement();
		__type	=	"GameReceiveUserAchievementItem";
	}

	/// <summary>
	/// Parser exceptions are stored on the response rather than thrown, and iteration then stops,
	/// so next may hold partly parsed values.
	/// </summary>
	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_GameReceiveUserAchievementItemResponse(dictionary, this);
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
	
	public SvAchievement next;
}
