/*
 * Collects an area's quests and, as each one is added, copies those whose type is 1 into a
 * separate story list.
 */
using System.Collections.Generic;

/// <summary>
/// エリア毎のクエストリスト
/// </summary>
public class QuestListPerArea
{
	public int area_id;
	public List<SvQuestData>  m_quests = new List<SvQuestData>();	// エリアに配置されているクエストをすべて登録
	public List<SvQuestData> m_story_quests = new List<SvQuestData>();	// エリアに配置されているストーリークエストのみを抽出
	/// <summary>
	/// Ids above 1000000 count as hard mode; 1000000 itself does not.
	/// </summary>
	public bool IsHardModeArea{get{return 1000000 < area_id;}}

	public QuestListPerArea(int area_id)
	{
		this.area_id = area_id;
	}

	public void AddQuest(SvQuestData dat)
	{
		m_quests.Add(dat);

		if (dat.type == 1)
			m_story_quests.Add(dat);
	}
}
