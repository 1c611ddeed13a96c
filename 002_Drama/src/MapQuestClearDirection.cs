using System;
using UnityEngine;

/// <summary>
/// Result direction shown over the map: an optional clear banner, hard-mode mark and stars, the
/// quest title, a message, a season caption and the rewards. A tap after the opening animation closes
/// it and answers the closed callback with OK. The PvP ranking reward uses it with no clear, stars or
/// quest: only the message, the season name and the rewards.
/// </summary>
public class MapQuestClearDirection : WindowContentBase
{
	private const string PREFAB_PATH = "Assets/Resources/Prefabs/Interfaces/Map/map_quest_clear_direction.prefab";

	[SerializeField] private GameObject m_clear_root = null;
	[SerializeField] private GameObject m_hard_mark = null;
	[SerializeField] private GameObject[] m_stars = null;
	[SerializeField] private GameObject[] m_star_lits = null;
	[SerializeField] private UILabel m_quest_title = null;
	[SerializeField] private UILabel m_message = null;
	[SerializeField] private UILabel m_season = null;
	[SerializeField] private UIGrid m_reward_grid = null;
	[SerializeField] private UIEventListener m_tap_area = null;
	[SerializeField] private Animation m_animation = null;

	private Action<WindowResponse.Reply> m_closed = null;

	/// <summary>
	/// Creates and opens the direction. star_max star slots are shown (none for 0), the first
	/// star_num of them lit; a quest_id above 0 shows that quest's title.
	/// </summary>
	public static MapQuestClearDirection Open(bool is_clear, bool is_hard, int star_num, int star_max,
		Action<WindowResponse.Reply> closed, string message, int quest_id)
	{
		var direction = WindowBase.Create<MapQuestClearDirection>(PREFAB_PATH, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		direction.m_closed = closed;
		direction.Setup(is_clear, is_hard, star_num, star_max, message, quest_id);
		direction.Open();
		return direction;
	}

	protected override void Awake()
	{
		base.Awake();
		m_tap_area.onClick = OnClickTap;
		m_season.text = string.Empty;
	}

	private void Setup(bool is_clear, bool is_hard, int star_num, int star_max, string message, int quest_id)
	{
		m_clear_root.SetActive(is_clear);
		m_hard_mark.SetActive(is_hard);

		for (int i = 0; i < m_stars.Length; i++)
		{
			m_stars[i].SetActive(i < star_max);
		}
		for (int i = 0; i < m_star_lits.Length; i++)
		{
			m_star_lits[i].SetActive(i < star_num);
		}

		m_quest_title.text = string.Empty;
		if (quest_id > 0)
		{
			var quest = QuestUtil.GetBaseQuestByID(quest_id);
			if (quest != null)
			{
				m_quest_title.text = quest.title_text;
			}
		}

		m_message.text = message ?? string.Empty;
	}

	/// <summary>
	/// Lays out one item icon per reward.
	/// </summary>
	public void SetRewards(SvItemData[] items)
	{
		if (items == null)
		{
			return;
		}

		foreach (var item in items)
		{
			var icon = IconBase.Create<ItemIcon>(IconType.Item);
			icon.SetItem(item);
			icon.SetButtonStyle(false);
			icon.SetDepth(5);

			var tran = icon.transform;
			tran.parent = m_reward_grid.transform;
			tran.localPosition = Vector3.zero;
			tran.localScale = Vector3.one;
		}
		m_reward_grid.repositionNow = true;
	}

	/// <summary>
	/// Caption naming the season or ranking the rewards are for.
	/// </summary>
	public void SetSeasonText(string text)
	{
		m_season.text = text;
	}

	private void OnClickTap(GameObject go)
	{
		// Taps during the opening animation are ignored so the result is seen before it closes.
		if (m_animation != null && m_animation.isPlaying)
		{
			return;
		}

		SeManager.PlaySelect();
		Close();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow();

		// Answered once, after the direction is gone, so the caller's next dialog opens on a clear
		// screen.
		if (m_closed != null)
		{
			var closed = m_closed;
			m_closed = null;
			closed(WindowResponse.Reply.OK);
		}
	}
}
