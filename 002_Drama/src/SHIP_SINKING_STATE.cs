/// <summary>
/// Sinking progress of a ship.
/// </summary>
public enum SHIP_SINKING_STATE
{
	NONE,
	SINKING,
	SINKED,
}
