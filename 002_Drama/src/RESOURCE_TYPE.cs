/// <summary>
/// A currency the player receives or spends, as reported to tracking.
/// </summary>
public enum RESOURCE_TYPE
{
	GOLD,
	FOOD,
	CP,
}
