/// <summary>
/// Start-up sequence of the home island and a friend's island, stepped in this order.
/// </summary>
public enum SIM_SEQ
{
	NONE,
	LOAD_TBL,
	LOAD,
	INIT,
	PLAY,
}
