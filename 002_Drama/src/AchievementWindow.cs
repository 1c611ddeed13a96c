using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Missions window opened from the island's mission button: a tab of daily missions and a tab of
/// achievements, each row a DailyEventCell whose reward button claims through
/// GetDailyMissionReward. Added at runtime to a ScrollListWithTabWindow like the other list windows.
/// Achievements are shown through the same cell, each one as a mission record built from it.
/// </summary>
public class AchievementWindow : MonoBehaviour
{
	private struct TabType
	{
		public const int DailyMission = 0;
		public const int Achievement = 1;
	}

	private const string CELL_PREFAB_PATH = "Assets/Resources/Prefabs/Interfaces/Sim/daily_event_cell.prefab";

	/// <summary>
	/// Mission ids already shown once, kept as "id;id;" so a mission is marked new only the first
	/// time it appears.
	/// </summary>
	private const string PREFS_KEY_SEEN_MISSIONS = "DAILY_EVENT_SEEN";

	private ScrollListWithTabWindow m_window = null;
	private GameObject m_cell_prefab = null;
	private ConnectBase m_Connector = new ConnectBase();

	private SvDailyMission[] m_missions = null;
	private SvAchievement[] m_achievements = null;

	// The mission records the achievement tab's cells show, mapped back to their achievement.
	private Dictionary<SvDailyMission, SvAchievement> m_achievement_rows = new Dictionary<SvDailyMission, SvAchievement>();

	private HashSet<int> m_seen_missions = null;

	// Running daily mission reward campaign (0 for none), sent with each claim.
	private int m_campaign_id = 0;

	private bool m_in_receive = false;

	public static AchievementWindow CreateAndOpen()
	{
		ScrollListWithTabWindow content = (ScrollListWithTabWindow)FullWindowBase.CreateContentAndFullWindow(
			"Assets/Resources/Prefabs/Interfaces/Common/common_tab_list.prefab", PANEL_TYPE.UI_DIALOG);
		content.SetDelegate();

		AchievementWindow window = content.gameObject.AddComponent<AchievementWindow>();
		window.Load();
		window.Open();
		return window;
	}

	public void Load()
	{
		m_window = GetComponent<ScrollListWithTabWindow>();
		m_window.OpenedDelegate += OnOpen;
		m_window.ClosedDelegate += OnClose;

		m_window.SetDisableDragIfFits(true);
		m_window.SetTabLayout(ScrollListWithTabWindow.TabLayout.Two);
		m_window.SelectToggle(TabType.DailyMission);
		m_window.SetToggleText(TabType.DailyMission, Localization.Get("DAILY_EVENT_TAB_DAILY"));
		m_window.SetToggleText(TabType.Achievement, Localization.Get("DAILY_EVENT_TAB_ACHIEVEMENT"));
		m_window.SetToggleChangeEvent(TabType.DailyMission, OnClickTab);
		m_window.SetToggleChangeEvent(TabType.Achievement, OnClickTab);
		m_window.SetToggleMarkNum(TabType.DailyMission, 0);
		m_window.SetToggleMarkNum(TabType.Achievement, 0);
		m_window.HideCenterLabel();

		// Completed missions first.
		m_window.SetCustomSort(DailyEventCell.CompareFunc);

		m_cell_prefab = ResourceLoader.Load(CELL_PREFAB_PATH) as GameObject;
		m_seen_missions = LoadSeenMissions();
	}

	public void SetActive(bool is_active)
	{
		m_window.m_full_window.gameObject.SetActive(is_active);
	}

	public void Open()
	{
		SetActive(true);
		m_window.Open();
	}

	private void OnOpen()
	{
		m_campaign_id = CampaignUtil.GetCampaignID(CampaignTypeDef.DAILY_MISSION_REWARD_RATE);
		RequestDailyMission();
	}

