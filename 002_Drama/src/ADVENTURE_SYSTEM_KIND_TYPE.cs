/// <summary>
/// Kinds of the player's unlock records (UserDataManager.GetUnlockData).
/// </summary>
public enum ADVENTURE_SYSTEM_KIND_TYPE
{
	HERO = 6,
}
