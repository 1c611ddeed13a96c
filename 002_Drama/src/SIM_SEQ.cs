/// <summary>
/// Steps of the island scenes (SimMain, FriendSimMain), run in declaration order: NONE, table load,
/// asset load, init, then play.
/// </summary>
public enum SIM_SEQ
{
	NONE,
	LOAD_TBL,
	LOAD,
	INIT,
	PLAY,
}
