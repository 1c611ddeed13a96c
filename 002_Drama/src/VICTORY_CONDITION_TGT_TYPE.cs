/// <summary>
/// What a formation's victory condition aims at (BtlVictoryConditionData.tgt_type). It is sent and
/// saved as its number (SvVictoryCondition.cond_tgt, the formation CSV). NONE (the whole fleet
/// sunk) and CHARA_ALL (every soldier down) stand alone; the others name one ship, one of its
/// soldiers or one of its facilities.
/// </summary>
public enum VICTORY_CONDITION_TGT_TYPE
{
	NONE = 0,
	CHARA_ALL = 1,
	SHIP = 2,
	CHARA = 3,
	SHIP_OBJECT = 4,
}
