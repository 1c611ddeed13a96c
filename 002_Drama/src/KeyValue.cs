/// <summary>
/// Kinds of the player's unlock records (UserDataManager.GetUnlockData).
/// </summary>
public class KeyValue
{
	public enum TYPE
	{
		HERO = 6,
	}
}
