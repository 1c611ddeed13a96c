/// <summary>
/// Side of a battle player; the value is the player index (0 the player, 1 the enemy). ATTACK names
/// the player side where BtlMain fills the game parameters.
/// </summary>
public enum PLAYER_TYPE
{
	PLAYER = 0,
	ENEMY = 1,
	ATTACK = PLAYER,
}
