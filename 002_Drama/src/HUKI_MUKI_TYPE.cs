/// <summary>
/// Knock-back direction: along the attack angle, or away from the hit centre.
/// </summary>
public enum HUKI_MUKI_TYPE
{
	ANGLE,
	CIRCLE,
}
