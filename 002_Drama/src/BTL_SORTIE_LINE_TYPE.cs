/// <summary>
/// Formation line of a ship; ShipManager indexes its three lines with this value, front first.
/// </summary>
public enum BTL_SORTIE_LINE_TYPE
{
	FRONT = 0,
	MIDDLE = 1,
	BACK = 2,
}
