using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Valletor.Scripts.Trackers;

/// <summary>
/// Result window of a battle (Battle/result_window): it reports the battle to the server (end of a
/// quest, PvP or expedition battle), keeps the reply in GameWork.s_btl_result_data and the map's
/// return flags, shows win or loss with the score and plunder, and ends (m_end) when the player
/// hits next. Test battles send nothing. It stays on screen through the change of scene and goes
/// (its "result" group) once the next scene is built.
///
/// List fields of the requests are comma-separated; the expedition HP lists give each ship as
/// "user_ship_id:hp,hp,..." and each hero as "user_hero_id:hp,skill,skill_wait" (hp per mille,
/// skill times in thousandths of a second), joined with ';'.
/// </summary>
public class UIResult : MonoBehaviour
{
	public UILabel m_result_label;
	public UILabel m_point_label;
	public UILabel m_gold_label;
	public UILabel m_food_label;
	public UILabel m_item_label;
	public UIButton m_next_button;

	public bool m_end;
	public bool m_request_end;		// the server has answered (or nothing was sent)
	public bool m_is_win;
	public int m_point;

	private ConnectBase m_connector;

	private void Start()
	{
		m_end = false;
		m_request_end = false;
		BtlMain btl_main = BtlMain.GetBtlMain();
		GameParam param = btl_main.m_game_param;
		m_is_win = param.IsWin();
		m_point = param.CalcPoint();

		BtlResultData result = GameWork.s_btl_result_data;
		if (result == null)
		{
			result = new BtlResultData();
			GameWork.s_btl_result_data = result;
		}
		result.is_win = m_is_win;
		result.point = m_point;
		result.result_data = null;
		result.levelup = null;
		result.pvp_result = null;

		// A test battle (the debug launcher's) does not come from the map.
		if (GameWork.s_map_start_data != null && btl_main.m_start_data.battle_id != BATTLE_ID.TEST)
		{
			GameWork.s_map_start_data.m_is_battle_return = true;
			GameWork.s_map_start_data.m_is_battle_cleared = m_is_win && !btl_main.IsPvPBattle();
		}

		if (m_next_button != null)
		{
			UIEventListener.Get(m_next_button.gameObject).onClick = OnClickNext;
			m_next_button.gameObject.SetActive(false);
		}
		ShowResult();
		SendRequest();
		SceneManager.SetLoadedSceneDelegate(OnNextSceneLoaded);
	}

	private void OnNextSceneLoaded()
	{
		SceneManager.RemoveLoadedSceneDelegate(OnNextSceneLoaded);
		UIManager.ClearGroup("result");
	}

	private void ShowResult()
	{
		GameParam param = BtlMain.GetBtlMain().m_game_param;
		SetText(m_result_label, m_is_win ? GetText("BTL_LBL_WIN", "WIN") : GetText("BTL_LBL_LOSE", "LOSE"));
		SetText(m_point_label, m_point.ToString());
		SetText(m_gold_label, param.m_plunder_gold.ToString());
		SetText(m_food_label, param.m_plunder_food.ToString());
		SetText(m_item_label, (param.m_item_count + param.m_sp_item_count).ToString());
	}

	private static string GetText(string key, string default_text)
	{
		string text = Localization.Get(key);
		return (string.IsNullOrEmpty(text) || text == key) ? default_text : text;
	}

	private static void SetText(UILabel label, string text)
	{
		if (label != null)
		{
			label.text = text;
		}
	}

	private void SetRequestEnd()
	{
		m_request_end = true;
		if (m_next_button != null)
		{
			m_next_button.gameObject.SetActive(true);
		}
	}

	private void OnClickNext(GameObject go)
	{
		if (m_request_end)
		{
			// The formation editor's test battle goes back to the editor, which clears this window.
			BtlStartData start_data = BtlMain.GetBtlMain().m_start_data;
			if (start_data != null && start_data == EditMain.s_btl_start_data)
			{
				EditMain.Instance.EndBattle();
				return;
			}
			m_end = true;
		}
	}

