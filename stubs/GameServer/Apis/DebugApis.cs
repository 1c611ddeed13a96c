// Stand-in for the game server's debug APIs (dbg/*), which the client's debug menus and integration tests
// call to set the player up: registering a named account, a fresh account, setting user figures,
// resources, heroes, crews, items, landmarks, quests, ships, the ranking, gems, dummy friends and
// in-game tutorial bits.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Models;
using GameServer.Protocol;
using GameServer.State;

namespace GameServer.Apis;

static class DebugApis
{
    // DbgDbgUserAdditionShortcut types the stand-in knows (the client's ITEM_KIND.HERO is 6).
    const int kAddHeroes = 6;
    const int kAddCrews = 7;

    public static void Register(ApiRouter router)
    {
        router.Add("dbg/DbgRegistAccount", DbgRegistAccount);
        router.Add("dbg/DbgCustomRegistAccount", DbgRegistAccount);
        router.Add("dbg/DbgInitAccount", DbgInitAccount);
        router.Add("dbg/DbgUserData", DbgUserData);
        router.Add("dbg/DbgConsumeResource", DbgConsumeResource);
        router.Add("dbg/DbgUserHero", DbgUserHero);
        router.Add("dbg/DbgUserCrew", DbgUserCrew);
        router.Add("dbg/DbgUserItem", DbgUserItem);
        router.Add("dbg/GetUserItem", call => call.Set("items", call.State.Items));
        router.Add("dbg/DbgUserLandmark", DbgUserLandmark);
        router.Add("dbg/DbgUserQuest", DbgUserQuest);
        router.Add("dbg/DbgClearUserQuest", DbgClearUserQuest);
        router.Add("dbg/DbgUserShip", DbgUserShip);
        router.Add("dbg/DbgUserRanking", call => call.State.PvP.RankPoint = call.Request.Int(call.Request.First("point", "rank_point"), call.State.PvP.RankPoint));
        router.Add("dbg/DbgRankingCommand", call => { });
        router.Add("dbg/DbgCpShopExec", DbgCpShopExec);
        router.Add("dbg/DbgDummyFriend", DbgDummyFriend);
        router.Add("dbg/DbgUserAdditionShortcut", DbgUserAdditionShortcut);
        router.Add("dbg/DbgUserIngameTutorial", call => call.State.IngameTutorial = call.Request.Long("ingame_tutorial"));
    }

    /// <summary>The insert / update / delete commands, in English or as the client's tests write them.</summary>
    static string Command(ApiRequest request)
    {
        switch (request.Str("command").ToLowerInvariant())
        {
            case "insert":
            case "add":
            case "追加":
                return "insert";
            case "delete":
            case "削除":
                return "delete";
            default:
                return "update";
        }
    }

    /// <summary>Registers a new account (account_id or dbg_account_id; empty names it by its user id) with a new account's
    /// state (AccountApis.NewAccount): its terms consent is not given yet.</summary>
    static void DbgRegistAccount(ApiCall call)
    {
        AccountApis.NewAccount(call);
        string account = call.Request.Str(call.Request.First("account_id", "dbg_account_id"));
        if (account.Length > 0)
        {
            call.State.AccountId = account;
        }
        else if (call.State.AccountId.Length == 0)
        {
            call.State.AccountId = "acc" + call.State.UserId;
        }
        call.State.Uuid = call.Request.Str("uuid", call.State.Uuid);
        // A newly registered account has not yet agreed to the terms.
        call.State.KiyakuConsent = 0;
        call.Set("account_id", call.State.AccountId);
    }

    /// <summary>Starts the account over as a new one (intro tutorial at 0), keeping its id.</summary>
    static void DbgInitAccount(ApiCall call)
    {
        string account = call.State.AccountId;
        string uuid = call.State.Uuid;
        call.World.Seed(true, true);
        call.State.AccountId = account;
        call.State.Uuid = uuid;
        call.Changes(UserSection.All);
    }

    /// <summary>Sets one user figure (col, as TestDbgUserDataRequest names them) to val1.</summary>
    static void DbgUserData(ApiCall call)
    {
        SvUserParam param = call.State.Param;
        int value = call.Request.Int("val1");
        switch (call.Request.Str("col"))
        {
            case "goldMax": param.gold_max = value; break;
            case "gold": param.gold = value; break;
            case "foodMax": param.food_max = value; break;
            case "food": param.food = value; break;
            case "decorationPoint": param.deco_point = value; break;
            case "staminaMax": param.stamina_max = value; break;
            case "stamina": param.stamina = value; break;
            case "pvpCostMax": param.pvp_cost_max = value; break;
            case "pvpCost": param.pvp_cost = value; break;
            case "heroMax": param.hero_max = value; break;
            case "crewMax": param.crew_max = value; break;
            case "level": param.level = value; break;
            case "exp": param.exp = value; break;
            case "freeGachaPoint": param.free_gacha_point = value; break;
            case "cp":
                call.State.Cp.cp_free = value;
                call.State.Cp.cp_buy = 0;
                call.State.Cp.cp_total = value;
                break;
            default:
                throw ResCodes.Fail(ResCodes.PARAMETER, "no user figure " + call.Request.Str("col"));
        }
        call.Changes(UserSection.Param | UserSection.Cp);
    }

