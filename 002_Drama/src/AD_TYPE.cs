/// <summary>
/// Attack or defence role of a battle player (player 0 always takes ATTACK). AD_A and AD_D are
/// short aliases.
/// </summary>
public enum AD_TYPE
{
	ATTACK = 0,
	DEFENSE = 1,
	AD_A = ATTACK,
	AD_D = DEFENSE,
}
