/// <summary>
/// Node of a battle object a position is taken from (BtlFunc.s_btl_node_name order, then the
/// ground).
/// </summary>
public enum BTL_NODE
{
	VECTOR = 0,
	CHEST = 1,
	WEAPON_R = 2,
	WEAPON_L = 3,
	GROUND = 4,
	NUM = 5,
}
