// Stand-in data for the game server's replies: the user_data sections other than the fleet (UserData and its parts).
// Fields, names and order follow the client's ServerResponseParseHelper (ParseStruct_<name>_Core); arrays and
// nested structs start empty, so every key the client reads is always written.
namespace GameServer.Models;

public sealed class SvUserParam
{
    public string name = "";
    public int gold;
    public int level;
    public int exp;
    public int food;
    public int deco_point;
    public int free_gacha_point;
    public int stamina;
    public int stamina_max;
    public long stamina_max_time;
    public int stamina_recovery_sec;
    public int pvp_cost;
    public int pvp_cost_max;
    public long pvp_cost_max_time;
    public int pvp_cost_recovery_sec;
    public int food_max;
    public int gold_max;
    public int hero_max;
    public int crew_max;
}

public sealed class SvUserCP
{
    public int cp_free;
    public int cp_buy;
    public int cp_total;
}

public sealed class SvProductAllData
{
    public long user_product_id;
    public int type;
    public int max;
    public long max_time;
    public int value;
    public int per_hour;
}

public sealed class SvUnlockData
{
    public int item_id;
    public int item_category;
    public string param_0 = "";
}

public sealed class SvItemData
{
    public int category;
    public int id;
    public int num;
    public int max;
    public int total_num;
}

public sealed class SvExpedition
{
    public int available_reset_num;
}

public sealed class SvCampaignData
{
    public int campaign_id;
    public long start;
    public long end;
    public string text = "";
    public int type;
    public int param1;
    public int param2;
    public int param3;
    public int param4;
}

public sealed class SvFriendSummaryData
{
    public int friend_num;
    public int friend_num_max;
}

public sealed class SvGameFunctionData
{
    public int enable_chat;
    public int enable_invite;
    public int enable_store;
    public int enable_picture_book;
    public int enable_pvp;
    public int enable_ranking;
    public int enable_noah;
}

public sealed class SvOptionData
{
}

public sealed class SvLevelupData
{
    public int level;
    public int friend_max;
    public int stamina_max;
    public int friend_max_before;
    public int stamina_max_before;
}
