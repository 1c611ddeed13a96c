/*
 * Shows one daily mission row in the achievement window: its name, description, progress, reward
 * text and item icon, plus a reward button that can be pressed only once the mission is complete.
 * SetWindow must come before any click. SetReward must come before SetComplete, because
 * SetComplete moves the icon that SetReward creates. CompareFunc lets a sorted list put rows with
 * a larger is_completed ahead of the others.
 */
using UnityEngine;

public class DailyEventCell : MonoBehaviour {

	[SerializeField] private UILabel m_name = null;
	[SerializeField] private UILabel m_description = null;
	[SerializeField] private UILabel m_progress = null;
	[SerializeField] private Transform m_reward_icon_button_root = null;
	[SerializeField] private Transform m_reward_icon_normal_root = null;
	[SerializeField] private UICustomLabel m_reward = null;
	[SerializeField] private UILabel m_reward_label = null;
	[SerializeField] private UICustomLabel m_reward_imcomplete = null;
	[SerializeField] private UILabel m_reward_imcomplete_label = null;
	
	[SerializeField] private GameObject	m_complete_button = null;
	[SerializeField] private GameObject	m_imcomplete_button = null;
	[SerializeField] private GameObject m_complete = null;
	[SerializeField] private UISprite m_complete_bg = null;
	[SerializeField] private UILabel m_complete_text = null;
	[SerializeField] private UIEventListener m_reward_button = null;
	[SerializeField] private UILabel m_reward_button_text = null;
	[SerializeField] private UISprite m_bg = null;
	
	private AchievementWindow m_window = null;
	private SvDailyMission m_mission = null;
	
	private ItemIcon m_item_icon = null;
	
	public static int CompareFunc(Transform a_trans, Transform b_trans)
	{
		// Rows missing a transform or a DailyEventCell compare as equal.
		if ((a_trans == null) || (b_trans == null))
			return 0;
		
		DailyEventCell a = a_trans.GetComponent<DailyEventCell>();
		DailyEventCell b = b_trans.GetComponent<DailyEventCell>();
		
		if ((a == null) || (b == null))
			return 0;
		
		return Compare(a.m_mission, b.m_mission);
	}
	
	private static int Compare(SvDailyMission a, SvDailyMission b)
	{
		if (a.is_completed != b.is_completed)
		{
			// Example: a with is_completed 0 and b with 1 gives 1, so b sorts first; equal values
			// return 0 and add no further order.
			return (b.is_completed - a.is_completed);
		}
		
		return 0;
	}
	
	public void Open()
	{
		
	}
	
	public void Close()
	{
		
	}
	
	void Start(){
		m_reward_button.onClick += new UIEventListener.VoidDelegate (OnClickButton);
	}
	
	void OnClickButton( GameObject obj ){
		SeManager.PlayJingle("ME_03",false);
		// Hands the mission and this row's object to the window, which requests the reward.
		m_window.GetDailyMissionReward(m_mission,this.gameObject);
	}
	
	public void SetWindow(AchievementWindow window, SvDailyMission mission)
	{
		m_window = window ;
		m_mission = mission;	
		m_reward_button_text.text = Localization.Get("DAILY_EVENT_REWARD_BUTTON");
	}
	
	public void SetName(string name)
	{
		m_name.text = name;
	}
	
	public void SetDescription(string description)
	{
		m_description.text = description;
	}
	
	public void SetProgress(int val,int max)
	{
		// Example: 3 and 5 show as 3/5.
		m_progress.text = val.ToString() + "/" + max.ToString();
	}
	
	public void SetReward(SvItemData[] items, bool is_campaign)
	{
		string a2 = string.Empty;
		// Each item appends × and its count, so counts 100 and 2 give ×100×2; during a campaign
		// each count is coloured before it is appended.
		foreach (var t in items)
		{
			int num = t.num;
			string str_num = num.ToString();
			if (is_campaign)
				ColorCode.ApplyColor_String(ref str_num, ColorType.CampaignNo);

			a2 = (a2 + "×" + str_num);
		}
		m_reward.SetTagText(a2);
		m_reward.alignment = NGUIText.Alignment.Left;
		
		m_reward_imcomplete.SetTagText(a2);
		m_reward_imcomplete.alignment = NGUIText.Alignment.Left;
		
		// Only the first item gets an icon, so items must hold at least one entry; each call
		// creates a new icon.
		m_item_icon = IconBase.Create<ItemIcon>(IconType.Item);
		m_item_icon.SetItem(items[0]);
		m_item_icon.SetNoneNumFlag(false);
		m_item_icon.SetButtonStyle(false);
		m_item_icon.SetDepth(5);
	}
	
	public void SetComplete(bool is_complete, bool is_new)
	{
		Transform root = null;
		
		if (is_complete)
		{
			m_bg.spriteName = "item_box_bg";
			m_reward_label.text = Localization.Get("DAILY_EVENT_COMPLETE_REWARD");
			m_complete_text.text = Localization.Get("DAILY_EVENT_COMPLETE");
			// A completed mission puts the icon beside the reward button; otherwise the icon goes
			// under the normal root, and the badge is shown only for a new mission.
			root = m_reward_icon_button_root;
			m_complete.SetActive(true);
		}
		else
		{
			m_bg.spriteName = "log_mail_bg_02";
			if (is_new)
			{
				m_complete_text.text = Localization.Get("DAILY_EVENT_NEW");
				m_complete.SetActive(true);
				m_complete_bg.spriteName = "log_ornament_04";
			}
			else
			{
				m_complete.SetActive(false);
			}
			m_reward_imcomplete_label.text = Localization.Get("DAILY_EVENT_NOTCOMPLETE_REWARD");
			root = m_reward_icon_normal_root;
		}
		
		Transform t = m_item_icon.transform;
		t.parent = root;
		// The icon is centred and set to unit scale under whichever root was picked.
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
		
		m_complete_button.SetActive(is_complete);
		m_imcomplete_button.SetActive(!is_complete);
		
		// The reward button is enabled only when the mission is complete.
		m_reward_button.gameObject.GetComponent<UIButton>().isEnabled = is_complete;
	}
}
