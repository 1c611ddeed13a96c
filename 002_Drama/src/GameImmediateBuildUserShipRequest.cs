/*
 * Builds the session-bound immediate-build request for a ship, which also carries a position.
 * Create stores user_ship_id, cp, pos_x and pos_y, and the constructor registers the request and
 * reply factories with the base class. RequestFactory_Common turns all four into text and posts
 * them to "game/ImmediateBuildUserShip.do".
 */
using UnityEngine;

/// <summary>
/// Finishes a ship's building work at once, paying cp.
/// </summary>
public class GameImmediateBuildUserShipRequest : ServerWebRequestFunctions
{
	public long user_ship_id;

	public int cp;

	/// <summary>
	/// pos_x and pos_y are plain ints with no range check here, so a negative value is posted as,
	/// for example, "-2".
	/// </summary>
	public int pos_x;

	public int pos_y;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameImmediateBuildUserShipRequest(long user_ship_id, int cp, int pos_x, int pos_y)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_ship_id = user_ship_id;
		this.cp = cp;
		this.pos_x = pos_x;
		this.pos_y = pos_y;
	}

	public static GameImmediateBuildUserShipRequest Create(long user_ship_id, int cp, int pos_x, int pos_y)
	{
		return new GameImmediateBuildUserShipRequest(user_ship_id, cp, pos_x, pos_y);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/ImmediateBuildUserShip.do";

		WWWForm wwwform = new WWWForm();
		// All four values become decimal text in the order user_ship_id, cp, pos_x, pos_y; ship 8,
		// cp 40 and position (3, 5) post "8", "40", "3" and "5".
		wwwform.AddField("user_ship_id", this.user_ship_id.ToString());
		wwwform.AddField("cp", this.cp.ToString());
		wwwform.AddField("pos_x", this.pos_x.ToString());
		wwwform.AddField("pos_y", this.pos_y.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameImmediateBuildUserShip", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Supplies NetworkContext.commonURL as the base for RequestFactory_Common.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameImmediateBuildUserShipResponse();
	}
}
