//勝利条件情報
public class SvVictoryCondition
{
	/// <summary>
	/// Victory condition with a ship to protect and a target area.
	/// </summary>
	public int cond_tgt;				//勝利条件ID
	public int ship_index;				//保護する船のインデックス
	public int tgt_index;				//守る必要のある戦域
}
