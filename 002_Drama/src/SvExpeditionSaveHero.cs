//遠征警報クエストセーブ貨物船情報
public class SvExpeditionSaveHero
{
	/// <summary>
	/// Remaining HP and skill timers per hero.
	/// </summary>
	public long	user_hero_id;				//貨物船ID
	public int	hp;							//残りHP
	public int	skill;						//スキル経過時間
	public int	skill_wait;					//クール時間
}
