/// <summary>
/// Table record of one attack (AttackData.txt): the hits it checks, the shots it fires, its effects
/// and sounds.
/// </summary>
public class AttackData : BinaryData
{
	public int[] hit = new int[0];	// hit ids (AttackHitData), 0 = unused slot; BtlDef.ATTACK_HIT_ONE_MAX long
	public int[] fly = new int[0];	// fly ids (AttackFlyData), 0 = unused; BtlDef.ATTACK_FLY_ONE_MAX long
	public int[] eff_play = new int[0];	// effect play ids, 0 = unused; BtlDef.ATTACK_EFF_ONE_MAX long
	public string[] se_id = new string[0];	// sounds played on firing, "NONE" = empty
	public string hit_se;	// sound played on each target hit, "NONE" = none
	public int fly_hit;	// 1: the hits also reach flying units
	public int multi_hit;	// 1: each hit slot counts as its own hit (a target can take every slot)
	public int not_awake;	// 1: a hit does not wake the target ship's crew
}
