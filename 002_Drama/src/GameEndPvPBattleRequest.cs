/*
 * Builds the EndPvPBattle call from a pvp_battle_id, an is_success value, and gold and food
 * amounts. Create runs the private constructor, which hooks RequestFactory and ResponseFactory
 * into the base class delegates. Unlike the classes that have RequestFactory_Common, this
 * RequestFactory builds the URL straight from NetworkContext.commonURL, so the call cannot be
 * pointed at another base address without changing that method.
 */
using UnityEngine;

/// <summary>
/// Reports a PvP battle's end: whether it was won and the resources taken.
/// </summary>
public class GameEndPvPBattleRequest : ServerWebRequestFunctions
{
	public long pvp_battle_id;

	public int is_success;

	public int gold;

	public int food;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameEndPvPBattleRequest(long pvp_battle_id, int is_success, int gold, int food)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.pvp_battle_id = pvp_battle_id;
		// is_success is an int, not a bool, so its values are up to the caller; it is sent as
		// digits, for example 1 as "1".
		this.is_success = is_success;
		this.gold = gold;
		this.food = food;
	}

	public static GameEndPvPBattleRequest Create(long pvp_battle_id, int is_success, int gold, int food)
	{
		return new GameEndPvPBattleRequest(pvp_battle_id, is_success, gold, food);
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		string url = NetworkContext.commonURL + "game/EndPvPBattle.do";

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("pvp_battle_id", this.pvp_battle_id.ToString());
		wwwform.AddField("is_success", this.is_success.ToString());
		// gold and food go out as given, with no sign or range check, so -50 is sent as "-50".
		wwwform.AddField("gold", this.gold.ToString());
		wwwform.AddField("food", this.food.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameEndPvPBattle", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameEndPvPBattleResponse();
	}
}
