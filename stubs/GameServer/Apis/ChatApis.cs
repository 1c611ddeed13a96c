// Stand-in for the chat server (and the game server's chat entry): an entry key, the rooms and the
// player's block list, messages said and read back per category and channel, and group rooms.
using System;
using System.Linq;
using GameServer.Models;
using GameServer.Protocol;
using GameServer.State;

namespace GameServer.Apis;

static class ChatApis
{
    const int kMessagesShown = 50;
    const int kPollSeconds = 5;

    public static void Register(ApiRouter router)
    {
        router.Add("chat/ChatEntry", ChatEntry);
        router.Add("chatsv/ChatStart", ChatStart);
        router.Add("chatsv/Chat", Chat);
        router.Add("chatsv/ChatGroupRoomList", call => call.Set("group_room_array", call.World.GroupRooms));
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

    /// <summary>Says the message (if any) in the category's channel and answers the channel's latest messages.</summary>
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
        call.Set("chat", world.ChatLog.Where(l => l.Category == category && l.Channel == channel)
            .Select(l => l.Message).TakeLast(kMessagesShown).ToArray());
        call.Set("interval", kPollSeconds);
    }

    static void ChatGroupRoomCreate(ApiCall call)
    {
        int channel = call.Request.Int("channel");
        if (call.World.GroupRooms.Any(r => r.chan == channel))
        {
            throw ResCodes.Fail(ResCodes.CHAT_GROUPROOM_CREATE_ALREADY_EXIST, "the room is there already");
        }
        call.World.GroupRooms.Add(new SSvChatGroupRoom
        {
            chan = channel,
            title = call.Request.Str("title"),
            user_num = 1,
            password = (sbyte)(call.Request.Str("password").Length > 0 ? 1 : 0),
        });
        call.Set("group_room_array", call.World.GroupRooms);
    }

    static void ChatGroupRoomJoin(ApiCall call)
    {
        int channel = call.Request.Int("channel");
        SSvChatGroupRoom room = call.World.GroupRooms.FirstOrDefault(r => r.chan == channel)
            ?? throw ResCodes.Fail(ResCodes.CHAT_GROUPROOM_NOT_EXIST, "no room " + channel);
        room.user_num++;
    }
}
