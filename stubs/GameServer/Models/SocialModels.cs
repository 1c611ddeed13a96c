// Stand-in data for the game server's replies: friends, rankings, chat, missions, presents and the login bonus.
// Fields, names and order follow the client's ServerResponseParseHelper (ParseStruct_<name>_Core); arrays and
// nested structs start empty, so every key the client reads is always written.
namespace GameServer.Models;

public sealed class SvFriendProfileData
{
    public int user_id;
    public int level;
    public string name = "";
    public int hero_id;
    public int hero_rarity;
    public int hero_level;
    public int hero_awakening;
    public int hero_hp;
    public int hero_atk;
    public int hero_cannon_skill;
    public int hero_cannon_interval;
    public long last_play_time;
    public int status;
    public int is_new;
    public int rank;
    public int share_quest_position_id;
    public long share_quest_limit_time;
}

public sealed class SvRankingPlayer
{
    public int user_id;
    public string name = "";
    public int level;
    public int point;
    public long last_attack_time;
    public long time;
    public int rank;
    public int hero_id;
    public int hero_rarity;
    public int hero_level;
    public int hero_awakening;
}

public sealed class SvRankingReward
{
    public int start_rank;
    public int end_rank;
    public SvItemData[] items = [];
}

public sealed class SSvChatRoom
{
    public int chan;
    public string cat = "";
    public string name = "";
    public int say;
}

public sealed class SSvChatMessage
{
    public long uid;
    public string cat = "";
    public int world_id;
    public int user_id;
    public string user = "";
    public string msg = "";
    public long timestamp;
}

public sealed class SSvChatGroupRoom
{
    public int chan;
    public string title = "";
    public int user_num;
    public sbyte password;
}

public sealed class SvDailyMission
{
    public int mission_id;
    public int max_val;
    public int val;
    public int is_received;
    public int is_completed;
    public SvItemData[] reward_list = [];
    public string title_text = "";
    public string explain_text = "";
}

public sealed class SvPresent
{
    public long user_present_id;
    public int is_new;
    public SvItemData[] reward_list = [];
    public int is_received;
    public string title = "";
    public string body = "";
    public long received_time;
    public long limit_time;
}

public sealed class SvLoginBonus
{
    public int seq_no;
    public int month;
    public int type;
    public SvItemData[] reward_list = [];
    public int is_received;
    public int is_featured;
}
