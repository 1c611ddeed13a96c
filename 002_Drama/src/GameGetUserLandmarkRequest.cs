/*
 * Builds the session-bound request for one landmark named by user_landmark_id. Create stores the
 * id, and the constructor registers the request and reply factories with the base class.
 * RequestFactory_Common writes the id into the form when the base class asks for the
 * ServerWebRequest.
 */
using UnityEngine;

/// <summary>
/// Asks for one of the player's landmarks.
/// </summary>
public class GameGetUserLandmarkRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// This public field is read only inside RequestFactory_Common, so a value set after Create but
	/// before that call is the one posted.
	/// </summary>
	public long user_landmark_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameGetUserLandmarkRequest(long user_landmark_id)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_landmark_id = user_landmark_id;
	}

	public static GameGetUserLandmarkRequest Create(long user_landmark_id)
	{
		return new GameGetUserLandmarkRequest(user_landmark_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/GetUserLandmark.do";

		WWWForm wwwform = new WWWForm();
		// The long becomes decimal text, so 900000000001 is posted as "900000000001"; nothing here
		// rejects 0 or negative ids.
		wwwform.AddField("user_landmark_id", this.user_landmark_id.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserLandmark", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Passes NetworkContext.commonURL as the base, so the final URL is that base followed by
		// "game/GetUserLandmark.do".
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGetUserLandmarkResponse();
	}
}
