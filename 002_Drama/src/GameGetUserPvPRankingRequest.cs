/*
 * Builds the post for game/GetUserPvPRanking.do carrying top_num. Create keeps the count, and the
 * constructor binds RequestFactory and ResponseFactory to the base delegates. RequestFactory
 * supplies NetworkContext.commonURL, and RequestFactory_Common builds the form and a
 * ServerWebRequest labelled "GameGetUserPvPRanking", matching GameGetUserPvPRankingResponse.
 */
using LitJson;
using UnityEngine;

public class GameGetUserPvPRankingRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Sent as decimal text when the request is built; for example, 50 becomes "50". It is not
	/// validated here.
	/// </summary>
	public int top_num;
	private GameGetUserPvPRankingRequest(int top_num)
		: base()
	{
		// The bound instance method makes the delegate read this object's top_num.
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.top_num = top_num;
	}

	public static GameGetUserPvPRankingRequest Create(int top_num)
	{
		return new GameGetUserPvPRankingRequest(top_num);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// A base of "B/" gives "B/game/GetUserPvPRanking.do".
		string url		= stBaseURL + "game/GetUserPvPRanking.do";

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("top_num", this.top_num.ToString());
		

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetUserPvPRanking", funcs);
		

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
		return new GameGetUserPvPRankingResponse();
	}
}
