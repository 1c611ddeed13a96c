/// <summary>
/// One passive effect of a facility (ClShipObjectData.passive_data).
/// </summary>
[System.Serializable]
public class SkillPassiveOneData
{
	public PASSIVE_TYPE passive_type;
	public float passive_value;
	public PASSIVE_TGT passive_tgt;
	public STATUS_CHANGE passive_status_change;
}
