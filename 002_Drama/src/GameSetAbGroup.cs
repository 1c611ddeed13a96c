/*
 * Posts A/B group data from the tracking controller to game/SetAbGroup.do and parses a reply that
 * has no payload fields. The common base URL is forced from http to https before use. addAbGroup
 * is the only source of form fields, and the outcome is read from the state of the base response
 * and any recorded exception.
 */
using Valletor.Scripts.Trackers;
using UnityEngine;

public class GameSetAbGroupRequest : ServerWebRequestFunctions
{
	private GameSetAbGroupRequest() : base()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static GameSetAbGroupRequest Create()
	{
		return new GameSetAbGroupRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/SetAbGroup.do";
		WWWForm post = new WWWForm();

        // addAbGroup fills the form before it is handed to the request; nothing else is posted.
        ValletorTrackingController.Instance.addAbGroup(post);
        
		ServerWebRequest req = new ServerWebRequest(url, post, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSetAbGroup", funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;

		return req;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL.Replace("http:", "https:"));
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameSetAbGroupResponse();
	}
}

public class GameSetAbGroupResponse : ServerWebResponse
{
	public GameSetAbGroupResponse():base()
	{
		__type	=	"GameSetAbGroup";
	}

	/// <summary>
	/// A thrown parser step is caught and recorded with SetException, ending the loop instead of
	/// propagating.
	/// </summary>
	public override System.Collections.IEnumerator ParseResponse(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		System.Collections.IEnumerator en = ServerResponseParseHelper.ParseClass_GameSetAbGroupResponse(dictionary, this);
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
