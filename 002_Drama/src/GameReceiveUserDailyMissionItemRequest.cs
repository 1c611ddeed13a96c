/*
 * Builds the post for game/ReceiveUserDailyMissionItem.do carrying mission_id and campaign_id.
 * Create stores both ids, and the constructor binds RequestFactory and the static ResponseFactory
 * to the base delegates. RequestFactory passes NetworkContext.commonURL to RequestFactory_Common,
 * which adds both fields and returns a ServerWebRequest labelled
 * "GameReceiveUserDailyMissionItem", the same string its response class uses as __type.
 */
using LitJson;
using UnityEngine;

public class GameReceiveUserDailyMissionItemRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Both ids are read when the request is built and sent as decimal text.
	/// </summary>
	public int mission_id;

	public int campaign_id;

	private GameReceiveUserDailyMissionItemRequest(int mission_id, int campaign_id)
		: base()
	{
		// Binding the instance method ties the delegate to this object's two ids.
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.mission_id = mission_id;
		this.campaign_id = campaign_id;
	}

	public static GameReceiveUserDailyMissionItemRequest Create(int mission_id, int campaign_id)
	{
		return new GameReceiveUserDailyMissionItemRequest(mission_id, campaign_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// A base of "B/" gives "B/game/ReceiveUserDailyMissionItem.do".
		string url		= stBaseURL + "game/ReceiveUserDailyMissionItem.do";

		WWWForm wwwform = new WWWForm();
		// mission_id is added before campaign_id; with 5 and 0 the form carries "5" and "0".
		wwwform.AddField("mission_id", this.mission_id.ToString() );
		wwwform.AddField("campaign_id", this.campaign_id.ToString() );


		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameReceiveUserDailyMissionItem", funcs);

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
		return new GameReceiveUserDailyMissionItemResponse();
	}
}
