/// <summary>
/// Values the server uses in its records.
/// </summary>
public static class NetworkDefine
{
	/// <summary>
	/// Item categories of the training and evolution materials (SvItemData.category).
	/// </summary>
	public enum Category
	{
		PARTS_ATTACK	= 100,	// training material (exp)
		MEDAL_DEVELOP	= 200,	// evolution material
		MEDAL_ENEMYSAL	= 300,	// training material (crew slot)
	}

	/// <summary>
	/// SvUserHeroData.is_locked.
	/// </summary>
	public enum LOCK_STATUS
	{
		UNLOCK	= 0,
		LOCK	= 1,
	}
}
