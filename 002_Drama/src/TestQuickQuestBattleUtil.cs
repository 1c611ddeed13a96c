using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Test helper: a quest battle through the server calls alone (no battle scene), as the map's
/// quest skip does: StartQuestBattle starts it with the ships, EndQuestBattle ends it won.
/// get_responsed is false while a call is under way and true once its reply is in; a failed
/// request fails the running test.
/// </summary>
public class TestQuickQuestBattleUtil : MonoBehaviour
{
	private ConnectBase m_connector = new ConnectBase();

	private SvShipAllData[] m_ships = new SvShipAllData[0];
	private long m_quest_battle_id;

	public bool get_responsed { get; private set; }

	public void StartQuestBattle(int quest_id, SvShipAllData[] ships)
	{
		get_responsed = false;
		m_ships = ships ?? new SvShipAllData[0];
		m_connector.Request(GameStartQuestBattleRequest.Create(quest_id, Join(m_ships, s => s.key.ToString()), 0), (success, response) =>
		{
			if (!success)
			{
				IntegrationTest.Fail(gameObject, "TestQuickQuestBattleUtil: quest " + quest_id + " did not start");
				return;
			}
			m_quest_battle_id = ((GameStartQuestBattleResponse)response).quest_battle_id;
			get_responsed = true;
		}, false, true);
	}

	/// <summary>
	/// Ends the started battle won, the ships where they set out.
	/// </summary>
	public void EndQuestBattle()
	{
		get_responsed = false;
		// The ships that carry a hero, for the hero lists.
		List<SvShipAllData> heroes = new List<SvShipAllData>();
		foreach (SvShipAllData ship in m_ships)
		{
			if (ship.soldiers != null && ship.soldiers.Length > 0 && ship.soldiers[0].hero != null)
			{
				heroes.Add(ship);
			}
		}
		GameEndQuestBattleRequest request = GameEndQuestBattleRequest.Create(m_quest_battle_id, 1, 0, 0, 0,
			Join(m_ships, s => s.key.ToString()),
			Join(m_ships, s => s.atk_pos_x.ToString()), Join(m_ships, s => s.atk_pos_y.ToString()),
			Join(m_ships, s => s.ship_id.ToString()), Join(m_ships, s => s.level.ToString()),
			Join(heroes.ToArray(), s => s.soldiers[0].hero.hero_id.ToString()), Join(heroes.ToArray(), s => s.soldiers[0].hero.level.ToString()),
			0, 0);
		m_connector.Request(request, (success, response) =>
		{
			if (!success)
			{
				IntegrationTest.Fail(gameObject, "TestQuickQuestBattleUtil: the quest battle did not end");
				return;
			}
			get_responsed = true;
		}, false, true);
	}

	private static string Join(SvShipAllData[] ships, System.Func<SvShipAllData, string> value)
	{
		string[] values = new string[ships.Length];
		for (int i = 0; i < ships.Length; i++)
		{
			values[i] = value(ships[i]);
		}
		return string.Join("_", values);
	}
}
