// Stand-in for the game server's social APIs: the friend list, requests (sent, accepted, denied), release,
// search by friend code, read marks, profiles, and the invitation service (atom). The other players are the
// catalog's; a request sent to one of them stays waiting (no one answers it).
using System.Linq;
using GameServer.Models;
using GameServer.Protocol;
using GameServer.State;

namespace GameServer.Apis;

static class SocialApis
{
    // FriendWindow.ReadTarget: bit 1 the friends tab, bit 2 the requests tab.
    const int kReadFriends = 1;
    const int kReadRequests = 2;

    public static void Register(ApiRouter router, Server server)
    {
        router.Add("game/GetFriendList", GetFriendList);
        router.Add("game/RequestFriend", RequestFriend);
        router.Add("game/AcceptFriendRequest", AcceptFriendRequest);
        router.Add("game/DenyFriendRequest", DenyFriendRequest);
        router.Add("game/ReleaseFriend", ReleaseFriend);
        router.Add("game/SearchFriend", SearchFriend);
        router.Add("game/ReadFriend", ReadFriend);
        router.Add("game/GetProfile", call => call.Set("user", Profile(call, call.Request.Int("user_id"))));
        router.Add("atom/AtomInvite", call => AtomInvite(call, server));
        router.Add("atom/AtomReward", AtomReward);
    }

    /// <summary>A player the player knows (a friend or request) or one of the catalog's, with the relation as status.</summary>
    public static SvFriendProfileData FindPlayer(ApiCall call, int userId)
    {
        SvFriendProfileData known = call.State.Friends.FirstOrDefault(f => f.user_id == userId);
        if (known != null)
        {
            return known;
        }
        OtherPlayer other = call.World.Catalog.Players.FirstOrDefault(p => p.Profile.user_id == userId)
            ?? throw ResCodes.Fail(ResCodes.FRIEND_NOT_FOUND, "no player " + userId);
        return Json.Copy(other.Profile);
    }

    /// <summary>A player's leader hero as their profile shows it.</summary>
    public static SvUserHeroData LeaderHero(World world, SvFriendProfileData player)
    {
        SvUserHeroData hero = world.Roster.ForeignHero(player.user_id * 100L, player.hero_id, player.hero_level, player.hero_rarity);
        hero.is_leader = 1;
        return hero;
    }

    /// <summary>The player's own profile (as others see it), or another player's.</summary>
    public static SvFriendProfileData Profile(ApiCall call, int userId)
    {
        if (userId != call.State.UserId)
        {
            return FindPlayer(call, userId);
        }
        PlayerState state = call.State;
        SvUserHeroData leader = state.Heroes.FirstOrDefault(h => h.is_leader != 0) ?? state.Heroes.FirstOrDefault() ?? new SvUserHeroData();
        return new SvFriendProfileData
        {
            user_id = state.UserId,
            level = state.Param.level,
            name = state.Param.name,
            hero_id = leader.hero_id,
            hero_rarity = leader.rarity,
            hero_level = leader.level,
            hero_awakening = leader.awakening_type,
            hero_hp = leader.hp,
            hero_atk = leader.atk,
            hero_cannon_skill = leader.cannon_skill,
            hero_cannon_interval = leader.cannon_interval,
            last_play_time = call.World.Now,
        };
    }

    static void GetFriendList(ApiCall call)
    {
        call.Set("friend_code", call.State.FriendCode);
        call.Set("friend_list", call.State.Friends);
    }

    /// <summary>Sends a request (status 1); one to a player who asked first makes a friend at once.</summary>
    static void RequestFriend(ApiCall call)
    {
        int userId = call.Request.Int("user_id");
        PlayerState state = call.State;
        if (userId == state.UserId)
        {
            throw ResCodes.Fail(ResCodes.FRIEND_REQUEST_SELF, "a request to oneself");
        }
        SvFriendProfileData known = state.Friends.FirstOrDefault(f => f.user_id == userId);
        if (known != null && known.status != FriendStatus.ReceivedRequest)
        {
            throw ResCodes.Fail(ResCodes.ALREADY_FRIEND, "already a friend or asked");
        }
        if (state.Friends.Count(f => f.status == FriendStatus.Friend) >= state.FriendMax)
        {
            throw ResCodes.Fail(ResCodes.FRIEND_MAX, "the friend list is full");
        }
        if (known != null)
        {
            known.status = FriendStatus.Friend;
        }
        else
        {
            SvFriendProfileData player = FindPlayer(call, userId);
            player.status = FriendStatus.Requested;
            player.is_new = 0;
            state.Friends.Add(player);
        }
        call.Changes(UserSection.Friends);
    }

    static SvFriendProfileData Request(ApiCall call)
    {
        int userId = call.Request.Int("user_id");
        return call.State.Friends.FirstOrDefault(f => f.user_id == userId && f.status == FriendStatus.ReceivedRequest)
            ?? throw ResCodes.Fail(ResCodes.FRIEND_REQUEST_NOT_FOUND, "no request from " + userId);
    }

    static void AcceptFriendRequest(ApiCall call)
    {
        SvFriendProfileData request = Request(call);
        if (call.State.Friends.Count(f => f.status == FriendStatus.Friend) >= call.State.FriendMax)
        {
            throw ResCodes.Fail(ResCodes.FRIEND_MAX, "the friend list is full");
        }
        request.status = FriendStatus.Friend;
        request.is_new = 1;
        call.Changes(UserSection.Friends);
    }

    static void DenyFriendRequest(ApiCall call)
    {
        call.State.Friends.Remove(Request(call));
        call.Changes(UserSection.Friends);
    }

    /// <summary>Ends a friendship (or takes back a request sent).</summary>
    static void ReleaseFriend(ApiCall call)
    {
        int userId = call.Request.Int("user_id");
        SvFriendProfileData friend = call.State.Friends.FirstOrDefault(f => f.user_id == userId && f.status != FriendStatus.ReceivedRequest)
            ?? throw ResCodes.Fail(ResCodes.FRIEND_NOT_FOUND, "no friend " + userId);
        call.State.Friends.Remove(friend);
        call.Changes(UserSection.Friends);
    }

    /// <summary>Finds a player by friend code; status tells how they stand with the player.</summary>
    static void SearchFriend(ApiCall call)
    {
        int code = call.Request.Int("friend_code");
        OtherPlayer other = call.World.Catalog.Players.FirstOrDefault(p => p.FriendCode == code)
            ?? throw ResCodes.Fail(ResCodes.FRIEND_NOT_FOUND, "no player with friend code " + code);
        call.Set("friend", FindPlayer(call, other.Profile.user_id));
    }

    /// <summary>Clears the new marks of the friends (target bit 1) and of the requests (bit 2).</summary>
    static void ReadFriend(ApiCall call)
    {
        int target = call.Request.Int("target");
        foreach (SvFriendProfileData friend in call.State.Friends)
        {
            if (((target & kReadFriends) != 0 && friend.status == FriendStatus.Friend)
                || ((target & kReadRequests) != 0 && friend.status == FriendStatus.ReceivedRequest))
            {
                friend.is_new = 0;
            }
        }
        call.Changes(UserSection.Friends);
    }

    static void AtomInvite(ApiCall call, Server server)
    {
        string code = "INV" + call.State.FriendCode;
        call.Set("invite_url", server.WebUrl + "invite?code=" + code);
        call.Set("invite_code", code);
    }

    /// <summary>No invitation reward waits here.</summary>
    static void AtomReward(ApiCall call)
    {
        call.Set("prizepack_id", 0);
        call.Set("info_msg", "");
    }
}
