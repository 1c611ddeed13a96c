/// <summary>
/// Where an attack hit is placed: at the attacker's offset, or on the target.
/// </summary>
public enum ATK_TGT
{
	NONE,
	AREA_TARGET,
	AREA_TARGET_EXCEPT_MYSELF,
}
