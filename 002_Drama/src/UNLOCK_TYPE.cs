/// <summary>
/// Kinds of the player's unlock records as the collection pages name them.
/// </summary>
public enum UNLOCK_TYPE
{
	HERO = 6,
}
