/// <summary>
/// Kind of a replay command.
/// </summary>
public enum REPLAY_CMD_TYPE
{
	NONE,
	RAND_SEED,
	SHIP_SPAWN,
	SHIP_CANNON,
	CHARA_SKILL,
	SHIP_ALL_ATTACK,
}
