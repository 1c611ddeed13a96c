// Stand-in data for the game server's friend relations: SvFriendProfileData.status as the client's
// FriendWindow reads it (2 a request waiting for this player's answer, 3 a friend).
namespace GameServer.Models;

public static class FriendStatus
{
    public const int None = 0;
    public const int Requested = 1;
    public const int ReceivedRequest = 2;
    public const int Friend = 3;
}
