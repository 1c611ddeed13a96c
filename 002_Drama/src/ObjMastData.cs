/// <summary>
/// Mast state of a battle object (BtlObject.m_obj_mast_data); facilities on a mast node are masts.
/// </summary>
[System.Serializable]
public class ObjMastData
{
	public BTL_MAST_STATE mast_state;
	public int mast_idx;
	public int yard_idx;

	public void Init()
	{
		mast_state = BTL_MAST_STATE.NONE;
		mast_idx = -1;
		yard_idx = -1;
	}
}
