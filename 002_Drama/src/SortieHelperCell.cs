using System;
using UnityEngine;

/// <summary>
/// One player who can lend a hero to a quest (sortie_helper_button_cell): name, level, the hero
/// lent, whether it is a friend, and a mark while chosen.
/// </summary>
public class SortieHelperCell : MonoBehaviour
{
	// SvFriendProfileData.status of a friend.
	private const int STATUS_FRIEND = 3;

	public UILabel		m_name;
	public UILabel		m_level;
	public Transform	m_hero_icon_root;
	public GameObject	m_friend_mark;
	public GameObject	m_selected_mark;

	public Action<SortieHelperCell> eventClicked;

	private SvFriendProfileData m_helper;

	public SvFriendProfileData Helper { get { return m_helper; } }

	void Awake()
	{
		UIEventListener.Get(gameObject).onClick = OnClickCell;
	}

	public void Setup(SvFriendProfileData helper)
	{
		m_helper = helper;
		m_name.text = helper.name;
		m_level.text = string.Format(Localization.Get("COMMON_ICON_LEVEL"), helper.level);
		m_friend_mark.SetActive(helper.status == STATUS_FRIEND);

		HeroIcon icon = HeroIcon.Create();
		icon.SetFriendHero(helper);
		icon.SetButtonStyle(false);
		icon.SetActiveCollider(false);
		icon.transform.parent = m_hero_icon_root;
		icon.transform.localPosition = Vector3.zero;
		icon.transform.localScale = Vector3.one;

		SetSelected(false);
	}

	public void SetSelected(bool selected)
	{
		m_selected_mark.SetActive(selected);
	}

	private void OnClickCell(GameObject go)
	{
		SeManager.PlaySelect();
		if (eventClicked != null)
		{
			eventClicked(this);
		}
	}
}
