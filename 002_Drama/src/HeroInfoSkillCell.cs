using UnityEngine;

/// <summary>
/// One skill in a hero's info: name and explanation, and on a skill that opens with awakening the
/// button to the awakening quests (usable until the hero is awoken).
/// </summary>
public class HeroInfoSkillCell : MonoBehaviour
{
	[SerializeField] private UILabel	m_title				= null;
	[SerializeField] private UILabel	m_caption			= null;
	[SerializeField] private GameObject	m_awoke_quest_button	= null;	// carries a UIButton

	private int m_hero_id = 0;

	public GameObject AwokeQuestButton { get { return m_awoke_quest_button; } }

	private void Awake()
	{
		UIEventListener.Get(m_awoke_quest_button).onClick = OnClickAwokeQuest;
	}

	public void Setup(int hero_id, SkillOneData skill, bool awoken)
	{
		m_hero_id = hero_id;
		SvHeroSkillData skill_data;
		BaseDataManager.GetBaseData().heroSkillList.TryGetValue(skill.skill_id, out skill_data);
		bool awaken_skill = (skill.awaken == (int)HERO_SKILL_AWAKEN.AWAKEN);
		// A skill not opened yet is drawn in the shortage colour.
		ColorType color = (awaken_skill && !awoken) ? ColorType.LessResource : ColorType.ValletorBlack;
		m_title.text = ColorCode.GetTextColorCode((skill_data != null) ? skill_data.name : string.Empty, color);
		m_caption.text = ColorCode.GetTextColorCode((skill_data != null) ? skill_data.explanation : string.Empty, color);

		m_awoke_quest_button.SetActive(awaken_skill);
		UIButton button = m_awoke_quest_button.GetComponent<UIButton>();
		if (button != null)
		{
			button.isEnabled = awaken_skill && !awoken;
		}
	}

	private void OnClickAwokeQuest(GameObject go)
	{
		UIButton button = m_awoke_quest_button.GetComponent<UIButton>();
		if (button != null && !button.isEnabled)
		{
			return;
		}
		SeManager.PlaySelect();
		// The window is the scene's interface: made in its group, it goes with the scene.
		UIManager.BeginGroup(SceneManager.CurrentScene.name);
		HeroAwokenQuestWindow.AwaokenQuestData(m_hero_id);
		UIManager.EndGroup();
	}
}
