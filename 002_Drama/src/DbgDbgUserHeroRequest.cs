/*
 * Builds a debug request that sends a full hero record to the sim server, with command saying what
 * to do with it. Create copies the eleven values onto the object, and the constructor wires the
 * instance RequestFactory and the static ResponseFactory into the base delegates. RequestFactory
 * passes NetworkContext.commonURL to RequestFactory_Common, which posts every value as a form
 * field within the player's session.
 */
using UnityEngine;

/// <summary>
/// Debug call that writes one of the player's heroes with the given values; command says what to do
/// with the record.
/// </summary>
public class DbgDbgUserHeroRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// The three record ids are long, so they hold values past int range; ToString sends them in
	/// full, and 3000000000 goes as "3000000000".
	/// </summary>
	public long user_hero_id;

	public int hero_id;

	public long user_ship_id;

	public long defense_user_ship_id;

	public int level;

	public int rarity;

	public int evolve_count;

	public int exp;

	public int slot_num;

	/// <summary>
	/// is_locked is an int, not a bool, and is sent as its number, so 1 goes as "1".
	/// </summary>
	public int is_locked;

	public string command;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private DbgDbgUserHeroRequest(long user_hero_id, int hero_id, long user_ship_id, long defense_user_ship_id, int level, int rarity, int evolve_count, int exp, int slot_num, int is_locked, string command)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.user_hero_id = user_hero_id;
		this.hero_id = hero_id;
		this.user_ship_id = user_ship_id;
		this.defense_user_ship_id = defense_user_ship_id;
		this.level = level;
		this.rarity = rarity;
		this.evolve_count = evolve_count;
		this.exp = exp;
		this.slot_num = slot_num;
		this.is_locked = is_locked;
		this.command = command;
	}

	/// <summary>
	/// Pass the arguments in this order. Several share a type, so swapping two of them, such as
	/// level and rarity, still compiles but sends the wrong values.
	/// </summary>
	public static DbgDbgUserHeroRequest Create(long user_hero_id, int hero_id, long user_ship_id, long defense_user_ship_id, int level, int rarity, int evolve_count, int exp, int slot_num, int is_locked, string command)
	{
		return new DbgDbgUserHeroRequest(user_hero_id, hero_id, user_ship_id, defense_user_ship_id, level, rarity, evolve_count, exp, slot_num, is_locked, command);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Appended to stBaseURL with no separator.
		string url		= stBaseURL + "dbg/DbgUserHero.do";

		WWWForm wwwform = new WWWForm();
		// Every field is always sent, so none can be left out. The form keys match the field
		// names.
		wwwform.AddField("user_hero_id", this.user_hero_id.ToString());
		wwwform.AddField("hero_id", this.hero_id.ToString());
		wwwform.AddField("user_ship_id", this.user_ship_id.ToString());
		wwwform.AddField("defense_user_ship_id", this.defense_user_ship_id.ToString());
		wwwform.AddField("level", this.level.ToString());
		wwwform.AddField("rarity", this.rarity.ToString());
		wwwform.AddField("evolve_count", this.evolve_count.ToString());
		wwwform.AddField("exp", this.exp.ToString());
		wwwform.AddField("slot_num", this.slot_num.ToString());
		wwwform.AddField("is_locked", this.is_locked.ToString());
		wwwform.AddField("command", this.command);

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserHero", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	/// <summary>
	/// Gives each reply a fresh DbgDbgUserHeroResponse.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new DbgDbgUserHeroResponse();
	}
}
