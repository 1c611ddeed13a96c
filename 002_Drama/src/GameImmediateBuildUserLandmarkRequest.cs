/*
 * Builds the session-bound immediate-build request for a landmark. Create stores user_landmark_id
 * and cp, and the constructor registers RequestFactory and ResponseFactory with the base class.
 * RequestFactory_Common posts both as decimal text to "game/ImmediateBuildUserLandmark.do" when
 * the base class asks for the ServerWebRequest.
 */
using UnityEngine;

/// <summary>
/// Finishes a landmark's building work at once, paying cp.
/// </summary>
public class GameImmediateBuildUserLandmarkRequest : ServerWebRequestFunctions
{
	public long user_landmark_id;

	/// <summary>
	/// Sent as given with no range check, so 150 goes out as "150" and a negative value keeps its
	/// minus sign.
	/// </summary>
	public int cp;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameImmediateBuildUserLandmarkRequest(long user_landmark_id, int cp)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_landmark_id = user_landmark_id;
		this.cp = cp;
	}

	public static GameImmediateBuildUserLandmarkRequest Create(long user_landmark_id, int cp)
	{
		return new GameImmediateBuildUserLandmarkRequest(user_landmark_id, cp);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/ImmediateBuildUserLandmark.do";

		WWWForm wwwform = new WWWForm();
		// The landmark id goes first and cp second, both as plain decimal strings; id 31 with cp
		// 150 gives user_landmark_id "31" and cp "150".
		wwwform.AddField("user_landmark_id", this.user_landmark_id.ToString());
		wwwform.AddField("cp", this.cp.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameImmediateBuildUserLandmark", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The base URL comes from NetworkContext.commonURL when this runs.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameImmediateBuildUserLandmarkResponse();
	}
}
