// Stand-in for the game server's "user_data" writer: the UserData sections a reply carries, in the shape
// the client's ParseStruct_UserData reads (ships with their soldiers and objects, soldiers as hero teams,
// areas as ids, the friend summary...). new_badge_flags is always written: the client takes it from every
// user_data it gets.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Models;
using GameServer.State;

namespace GameServer.Protocol;

public static class UserDataWriter
{
    public static JsonObject Write(World world, UserSection sections)
    {
        PlayerState state = world.State;
        JsonObject data = new JsonObject();
        void Put(UserSection section, string key, Func<object> value)
        {
            if ((sections & section) != 0)
            {
                data[key] = Json.ToNode(value());
            }
        }

        Put(UserSection.Ships, "ships", () => world.Roster.ShipViews());
        Put(UserSection.Quests, "quests", () => state.Quests);
        Put(UserSection.Soldiers, "soldiers", () => world.Roster.Teams());
        Put(UserSection.ShipObjs, "shipObjs", () => state.ShipObjs);
        Put(UserSection.Param, "param", () => state.Param);
        Put(UserSection.Areas, "areas", () => state.Areas);
        Put(UserSection.Products, "products", () => state.Products);
        Put(UserSection.Unlocks, "unlocks", () => state.Unlocks);
        Put(UserSection.Landmarks, "landmarks", () => state.Landmarks);
        Put(UserSection.Items, "items", () => state.Items);
        Put(UserSection.Friends, "friends", () => state.Friends);
        Put(UserSection.Friends, "friend", () => FriendSummary(state));
        data["new_badge_flags"] = state.NewBadgeFlags;
        Put(UserSection.Cp, "cp", () => state.Cp);
        Put(UserSection.Expedition, "expedition", () => state.Expedition);
        Put(UserSection.Campaign, "campaign", () => state.Campaign);
        return data;
    }

    public static SvFriendSummaryData FriendSummary(PlayerState state)
    {
        return new SvFriendSummaryData
        {
            friend_num = state.Friends.Count(f => f.status == FriendStatus.Friend),
            friend_num_max = state.FriendMax,
        };
    }
}
