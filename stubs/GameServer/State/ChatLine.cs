// Stand-in for the chat server's log: one message said in a category's channel.
using GameServer.Models;

namespace GameServer.State;

public sealed record ChatLine(string Category, int Channel, SSvChatMessage Message);
