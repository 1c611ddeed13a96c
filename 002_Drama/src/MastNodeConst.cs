/// <summary>
/// Node name of the mast facility slot, the 31st entry of BtlFunc.s_btl_ship_obj_node_name (slot 30
/// is the mast for BtlFunc.IsMastObject).
/// </summary>
public static class MastNodeConst
{
	public static string s_mast_node_name = "_shipobj_mast_";
}
