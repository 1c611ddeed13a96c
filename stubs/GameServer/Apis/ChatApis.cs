// Stand-in for the chat server (and the game server's chat entry): an entry key, the rooms and the
// player's block list, messages said and read back per category and channel, and group rooms (one slot
// per channel of the chat table's range; a slot's title is empty until someone makes the room).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Models;
using GameServer.Protocol;
using GameServer.State;

namespace GameServer.Apis;

static class ChatApis
{
    const int kMessagesShown = 50;
    const int kPollSeconds = 5;
    const string kChannelCategory = "wg";

    public static void Register(ApiRouter router)
    {
        router.Add("chat/ChatEntry", ChatEntry);
        router.Add("chatsv/ChatStart", ChatStart);
        router.Add("chatsv/Chat", Chat);
        router.Add("chatsv/ChatGroupRoomList", call => call.Set("group_room_array", GroupRooms(call.World)));
        router.Add("chatsv/ChatGroupRoomCreate", ChatGroupRoomCreate);
        router.Add("chatsv/ChatGroupRoomJoin", ChatGroupRoomJoin);
        router.Add("chatsv/ChatUnfairReport", call => { });
    }

    /// <summary>Hands out the key the chat server then asks for, and the rooms' names.</summary>
    static void ChatEntry(ApiCall call)
    {
        call.World.ChatKey = Guid.NewGuid().ToString("N");
        call.Set("key", call.World.ChatKey);
        call.Set("room_list", call.World.Catalog.ChatRooms.Select(r => r.name).ToArray());
    }

    static void ChatStart(ApiCall call)
    {
        if (call.World.ChatKey.Length == 0 || call.Request.Str("key") != call.World.ChatKey)
        {
            throw ResCodes.Fail(ResCodes.CHAT_AUTH_ERROR, "chat entry needed first");
        }
        call.Set("room", call.World.Catalog.ChatRooms);
        call.Set("black_list", call.State.ChatBlackList);
    }

    /// <summary>Says the message (if any) in the category's channel and answers the latest messages of the
    /// rooms the player is in: every category but the group channels, and of those the joined one.</summary>
    static void Chat(ApiCall call)
    {
        World world = call.World;
        string category = call.Request.Str("category");
        int channel = call.Request.Int("channel");
        string message = call.Request.Str("message");
        if (message.Length > 0)
        {
            world.ChatLog.Add(new ChatLine(category, channel, new SSvChatMessage
            {
                uid = world.ChatLog.Count + 1,
                cat = category,
                world_id = 0,
                user_id = call.State.UserId,
                user = call.State.Param.name,
                msg = message,
                timestamp = world.Now,
            }));
        }
        call.Set("chat", world.ChatLog.Where(l => l.Category != kChannelCategory || l.Channel == world.ChatChannel)
            .Select(l => l.Message).TakeLast(kMessagesShown).ToArray());
        call.Set("interval", kPollSeconds);
    }

    /// <summary>Every channel's slot (the chat table's channel_range of them), made or not.</summary>
    static List<SSvChatGroupRoom> GroupRooms(World world)
    {
        JsonNode chat = world.Master.List("chatList").FirstOrDefault();
        int range = chat == null ? 0 : chat.Int("channel_range");
        for (int chan = world.GroupRooms.Count; chan < range; chan++)
        {
            world.GroupRooms.Add(new SSvChatGroupRoom { chan = chan });
        }
        return world.GroupRooms;
    }

    static SSvChatGroupRoom Room(ApiCall call)
    {
        int channel = call.Request.Int("channel");
        return GroupRooms(call.World).FirstOrDefault(r => r.chan == channel)
            ?? throw ResCodes.Fail(ResCodes.CHAT_GROUPROOM_NOT_EXIST, "no channel " + channel);
    }

    /// <summary>Leaves the room the player was in and enters this one.</summary>
    static void Enter(World world, SSvChatGroupRoom room)
    {
        SSvChatGroupRoom before = world.GroupRooms.FirstOrDefault(r => r.chan == world.ChatChannel);
        if (before != null && before != room)
        {
            before.user_num = Math.Max(0, before.user_num - 1);
        }
        if (before != room)
        {
            room.user_num++;
        }
        world.ChatChannel = room.chan;
    }

    static void ChatGroupRoomCreate(ApiCall call)
    {
        SSvChatGroupRoom room = Room(call);
        if (room.title.Length > 0)
        {
            throw ResCodes.Fail(ResCodes.CHAT_GROUPROOM_CREATE_ALREADY_EXIST, "the room is there already");
        }
        room.title = call.Request.Str("title");
        room.password = (sbyte)(call.Request.Str("password").Length > 0 ? 1 : 0);
        Enter(call.World, room);
        call.Set("group_room_array", call.World.GroupRooms);
    }

    static void ChatGroupRoomJoin(ApiCall call)
    {
        SSvChatGroupRoom room = Room(call);
        if (room.title.Length == 0)
        {
            throw ResCodes.Fail(ResCodes.CHAT_GROUPROOM_NOT_EXIST, "no room " + room.chan);
        }
        Enter(call.World, room);
    }
}
