/*
 * Builds a parameterless post for game/GetUserDailyMission.do. The constructor binds
 * RequestFactory and the static ResponseFactory to the base delegates. RequestFactory hands
 * NetworkContext.commonURL to RequestFactory_Common, which returns a ServerWebRequest labelled
 * "GameGetUserDailyMission", matching GameGetUserDailyMissionResponse.
 */
using LitJson;
using UnityEngine;

public class GameGetUserDailyMissionRequest : ServerWebRequestFunctions
{
	private GameGetUserDailyMissionRequest()
		: base()
	{
		// The delegate is bound to this instance, matching the other request classes here,
		// although no fields are read.
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
	}

	public static GameGetUserDailyMissionRequest Create()
	{
		return new GameGetUserDailyMissionRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Concatenated directly: a base of "B/" gives "B/game/GetUserDailyMission.do".
		string url		= stBaseURL + "game/GetUserDailyMission.do";

		// The form is left empty but is still passed to ServerWebRequest.
		WWWForm wwwform = new WWWForm();


		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserDailyMission", funcs);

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
		return new GameGetUserDailyMissionResponse();
	}
}
