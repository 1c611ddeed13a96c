/*
 * Builds the post for game/GetUserRanking.do carrying top_num and ranking_id. Create stores both
 * values, and the constructor binds RequestFactory and the static ResponseFactory to the base
 * delegates. RequestFactory passes NetworkContext.commonURL to RequestFactory_Common, which adds
 * both fields and returns a ServerWebRequest labelled "GameGetUserRanking", the same string
 * GameGetUserRankingResponse sets as __type.
 */
using LitJson;
using UnityEngine;

public class GameGetUserRankingRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Both ints are read when the request is built and sent as decimal text.
	/// </summary>
	public int top_num;

	public int ranking_id;

	private GameGetUserRankingRequest(int top_num, int ranking_id)
		: base()
	{
		// Binding the instance method makes the delegate carry this object's top_num and
		// ranking_id.
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.top_num = top_num;
		this.ranking_id = ranking_id;
	}

	public static GameGetUserRankingRequest Create(int top_num, int ranking_id)
	{
		return new GameGetUserRankingRequest(top_num, ranking_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// A base of "B/" gives "B/game/GetUserRanking.do".
		string url		= stBaseURL + "game/GetUserRanking.do";

		WWWForm wwwform = new WWWForm();
		// The fields are added top_num first, then ranking_id; with 10 and 3 the form carries "10"
		// and "3".
		wwwform.AddField("top_num", this.top_num.ToString());
		wwwform.AddField("ranking_id", this.ranking_id.ToString());


		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserRanking", funcs);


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
		return new GameGetUserRankingResponse();
	}
}
