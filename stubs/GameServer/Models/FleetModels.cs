// Stand-in data for the game server's replies: ships, their objects, heroes, crews, landmarks and quests the player owns.
// Fields, names and order follow the client's ServerResponseParseHelper (ParseStruct_<name>_Core); arrays and
// nested structs start empty, so every key the client reads is always written.
namespace GameServer.Models;

public sealed class SvShipAllData
{
    public long key;
    public float pos_x;
    public float pos_y;
    public float atk_pos_x;
    public float atk_pos_y;
    public int sortie_index;
    public int is_building;
    public int level;
    public int ship_id;
    public SvSoldierTeamObj[] soldiers = [];
    public SvShipObjectOne[] objdata = [];
    public long last_build_start_time;
    public long last_build_end_time;
    public int is_drop;
    public int plunder_gold;
    public int plunder_food;
    public int placement_id;
    public int is_new;
}

public sealed class SvShipObjectOne
{
    public long user_ship_id;
    public long user_ship_obj_id;
    public int index;
    public int level;
    public int obj_id;
    public int hp;
    public int atk;
    public int is_building;
    public long last_build_start_time;
    public long last_build_end_time;
}

public sealed class SvSoldierTeamObj
{
    public SvUserHeroData hero = new();
    public SvUserCrewData[] crew_list = [];
}

public sealed class SvUserHeroData
{
    public long user_hero_id;
    public long user_ship_id;
    public long defense_user_ship_id;
    public int rarity;
    public int evolve_count;
    public int level;
    public int exp;
    public int slot_num;
    public int hero_id;
    public int personal_id;
    public int hp;
    public int atk;
    public int cannon_skill;
    public int cannon_interval;
    public int is_drop;
    public int ai_type;
    public int crew_level_achieve;
    public int hero_level_achieve;
    public int hero_hp_achieve;
    public int hero_atk_achieve;
    public int is_locked;
    public int is_leader;
    public int awakening_type;
}

public sealed class SvUserCrewData
{
    public long user_crew_id;
    public long user_hero_id;
    public int level;
    public int crew_id;
    public int base_hp;
    public int hp;
    public int base_atk;
    public int atk;
    public int base_cannon_skill;
    public int cannon_skill;
    public int base_cannon_interval;
    public int cannon_interval;
    public string name = "";
    public int rarity;
    public int skill1_id;
    public int skill2_id;
    public int skill3_id;
    public int visual_id;
}

public sealed class SvLandmarkAllData
{
    public long user_landmark_id;
    public int is_building;
    public int level;
    public int landmark_id;
    public long last_build_start_time;
    public long last_build_end_time;
    public int type;
}

public sealed class SvQuestAllData
{
    public int quest_id;
    public int time_left;
    public int has_expiration;
    public long expiration_time;
    public int is_accepted;
    public int is_cleared;
    public int is_new;
    public int best_point;
    public string[] general_text = [];
}

public sealed class SvSoldierFormation
{
    public int area_id;
    public int ship_placement_id;
    public SvSoldierTeamObj[] soldiers = [];
}
