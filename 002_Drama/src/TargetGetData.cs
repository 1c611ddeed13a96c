/// <summary>
/// Conditions of one target search (BtlTargetSearch).
/// </summary>
[System.Serializable]
public class TargetGetData
{
	public ATK_TYPE atk_type;	// range class of the searcher
	public BTL_MOVE_TYPE atk_move_type;
	public SEARCH_TYPE search_type;
	public BTL_TGT_TYPE tgt_type;
	public bool tgt_any;	// true: any object when none of tgt_type is found
	public OBJ_FIND_TYPE find_type;
	public ColorTypeDef find_color_type;	// ALL (or NONE) = any colour
	public float search_range_out;	// < 0 = no limit
	public float search_range_in;	// <= 0 = no limit
	public float search_h_max;
	public float search_h_min;
	public float deg;	// search arc in degrees, < 0 = all round
	public float my_rot_y;	// angle the arc is centred on
}
