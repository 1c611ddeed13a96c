//フレンド一覧データ
public class SvFriendSummaryData
{
	/// <summary>
	/// Current friend count and its limit.
	/// </summary>
	public int friend_num;							//フレンド数
	public int friend_num_max;						//フレンド数上限
}
