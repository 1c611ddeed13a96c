/// <summary>
/// Fetches base data with a POST to game/GetBaseData.do on the common base URL and parses the reply
/// into a BaseData object. The only form fields are those that the tracking controller's addAbGroup
/// adds. Unlike every other request shown, it sets sessionExist to false.
/// </summary>
public class GameGetBaseDataRequest : ServerWebRequestFunctions
{
	private GameGetBaseDataRequest() : base()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameGetBaseDataRequest Create()
	{
		return new GameGetBaseDataRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/GetBaseData.do";
		UnityEngine.WWWForm post = new UnityEngine.WWWForm();

        // addAbGroup writes its fields into this same form before the request is created, so they
        // become the posted body.
        Valletor.Scripts.Trackers.ValletorTrackingController.Instance.addAbGroup(post);
		ServerWebRequest req = new ServerWebRequest(url, post, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetBaseData", funcs);
		// sessionExist is false only here among the requests shown; all the others set it to true.
		req.sessionExist = false;
		req.ServerType = SERVER_TYPE.SIM;

		return req;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetBaseDataResponse();
	}
}

public class GameGetBaseDataResponse : ServerWebResponse
{
	public GameGetBaseDataResponse():base()
	{
		// basedata starts as a fresh BaseData rather than null, so readers get an object even
		// before the parser fills it.
		basedata = new BaseData();
		__type	=	"GameGetBaseData";
	}

	/// <summary>
	/// Any exception from a parser step is recorded on the response and ends iteration, so partial
	/// data may remain in basedata.
	/// </summary>
	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetBaseDataResponse(dictionary, this);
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
	
	public BaseData basedata;
}
