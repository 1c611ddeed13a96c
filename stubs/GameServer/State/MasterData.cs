// Stand-in for the game server's master data: GameGetBaseData's "basedata", one JSON file per list in
// Data/basedata (heroList.json, questList.json, ...; the 34 lists of the client's BaseData, each a JSON
// array of the client's Sv*Data records). Sent as it is; the server reads costs, timers and rewards from it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Protocol;

namespace GameServer.State;

public sealed class MasterData
{
    /// <summary>The lists of the client's BaseData, in its order.</summary>
    public static readonly string[] ListNames =
    {
        "heroList", "heroPersonalList", "crewList", "crewSkillList", "crewGrowthTypeList", "crewRarityTypeList",
        "unitTypeList", "heroGrowthTypeList", "heroRarityList", "heroEvolutionList", "heroSkillList", "questList",
        "shipList", "landmarkList", "mapList", "mapHubList", "resCodeList", "cpExchangeList", "cpRateList",
        "unitSellingList", "shipObjectList", "shipCannonList", "scoutLineupList", "userLevelList", "unitCommuList",
        "shopProductList", "inappProductList", "defineList", "chatList", "bannerList", "itemTrainingList",
        "itemResourceTicketList", "questSpecialList", "rankingList",
    };

    readonly Dictionary<string, JsonArray> m_lists = new Dictionary<string, JsonArray>();

    public MasterData(string folder)
    {
        foreach (string name in ListNames)
        {
            m_lists[name] = (JsonArray)Json.ReadNode(Path.Combine(folder, name + ".json"));
        }
    }

    /// <summary>The "basedata" object of GameGetBaseData: every list under its name.</summary>
    public JsonObject ToBaseData()
    {
        JsonObject basedata = new JsonObject();
        foreach (string name in ListNames)
        {
            basedata[name] = m_lists[name].DeepClone();
        }
        return basedata;
    }

    public IEnumerable<JsonNode> List(string name)
    {
        return m_lists[name];
    }

    /// <summary>The first record of a list whose key has this value, or null.</summary>
    public JsonNode Find(string list, string key, long value)
    {
        return m_lists[list].FirstOrDefault(e => e.Int(key) == value);
    }

    JsonNode Need(string list, string key, long value)
    {
        return Find(list, key, value) ?? throw ResCodes.Fail(ResCodes.BASE_DATA_NOT_EXIST, list + " has no " + key + " " + value);
    }

    static JsonNode Level(JsonNode record, int level)
    {
        return record.Arr("level").FirstOrDefault(l => l.Int("level_id") == level);
    }

    public JsonNode Hero(int heroId) { return Need("heroList", "id", heroId); }
    public JsonNode HeroRarity(int rarity) { return Need("heroRarityList", "id", rarity); }
    public JsonNode HeroEvolution(int evolveCount) { return Find("heroEvolutionList", "id", evolveCount); }
    public JsonNode Crew(int crewId) { return Need("crewList", "id", crewId); }
    public JsonNode Quest(int questId) { return Need("questList", "id", questId); }
    public JsonNode Ship(int shipId) { return Need("shipList", "id", shipId); }
    public JsonNode Landmark(int landmarkId) { return Need("landmarkList", "id", landmarkId); }
    public JsonNode UnitSelling(int rarity) { return Find("unitSellingList", "id", rarity); }
    public JsonNode ScoutLineup(int lineupId) { return Find("scoutLineupList", "id", lineupId); }
    public JsonNode UserLevel(int level) { return Find("userLevelList", "level_id", level); }
    public JsonNode ShopProduct(int productId) { return Need("shopProductList", "product_id", productId); }

    /// <summary>A ship's level record (gold, req_drawings, time, obj_list), or null past its last level.</summary>
    public JsonNode ShipLevel(int shipId, int level) { return Level(Ship(shipId), level); }

    /// <summary>A landmark's level record (gold, time, additional), or null past its last level.</summary>
    public JsonNode LandmarkLevel(int landmarkId, int level) { return Level(Landmark(landmarkId), level); }

    public JsonNode ShipObjectLevel(int objId, int level) { return Level(Need("shipObjectList", "id", objId), level); }

    public JsonNode HeroGrowthLevel(int growthType, int level) { return Level(Find("heroGrowthTypeList", "growth_type", growthType), level); }

    public JsonNode CrewGrowthLevel(int growthType, int level) { return Level(Find("crewGrowthTypeList", "growth_type", growthType), level); }

    public JsonNode TrainingItem(int category, int id)
    {
        return m_lists["itemTrainingList"].FirstOrDefault(e => e.Int("item_category") == category && e.Int("item_id") == id);
    }

    public JsonNode ResourceTicket(int category, int id)
    {
        return m_lists["itemResourceTicketList"].FirstOrDefault(e => e.Int("item_category") == category && e.Int("item_id") == id);
    }

    /// <summary>A system constant of defineList (the client's DefineDataType names).</summary>
    public float Define(string key, float fallback)
    {
        JsonNode define = m_lists["defineList"].FirstOrDefault(e => e.Str("key") == key);
        return define == null ? fallback : define.Float("value");
    }

    public IEnumerable<JsonNode> QuestsOfArea(int areaId)
    {
        return m_lists["questList"].Where(q => q.Int("area_id") == areaId);
    }
}
