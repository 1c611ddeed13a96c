/// <summary>
/// One passive effect of a hero skill (ClHeroSkillData.passive_data).
/// </summary>
[System.Serializable]
public class HeroSkillPassiveData
{
	public PASSIVE_SKILL_TYPE passive_type;
	public float passive_value;
	public PASSIVE_TGT passive_tgt;
	public STATUS_CHANGE passive_status_change;
}
