using System.Collections.Generic;

/// <summary>
/// Tagged label listing crew bonuses: all the bonuses a hero's crew give, one crew's bonuses, or
/// one crew's stats now and after its next reinforcement.
/// </summary>
public class UICrewSkillBonusLabel : UICustomLabel
{
	private const string ARROW_TAG = "<icon=font_arrow_icon_20>";

	/// <summary>
	/// Sums of the hero's crew stats, then each crew skill once with its summed value.
	/// </summary>
	public void SetHeroBonus(long user_hero_id)
	{
		List<string> lines = new List<string>();
		if (UserDataManager.Soldiers.ContainsKey(user_hero_id))
		{
			AddLine(lines, HeroUtil.GetCrewBonusHP(user_hero_id), CrewUtil.GetHpPlusString);
			AddLine(lines, HeroUtil.GetCrewBonusATK(user_hero_id), CrewUtil.GetAtkPlusString);
			AddLine(lines, HeroUtil.GetCrewBonusCannonSkill(user_hero_id), CrewUtil.GetCannonSkillPlusString);
			AddLine(lines, HeroUtil.GetCrewBonusCannonInterval(user_hero_id), CrewUtil.GetCannonIntervalPlusString);
			foreach (string skill in HeroUtil.GetCrewSkillNameList(user_hero_id))
			{
				string name = skill;
				CrewUtil.ColloringSkillName(ref name);
				lines.Add(name);
			}
		}
		SetTagText(string.Join("\n", lines.ToArray()));
	}

	/// <summary>
	/// The crew's stats and skills.
	/// </summary>
	public void SetCrewBonus(long user_crew_id)
	{
		SetTagText(CrewUtil.GetCrewBonusStr(user_crew_id));
	}

	/// <summary>
	/// The crew's stats now and at the next level, then its skills.
	/// </summary>
	public void SetCrewBonusNextPlus(long user_crew_id)
	{
		if (!UserDataManager.Crews.ContainsKey(user_crew_id))
		{
			SetTagText(string.Empty);
			return;
		}
		SvUserCrewData crew = UserDataManager.Crews[user_crew_id];
		int next_level = crew.level + 1;
		string plus = Localization.Get("CREW_SET_PLUS_VALUE");

		List<string> lines = new List<string>();
		AddNextLine(lines, crew.hp, CrewUtil.GetHpPlus(crew, next_level), CrewUtil.GetHpPlusString, plus);
		AddNextLine(lines, crew.atk, CrewUtil.GetAtkPlus(crew, next_level), CrewUtil.GetAtkPlusString, plus);
		AddNextLine(lines, crew.cannon_skill, CrewUtil.GetCannonSkillPlus(crew, next_level), CrewUtil.GetCannonSkillPlusString, plus);
		AddNextLine(lines, crew.cannon_interval, CrewUtil.GetCannonIntervalPlus(crew, next_level), CrewUtil.GetCannonIntervalPlusString, plus);
		foreach (int skill_id in new int[] { crew.skill1_id, crew.skill2_id, crew.skill3_id })
		{
			if (skill_id != 0)
			{
				lines.Add(CrewUtil.GetCrewSkillName(skill_id, true));
			}
		}
		SetTagText(string.Join("\n", lines.ToArray()));
	}

	private static void AddLine(List<string> lines, int value, System.Func<int, string> format)
	{
		if (value > 0)
		{
			lines.Add(format(value));
		}
	}

	private static void AddNextLine(List<string> lines, int now, int next, System.Func<int, string> format, string plus)
	{
		if (now > 0 || next > 0)
		{
			lines.Add(format(now) + ARROW_TAG + string.Format(plus, next));
		}
	}
}
