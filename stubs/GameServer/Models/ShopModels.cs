// Stand-in data for the game server's replies: gacha packs, scout and shop lineups, and the gem product list.
// Fields, names and order follow the client's ServerResponseParseHelper (ParseStruct_<name>_Core); arrays and
// nested structs start empty, so every key the client reads is always written.
namespace GameServer.Models;

public sealed class SvGachaPack
{
    public int id;
    public string name = "";
    public SvGachaBanner banner = new();
    public SvGachaState state_1 = new();
    public SvGachaState state_2 = new();
    public int num;
    public string message = "";
    public string term_message = "";
    public int disp_status;
    public int release_area;
    public int ticket_num;
    public int is_ticket_only;
    public int has_matome;
    public int priority;
    public int gacha_type;
    public int tab_type;
    public int group_gacha_id;
    public int group_enable_id;
    public int limit_count;
    public int left_count;
    public float rate_1;
    public float rate_2;
    public float rate_3;
    public float rate_4;
    public float rate_5;
    public SvGachaLineup[] lineup_list = [];
}

public sealed class SvGachaBanner
{
    public string img_top = "";
    public string img_bg = "";
    public string img_1 = "";
    public string img_2 = "";
    public string img_3 = "";
    public string img_4 = "";
    public string img_5 = "";
}

public sealed class SvGachaState
{
    public int point_type;
    public int multi_num;
    public int point;
    public int discounted_point;
    public int remain_count;
    public int ticket_id;
}

public sealed class SvGachaLineup
{
    public long uniq_id;
    public int is_pickup;
    public int is_semi_pickup;
    public SvGachaHero hero_data = new();
    public SvItemData item_data = new();
}

public sealed class SvGachaHero
{
    public int hero_id;
    public int rarity;
    public int level;
    public int atk;
    public int hp;
    public int cannon_skill;
    public int cannon_interval;
}

public sealed class SvUserScoutItemData
{
    public int index;
    public int lineup_id;
    public long param_id;
    public int item_type;
    public int num;
}

public sealed class SvUserPremiumItemData
{
    public int lineup_id;
    public int item_type;
    public int item_id;
    public int item_num;
    public int point_type;
    public int price;
    public int shop_type;
    public long tm_restock;
}

public sealed class SvUserDecoPointShopItem
{
    public int index;
    public int lineup_id;
    public int item_type;
    public int item_id;
    public int item_num;
    public int price;
}

public sealed class SvProductID
{
    public string product_id = "";
    public string item_name = "";
    public int add_cp;
    public int cp_buy;
    public int cp_free;
    public string img_name = "";
    public SvCpShopItemLimited limited_item = new();
    public SvCpPrizepackData[] prizes = [];
    public int prize_add_type;
    public int shopitem_type;
    public int priority;
    public int group_id;
}

public sealed class SvCpShopItemLimited
{
    public int is_first_only;
    public string message = "";
}

public sealed class SvCpPrizepackData
{
    public int prize_type;
    public int prize_id;
    public int prize_num;
    public string prize_name = "";
}
