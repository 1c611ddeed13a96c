/*
 * Fills one skill row with a colored title and caption from the server skill list, plus a
 * background sprite chosen from the skill type in the client table. The three public setters
 * differ only in which background rule applies and which color the text gets.
 */
using UnityEngine;

public class SimHeroInfoCommonCell : MonoBehaviour {
	//=========================================================================
	// 定数定義
 	//=========================================================================
	const string PASSIVE_BG_NAME = "common_frame_17";
	const string ACTIVE_BG_NAME = "common_frame_39";
	const string TOKUSEI_BG_NAME = "common_frame_55";
	//=========================================================================
	// インスタンス変数
	//=========================================================================
	[SerializeField]
	UILabel 	m_title = null;

	[SerializeField]
	UILabel 	m_caption = null;

	[SerializeField]
	UISprite	m_bg = null;
	//=========================================================================
	// パブリックメソッド
	//=========================================================================
	public void SetSkillInfo(SkillOneData skill_one_data) {
		int skill_id = skill_one_data.skill_id;
		ClHeroSkillData skill_data = DataTableManager.GetData<ClHeroSkillData>(skill_id);
		SetTitle(skill_id, ColorType.ValletorBlack);
		SetCaption(skill_id, ColorType.ValletorBlack);
		SetBg(skill_data.skill_type, false);
	}
	/// <summary>
	/// Same lookups as SetSkillInfo, but the background is always the trait frame, whatever the
	/// skill type.
	/// </summary>
	public void SetSkillInfoAsTokusei(SkillOneData skill_one_data) {
		int skill_id = skill_one_data.skill_id;
		ClHeroSkillData skill_data = DataTableManager.GetData<ClHeroSkillData>(skill_id);
		SetTitle(skill_id, ColorType.ValletorBlack);
		SetCaption(skill_id, ColorType.ValletorBlack);
		SetBg(skill_data.skill_type, true);
	}

	public void SetSkillInfoAsAwakeningSkill(SkillOneData skill_one_data, bool is_awoken) {
		// The id used for the text comes from the client record's key, not directly from
		// skill_one_data.
		ClHeroSkillData skill_data = DataTableManager.GetData<ClHeroSkillData>(skill_one_data.skill_id);
		int skill_id  = skill_data.key.id;
		// A skill that is not yet awakened shows both title and caption in the LessResource color.
		if(is_awoken == true) {
			SetTitle(skill_id, ColorType.ValletorBlack);
			SetCaption(skill_id, ColorType.ValletorBlack);
		} else {
			SetTitle(skill_id, ColorType.LessResource);
			string caption = Localization.Get("HERO_INFO_SKILL_OPEN_LEVEL");
			caption = string.Format(caption, skill_one_data.level);
			SetCaption(skill_id, ColorType.LessResource);
		}
		SetBg(skill_data.skill_type, false);
	}

	void SetBg(BTL_SKILL_TYPE skill_type, bool is_tokusei) {
		// The trait flag wins over the type; ACTIVE_2_8 and ACTIVE_SELF share one frame, and any
		// other type leaves the sprite name as it was.
		if(is_tokusei == true) {
			m_bg.spriteName = TOKUSEI_BG_NAME;
			return;
		}
		if(skill_type == BTL_SKILL_TYPE.PASSIVE) {
			m_bg.spriteName = PASSIVE_BG_NAME;
			return;
		}
		if(skill_type == BTL_SKILL_TYPE.ACTIVE_2_8) {
			m_bg.spriteName = ACTIVE_BG_NAME;
			return;
		}
		if(skill_type == BTL_SKILL_TYPE.ACTIVE_SELF) {
			m_bg.spriteName = ACTIVE_BG_NAME;
			return;
		}
	}

	void SetTitle(int 					skill_id,
				  ColorType				color_type) {
		// Indexes the server list by skill id; title and caption each fetch the same record.
		SvHeroSkillData 	skill_data = BaseDataManager.GetBaseData().heroSkillList[skill_id];
		m_title.text = ColorCode.GetTextColorCode(skill_data.name, color_type);
	}

	void SetCaption(int 				skill_id ,
				    ColorType 			color_type) {
		SvHeroSkillData 	skill_data = BaseDataManager.GetBaseData().heroSkillList[skill_id];
		m_caption.text = ColorCode.GetTextColorCode(skill_data.explanation, color_type);
	}
}
