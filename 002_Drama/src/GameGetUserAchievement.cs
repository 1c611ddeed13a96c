/// <summary>
/// Asks for the user's achievements with an empty POST to game/GetUserAchievement.do on the common
/// base URL under SERVER_TYPE.SIM, with sessionExist set to true, and parses an array of
/// SvAchievement. Create takes no arguments. The constructor installs the two factories that later
/// build the request and the empty response.
/// </summary>
public class GameGetUserAchievementRequest : ServerWebRequestFunctions
{
	private GameGetUserAchievementRequest() : base()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameGetUserAchievementRequest Create()
	{
		return new GameGetUserAchievementRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/GetUserAchievement.do";
		// No fields are added; the request is distinguished only by its URL and its session flag.
		UnityEngine.WWWForm post = new UnityEngine.WWWForm();

		ServerWebRequest req = new ServerWebRequest(url, post, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserAchievement", funcs);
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
		return new GameGetUserAchievementResponse();
	}
}

public class GameGetUserAchievementResponse : ServerWebResponse
{
	public GameGetUserAchievementResponse():base()
	{
		// achievements stays null until the parser assigns it, so a caller must check for null
		// before iterating.
		achievements = null;
		__type	=	"GameGetUserAchievement";
	}

	/// <summary>
	/// Each parser step runs in the try. The first exception is kept through SetException and ends
	/// the loop, and otherwise the inner enumerator is yielded.
	/// </summary>
	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetUserAchievementResponse(dictionary, this);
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
	
	public SvAchievement[] achievements;
}