	private void OnClose()
	{
		if (m_Connector.IsConnecting)
		{
			m_Connector.Abort();
		}

		// Every mission shown this time stops counting as new.
		SaveSeenMissions();

		// The mission badge goes only when nothing is left to claim on either tab.
		if (SingletonBase<SimNewBadgeManager>.Instance != null)
		{
			if (m_missions != null && CountReceivable(m_missions) == 0)
			{
				SingletonBase<SimNewBadgeManager>.Instance.InvalidateBadge(GmDefBadge.PERIOD_MISSION);
			}
			if (m_achievements != null && CountReceivable(m_achievements) == 0)
			{
				SingletonBase<SimNewBadgeManager>.Instance.InvalidateBadge(GmDefBadge.EVENT_MISSION);
			}
		}

		UIManager.DestroyUIObject(m_window.m_full_window.gameObject);
	}

	// ---------------------------------------------
	// Server

	// Missions first, then achievements, so both tab marks are known once the second answer is in.
	private void RequestDailyMission()
	{
		m_Connector.Request(GameGetUserDailyMissionRequest.Create(), (bool success, ServerWebResponse response) =>
		{
			if (!success)
			{
				return;
			}
			m_missions = ((GameGetUserDailyMissionResponse)response).missions ?? new SvDailyMission[0];
			RequestAchievement();
		});
	}

	private void RequestAchievement()
	{
		m_Connector.Request(GameGetUserAchievementRequest.Create(), (bool success, ServerWebResponse response) =>
		{
			if (!success)
			{
				return;
			}
			m_achievements = ((GameGetUserAchievementResponse)response).achievements ?? new SvAchievement[0];
			Refresh();
		});
	}

	/// <summary>
	/// Claims the reward of the cell's mission (called by DailyEventCell's reward button). A claimed
	/// daily mission leaves the list; a claimed achievement is replaced by its next step, if any.
	/// </summary>
	public void GetDailyMissionReward(SvDailyMission mission, GameObject cell)
	{
		// One claim at a time; the list is rebuilt when it answers.
		if (m_in_receive || mission == null || mission.is_completed != 1)
		{
			return;
		}

		SvAchievement achievement;
		if (m_achievement_rows.TryGetValue(mission, out achievement))
		{
			ReceiveAchievement(achievement);
		}
		else
		{
			ReceiveDailyMission(mission);
		}
	}

	private void ReceiveDailyMission(SvDailyMission mission)
	{
		m_in_receive = true;
		m_Connector.Request(GameReceiveUserDailyMissionItemRequest.Create(mission.mission_id, m_campaign_id), (bool success, ServerWebResponse response) =>
		{
			m_in_receive = false;
			if (success)
			{
				mission.is_received = 1;
				Refresh();
			}
		});
	}

	private void ReceiveAchievement(SvAchievement achievement)
	{
		m_in_receive = true;
		m_Connector.Request(GameReceiveUserAchievementItemRequest.Create(achievement.achievement_id), (bool success, ServerWebResponse response) =>
		{
			m_in_receive = false;
			if (!success)
			{
				return;
			}

			if (!string.IsNullOrEmpty(achievement.gpgsid))
			{
				GooglePlayGameServiceUtil.SetAchiveMent(achievement.gpgsid);
			}

			// The next step takes the claimed one's place; without one the achievement is done.
			var next = ((GameReceiveUserAchievementItemResponse)response).next;
			var list = new List<SvAchievement>(m_achievements);
			int index = list.IndexOf(achievement);
			if (next != null && next.achievement_id > 0)
			{
				list[index] = next;
			}
			else
			{
				list.RemoveAt(index);
			}
			m_achievements = list.ToArray();
			Refresh();
		});
	}

	// ---------------------------------------------
	// List

	private void OnClickTab(bool is_selected)
	{
		if (is_selected)
		{
			SetList();
		}
	}

	private void Refresh()
	{
		SetList();
		m_window.SetToggleMarkNum(TabType.DailyMission, m_missions != null ? CountReceivable(m_missions) : 0);
		m_window.SetToggleMarkNum(TabType.Achievement, m_achievements != null ? CountReceivable(m_achievements) : 0);
	}

