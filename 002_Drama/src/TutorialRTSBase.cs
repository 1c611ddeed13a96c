/*
 * Shared base for the battle tutorials. It starts a quest battle from the player's ships and
 * answers the battle's server requests with local JSON assets. It also drives the current command
 * that a subclass creates. Each frame Update steps m_current, and the sequence base polls
 * IsTutorialCommandDone to decide when the script continues. The focus and arrow overlays live
 * here so that consecutive commands can share them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class TutorialRTSBase : TutorialPhaseSequenceBase
{
	public FocusCircle m_focus;

	public PointingArrow m_arrow;

	public TutorialRTSCommandBase m_current;

	/// <summary>
	/// Subclasses overwrite this in Begin before calling base.Begin.
	/// </summary>
	public int m_quest_id = 101;

	public string m_battle_start_json = string.Empty;

	public string m_battle_end_json = string.Empty;

	public string m_battle_result_json = string.Empty;

	protected override void OnTutorialCommand(string param)
	{
	}

	/// <summary>
	/// Reaching NEXT_SCENE counts as done whatever the current command is, and any overlays still
	/// alive are destroyed. A command with m_end set ends the tutorial. Otherwise the command's
	/// m_done flag is returned, and m_current is cleared once it is true.
	/// </summary>
	protected override bool IsTutorialCommandDone()
	{
		if (BtlMain.GetBtlMain().m_mode == BATTLE_MODE.NEXT_SCENE)
		{
			if (m_focus != null)
			{
				UnityEngine.Object.Destroy(m_focus.gameObject);
			}
			if (m_arrow != null)
			{
				UnityEngine.Object.Destroy(m_arrow.gameObject);
			}
			return true;
		}
		if (m_current == null)
		{
			// If no command is current, the script is held.
			return false;
		}
		bool flag = m_current.IsTutorialEnd();
		if (flag)
		{
			m_current = null;
			End();
			return flag;
		}
		bool result = m_current.IsTutorialCommandDone();
		if (result)
		{
			m_current = null;
		}
		return result;
	}

	public override void Update()
	{
		if (m_current != null)
		{
			// The command steps before the base sequence, so a flag set this frame can be seen on
			// the same frame's poll.
			m_current.Update();
		}
		base.Update();
	}

	public override void Begin(Action callbackDone)
	{
		// Sets up the battle after the base Begin. Gold and food resource ships are left out of
		// the sortie. The list is then limited to one hero before the quest battle starts.
		base.Begin(callbackDone);
		GameWork.s_btl_start_data = new BtlStartData();
		QuestUtil.SetLastQuest(m_quest_id);
		List<SvShipAllData> list = new List<SvShipAllData>();
		foreach (SvShipAllData value in UserDataManager.Ships.Values)
		{
			ClShipData data = DataTableManager.GetData<ClShipData>(value.ship_id);
			if (data.ship_type != BTL_SHIP_TYPE.RESOURCE_GOLD && data.ship_type != BTL_SHIP_TYPE.RESOURCE_FOOD)
			{
				list.Add(value);
			}
		}
		SortieSelect.RestrictOneHero(list);
		SortieSelectWindow.SetSortiePlayerData(list, null);
		BtlStart.StartQuestBattle(m_quest_id);
	}

	/// <summary>
	/// Intercepts three request types and builds each response from a bundled JSON asset instead of
	/// the network. The parse enumerator is drained at once, so the callback receives a fully
	/// filled response. It returns false for any other type, so that request is not handled here.
	/// </summary>
	public override bool DummyCommunication(Type type, Action<bool, ServerWebResponse> callback)
	{
		if (type == typeof(GameStartQuestBattleRequest))
		{
			GameStartQuestBattleResponse gameStartQuestBattleResponse = new GameStartQuestBattleResponse();
			TextAsset textAsset = TutorialJSONLoader.Load(m_battle_start_json);
			ServerSimpleJSON serverSimpleJSON = new ServerSimpleJSON(textAsset.text, true);
			IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameStartQuestBattleResponse((Dictionary<string, object>)serverSimpleJSON.parse(), gameStartQuestBattleResponse);
			while (enumerator.MoveNext())
			{
			}
			callback(true, gameStartQuestBattleResponse);
			return true;
		}
		if (type == typeof(GameEndQuestBattleRequest))
		{
			GameEndQuestBattleResponse gameEndQuestBattleResponse = new GameEndQuestBattleResponse();
			TextAsset textAsset2 = TutorialJSONLoader.Load(m_battle_end_json);
			ServerSimpleJSON serverSimpleJSON2 = new ServerSimpleJSON(textAsset2.text, true);
			IEnumerator enumerator2 = ServerResponseParseHelper.ParseClass_GameEndQuestBattleResponse((Dictionary<string, object>)serverSimpleJSON2.parse(), gameEndQuestBattleResponse);
			while (enumerator2.MoveNext())
			{
			}
			callback(true, gameEndQuestBattleResponse);
			return true;
		}
		if (type == typeof(GameGetUserDataRequest))
		{
			// The sortie indices are saved before the user-data response is applied. They are then
			// written back in the same enumeration order, stopping when either side runs out, so
			// the tutorial response does not change the fleet order.
			List<int> list = new List<int>();
			foreach (SvShipAllData value in UserDataManager.Ships.Values)
			{
				list.Add(value.sortie_index);
			}
			GameGetUserDataResponse gameGetUserDataResponse = new GameGetUserDataResponse();
			TextAsset textAsset3 = TutorialJSONLoader.Load(m_battle_result_json);
			ServerSimpleJSON serverSimpleJSON3 = new ServerSimpleJSON(textAsset3.text, true);
			IEnumerator enumerator3 = ServerResponseParseHelper.ParseClass_GameGetUserDataResponse((Dictionary<string, object>)serverSimpleJSON3.parse(), gameGetUserDataResponse);
			while (enumerator3.MoveNext())
			{
			}
			callback(true, gameGetUserDataResponse);
			int num = 0;
			foreach (SvShipAllData value2 in UserDataManager.Ships.Values)
			{
				if (num >= list.Count)
				{
					break;
				}
				value2.sortie_index = list[num];
				num++;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// A static variant that starts quest 102 directly. Unlike Begin, it keeps every ship,
	/// including resource ships.
	/// </summary>
	public static void SetupTutorialRTS()
	{
		GameWork.s_btl_start_data = new BtlStartData();
		int questId = 102;
		QuestUtil.SetLastQuest(questId);
		List<SvShipAllData> list = new List<SvShipAllData>();
		foreach (SvShipAllData value in UserDataManager.Ships.Values)
		{
			list.Add(value);
		}
		SortieSelect.RestrictOneHero(list);
		SortieSelectWindow.SetSortiePlayerData(list, null);
		BtlStart.StartQuestBattle(questId);
	}
}
