/*
 * Shows a dialog with a hero's status and a list of skill plates. The SetHero overloads resolve
 * the SvHeroData from the base-data hero list, either by id or through user hero data. They then
 * remove the old plates, pass the stats to HeroStatus, keep the awoken flag and rebuild the skill
 * grid. SetSkillList instantiates one plate for each skill and resets the enclosing scroll view.
 * Create builds the window from its prefab and fills it only for a nonzero hero id, with an
 * evo_num of 0.
 */
using UnityEngine;

/// <summary>
/// 武将のパラメータとスキルのみを表示するWindow.
/// </summary>
public class SimpleHeroInfoWindow : DataContainerWindowBase
{
	#region SerializeField
	[SerializeField] private Object m_skill_plate_prefab;
	[SerializeField] private UIGrid m_skill_grid;
	[SerializeField] private HeroStatus m_hero_status;
	#endregion

	private bool m_awoken;

	protected override void Awake()
	{
		//エディタから Windowが加えられた時対策
		if( !Application.isPlaying )	return;
		base.Awake();
		m_open_default = false;
	}

	/// <summary>
	/// 基礎ステータス以外は default 値で.
	/// </summary>
	public void SetHero(int hero_id, int rarity, int level, int evo_num, bool awoken, int crew = 0, int crew_slot = 0)
	{
		SetHero(BaseDataManager.GetBaseData().heroList[hero_id], rarity, level, evo_num, awoken, crew, crew_slot);
	}

    public void SetHero(SvHeroData hero_data, int rarity, int level, int evo_num, bool awoken, int crew = 0, int crew_slot = 0)
    {
		// With null hero data the window is left as it was.
		if(hero_data == null)	return;
		DetachChildren();
		m_hero_status.SetHero(hero_data.id, rarity, level, evo_num, awoken, crew, crew_slot);
		// Must be stored before SetSkillList, which reads it to show awakening skills.
		m_awoken = awoken;
		SetSkillList(hero_data);
    }

    public void SetHero(SvUserHeroData user_hero_data, bool awoken, int crew)
    {
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[user_hero_data.hero_id];
		if(hero_data == null)	return;
		DetachChildren();
		m_hero_status.SetHero(user_hero_data, awoken, crew);
		m_awoken = awoken;
		SetSkillList(hero_data);
    }

    private void DetachChildren()
    {
		//先に子オブジェクトを削除してから DetachChildren()
		foreach(Transform trans in m_skill_grid.GetChildList())
		{
			// Destroy takes effect only at the end of the frame, so the following DetachChildren
			// takes the old plates off the grid at once, before the new ones are added in the same
			// frame.
			Destroy(trans.gameObject);
		}
		m_skill_grid.transform.DetachChildren();
    }

	private void SetSkillList(SvHeroData hero_data)
	{
		int tokusei_index = 0;
		bool awakened = m_awoken;
		// The array holds the tokusei data at index 0 and the skill list after it; three skills
		// give a four-slot array with the skills in slots 1 to 3.
		SkillOneData[] skills = new SkillOneData[hero_data.skill_data.Length + 1];
		skills[tokusei_index] = hero_data.tokusei_data;
		hero_data.skill_data.CopyTo(skills, 1);

		for(int i = 0; i < skills.Length; ++i)
		{
			SkillOneData	skill_data	= skills[i];
			//スキル IDを持たないものは飛ばす.
			if(skill_data.skill_id == 0)		continue;
			// Index 0 is always skipped, so only entries from skill_data become plates.
			if(i == tokusei_index)	continue;

			GameObject skill_obj = (GameObject)Instantiate(m_skill_plate_prefab);
			//スキルボードをアタッチ
			SimHeroInfoCommonCell info = skill_obj.GetComponent<SimHeroInfoCommonCell>();

			// An awaken value of 1 marks an awakening skill, and its plate is drawn according to
			// the hero's awoken flag.
			if(skill_data.awaken == 1)
			{
				info.SetSkillInfoAsAwakeningSkill(skill_data, awakened);
			}
			else
			{
				info.SetSkillInfo(skill_data);	// スキルデータ
			}

			//追加
			m_skill_grid.AddChild(info.transform);
			skill_obj.transform.localScale = Vector3.one;
		}

		//スクロールビュー取得
		UIScrollView scroll_view = NGUITools.FindInParents<UIScrollView>(m_skill_grid.gameObject);
		if(scroll_view != null) {
			// After a rebuild the list is scrolled back to its starting position.
			scroll_view.ResetPosition();
		}
	}

	public static SimpleHeroInfoWindow Create(int hero_id = 0, int rarity = 1, int level = 1, bool awoken = false, bool open_default = false)
	{
		//先にインスタンス生成し, 後から設定可能であること
		const string path = "Assets/Resources/Prefabs/Interfaces/Common/simple_hero_info.prefab";
		SimpleHeroInfoWindow w = Create<SimpleHeroInfoWindow>(path, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		if(open_default)	w.Open();
		if(hero_id != 0)	w.SetHero(hero_id, rarity, level, 0, awoken);
		return w;
	}
}
