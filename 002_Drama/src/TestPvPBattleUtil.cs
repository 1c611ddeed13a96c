using UnityEngine;

/// <summary>
/// Test helper: plays one PvP battle through the server calls alone (no battle scene): it asks for
/// an opponent, starts the battle against them and ends it won or lost. isDone turns true when the
/// end's reply is in; a failed request fails the running test.
/// </summary>
public class TestPvPBattleUtil : MonoBehaviour
{
	private ConnectBase m_connector = new ConnectBase();

	private bool m_done = true;

	public bool isDone { get { return m_done; } }

	/// <summary>
	/// The opponent search is the ready_count-th of the session (each costs more gold); the battle
	/// ends won when is_success is set.
	/// </summary>
	public void PvPOneBattlePlay(int ready_count, bool is_success)
	{
		m_done = false;
		m_connector.Request(GameReadyPvPBattleRequest.Create(0L, ready_count), (ready_ok, ready_response) =>
		{
			if (!ready_ok)
			{
				Failed("no opponent was found");
				return;
			}
			GameReadyPvPBattleResponse ready = ready_response as GameReadyPvPBattleResponse;
			m_connector.Request(GameStartPvPBattleRequest.Create(ready.opponent_data.param.user_id), (start_ok, start_response) =>
			{
				if (!start_ok)
				{
					Failed("the battle did not start");
					return;
				}
				GameStartPvPBattleResponse start = start_response as GameStartPvPBattleResponse;
				m_connector.Request(GameEndPvPBattleRequest.Create(start.pvp_battle_id, is_success ? 1 : 0, 0, 0), (end_ok, end_response) =>
				{
					if (!end_ok)
					{
						Failed("the battle did not end");
						return;
					}
					m_done = true;
				}, false, true);
			}, false, true);
		}, false, true);
	}

	private void Failed(string what)
	{
		IntegrationTest.Fail(gameObject, "TestPvPBattleUtil: " + what);
	}
}
