/// <summary>
/// State of a mast facility (BtlObject.m_obj_mast_data).
/// </summary>
public enum BTL_MAST_STATE
{
	NONE,
	WAIT,
	DOWNED,
}
