/// <summary>
/// Table record of a crew member kind, found by crew id (ClCrewData.txt).
/// </summary>
public class ClCrewData : BinaryData
{
	public string at_mdl_id;	// model name under BtlDef.CHARA_MDL_PATH
}
