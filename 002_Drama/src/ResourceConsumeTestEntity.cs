using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the resource consumption tests: sets the player's gems and a resource on the server
/// before the test, names the resource the test consumes (consume_type, use_amount; dbg_param_type
/// is the debug consume API's name of it) and checks gems and resource against what the test
/// expects afterwards.
/// </summary>
public class ResourceConsumeTestEntity : MonoBehaviour
{
	protected ConsumeType consume_type = ConsumeType.Gold;
	protected int use_amount;

	/// <summary>
	/// The resource as the debug consume API names it (the ConsumeType number), set by
	/// setting_test_param.
	/// </summary>
	protected string dbg_param_type = string.Empty;

	protected int expected_gem;
	protected int expected_resource;

	private ConnectBase m_connector = new ConnectBase();

	/// <summary>
	/// Sets the gems the player holds to gem, and waits for the reply.
	/// </summary>
	protected IEnumerator init_resource_gem(int gem)
	{
		return Send(DbgDbgUserDataRequest.Create("cp", gem, string.Empty), "gem");
	}

	/// <summary>
	/// Sets one figure of the player (gold, food...) to value, and waits for the reply.
	/// </summary>
	protected IEnumerator init_resource(TestDbgUserDataRequest.col_type type, int value)
	{
		return Send(TestDbgUserDataRequest.TestCreate(type, value), type.ToString());
	}

	/// <summary>
	/// Takes the test's consume_type into the debug API's parameter.
	/// </summary>
	protected void setting_test_param()
	{
		dbg_param_type = ((int)consume_type).ToString();
	}

	/// <summary>
	/// The gems and resource the test expects to see at its end.
	/// </summary>
	protected void check_resource(int gem, int resource)
	{
		expected_gem = gem;
		expected_resource = resource;
	}

	/// <summary>
	/// Whether the player holds the expected gems and resource now.
	/// </summary>
	protected bool check_resource()
	{
		return UserDataManager.Cp.cp_total == expected_gem && get_resource() == expected_resource;
	}

	/// <summary>
	/// How much of consume_type the player holds now.
	/// </summary>
	protected int get_resource()
	{
		SvUserParam param = UserDataManager.Param;
		switch (consume_type)
		{
			case ConsumeType.CP:         return UserDataManager.Cp.cp_total;
			case ConsumeType.Gold:       return param.gold;
			case ConsumeType.Food:       return param.food;
			case ConsumeType.Stamina:    return param.stamina;
			case ConsumeType.PvPCost:    return param.pvp_cost;
			case ConsumeType.GachaPoint: return param.free_gacha_point;
			case ConsumeType.DecoPoint:  return param.deco_point;
			default:                     return 0;
		}
	}

	private IEnumerator Send(ServerWebRequestFunctions request, string what)
	{
		bool done = false;
		m_connector.Request(request, (success, response) =>
		{
			if (!success)
			{
				IntegrationTest.Fail(gameObject, "ResourceConsumeTestEntity: " + what + " was not set");
				return;
			}
			done = true;
		}, false, true);
		while (!done)
		{
			yield return null;
		}
	}
}