	//==========================================================================
	// requests

	private void SendRequest()
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		BtlStartData start_data = btl_main.m_start_data;
		if (BtlDef.TEST_RESULT || start_data.battle_id == BATTLE_ID.TEST)
		{
			SetRequestEnd();
			return;
		}
		m_connector = new ConnectBase();
		long battle_id = GetBattleId(start_data);
		int is_success = m_is_win ? 1 : 0;
		if (btl_main.IsPvPBattle() || start_data.battle_id == BATTLE_ID.PVP)
		{
			m_connector.Request(GameEndPvPBattleRequest.Create(battle_id, is_success, btl_main.m_game_param.m_plunder_gold, btl_main.m_game_param.m_plunder_food), (bool success, ServerWebResponse response) =>
			{
				GameEndPvPBattleResponse res = response as GameEndPvPBattleResponse;
				if (success && res != null)
				{
					GameWork.s_btl_result_data.pvp_result = res.result;
					GameWork.s_btl_result_data.levelup = res.levelup;
					ValletorTrackingController.Instance.trackPvpBattleEnded(GameWork.s_map_start_data.m_is_pvp_user_id.ToString(), ValletorUtils.getCurrentPvpEnemyStrength(),
						ValletorUtils.getCurrentBattleStrength(), m_is_win, btl_main.m_game_param.m_is_give_up, res.result.my_rank);
				}
				SetRequestEnd();
			});
		}
		else if (start_data.battle_id == BATTLE_ID.EXPEDITION || start_data.expedition_my_ship != null)
		{
			BtlPlayer my = btl_main.GetBtlPlayer(PLAYER_TYPE.PLAYER);
			BtlPlayer en = btl_main.GetBtlPlayer(PLAYER_TYPE.ENEMY);
			m_connector.Request(GameEndExpeditionBattleRequest.Create(battle_id, is_success, m_point,
				GetFacilityHp(my, true), GetFacilityHp(my, false), GetHeroData(my),
				GetFacilityHp(en, true), GetFacilityHp(en, false), GetHeroData(en)), (bool success, ServerWebResponse response) =>
			{
				GameEndExpeditionBattleResponse res = response as GameEndExpeditionBattleResponse;
				if (success && res != null)
				{
					GameWork.s_btl_result_data.result_data = res.result;
					TrackBattleEnded(res.result, ValletorUtils.getCurrentPvpEnemyStrength());
				}
				SetRequestEnd();
			});
		}
		else
		{
			GameParam param = btl_main.m_game_param;
			BtlPlayer my = btl_main.GetBtlPlayer(PLAYER_TYPE.PLAYER);
			List<string> ship_keys = new List<string>();
			List<string> pos_x = new List<string>();
			List<string> pos_y = new List<string>();
			foreach (Ship ship in my.m_ship)
			{
				if (ship == null || ship.m_ship_all_data == null || ship.IsSPTreasureShip()) { continue; }
				ship_keys.Add(ship.m_ship_all_data.key.ToString());
				pos_x.Add(ship.m_ship_all_data.atk_pos_x.ToString());
				pos_y.Add(ship.m_ship_all_data.atk_pos_y.ToString());
			}
			List<string> ship_id = new List<string>();
			List<string> ship_lv = new List<string>();
			foreach (GameParam.DefeatData d in param.m_defeat_ship)
			{
				ship_id.Add(d.id.ToString());
				ship_lv.Add(d.level.ToString());
			}
			List<string> hero_id = new List<string>();
			List<string> hero_lv = new List<string>();
			foreach (GameParam.DefeatData d in param.m_defeat_hero)
			{
				hero_id.Add(d.id.ToString());
				hero_lv.Add(d.level.ToString());
			}
			m_connector.Request(GameEndQuestBattleRequest.Create(battle_id, is_success, m_point, param.m_plunder_gold, param.m_plunder_food,
				string.Join(",", ship_keys.ToArray()), string.Join(",", pos_x.ToArray()), string.Join(",", pos_y.ToArray()),
				string.Join(",", ship_id.ToArray()), string.Join(",", ship_lv.ToArray()),
				string.Join(",", hero_id.ToArray()), string.Join(",", hero_lv.ToArray()),
				param.m_item_count, param.m_sp_item_count), (bool success, ServerWebResponse response) =>
			{
				GameEndQuestBattleResponse res = response as GameEndQuestBattleResponse;
				if (success && res != null)
				{
					GameWork.s_btl_result_data.result_data = res.result;
					GameWork.s_btl_result_data.levelup = res.levelup;
					TrackBattleEnded(res.result, ValletorUtils.getCurrentPveEnemyStrength());
				}
				SetRequestEnd();
			});
		}
	}

	/// <summary>
	/// A quest's or expedition's end reaches the analytics: win or give-up, continues, rewards, both
	/// strengths (an expedition's enemy is the start data's other side: it has no quest reply), the heroes
	/// and ships left and the seconds the battle ran.
	/// </summary>
	private void TrackBattleEnded(SvQuestResultData rewards, int mission_strength)
	{
		BtlMain btl_main = BtlMain.GetBtlMain();
		GameParam param = btl_main.m_game_param;
		BtlPlayer my = btl_main.GetBtlPlayer(PLAYER_TYPE.PLAYER);
		int heroes = 0;
		foreach (CharaHero hero in my.m_hero)
		{
			if (hero != null && hero.IsLive()) { ++heroes; }
		}
		int ships = 0;
		foreach (Ship ship in my.m_ship)
		{
			if (ship != null && ship.IsLive()) { ++ships; }
		}
		ValletorTrackingController.Instance.trackBattleEnded(QuestUtil.GetLastQuestId().ToString(), m_is_win, param.m_is_give_up, param.m_continue, rewards,
			ValletorUtils.getCurrentBattleStrength(), mission_strength, heroes, ships, param.GetFrame() * BtlDef.FRAME_TIME_CONST);
	}

	private static long GetBattleId(BtlStartData start_data)
	{
		if (start_data.quest_battle_id != 0)
		{
			return start_data.quest_battle_id;
		}
		return (start_data.quest_battle_response != null) ? start_data.quest_battle_response.quest_battle_id : 0L;
	}

	/// <summary>
	/// HP left of each ship's basic (or added) facilities: "key:hp,hp;key:hp".
	/// </summary>
	private static string GetFacilityHp(BtlPlayer player, bool basic)
	{
		StringBuilder sb = new StringBuilder();
		foreach (Ship ship in player.m_ship)
		{
			if (ship == null || ship.m_ship_all_data == null || ship.IsSPTreasureShip()) { continue; }
			if (sb.Length > 0) { sb.Append(';'); }
			sb.Append(ship.m_ship_all_data.key).Append(':');
			bool first = true;
			foreach (ShipObject obj in ship.GetShipObject())
			{
				if (obj == null || obj.IsBasicFacility != basic) { continue; }
				if (!first) { sb.Append(','); }
				sb.Append(obj.m_param.hp);
				first = false;
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// State of each hero: "user_hero_id:hp,skill,skill_wait;...".
	/// </summary>
	private static string GetHeroData(BtlPlayer player)
	{
		StringBuilder sb = new StringBuilder();
		foreach (CharaHero hero in player.m_hero)
		{
			if (hero == null) { continue; }
			if (sb.Length > 0) { sb.Append(';'); }
			int hp = hero.IsLive() ? Mathf.CeilToInt(BtlDef.FX1000_1 * hero.GetHP() / hero.GetMaxHP()) : 0;
			int skill = (hero.m_skill_controller != null) ? (int)(hero.m_skill_controller.m_skill_timer * BtlDef.FLOAT_1000) : 0;
			int wait = (hero.m_skill_controller != null) ? (int)(hero.m_skill_controller.m_wait_timer * BtlDef.FLOAT_1000) : 0;
			sb.Append(hero.m_user_hero_id).Append(':').Append(hp).Append(',').Append(skill).Append(',').Append(wait);
		}
		return sb.ToString();
	}
}
