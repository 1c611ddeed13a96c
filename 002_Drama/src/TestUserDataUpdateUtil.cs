using UnityEngine;

/// <summary>
/// Test helper: sets the player's figures on the server through the debug APIs. Each call sends one
/// request; isDone turns true when the reply is in (its user data is then merged into
/// UserDataManager by the connector). A failed request fails the running test.
/// </summary>
public class TestUserDataUpdateUtil : MonoBehaviour
{
	private ConnectBase m_connector = new ConnectBase();

	private bool m_done = true;

	public bool isDone { get { return m_done; } }

	/// <summary>
	/// Sets one figure (col_type names it) to value.
	/// </summary>
	public void UpdateUserData(TestDbgUserDataRequest.col_type type, int value)
	{
		Send(TestDbgUserDataRequest.TestCreate(type, value), type.ToString());
	}

	public void UpdateGold(int gold)
	{
		UpdateUserData(TestDbgUserDataRequest.col_type.gold, gold);
	}

	public void UpdateStamina(int stamina)
	{
		UpdateUserData(TestDbgUserDataRequest.col_type.stamina, stamina);
	}

	public void UpdateStaminaMax(int stamina_max)
	{
		UpdateUserData(TestDbgUserDataRequest.col_type.staminaMax, stamina_max);
	}

	public void UpdateLevel(int level)
	{
		UpdateUserData(TestDbgUserDataRequest.col_type.level, level);
	}

	/// <summary>
	/// Adds gems (bought ones) to what the player holds.
	/// </summary>
	public void AddGem(int gem)
	{
		Send(DbgDbgCpShopExecRequest.Create(gem), "gem");
	}

	private void Send(ServerWebRequestFunctions request, string what)
	{
		m_done = false;
		m_connector.Request(request, (success, response) =>
		{
			if (!success)
			{
				IntegrationTest.Fail(gameObject, "TestUserDataUpdateUtil: " + what + " was not updated");
				return;
			}
			m_done = true;
		}, false, true);
	}
}
