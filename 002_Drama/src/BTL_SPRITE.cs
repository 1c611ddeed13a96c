/// <summary>
/// Pooled battle sprite kinds. The first five are the BtlSpriteManager pools (its five
/// SpriteSetupData); the HPGAUGE names pick the HP bar a unit shows.
/// </summary>
public enum BTL_SPRITE
{
	HP_BAR_ATTACK = 0,
	HP_BAR_DEFENSE = 1,
	HP_BAR_LEADER_ATTACK = 2,
	HP_BAR_LEADER_DEFENSE = 3,
	TARGET_CURSOR = 4,
	NONE = -1,
	HPGAUGE_1_ATK = HP_BAR_LEADER_ATTACK,
	HPGAUGE_1_DEF = HP_BAR_LEADER_DEFENSE,
	HPGAUGE_2_ATK = HP_BAR_ATTACK,
	HPGAUGE_2_DEF = HP_BAR_DEFENSE,
}
