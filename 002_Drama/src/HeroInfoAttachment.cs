using UnityEngine;

/// <summary>
/// The lower parts of a hero's info: its crew slots and its skill list.
/// </summary>
public class HeroInfoAttachment : MonoBehaviour
{
	[SerializeField] private HeroCrewSlot		m_crew_slot		= null;
	[SerializeField] private HeroInfoSkillList	m_skill_list	= null;

	public HeroCrewSlot			CrewSlot	{ get { return m_crew_slot; } }
	public HeroInfoSkillList	SkillList	{ get { return m_skill_list; } }
}
