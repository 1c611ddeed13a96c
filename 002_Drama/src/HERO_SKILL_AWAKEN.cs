/// <summary>
/// SkillOneData.awaken: 1 marks a skill that opens with the hero's awakening.
/// </summary>
public enum HERO_SKILL_AWAKEN
{
	AWAKEN = 1,
}
