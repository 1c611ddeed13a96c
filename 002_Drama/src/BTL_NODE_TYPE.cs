/// <summary>
/// How an effect play follows its node (EffectPlayData.eff_node_type): GLOBAL stays where it
/// started; the POS kinds follow the node's position (the ROT ones its angle too, NO_ROT keep the
/// angle they were given); MATRIX follows the node's whole transform; the _SET kinds are placed
/// once and then left; HIT_CENT stays on the hit centre.
/// </summary>
public enum BTL_NODE_TYPE
{
	GLOBAL,
	POS,
	POS_ROT,
	POS_NO_ROT,
	POS_SET,
	POS_SET_ROT,
	POS_NO_ROT_SET,
	MATRIX,
	MATRIX_SET,
	HIT_CENT,
}
