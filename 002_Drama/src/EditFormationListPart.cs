using UnityEngine;

/// <summary>
/// A row of the formation list (and the current formation's header): the code name, the quest id
/// and template id of its placements, its fighting power, and marks for the formations chosen as
/// the test battle's attacker and defender.
/// </summary>
public class EditFormationListPart : EditListPart
{
	public UILabel m_quest_id;
	public UILabel m_template_id;
	public UILabel m_power;
	public GameObject m_mark_atk;
	public GameObject m_mark_def;

	public override void Init()
	{
		base.Init();
		SetQuestID(string.Empty);
		SetTemplateID(string.Empty);
		SetPower(-1);
		SetMartAtk(false);
		SetMartDef(false);
	}

	public void SetQuestID(string quest_id)
	{
		if (m_quest_id != null)
		{
			m_quest_id.text = quest_id;
		}
	}

	public void SetTemplateID(string template_id)
	{
		if (m_template_id != null)
		{
			m_template_id.text = template_id;
		}
	}

	/// <summary>
	/// A negative power (a formation without ships) shows as "-".
	/// </summary>
	public void SetPower(int power)
	{
		if (m_power != null)
		{
			m_power.text = (power < 0) ? "-" : power.ToString();
		}
	}

	public void SetMartAtk(bool is_mark)
	{
		if (m_mark_atk != null)
		{
			m_mark_atk.SetActive(is_mark);
		}
	}

	public void SetMartDef(bool is_mark)
	{
		if (m_mark_def != null)
		{
			m_mark_def.SetActive(is_mark);
		}
	}
}
