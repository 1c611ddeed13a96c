/// <summary>
/// Kind of a battle unit (ClUnitTypeData.unit_type); the value indexes
/// AttackPowerRate.unit_type_rate.
/// </summary>
public enum UNIT_TYPE
{
	NORMAL,
	FLY,
	HEALER,
	CANNONEER,
	MAX,
}
