/*
 * Builds the server call that cancels work on one landmark, identified by user_landmark_id. A
 * caller gets an instance only through Create, whose constructor hooks RequestFactory and
 * ResponseFactory into the base class delegates. When RequestFactory runs, it hands
 * NetworkContext.commonURL to RequestFactory_Common, which posts the id as a form field and
 * returns a ServerWebRequest, while ResponseFactory supplies an empty
 * GameCancelUserLandmarkResponse for the reply.
 */
using UnityEngine;

/// <summary>
/// Cancels the building work on one of the player's landmarks.
/// </summary>
public class GameCancelUserLandmarkRequest : ServerWebRequestFunctions
{
	public long user_landmark_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameCancelUserLandmarkRequest(long user_landmark_id)
		: base()
	{
		// Both delegates are set before the id is stored; the id is read only later, when the
		// request delegate runs.
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_landmark_id = user_landmark_id;
	}

	public static GameCancelUserLandmarkRequest Create(long user_landmark_id)
	{
		return new GameCancelUserLandmarkRequest(user_landmark_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The path is appended with no slash of its own, so stBaseURL has to end with one for the
		// URL to come out right.
		string url		= stBaseURL + "game/CancelUserLandmark.do";

		WWWForm wwwform = new WWWForm();
		// The long goes out as its decimal text, so 5012 is sent as "5012".
		wwwform.AddField("user_landmark_id", this.user_landmark_id.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameCancelUserLandmark", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameCancelUserLandmarkResponse();
	}
}
