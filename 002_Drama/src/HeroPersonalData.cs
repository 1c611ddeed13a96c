/*
 * Bundles server personal data with lists of awakening quests and hero records; both lists start
 * empty.
 */
using System.Collections.Generic;

public class HeroPersonalData
{
	public SvHeroPersonalData m_personal_data;
	public List<SvQuestData> m_awakening_quests = new List<SvQuestData>();
	public List<SvHeroData> m_heroes = new List<SvHeroData>();
}
