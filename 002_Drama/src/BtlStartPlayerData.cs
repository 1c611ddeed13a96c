using UnityEngine;

/// <summary>
/// One side of a battle: where its fleet starts and the ships in it.
/// </summary>
public class BtlStartPlayerData
{
	public Vector3 init_pos;			// fleet origin
	public float init_dir;				// fleet heading (degrees around Y)
	public int active_ship_idx;			// ship selected first
	public BtlStartShipData[] ship_data;
	public AD_TYPE hero_ad_type;		// set by BtlMain: player 0 ATTACK, player 1 DEFENSE
	public bool ship_atk;				// set by BtlMain from BtlStartData.is_player_atk
	public SvFriendProfileData helper_data;	// helper hero's owner, null = no helper
}
