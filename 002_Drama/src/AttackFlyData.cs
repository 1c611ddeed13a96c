/// <summary>
/// Table record of one flying shot (AttackFlyData.txt): its model, flight, targets and what it does
/// on arrival.
/// </summary>
public class AttackFlyData : BinaryData
{
	public string mdl;	// shot model (BtlDef.FLY_MDL_PATH), "" = no model
	public FLY_TYPE fly_type;	// how the course is chosen
	public FLY_TGT_TYPE tgt_type;	// who the shot looks for
	public int tgt_count;	// how many targets an ALL/RANDOM search takes, 0 = no limit
	public int wait;	// frames before the shot leaves
	public float speed;	// horizontal speed
	public float speed_y;	// upward start speed (used when the course is not computed)
	public float gravity;	// downward acceleration, 0 = straight flight
	public float life_time;	// seconds of flight before the shot ends, 0 = until it lands
	public float dist;	// reach of the shot
	public float dist_h_min;	// height range the shot can reach
	public float dist_h_max;
	public float tgt_offset_tate;	// TARGET_POS: aim point ahead of the cannon
	public float tgt_offset_yoko;	// TARGET_POS: aim point to the side
	public float hit_radius;	// distance at which a homing shot strikes its target
	public int hit_at_id;	// AttackData id checked where the shot strikes, 0 = none
	public int bom_at_id;	// AttackData id fired from where the shot lands, 0 = none
	public int eff_fly;	// effect play id following the shot
	public int eff_bom;	// effect play id shown where it lands
	public int no_kabe_coli;	// 1: passes through walls
}
