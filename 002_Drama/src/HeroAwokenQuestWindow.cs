/*
 * Shows a window listing one hero's awakening quests, with the level needed for the next awakening
 * and the gem reward. AwaokenQuestData creates the prefab, opens it and calls Setup, which fills
 * the title, level label, reward and quest cells from the hero's base and personal data. Only one
 * instance is kept: a later Awake destroys its own window, and closing also destroys it.
 */
using UnityEngine;

public class HeroAwokenQuestWindow : WindowContentBase
{
	[SerializeField]
	private UILabel m_need_level_label;

	[SerializeField]
	private UICustomLabel m_reward_label;

	[SerializeField]
	private UIGrid m_quest_list_grid;

	[SerializeField]
	private GameObject m_cell_prefab;

	private static HeroAwokenQuestWindow instance;

	public static HeroAwokenQuestWindow Instance
	{
		get
		{
			return instance;
		}
	}

	protected override void Awake ()
	{
		base.Awake ();
		if (instance == null) {
			instance = this;
		} else {
			DestroyWindow();
		}
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}

	public static HeroAwokenQuestWindow AwaokenQuestData(int hero_id)
	{
		HeroAwokenQuestWindow window = WindowBase.Create<HeroAwokenQuestWindow>("Assets/Resources/Prefabs/Interfaces/Sim/sim_hero_quest_window.prefab");
		window.Open();
		window.Setup(hero_id);
		return window;
	}

	public void Setup(int hero_id)
	{
		// タイトル
		SetTitle(hero_id);
		// 次の覚醒に必要なレベル
		SetNeedLevel(hero_id);
		// 香花の報酬
		SetReward(hero_id);
		// クエストリスト
		SetQuestList(hero_id);
	}

	// 題名
	private void SetTitle(int hero_id)
	{
		string title = Localization.Get("AWOKEN_QUEST_DIALOG_TITLE");
		SetTitle(string.Format(title, HeroUtil.GetName(hero_id)));
	}

	/// <summary>
	/// Uses the highest level among all owned copies of this hero. For example, owned levels 30 and
	/// 45 with an awaken level of 40 give 45, which is at least 40, so the effect colour is red;
	/// otherwise it is black.
	/// </summary>
	private void SetNeedLevel(int hero_id)
	{
		string need_level = Localization.Get("AWOKEN_QUEST_DIALOG_NEED_LEVEL");
		SvHeroData top_data = BaseDataManager.GetBaseData().heroList[hero_id];
		var personal = BaseDataManager.GetHeroPersonalData(top_data.personal_id);

		m_need_level_label.text = string.Format(need_level, personal.m_personal_data.awaken_level);

		int max_level = 0;

		foreach(SvUserHeroData data in UserDataManager.Heroes.Values)
		{
			if(data.hero_id == hero_id && data.level > max_level)
			{
				max_level = data.level;
			}
		}

		if(max_level >= personal.m_personal_data.awaken_level)
		{
			m_need_level_label.effectColor = Color.red;
		}
		else
		{
			m_need_level_label.effectColor = Color.black;
		}
	}

	/// <summary>
	/// The first cell created becomes the drama entry, then one cell per awakening quest follows in
	/// reverse list order. The drama is marked done if any of those quest ids is found in
	/// UserDataManager.Quests.
	/// </summary>
	private void SetQuestList(int hero_id)
	{
		HeroAwokenQuestWindowCell task = CreateCell();

		SvHeroData top_data = BaseDataManager.GetBaseData().heroList[hero_id];
		var personal = BaseDataManager.GetHeroPersonalData(top_data.personal_id);
		bool is_done = false;

		for(int i = personal.m_awakening_quests.Count - 1; i >= 0; i--)
		{
			HeroAwokenQuestWindowCell cell = CreateCell();
			cell.SetupQuest(personal.m_awakening_quests[i]);

			if(!is_done && UserDataManager.Quests.ContainsKey(personal.m_awakening_quests[i].id))
			{
				is_done = true;
			}
		}

		task.SetupDrama(is_done);

		// Asks the grid to lay out the newly added children.
		m_quest_list_grid.repositionNow = true;
	}

	/// <summary>
	/// Parents the instance under the grid and resets its local scale to one after reparenting.
	/// </summary>
	private HeroAwokenQuestWindowCell CreateCell()
	{
		GameObject cell = SceneManager.Instantiate(m_cell_prefab) as GameObject;
		cell.transform.parent = m_quest_list_grid.transform;
		cell.transform.localScale = Vector3.one;
		return cell.GetComponent<HeroAwokenQuestWindowCell>();
	}

	// 香花
	private void SetReward(int hero_id)
	{
		SvHeroData top_data = BaseDataManager.GetBaseData().heroList[hero_id];
		var personal = BaseDataManager.GetHeroPersonalData(top_data.personal_id);

		string reward = Localization.Get("AWOKEN_QUEST_DIALOG_REWARD_GEM");

		var gem = personal.m_awakening_quests[0].win_gem;

		m_reward_label.SetTagText(string.Format(reward, SimFunc.GetResourcesStr(gem)));
	}
}
