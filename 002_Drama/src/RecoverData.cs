/// <summary>
/// Table record of one recovery reward (RecoverData.txt, id = RECOVER_DATA).
/// </summary>
public class RecoverData : BinaryData
{
	public RECOVER_TYPE rc_type;
	public float val;	// amount
}
