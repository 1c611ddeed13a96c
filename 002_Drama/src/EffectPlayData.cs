/// <summary>
/// Table record of one effect play (EffectPlayData.txt): which effect, when, where and how big.
/// </summary>
public class EffectPlayData : BinaryData
{
	public int eff_id;	// effect id (BtlEffectManager)
	public BTL_NODE_TYPE eff_node_type;	// how the effect follows its node
	public int eff_start_frame;	// table frame it starts on
	public int eff_end_frame;	// table frame it ends on, 0 = loops until ended
	public float off_x;
	public float off_y;
	public float off_z;
	public float rx;
	public float ry;
	public float rz;
	public float sx;
	public float sy;
	public float sz;
	public float speed;	// play speed
	public float fade;	// fade time when ended
	public int force;	// 1: not cancelled with the others
	public int no_chara_scale;	// 1: the owner's scale is not applied
	public int hit_range_scale;	// 1: the hit range scale is applied
	public int start_play_anim;	// 1: its animation plays on start
	public int start_play_anim_reverse;	// 1: ... reversed
}
