//ランドマークデータ
public class SvLandmarkData
{
	/// <summary>
	/// Landmark; need_button 1 shows a button, 2 does not; type 1 gold, 2 food, 3 other.
	/// </summary>
	public int		id;					//ランドマークID
	public string	landmark_name;		//ランドマーク名称
	public int		can_levelup;		//レベルアップが可能か
	public int		need_button;		//ボタンが必要かどうか　1：ボタンあり　2：ボタンなし
	public int		type;				//ランドマーク種類　1：ゴールド系　2：食料系　3：その他
	public SvLandmarkLevelData[]	level;	//ランドマークレベルデータ
};
public class SvLandmarkLevelData
{
	public int		level_id;			//ランドマークレベルのID
	public int		gold;				//レベルアップ費用
	public int		time;				//レベルアップ時間
	/// <summary>
	/// The level's multiplier and the flat amount added on top of base material gain.
	/// </summary>
	public float	coefficient;		//基本ポイント値へのかける補正
	public int		additional;			//材料獲得量の基礎値に足される固定値
};
