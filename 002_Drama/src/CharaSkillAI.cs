/// <summary>
/// Fires a battle hero's active skill by itself: with TYPE_1 the skill is requested as soon as
/// it is ready, the hero may use it and its target check passes; with NONE the player fires it.
/// </summary>
public class CharaSkillAI
{
	private CharaHero		m_owner		= null;
	private SKILL_AI_TYPE	m_ai_type	= SKILL_AI_TYPE.NONE;

	public void Init(CharaHero owner)
	{
		m_owner = owner;
	}

	public void SetAIType(SKILL_AI_TYPE ai_type)
	{
		m_ai_type = ai_type;
	}

	/// <summary>
	/// Runs once per action cycle of the hero.
	/// </summary>
	public void Exec()
	{
		if (m_owner == null || m_ai_type != SKILL_AI_TYPE.TYPE_1)
		{
			return;
		}
		CharaSkillController controller = m_owner.m_skill_controller;
		if (controller == null || !controller.IsSkillReady())
		{
			return;
		}
		if (!m_owner.IsSkillConditionOK())
		{
			return;
		}
		if (controller.CheckSkillTarget() != CharaSkillController.CHECK_SKILL_TARGET_TYPE.OK)
		{
			return;
		}
		if (!controller.CheckTargetSkill(m_owner.m_tgt_object))
		{
			return;
		}
		controller.SetSkillReq();
	}
}
