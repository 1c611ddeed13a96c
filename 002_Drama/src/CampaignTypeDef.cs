/// <summary>
/// Numbers the campaign kinds with explicit values from 1 to 25. No member is 0, so
/// default(CampaignTypeDef) names no member.
/// </summary>
public enum CampaignTypeDef
{
    QUEST_HIGH_RARITY_CREW_DROP_RATE = 1,
    QUEST_SHIP_DRAWING_DROP_RATE = 2,
    QUEST_HERO_WANTED_POSTER_DROP_RATE = 3,
    QUEST_PVP_DECO_POINT_RATE = 4,
    QUEST_EXP_RATE = 5,
    SIM_RESOURCE_SHIP_RATE = 6,
    SCOUT_GROUP_RATE = 7,
    SCOUT_RESET_DISCOUNT_RATE = 8,
    STAMINA_DISCOUNT_RATE = 9,
    PVPCOST_DISCOUNT_RATE = 10,
    DAILY_MISSION_REWARD_RATE = 11,
    QUEST_REQ_STAMINA_RATE = 12,
    QUEST_RESOURCE_REWARD_RATE = 13,
    QUEST_WEEKLY_FORCE_OPEN = 14,
    QUEST_ITEM_DROP_RATE = 15,
    QUEST_CREW_DROP_RATE = 16,
    SCOUT_RATE = 17,
    COMBINE_BIG_SUCCESS_RATE = 18,
    EXPEDITION_RESET_COUNT = 19,
    QUEST_SP_SHIP_APPEAR_RATE = 20,
    CREW_LEVELUP_DISCOUNT_RATE = 21,

    /// <summary>
    /// The value 22 is skipped, so casting 22 to this enum gives an unnamed value.
    /// </summary>
    SHARED_QUEST_RATE = 23,
    AREA_TRAVEL_OPEN = 24,
    AREA_ADVENT_OPEN = 25,
}
