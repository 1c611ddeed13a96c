/// <summary>
/// Part of a ship hull, used for part offsets and clash positions.
/// </summary>
public enum SHIP_PART_TYPE
{
	Head,
	Middle,
	Tail,
	Left,
	Right,
}
