// Stand-in data for the game server's replies: quest, expedition and PvP battle replies.
// Fields, names and order follow the client's ServerResponseParseHelper (ParseStruct_<name>_Core); arrays and
// nested structs start empty, so every key the client reads is always written.
namespace GameServer.Models;

public sealed class SvQuestResultData
{
    public int win_gold;
    public int win_food;
    public int win_cp;
    public int[] win_ship_list = [];
    public int win_landmark;
    public int take_gold;
    public int take_food;
    public int awakening_personal_id;
    public SvItemData[] reward_list = [];
    public long[] crew_list = [];
    public SvAchievement hardModeAchv = new();
}

public sealed class SvAchievement
{
    public int achievement_id;
    public long val;
    public long next_val;
    public int progress;
    public int progress_max;
    public int is_receivable;
    public SvItemData[] reward_list = [];
    public string title_text = "";
    public string explain_text = "";
    public string gpgsid = "";
}

public sealed class SvVictoryCondition
{
    public int cond_tgt;
    public int ship_index;
    public int tgt_index;
}

public sealed class SvExpeditionSaveData
{
    public SvExpeditionSaveShip[] my_ships = [];
    public SvExpeditionSaveHero[] my_heroes = [];
    public SvExpeditionSaveShip[] enemy_ships = [];
    public SvExpeditionSaveHero[] enemy_heroes = [];
}

public sealed class SvExpeditionSaveShip
{
    public long user_ship_id;
    public int[] basic_facility_hp = [];
    public int[] add_facility_hp = [];
}

public sealed class SvExpeditionSaveHero
{
    public long user_hero_id;
    public int hp;
    public int skill;
    public int skill_wait;
}

public sealed class SvPvPBattleData
{
    public SvOpponentParam param = new();
    public SvShipAllData[] ships = [];
}

public sealed class SvOpponentParam
{
    public int user_id;
    public string user_name = "";
    public int level;
    public int gold;
    public int food;
}

public sealed class SvPvPPointData
{
    public int win_my_rank_point;
    public int lose_my_rank_point;
    public int win_my_deco_point;
    public int lose_my_deco_point;
}

public sealed class SvPvPLeaderData
{
    public int hero_id;
    public int hero_level;
    public int hero_rarity;
    public int hero_awakening;
}

public sealed class SvPvPResultData
{
    public int opponent_rank_point_before;
    public int opponent_rank_point;
    public int opponent_rank;
    public int my_deco_point;
    public int my_deco_point_before;
    public int my_rank_before;
    public int my_rank;
    public int my_rank_point_before;
    public int my_rank_point;
}

public sealed class SvPvPBattleAttackLog
{
    public long attack_log_id;
    public string name = "";
    public int user_id;
    public int level;
    public int rank_point;
    public int is_succeed;
    public int gold;
    public int food;
    public int star;
    public int rank_point_changed;
    public int is_new;
    public long battle_date;
    public SvShipAllData[] party = [];
}

public sealed class SvPvPBattleDefenceLog
{
    public long defence_log_id;
    public string name = "";
    public int user_id;
    public int level;
    public int rank_point;
    public int is_succeed;
    public int gold;
    public int food;
    public int star;
    public int rank_point_changed;
    public int is_new;
    public long battle_date;
    public SvShipAllData[] party = [];
    public int revenge_type;
}
