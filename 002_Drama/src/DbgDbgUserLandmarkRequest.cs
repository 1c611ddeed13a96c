/*
 * Builds a debug request that sends a landmark record (id, level and building flag) with a command
 * telling the sim server what to do with it. Create stores the four values, and the constructor
 * wires the instance RequestFactory and the static ResponseFactory into the base delegates.
 * RequestFactory passes NetworkContext.commonURL to RequestFactory_Common, which posts them as
 * form fields within the session.
 */
using UnityEngine;

/// <summary>
/// Debug call that writes a landmark of the player at a level; command says what to do with the
/// record (for example "insert").
/// </summary>
public class DbgDbgUserLandmarkRequest : ServerWebRequestFunctions
{
	public int landmark_id;

	public int level;

	/// <summary>
	/// This is a string, not a bool, and it is sent exactly as the caller passes it.
	/// </summary>
	public string is_building;

	public string command;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private DbgDbgUserLandmarkRequest(int landmark_id, int level, string is_building, string command)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.landmark_id = landmark_id;
		this.level = level;
		this.is_building = is_building;
		this.command = command;
	}

	/// <summary>
	/// Argument order matters: landmark_id and level are both int, and is_building and command are
	/// both string, so a swap compiles but sends the wrong values.
	/// </summary>
	public static DbgDbgUserLandmarkRequest Create(int landmark_id, int level, string is_building, string command)
	{
		return new DbgDbgUserLandmarkRequest(landmark_id, level, is_building, command);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "dbg/DbgUserLandmark.do";

		WWWForm wwwform = new WWWForm();
		// landmark_id and level go as decimal text, so level 4 is sent as "4"; is_building and
		// command go unchanged.
		wwwform.AddField("landmark_id", this.landmark_id.ToString());
		wwwform.AddField("level", this.level.ToString());
		wwwform.AddField("is_building", this.is_building);
		wwwform.AddField("command", this.command);

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserLandmark", funcs);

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
		return new DbgDbgUserLandmarkResponse();
	}
}
