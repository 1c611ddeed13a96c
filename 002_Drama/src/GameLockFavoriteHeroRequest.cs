/*
 * Builds the session-bound request that sends hero ids and lock flags as two underscore-joined
 * strings. RequestFactory builds the form directly on NetworkContext.commonURL. The constructor
 * registers it and ResponseFactory as the delegates the base class calls.
 */
using UnityEngine;

/// <summary>
/// Locks or unlocks heroes as favourites (lists joined with "_").
/// </summary>
public class GameLockFavoriteHeroRequest : ServerWebRequestFunctions
{
	public long[] user_hero_ids;

	public int[] is_locked;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameLockFavoriteHeroRequest(long[] user_hero_ids, int[] is_locked)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_hero_ids = user_hero_ids;
		this.is_locked = is_locked;
	}

	public static GameLockFavoriteHeroRequest Create(long[] user_hero_ids, int[] is_locked)
	{
		return new GameLockFavoriteHeroRequest(user_hero_ids, is_locked);
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		string url = NetworkContext.commonURL + "game/LockFavoriteHero.do";

		WWWForm wwwform = new WWWForm();
		// Each element becomes decimal text joined by "_", so ids {10, 25, 7} give "10_25_7". An
		// empty array gives an empty string, and a null array makes Array.ConvertAll throw
		// ArgumentNullException.
		wwwform.AddField("user_hero_ids", string.Join("_", System.Array.ConvertAll(this.user_hero_ids, v => v.ToString())));
		// Joined in the same way but separately from the ids, so flags {1, 0, 1} give "1_0_1".
		wwwform.AddField("is_locked", string.Join("_", System.Array.ConvertAll(this.is_locked, v => v.ToString())));

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameLockFavoriteHero", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameLockFavoriteHeroResponse();
	}
}
