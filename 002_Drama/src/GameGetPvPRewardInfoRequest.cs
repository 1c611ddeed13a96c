/*
 * Builds the post for game/GetPvPRewardInfo.do carrying is_first. Create stores the flag, and the
 * constructor binds RequestFactory and ResponseFactory to the base delegates. RequestFactory
 * passes NetworkContext.commonURL into RequestFactory_Common, which returns a ServerWebRequest
 * labelled "GameGetPvPRewardInfo", matching the __type of GameGetPvPRewardInfoResponse.
 */
using LitJson;
using UnityEngine;

public class GameGetPvPRewardInfoRequest : ServerWebRequestFunctions
{
    /// <summary>
    /// Posted as the text of the int, so 1 goes out as "1". No range check is made here.
    /// </summary>
    public int is_first;
    private GameGetPvPRewardInfoRequest(int is_first)
		: base()
	{
		// The instance-bound delegate reads this object's is_first when the request is built.
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
        this.is_first = is_first;
	}

    public static GameGetPvPRewardInfoRequest Create(int is_first)
	{
        return new GameGetPvPRewardInfoRequest(is_first);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
        // A base of "B/" gives "B/game/GetPvPRewardInfo.do", so the base carries the trailing
        // slash.
        string url = stBaseURL + "game/GetPvPRewardInfo.do";

		WWWForm wwwform = new WWWForm();
        wwwform.AddField("is_first", is_first.ToString());
		

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetPvPRewardInfo", funcs);
		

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
		return new GameGetPvPRewardInfoResponse();
	}
}
