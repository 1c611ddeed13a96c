/// <summary>
/// Which PvP log a PvPLogCell shows: a battle where the player was attacked, or one the player
/// attacked. Defence first, as the log window's first tab.
/// </summary>
public enum PVP_LOG_TYPE
{
	DEFENCE,
	ATTACK,
}