	private void SetList()
	{
		m_window.HideCenterLabel();
		m_window.RemoveChildAll();
		m_achievement_rows.Clear();

		// Nothing to show until the server has answered.
		if (m_missions == null || m_achievements == null)
		{
			return;
		}

		var rows = new List<SvDailyMission>();
		string empty_text;
		if (m_window.GetSelectedToggleIndex() == TabType.Achievement)
		{
			foreach (var achievement in m_achievements)
			{
				var row = ToMission(achievement);
				m_achievement_rows.Add(row, achievement);
				rows.Add(row);
			}
			empty_text = "DAILY_EVENT_NO_ACHIEVEMENT_MSG";
		}
		else
		{
			// Claimed missions are done for the day and drop out of the list.
			foreach (var mission in m_missions)
			{
				if (mission.is_received != 1)
				{
					rows.Add(mission);
				}
			}
			empty_text = "DAILY_EVENT_NO_MISSION_MSG";
		}

		if (rows.Count == 0)
		{
			m_window.SetCenterLabelText(Localization.Get(empty_text));
			return;
		}

		bool is_campaign = m_campaign_id != 0;
		foreach (var row in rows)
		{
			GameObject go = SceneManager.Instantiate(m_cell_prefab) as GameObject;

			DailyEventCell cell = go.GetComponent<DailyEventCell>();
			cell.SetWindow(this, row);
			cell.SetName(row.title_text);
			cell.SetDescription(row.explain_text);
			cell.SetProgress(row.val, row.max_val);

			// Only daily mission rewards are raised by the campaign.
			bool campaign_row = is_campaign && !m_achievement_rows.ContainsKey(row);
			cell.SetReward(campaign_row ? ApplyCampaign(row.reward_list) : row.reward_list, campaign_row);

			bool is_new = !m_achievement_rows.ContainsKey(row) && !m_seen_missions.Contains(row.mission_id);
			cell.SetComplete(row.is_completed == 1, is_new);

			// Added once set up: the grid sorts its cells by their missions as they come in.
			m_window.AddChild(go.transform);
		}

		m_window.SetRepositionNow();
		m_window.ResetPostion();
	}

	/// <summary>
	/// The mission record an achievement's cell shows: its step's progress, rewards and texts; it can
	/// be claimed while the server says it is receivable.
	/// </summary>
	private static SvDailyMission ToMission(SvAchievement achievement)
	{
		var row = new SvDailyMission();
		row.mission_id = achievement.achievement_id;
		row.val = achievement.progress;
		row.max_val = achievement.progress_max;
		row.is_completed = achievement.is_receivable;
		row.is_received = 0;
		row.reward_list = achievement.reward_list;
		row.title_text = achievement.title_text;
		row.explain_text = achievement.explain_text;
		return row;
	}

	/// <summary>
	/// The rewards as the running campaign raises them (param1 percent), for display; the server
	/// applies the campaign itself when the reward is claimed.
	/// </summary>
	private static SvItemData[] ApplyCampaign(SvItemData[] items)
	{
		var result = new SvItemData[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			var item = new SvItemData();
			item.category = items[i].category;
			item.id = items[i].id;
			item.num = CampaignUtil.GetCost(items[i].num, CampaignTypeDef.DAILY_MISSION_REWARD_RATE);
			item.max = items[i].max;
			item.total_num = items[i].total_num;
			result[i] = item;
		}
		return result;
	}

	private static int CountReceivable(SvDailyMission[] missions)
	{
		int count = 0;
		foreach (var mission in missions)
		{
			if (mission.is_completed == 1 && mission.is_received != 1)
			{
				count++;
			}
		}
		return count;
	}

	private static int CountReceivable(SvAchievement[] achievements)
	{
		int count = 0;
		foreach (var achievement in achievements)
		{
			if (achievement.is_receivable == 1)
			{
				count++;
			}
		}
		return count;
	}

	// ---------------------------------------------
	// Seen missions

	private static HashSet<int> LoadSeenMissions()
	{
		var seen = new HashSet<int>();
		foreach (var element in PlayerPrefs.GetString(PREFS_KEY_SEEN_MISSIONS, string.Empty).Split(';'))
		{
			int id;
			if (int.TryParse(element, out id))
			{
				seen.Add(id);
			}
		}
		return seen;
	}

	private void SaveSeenMissions()
	{
		if (m_missions == null)
		{
			return;
		}

		// Only today's missions are kept, so the list does not grow day after day.
		string text = string.Empty;
		foreach (var mission in m_missions)
		{
			text += mission.mission_id + ";";
		}
		PlayerPrefs.SetString(PREFS_KEY_SEEN_MISSIONS, text);
	}
}
