//ユーザーレベルデータクラス
public class SvUserLevelData
{
	/// <summary>
	/// Level thresholds and per level caps.
	/// </summary>
	public int level_id;					//レベルID
	public int req_exp;						//必要経験値
	public int pvp_cost_max;				//PVP招集回数最大値
	public int stamina_max;					//スタミナ最大値
	public int friend_max;					//友好貨物船最大数
}
