using UnityEngine;

/// <summary>
/// Test helper: gives the player new heroes or crews (by master id) through the debug API. isDone
/// turns true when the reply is in; a failed request fails the running test.
/// </summary>
public class TestUserDataAddtionUtil : MonoBehaviour
{
	// The debug API's unit kinds (ITEM_KIND numbers): 6 heroes, 7 crews.
	private const int ADDITION_HERO = 6;
	private const int ADDITION_CREW = 7;

	private ConnectBase m_connector = new ConnectBase();

	private bool m_done = true;

	public bool isDone { get { return m_done; } }

	public void AddUserDataHero(int[] hero_ids)
	{
		Send(ADDITION_HERO, hero_ids, "heroes");
	}

	public void AddUserDaraCrew(int[] crew_ids)
	{
		Send(ADDITION_CREW, crew_ids, "crews");
	}

	private void Send(int type, int[] ids, string what)
	{
		m_done = false;
		m_connector.Request(DbgDbgUserAdditionShortcutRequest.Create(type, ids), (success, response) =>
		{
			if (!success)
			{
				IntegrationTest.Fail(gameObject, "TestUserDataAddtionUtil: " + what + " were not added");
				return;
			}
			m_done = true;
		}, false, true);
	}
}
