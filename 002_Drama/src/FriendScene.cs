/// <summary>
/// Friend screen definitions.
/// </summary>
public class FriendScene
{
	/// <summary>
	/// The friend lists; the values are the friend window's tab indices (FriendWindow.TabType), which
	/// FriendCell receives as its tab type.
	/// </summary>
	public enum FRIEND_LIST
	{
		APPROVED = 0,	// フレンド一覧
		ATTENSION = 1,	// 承認待ち
		APPLY = 2,		// 検索して申請
	}
}
