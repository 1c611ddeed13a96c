/// <summary>
/// What is turned into gems when a resource runs short. The value is the id of the exchange row
/// in the base data (cpExchangeList), read by ResourceConsumeManager.GetExchangeResult.
/// </summary>
public enum ExchangeType
{
	GOLD = 1,
	FOOD = 2,
	TIME = 3,
}
