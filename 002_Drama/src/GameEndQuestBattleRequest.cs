/*
 * Reports the end of a quest battle to game/EndQuestBattle.do as a form of fourteen fields, and
 * pairs the call with GameEndQuestBattleResponse. The private constructor can only be reached
 * through Create. It copies each argument into a public field and registers RequestFactory and
 * ResponseFactory as delegates. When RequestFactory runs, it hands NetworkContext.commonURL to
 * RequestFactory_Common. That method reads the fields at that moment and writes them into the form
 * in declaration order.
 */
using UnityEngine;

public class GameEndQuestBattleRequest : ServerWebRequestFunctions
{
	public long quest_battle_id;

	public int is_success;

	public int point;

	public int gold;

	public int food;

	public string user_ship_id;

	public string atk_pos_x;

	public string atk_pos_y;

	public string ship_id;

	public string ship_level;

	public string hero_id;

	public string hero_level;

	public int item_num;

	public int sp_item_num;

	private GameEndQuestBattleRequest(long quest_battle_id, int is_success, int point, int gold, int food, string user_ship_id, string atk_pos_x, string atk_pos_y, string ship_id, string ship_level, string hero_id, string hero_level, int item_num, int sp_item_num)
	{
		// Binding RequestFactory here means the request is built later from this instance's
		// fields, not from the constructor arguments.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.quest_battle_id = quest_battle_id;
		this.is_success = is_success;
		this.point = point;
		this.gold = gold;
		this.food = food;
		this.user_ship_id = user_ship_id;
		this.atk_pos_x = atk_pos_x;
		this.atk_pos_y = atk_pos_y;
		this.ship_id = ship_id;
		this.ship_level = ship_level;
		this.hero_id = hero_id;
		this.hero_level = hero_level;
		this.item_num = item_num;
		this.sp_item_num = sp_item_num;
	}

	public static GameEndQuestBattleRequest Create(long quest_battle_id, int is_success, int point, int gold, int food, string user_ship_id, string atk_pos_x, string atk_pos_y, string ship_id, string ship_level, string hero_id, string hero_level, int item_num, int sp_item_num)
	{
		return new GameEndQuestBattleRequest(quest_battle_id, is_success, point, gold, food, user_ship_id, atk_pos_x, atk_pos_y, ship_id, ship_level, hero_id, hero_level, item_num, sp_item_num);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// No separator is inserted between the base URL and the path.
		string url = stBaseURL + "game/EndQuestBattle.do";
		WWWForm wWWForm = new WWWForm();
		// Integers become decimal text, so a gold of -20 is sent as -20; nothing here clamps
		// negative or zero values.
		wWWForm.AddField("quest_battle_id", quest_battle_id.ToString());
		wWWForm.AddField("is_success", is_success.ToString());
		wWWForm.AddField("point", point.ToString());
		wWWForm.AddField("gold", gold.ToString());
		wWWForm.AddField("food", food.ToString());
		// The ship, position, hero and level strings are posted unchanged, and whether each holds
		// one value or a list is up to the caller.
		wWWForm.AddField("user_ship_id", user_ship_id);
		wWWForm.AddField("atk_pos_x", atk_pos_x);
		wWWForm.AddField("atk_pos_y", atk_pos_y);
		wWWForm.AddField("ship_id", ship_id);
		wWWForm.AddField("ship_level", ship_level);
		wWWForm.AddField("hero_id", hero_id);
		wWWForm.AddField("hero_level", hero_level);
		wWWForm.AddField("item_num", item_num.ToString());
		wWWForm.AddField("sp_item_num", sp_item_num.ToString());
		// This name matches the __type of GameEndQuestBattleResponse.
		return new ServerWebRequest(url, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameEndQuestBattle", funcs)
		{
			sessionExist = true, 
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameEndQuestBattleResponse();
	}
}
