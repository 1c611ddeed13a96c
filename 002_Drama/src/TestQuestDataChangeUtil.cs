using UnityEngine;

/// <summary>
/// Test helper: changes the player's quests through the debug API. isDone turns true when the reply
/// (with the quests as they are now) is in; a failed request fails the running test.
/// </summary>
public class TestQuestDataChangeUtil : MonoBehaviour
{
	private ConnectBase m_connector = new ConnectBase();

	private bool m_done = true;

	public bool isDone { get { return m_done; } }

	/// <summary>
	/// Marks every quest on offer cleared, which opens the quests that follow them.
	/// </summary>
	public void CrearAllQuest()
	{
		m_done = false;
		m_connector.Request(DbgDbgClearUserQuestRequest.Create(), (success, response) =>
		{
			if (!success)
			{
				IntegrationTest.Fail(gameObject, "TestQuestDataChangeUtil: the quests were not cleared");
				return;
			}
			m_done = true;
		}, false, true);
	}
}