    /// <summary>Takes an amount of one resource (param_type: gold, food, cp, stamina, pvp_cost, deco_point, or a ConsumeType number), down to 0 at
    /// most; gold and food short are made up in gems, as the game's spending does.</summary>
    static void DbgConsumeResource(ApiCall call)
    {
        int amount = Math.Max(0, call.Request.Int("use_amount"));
        SvUserParam param = call.State.Param;
        SvUserCP cp = call.State.Cp;
        switch (call.Request.Str("param_type").ToLowerInvariant())
        {
            case "0":
            case "cp":
            case "gem":
                int free = Math.Min(cp.cp_free, amount);
                cp.cp_free -= free;
                cp.cp_buy = Math.Max(0, cp.cp_buy - (amount - free));
                cp.cp_total = cp.cp_free + cp.cp_buy;
                break;
            case "2":
            case "food":
                call.World.Wallet.SpendFood(amount);
                break;
            case "3":
            case "stamina":
                param.stamina = Math.Max(0, param.stamina - amount);
                break;
            case "5":
            case "pvpcost":
            case "pvp_cost":
                param.pvp_cost = Math.Max(0, param.pvp_cost - amount);
                break;
            case "7":
            case "decopoint":
            case "deco_point":
                param.deco_point = Math.Max(0, param.deco_point - amount);
                break;
            default:
                call.World.Wallet.SpendGold(amount);
                break;
        }
        call.Set("param", param);
        call.Changes(UserSection.Param | UserSection.Cp);
    }

    static void DbgUserHero(ApiCall call)
    {
        ApiRequest request = call.Request;
        World world = call.World;
        string command = Command(request);
        if (command == "insert")
        {
            SvUserHeroData added = world.Roster.NewHero(request.Int("hero_id"), request.Int("rarity"));
            SetHero(request, added);
            world.Roster.UpdateStats(added);
        }
        else
        {
            SvUserHeroData hero = world.Roster.Hero(request.Long("user_hero_id"));
            if (command == "delete")
            {
                world.Roster.RemoveHero(hero);
            }
            else
            {
                SetHero(request, hero);
                world.Roster.UpdateStats(hero);
            }
        }
        call.Changes(UserSection.Soldiers | UserSection.Ships);
    }

    static void SetHero(ApiRequest request, SvUserHeroData hero)
    {
        hero.user_ship_id = request.Long("user_ship_id", hero.user_ship_id);
        hero.defense_user_ship_id = request.Long("defense_user_ship_id", hero.defense_user_ship_id);
        hero.level = Math.Max(1, request.Int("level", hero.level));
        hero.rarity = Math.Max(1, request.Int("rarity", hero.rarity));
        hero.evolve_count = request.Int("evolve_count", hero.evolve_count);
        hero.exp = request.Int("exp", hero.exp);
        hero.slot_num = request.Int("slot_num", hero.slot_num);
        hero.is_locked = request.Int("is_locked", hero.is_locked);
    }

    static void DbgUserCrew(ApiCall call)
    {
        ApiRequest request = call.Request;
        World world = call.World;
        string command = Command(request);
        SvUserCrewData crew = command == "insert"
            ? world.Roster.NewCrew(request.Int("crew_id"), Math.Max(1, request.Int("rarity", 1)))
            : world.Roster.Crew(request.Long("user_crew_id"));
        if (command == "delete")
        {
            call.State.Crews.Remove(crew);
        }
        else
        {
            crew.user_hero_id = request.Long("user_hero_id", crew.user_hero_id);
            crew.level = Math.Max(1, request.Int("level", crew.level));
            world.Roster.UpdateStats(crew);
        }
        call.Changes(UserSection.Soldiers | UserSection.Ships);
    }

    /// <summary>Sets how many of an item the player holds.</summary>
    static void DbgUserItem(ApiCall call)
    {
        SvItemData item = call.World.Wallet.Item(call.Request.Int("category"), call.Request.Int("id"))
            ?? call.World.Wallet.GiveItem(call.Request.Int("category"), call.Request.Int("id"), 0);
        item.num = Math.Max(0, call.Request.Int("num"));
        item.total_num = Math.Max(item.total_num, item.num);
        call.Changes(UserSection.Items);
    }

    /// <summary>Inserts, updates or deletes the player's landmark of a landmark_id (level, is_building "true"/"false").</summary>
    static void DbgUserLandmark(ApiCall call)
    {
        ApiRequest request = call.Request;
        World world = call.World;
        int landmarkId = request.Int("landmark_id");
        string command = Command(request);
        SvLandmarkAllData landmark = call.State.Landmarks.FirstOrDefault(l => l.landmark_id == landmarkId);
        if (command == "delete")
        {
            if (landmark != null)
            {
                call.State.Landmarks.Remove(landmark);
            }
        }
        else
        {
            if (landmark == null || command == "insert")
            {
                landmark = new SvLandmarkAllData { user_landmark_id = world.NewId(), landmark_id = landmarkId, type = world.Master.Landmark(landmarkId).Int("type") };
                call.State.Landmarks.Add(landmark);
            }
            landmark.level = request.Int("level", landmark.level);
            bool building = request.Str("is_building").Equals("true", StringComparison.OrdinalIgnoreCase) || request.Str("is_building") == "1";
            landmark.is_building = building ? 1 : 0;
            landmark.last_build_start_time = building ? world.Now : 0;
            JsonNode next = world.Master.LandmarkLevel(landmarkId, landmark.level + 1);
            landmark.last_build_end_time = building ? world.Timers.EndTime(next == null ? 0 : next.Int("time")) : 0;
        }
        call.Changes(UserSection.Landmarks);
    }

