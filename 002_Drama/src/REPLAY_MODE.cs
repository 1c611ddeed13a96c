/// <summary>
/// Whether the replay controller records or replays the battle.
/// </summary>
public enum REPLAY_MODE
{
	NONE,
	RECORD,
	REPLAY,
}
