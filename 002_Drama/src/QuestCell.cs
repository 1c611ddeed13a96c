using System;
using UnityEngine;

/// <summary>
/// One quest of a hub's quest window: title, stamina cost and the marks. Tapping the cell opens
/// its detail with the start button; the start button goes on to the sortie.
/// </summary>
public class QuestCell : MonoBehaviour
{
	public UISprite		m_bg;
	public UILabel		m_title;
	public UILabel		m_detail;
	public UISprite		m_stamina_bg;
	public UILabel		m_stamina;
	public GameObject	m_detail_root;		// shown while the cell is open
	public GameObject	m_button_start;		// UIButton with a collider, inside the detail
	public GameObject	m_clear_mark;
	public GameObject	m_new_mark;

	public Action<QuestCell> eventSelected;
	public Action<QuestCell> eventStart;

	private SvQuestAllData	m_user_quest;
	private SvQuestData		m_quest;

	public SvQuestAllData UserQuest { get { return m_user_quest; } }
	public SvQuestData Quest { get { return m_quest; } }

	void Awake()
	{
		UIEventListener.Get(gameObject).onClick = OnClickCell;
		UIEventListener.Get(m_button_start).onClick = OnClickStart;
	}

	public void Setup(SvQuestAllData user_quest)
	{
		m_user_quest = user_quest;
		m_quest = QuestUtil.GetBaseQuestByID(user_quest.quest_id);

		m_title.text = m_quest != null ? m_quest.title_text : string.Empty;
		m_detail.text = m_quest != null ? m_quest.detail_text : string.Empty;
		m_stamina.text = string.Format(Localization.Get("MAP_QUEST_STAMINA"), GetStaminaCost());
		m_clear_mark.SetActive(user_quest.is_cleared != 0);
		m_new_mark.SetActive(user_quest.is_new != 0);
		SetOpen(false);
	}

	/// <summary>
	/// The stamina the quest takes, after a stamina campaign of its area.
	/// </summary>
	public int GetStaminaCost()
	{
		if (m_quest == null)
		{
			return 0;
		}
		return CampaignUtil.GetCost(m_quest.stamina_cost, CampaignTypeDef.QUEST_REQ_STAMINA_RATE, m_quest.area_id);
	}

	public void SetOpen(bool is_open)
	{
		m_detail_root.SetActive(is_open);
	}

	public bool IsOpen { get { return m_detail_root.activeSelf; } }

	private void OnClickCell(GameObject go)
	{
		SeManager.PlaySelect();
		if (eventSelected != null)
		{
			eventSelected(this);
		}
	}

	private void OnClickStart(GameObject go)
	{
		SeManager.PlaySelect();
		if (eventStart != null)
		{
			eventStart(this);
		}
	}
}
