// Stand-in for the game server's choice of what a reply carries in "user_data": the sections an API
// changed (the client takes in each sent section and keeps the others).
using System;

namespace GameServer.Protocol;

[Flags]
public enum UserSection
{
    None = 0,
    Ships = 1 << 0,
    Quests = 1 << 1,
    Soldiers = 1 << 2,
    ShipObjs = 1 << 3,
    Param = 1 << 4,
    Areas = 1 << 5,
    Products = 1 << 6,
    Unlocks = 1 << 7,
    Landmarks = 1 << 8,
    Items = 1 << 9,
    Friends = 1 << 10,
    Cp = 1 << 11,
    Expedition = 1 << 12,
    Campaign = 1 << 13,
    All = (1 << 14) - 1,
}
