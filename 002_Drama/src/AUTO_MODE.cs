/// <summary>
/// Auto play of the player side. NONE is the only value that leaves the player's cannons to the
/// player.
/// </summary>
public enum AUTO_MODE
{
	NONE,
	OFF,
	ON,
}
