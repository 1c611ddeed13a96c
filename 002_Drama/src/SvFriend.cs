/// <summary>
/// Server values of a friend relation.
/// </summary>
public class SvFriend
{
	/// <summary>
	/// SvFriendProfileData.status. REQUEST: the player has already sent this user a request
	/// (2 and 3, a request received and a friend, are FriendWindow.FriendStatus).
	/// </summary>
	public enum Status
	{
		REQUEST = 1,
	}

	/// <summary>
	/// Where a friend request was sent from (GameRequestFriendRequest's second value). The other
	/// places pass plain numbers: 1 the friend search, 4 and 5 the PvP defence and attack logs.
	/// </summary>
	public enum Via
	{
		CHAT = 6,
	}
}
