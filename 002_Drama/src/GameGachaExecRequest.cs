/*
 * Builds the GachaExec call from a gacha_id and a count. Create runs the private constructor,
 * which hooks RequestFactory and ResponseFactory into the base class delegates. RequestFactory
 * reads NetworkContext.commonURL directly, with no RequestFactory_Common step, fills the two form
 * fields and returns the ServerWebRequest.
 */
using UnityEngine;

/// <summary>
/// Draws from a gacha pack the given number of times.
/// </summary>
public class GameGachaExecRequest : ServerWebRequestFunctions
{
	public int gacha_id;

	public int count;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameGachaExecRequest(int gacha_id, int count)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.gacha_id = gacha_id;
		this.count = count;
	}

	public static GameGachaExecRequest Create(int gacha_id, int count)
	{
		return new GameGachaExecRequest(gacha_id, count);
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// NetworkContext.commonURL is read anew each time RequestFactory runs, not when Create is
		// called.
		string url = NetworkContext.commonURL + "game/GachaExec.do";

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("gacha_id", this.gacha_id.ToString());
		// count is sent as given; nothing here stops zero or a negative number, so 0 goes out as
		// "0".
		wwwform.AddField("count", this.count.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGachaExec", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGachaExecResponse();
	}
}
