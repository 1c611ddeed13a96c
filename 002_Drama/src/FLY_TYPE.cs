/// <summary>
/// How a flying shot chooses its course (AttackFlyData.fly_type).
/// </summary>
public enum FLY_TYPE
{
	TARGET_POS,
	TARGET_BOM,
	TARGET_TAP,
	TARGET_OBJ,
	FORWARD,
}
