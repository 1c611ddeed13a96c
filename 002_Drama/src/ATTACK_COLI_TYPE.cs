/// <summary>
/// Shape of an attack hit (AttackHitData.katati).
/// </summary>
public enum ATTACK_COLI_TYPE
{
	SPHERE,
	CIRCLE,
	CAPSULE,
	BOX,
}
