/// <summary>
/// Table record of one attack hit (AttackHitData.txt): its shape, frames, damage and side effects.
/// </summary>
public class AttackHitData : BinaryData
{
	public HIT_TGT hit_target;	// who can be struck
	public ATK_TGT atk_tgt;	// where the shape is placed (NONE: at the attacker's offset)
	public ATTACK_COLI_TYPE katati;	// shape
	public float radius;
	public float height;	// capsule length or box depth
	public float width;	// box width
	public float y_min;	// height range relative to the shape centre
	public float y_max;
	public float off_x;	// offset from the attacker, turned by its angle
	public float off_y;
	public float off_z;
	public float rot_y;	// extra capsule angle
	public int start_f;	// first and last frame (table frames) the hit is live
	public int end_f;
	public DAMAGE_TYPE damage_type;
	public int damage;	// base damage, percent for PERCENT, points for DIRECT
	public int rand_percent;	// +- random spread in percent
	public float unit_damage;	// rate against ground units
	public float fly_damage;	// rate against flying units
	public float obj_damage;	// rate against ship facilities
	public float monster_damage;	// rate against monsters
	public int status_change;	// StatusChangeData id given to the target, 0 = none
	public int[] damage_eff_obj = new int[0];	// effect play ids shown on a struck facility
	public int damage_eff;	// effect play id shown on a struck unit
	public HUKI_MUKI_TYPE huki_type;	// knock-back direction
	public float huki;	// knock-back distance of a struck unit
	public float yure;	// shake given to the struck ship
	public float osi;	// push given to the struck ship
}
