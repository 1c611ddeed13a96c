/// <summary>
/// Kind of a battle object (BtlObject.m_obj_type).
/// </summary>
public enum BTL_OBJ_TYPE
{
	CHARA,
	SHIP_OBJ,
	MONSTER,
	MOTHER_CANNON,
}
