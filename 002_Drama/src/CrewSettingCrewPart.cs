using UnityEngine;

/// <summary>
/// Crew side of the crew setting screen: the list of free crew members and the buttons that act on
/// the one picked (set it to the hero, reinforce it, dismiss it) through the confirm dialog, plus
/// the sell part for selling several.
/// </summary>
public class CrewSettingCrewPart : MonoBehaviour
{
	[SerializeField] private CrewSettingCrewList	m_crew_list			= null;
	[SerializeField] private CrewSellPart			m_sell_part			= null;
	[SerializeField] private UIButton				m_set_button		= null;
	[SerializeField] private UIButton				m_reinforce_button	= null;
	[SerializeField] private UIButton				m_fire_button		= null;
	[SerializeField] private UILabel				m_set_label			= null;
	[SerializeField] private UILabel				m_reinforce_label	= null;
	[SerializeField] private UILabel				m_fire_label		= null;
	[SerializeField] private UILabel				m_crew_count		= null;
	[SerializeField] private GameObject				m_select_frame		= null;	// highlight of the whole list
	[SerializeField] private UISprite				m_info_eff			= null;

	private long m_selected_user_crew_id = 0;

	public CrewSettingCrewList	CrewList	{ get { return m_crew_list; } }
	public CrewSellPart			SellPart	{ get { return m_sell_part; } }

	/// <summary>
	/// The crew picked in the list, 0 for none.
	/// </summary>
	public long SelectedUserCrewID
	{
		get { return m_selected_user_crew_id; }
		set { m_selected_user_crew_id = value; }
	}

	private void Awake()
	{
		UIEventListener.Get(m_set_button.gameObject).onClick		= OnSetButton;
		UIEventListener.Get(m_reinforce_button.gameObject).onClick	= OnReinforceButton;
		UIEventListener.Get(m_fire_button.gameObject).onClick		= OnFireButton;
		m_set_label.text		= Localization.Get("CREW_SET_SET");
		m_reinforce_label.text	= Localization.Get("CREW_SET_REINFORCE");
		m_fire_label.text		= Localization.Get("CREW_SET_FIRE");
	}

	public void Setup()
	{
		m_selected_user_crew_id = 0;
		m_crew_list.Setup(this);
		m_sell_part.Setup(this);
		SetEff(false);
		SetSelectFrame(false);
		SetButton(-1);
	}

	/// <summary>
	/// Builds the list again after the crews changed; the pick stays if that crew is still free.
	/// </summary>
	public void Reset()
	{
		m_crew_list.Refresh();
		if (m_crew_list.Find(m_selected_user_crew_id) == null)
		{
			m_selected_user_crew_id = 0;
		}
		if (m_selected_user_crew_id != 0 && m_crew_list.SelectOpt.m_select_max <= 1)
		{
			m_crew_list.SelectIndex(m_crew_list.Crews.IndexOf(m_crew_list.Find(m_selected_user_crew_id)));
		}
		SetButton(-1);
	}

	/// <summary>
	/// Picks the list entry at index (-1 keeps the pick as it is) and updates the buttons for the
	/// pick and the hero's slots.
	/// </summary>
	public void SetButton(int index)
	{
		if (index >= 0 && index < m_crew_list.Crews.Count)
		{
			m_crew_list.SelectIndex(index);
			m_selected_user_crew_id = m_crew_list.Crews[index].UserData.user_crew_id;
		}

		bool sell_mode = (m_sell_part.m_select_mode == CrewSellPart.SelectMode.Sell);
		bool has_crew = !sell_mode && UserDataManager.Crews.ContainsKey(m_selected_user_crew_id);

		bool can_set = false;
		bool can_reinforce = false;
		if (has_crew)
		{
			long user_hero_id = CrewSettingWindow.Instance.SelectedUserHeroID;
			bool has_room = UserDataManager.Heroes.ContainsKey(user_hero_id) &&
				HeroUtil.GetCrewNum(user_hero_id) < HeroUtil.GetCrewCapacity(user_hero_id);
			bool overwrite = UserDataManager.Crews.ContainsKey(CrewSettingWindow.Instance.HeroPart.SelectedUserCrewID);
			can_set = has_room || overwrite;
			can_reinforce = UserDataManager.Crews[m_selected_user_crew_id].level < CrewUtil.GetCrewMaxLevel(1);
		}
		m_set_button.isEnabled			= can_set;
		m_reinforce_button.isEnabled	= can_reinforce;
		m_fire_button.isEnabled			= has_crew;

		m_crew_count.text = string.Format(Localization.Get("CREW_SET_CREW_COUNT"), CrewUtil.GetUnsetCrewCount(), UserDataManager.Param.crew_max);
	}

	/// <summary>
	/// Called by the list when the single pick changed (0 when taken back).
	/// </summary>
	public void OnSelectCrew(long user_crew_id)
	{
		m_selected_user_crew_id = user_crew_id;
		CrewSettingWindow.Instance.Dialog.Close();
		SetButton(-1);
	}

	public void SetEff(bool active)
	{
		m_info_eff.gameObject.SetActive(active);
	}

	/// <summary>
	/// Highlights the whole list (where the next pick goes).
	/// </summary>
	public void SetSelectFrame(bool active)
	{
		m_select_frame.SetActive(active);
	}

	/// <summary>
	/// Highlights one crew of the list; -1 clears.
	/// </summary>
	public void SetSelectFrameCrew(long user_crew_id)
	{
		m_crew_list.SetSelectFrameCrew(user_crew_id);
	}

	public void TutorialSealedButtons()
	{
		SetButtonsCollider(false);
	}

	public void TutorialReleaseButtons()
	{
		SetButtonsCollider(true);
	}

	private void SetButtonsCollider(bool enable)
	{
		m_set_button.gameObject.collider.enabled		= enable;
		m_reinforce_button.gameObject.collider.enabled	= enable;
		m_fire_button.gameObject.collider.enabled		= enable;
		m_crew_list.SetIconsEnable(enable);
	}

	private void OnSetButton(GameObject go)
	{
		if (!m_set_button.isEnabled) return;
		SeManager.PlaySelect();
		CrewSettingWindow.Instance.Dialog.OpenSetCrew(m_selected_user_crew_id);
	}

	private void OnReinforceButton(GameObject go)
	{
		if (!m_reinforce_button.isEnabled) return;
		SeManager.PlaySelect();
		CrewSettingWindow.Instance.Dialog.OpenReinforceFreeCrew(m_selected_user_crew_id);
	}

	private void OnFireButton(GameObject go)
	{
		if (!m_fire_button.isEnabled) return;
		SeManager.PlaySelect();
		CrewSettingWindow.Instance.Dialog.OpenFireCrew(m_selected_user_crew_id);
	}
}
