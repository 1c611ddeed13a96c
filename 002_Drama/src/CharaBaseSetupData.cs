using UnityEngine;

/// <summary>
/// Where and as what a character enters the battle (BtlPlayer.AddCharaJob hands it to
/// CharaBase.Setup).
/// </summary>
public class CharaBaseSetupData
{
	public BtlUnitOneData unit_data;	// its id and values
	public int ship_idx;				// its own ship
	public int ride_pl_idx = -1;		// ship it stands on at the start, -1 = its own ship
	public int ride_ship_idx = -1;
	public int cell_idx = -1;			// grid cell it starts on, -1 = at pos
	public Vector3 pos;					// start position
	public Transform parent;			// null = the ship it stands on
	public float spawn_time;			// seconds before it can act
	public Team team;
	public int team_idx;
	public float remain_hp_rate = 1f;	// share of its HP it starts with
	public bool item_drop;				// drops an item when it falls
}
