//PVPリーダー情報
public class SvPvPLeaderData
{
	/// <summary>
	/// Leader hero summary.
	/// </summary>
	public int				hero_id;				//リーダー貨物船ID
	public int				hero_level;				//リーダー貨物船Lv
	public int				hero_rarity;			//リーダー貨物船レア
	public int				hero_awakening;			//リーダー貨物船覚醒
}
