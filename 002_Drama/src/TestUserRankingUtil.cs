using UnityEngine;

/// <summary>
/// Test helper: sets a player's PvP ranking points through the debug API and reads the PvP ranking.
/// isDone turns true when the reply is in; a failed request fails the running test.
/// </summary>
public class TestUserRankingUtil : MonoBehaviour
{
	// How many top players the ranking request asks for.
	private const int RANKING_TOP_NUM = 10;

	private ConnectBase m_connector = new ConnectBase();

	private bool m_done = true;

	public bool isDone { get { return m_done; } }

	/// <summary>
	/// The last ranking read by GetRankingInfo.
	/// </summary>
	public GameGetUserPvPRankingResponse ranking_resp { get; private set; }

	public void AddRankingPoint(long user_id, int point)
	{
		m_done = false;
		m_connector.Request(DbgDbgUserRankingRequest.Create(user_id, point), (success, response) =>
		{
			if (!success)
			{
				IntegrationTest.Fail(gameObject, "TestUserRankingUtil: the ranking points were not set");
				return;
			}
			m_done = true;
		}, false, true);
	}

	public void GetRankingInfo()
	{
		m_done = false;
		m_connector.Request(GameGetUserPvPRankingRequest.Create(RANKING_TOP_NUM), (success, response) =>
		{
			if (!success)
			{
				IntegrationTest.Fail(gameObject, "TestUserRankingUtil: the ranking was not read");
				return;
			}
			ranking_resp = response as GameGetUserPvPRankingResponse;
			m_done = true;
		}, false, true);
	}
}
