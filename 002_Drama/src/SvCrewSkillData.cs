public class SvCrewSkillData
{
	/// <summary>
	/// Crew link skill; an empty effect_id is treated as no effect.
	/// </summary>
	public int skill;						//クルースキルID
	public int effect_param;				//効果の値
	public int explain_text_id;				//説明文ID	（訳するとき使ってください）
	public int skill_text_id;				//スキル名ID（訳するとき使ってください）
	public int effect_id;					//スキルの具体的な内容(空なら何でもない物として処理する)
	public float fighting_coefficient;		//貨物船の列の効果発動時の戦力の増加分
}
