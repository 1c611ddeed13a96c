using UnityEngine;

/// <summary>
/// One line of the awakening quest window: either the awakening story, marked done once a quest
/// of it was entered, or one awakening quest with the button that jumps to it while it can be
/// played.
/// </summary>
public class HeroAwokenQuestWindowCell : MonoBehaviour
{
	[SerializeField] private UILabel	m_title			= null;
	[SerializeField] private GameObject	m_done_mark		= null;
	[SerializeField] private GameObject	m_quest_button	= null;

	private SvQuestData m_quest = null;

	public GameObject QuestButton { get { return m_quest_button; } }

	private void Awake()
	{
		UIEventListener.Get(m_quest_button).onClick = OnClickQuest;
	}

	/// <summary>
	/// The awakening story line.
	/// </summary>
	public void SetupDrama(bool is_done)
	{
		m_quest = null;
		m_title.text = Localization.Get("AWOKEN_QUEST_DIALOG_DRAMA");
		m_done_mark.SetActive(is_done);
		m_quest_button.SetActive(false);
	}

	/// <summary>
	/// One awakening quest; its button shows only while the quest can be played.
	/// </summary>
	public void SetupQuest(SvQuestData quest)
	{
		m_quest = quest;
		m_title.text = quest.title_text;
		bool done = UserDataManager.Quests.ContainsKey(quest.id);
		bool playable = QuestUtil.CanPlayQuest(quest.id);
		m_done_mark.SetActive(done && !playable);
		m_quest_button.SetActive(playable);
	}

	private void OnClickQuest(GameObject go)
	{
		if (m_quest == null)
		{
			return;
		}
		SeManager.PlaySelect();
		// The window goes first, leaving the jump's question alone over the scene.
		HeroAwokenQuestWindow window = GetComponentInParent<HeroAwokenQuestWindow>();
		if (window != null)
		{
			window.Close();
		}
		QuestUtil.JumpQuestMap(m_quest.id, true, DIALOG_KIND.QUEST_JUMP_SKILL_CONFIRM);
	}
}
