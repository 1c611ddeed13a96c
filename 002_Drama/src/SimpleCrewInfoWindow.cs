/*
 * Shows a dialog with a crew member's name, icon, stat bonuses and skill names. Awake runs only in
 * play mode: it creates a CrewIcon under the icon node and marks the window as not opening by
 * default. SetCrew fills the labels. Each positive stat adds one line, the stat block is wrapped
 * in a dark colour tag, and each nonzero skill id adds a line with its skill name, coloured by
 * CrewUtil. Create builds the window from its prefab on the dialog layer, can open it, and fills
 * it at once when data is given.
 */
using UnityEngine;

/// <summary>
/// 船員のパラメータ(ついでにICONも表示) を表示するWindow.
/// </summary>
public class SimpleCrewInfoWindow : DataContainerWindowBase
{
	#region SerializeField
	[SerializeField] private Transform	m_icon_node;
	[SerializeField] private UILabel	m_crew_name;
	[SerializeField] private UILabel	m_text_param;
	#endregion

	private CrewIcon m_icon = null;
	private string NORMAL_COLOR_CODE = "[282828]";

	protected override void Awake()
	{
		//エディタから Windowが加えられた時対策
		if( !Application.isPlaying )	return;
		base.Awake();

		//アイコン初期化
		m_icon = CrewIcon.Create();
		// After parenting, position is zeroed and scale set to one so the icon sits exactly on the
		// node.
		m_icon.transform.parent = m_icon_node;
		m_icon.transform.localPosition = Vector3.zero;
		m_icon.transform.localScale = Vector3.one;
		m_open_default = false;
	}

	public void SetCrew(SvUserCrewData data)
	{
		//データ表示
		m_crew_name.text = data.name;
		m_icon.SetCrew(data, false);

		string text_param = string.Empty;
		// Only values above zero are listed; a stat of zero or less adds no line.
		if(0 < data.hp)
		{
			text_param += CrewUtil.GetHpPlusString(data.hp);
			text_param += System.Environment.NewLine;
		}
		if(0 < data.atk)
		{
			text_param += CrewUtil.GetAtkPlusString(data.atk);
			text_param += System.Environment.NewLine;
		}
		if(0 < data.cannon_skill)
		{
			text_param += CrewUtil.GetCannonSkillPlusString(data.cannon_skill);
			text_param += System.Environment.NewLine;
		}
		if(0 < data.cannon_interval)
		{
			text_param += CrewUtil.GetCannonIntervalPlusString(data.cannon_interval);
			text_param += System.Environment.NewLine;
		}

		//最後に入っている"\n"を削除してから色付けする
		text_param = text_param.TrimEnd(new char[]{'\n'});
		// The text between the colour tag and [-] is drawn in that colour. If no stat is positive,
		// the block holds only the two tags.
		text_param = NORMAL_COLOR_CODE + text_param + "[-]";
		
		//スキル情報を文字列として結合
		string skill_text = string.Empty;
		if(data.skill1_id != 0)
		{
			// A line break comes before each skill name, so the skills start on a new line after
			// the stat block.
			skill_text += System.Environment.NewLine;
			skill_text += CrewUtil.GetCrewSkillName(data.skill1_id, false);
		}
		if(data.skill2_id != 0)
		{
			skill_text += System.Environment.NewLine;
			skill_text += CrewUtil.GetCrewSkillName(data.skill2_id, false);
		}
		if(data.skill3_id != 0)
		{
			skill_text += System.Environment.NewLine;
			skill_text += CrewUtil.GetCrewSkillName(data.skill3_id, false);
		}

		//スキル名の色付け
		if(!string.IsNullOrEmpty(skill_text))
			CrewUtil.ColloringSkillName(ref skill_text);

		m_text_param.text = text_param + skill_text;
	}

	public static SimpleCrewInfoWindow Create(SvUserCrewData data = null, bool open_default = false)
	{
		//先にインスタンス生成し, 後から設定可能であること
		const string path = "Assets/Resources/Prefabs/Interfaces/Common/simple_crew_info.prefab";
		// The window is created first; opening and filling it are both optional, so callers may do
		// them later.
		SimpleCrewInfoWindow w = Create<SimpleCrewInfoWindow>(path, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		if(open_default)	w.Open();
		if(data != null)	w.SetCrew(data);
		return w;
	}
}
