// Stand-in for the game server's refusals: an API that cannot do what it was asked answers {"res":N,"msg":...}.
// The numbers are the client's own (ResCode.cs); the base data's resCodeList says which are fatal.
using System;

namespace GameServer.Protocol;

public sealed class ApiException : Exception
{
    public ApiException(int resCode, string message) : base(message)
    {
        ResCode = resCode;
    }

    public int ResCode { get; }
}

/// <summary>The result codes the stand-in answers with (values from the client's ResCode).</summary>
public static class ResCodes
{
    public const int OK = 0;
    public const int ERROR = 1;
    public const int MAINTENANCE = -4;
    public const int LOGIN_ERROR = 201;
    public const int ILLEGAL_ARGUMENT = 10000;
    public const int LESS_CP = 10100;
    public const int LESS_GOLD = 10101;
    public const int LESS_STAMINA = 10102;
    public const int INVALID_USER_NAME = 10200;
    public const int FRIEND_REQUEST_SELF = 20001;
    public const int FRIEND_REQUEST_NOT_FOUND = 20003;
    public const int FRIEND_NOT_FOUND = 20006;
    public const int ALREADY_FRIEND = 17005;
    public const int FRIEND_MAX = 17001;
    public const int SHOP_CATALOG_NOT_FOUND = 50000;
    public const int SHOP_CATALOG_BUY_LIMIT_OVER = 50002;
    public const int CP_ERROR = 50201;
    public const int PARAMETER = 1001;
    public const int LESS_FOOD = 1002;
    public const int BASE_DATA_NOT_EXIST = 1003;
    public const int DATA_NOT_EXIST = 1004;
    public const int IS_LOCKED = 1007;
    public const int LESS_ITEM = 1009;
    public const int LESS_DECORATION_POINT = 1010;
    public const int LESS_FREE_GACHA_POINT = 1011;
    public const int HERO_LIMIT_OVER = 1012;
    public const int CREW_LIMIT_OVER = 1013;
    public const int QUEST_NOT_OPEN = 1101;
    public const int QUEST_BATTLE_ALREADY_FINISHED = 1103;
    public const int SHIP_ALREADY_BUILDING = 1202;
    public const int SHIP_NOT_BUILDING = 1203;
    public const int SHIP_OBJ_ALREADY_BUILDING = 1302;
    public const int SHIP_OBJ_NOT_BUILDING = 1303;
    public const int PVP_BATTLE_ALREADY_FINISHED = 1401;
    public const int EVOLUTION_NOT_LEVEL_MAX = 1603;
    public const int EVOLUTION_RARITY_MAX = 1606;
    public const int EVOLUTION_MATERIAL_SHORT = 1607;
    public const int PREMIUM_ITEM_RESTOCK_NOT_YET = 1703;
    public const int COMBINE_SAME_BASE_AND_MATERIAL = 18001;
    public const int COMBINE_LEADER_CAN_NOT_USE_MATERIAL = 18002;
    public const int GACHA_ERROR = 40000;
    public const int CHAT_AUTH_ERROR = 1801;
    public const int CHAT_GROUPROOM_NOT_EXIST = 1802;
    public const int CHAT_GROUPROOM_CREATE_ALREADY_EXIST = 1803;
    public const int LEADER_CAN_NOT_DELETE = 1901;
    public const int PRESENT_EXPIRED = 2001;

    public static ApiException Fail(int resCode, string message)
    {
        return new ApiException(resCode, message);
    }
}