    /// <summary>Offers a quest and sets its cleared mark (is_cleared, default 1); the quests after it open.</summary>
    static void DbgUserQuest(ApiCall call)
    {
        ApiRequest request = call.Request;
        SvQuestAllData quest = QuestApis.OfferQuest(call.World, request.Int("quest_id"));
        if (Command(request) == "delete")
        {
            call.State.Quests.Remove(quest);
        }
        else
        {
            quest.is_cleared = request.Int("is_cleared", 1);
            QuestApis.OfferOpenQuests(call.World);
        }
        call.Changes(UserSection.Quests | UserSection.Areas);
    }

    /// <summary>Clears a quest (quest_id) and opens what follows, or clears every quest, those it opens too.</summary>
    static void DbgClearUserQuest(ApiCall call)
    {
        int questId = call.Request.Int("quest_id");
        if (questId != 0)
        {
            QuestApis.OfferQuest(call.World, questId).is_cleared = 1;
            QuestApis.OfferOpenQuests(call.World);
        }
        else
        {
            int offered;
            do
            {
                foreach (SvQuestAllData quest in call.State.Quests)
                {
                    quest.is_cleared = 1;
                }
                offered = call.State.Quests.Count;
                QuestApis.OfferOpenQuests(call.World);
            }
            while (call.State.Quests.Count > offered);
        }
        call.Changes(UserSection.Quests | UserSection.Areas);
    }

    static void DbgUserShip(ApiCall call)
    {
        ApiRequest request = call.Request;
        World world = call.World;
        string command = Command(request);
        if (command == "insert")
        {
            SvShipAllData added = world.Roster.NewShip(request.Int("ship_id", 1), request.Float("pos_x"), request.Float("pos_y"), request.Int("placement_id"));
            added.level = Math.Max(1, request.Int("level", 1));
        }
        else
        {
            SvShipAllData ship = world.Roster.Ship(request.Long("user_ship_id"));
            if (command == "delete")
            {
                call.State.Ships.Remove(ship);
                call.State.ShipObjs.RemoveAll(o => o.user_ship_id == ship.key);
                foreach (SvUserHeroData hero in call.State.Heroes.Where(h => h.user_ship_id == ship.key))
                {
                    hero.user_ship_id = 0;
                }
            }
            else
            {
                ship.level = Math.Max(1, request.Int("level", ship.level));
                ship.is_building = 0;
            }
        }
        call.Changes(UserSection.Ships | UserSection.ShipObjs | UserSection.Soldiers);
    }

    /// <summary>A debug gem purchase: the test's own call may grant bought gems (cp).</summary>
    static void DbgCpShopExec(ApiCall call)
    {
        SvUserCP cp = call.State.Cp;
        cp.cp_buy += Math.Max(0, call.Request.Int(call.Request.First("cp", "num", "add_cp")));
        cp.cp_total = cp.cp_free + cp.cp_buy;
        call.Changes(UserSection.Cp);
    }

    /// <summary>Dummy friends from the catalog's players: "add" (friends), "request" (requests received), "delete" (none).</summary>
    static void DbgDummyFriend(ApiCall call)
    {
        PlayerState state = call.State;
        string command = call.Request.Str("command").ToLowerInvariant();
        if (command == "delete" || command == "clear")
        {
            state.Friends.Clear();
        }
        else
        {
            int status = command == "request" ? FriendStatus.ReceivedRequest : FriendStatus.Friend;
            foreach (OtherPlayer other in call.World.Catalog.Players.Where(p => state.Friends.All(f => f.user_id != p.Profile.user_id)))
            {
                SvFriendProfileData friend = Json.Copy(other.Profile);
                friend.status = status;
                friend.is_new = 1;
                state.Friends.Add(friend);
            }
        }
        call.Changes(UserSection.Friends);
    }

    /// <summary>Adds units by master id: type 6 heroes (ids: hero ids, "_"-joined), type 7 crews.</summary>
    static void DbgUserAdditionShortcut(ApiCall call)
    {
        int type = call.Request.Int("type");
        foreach (int id in call.Request.IntList("ids"))
        {
            if (type == kAddHeroes)
            {
                call.World.Roster.NewHero(id);
            }
            else if (type == kAddCrews)
            {
                call.World.Roster.NewCrew(id);
            }
            else
            {
                throw ResCodes.Fail(ResCodes.PARAMETER, "unknown shortcut type " + type);
            }
        }
        call.Changes(UserSection.Soldiers);
    }
}
