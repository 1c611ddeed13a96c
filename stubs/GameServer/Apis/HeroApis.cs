// Stand-in for the game server's hero and crew APIs: composing (experience from material heroes and
// training items, for food), evolving, putting heroes on ships and crews on heroes, raising crews for food,
// firing and selling, locking, the leader, and the hero stories (communication, encounter drama).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Models;
using GameServer.Protocol;
using GameServer.State;

namespace GameServer.Apis;

static class HeroApis
{
    public static void Register(ApiRouter router)
    {
        router.Add("game/Combine", Combine);
        router.Add("game/Evolve", Evolve);
        router.Add("game/PutUserHero", PutUserHero);
        router.Add("game/PutUserHeroes", PutUserHeroes);
        router.Add("game/TakeUserHero", TakeUserHero);
        router.Add("game/SetLeader", SetLeader);
        router.Add("game/LockFavoriteHero", LockFavoriteHero);
        router.Add("game/FireUserHeros", FireUserHeros);
        router.Add("game/SellUserHeroes", SellUserHeroes);
        router.Add("game/PutUserCrews", PutUserCrews);
        router.Add("game/ReleaseUserCrews", ReleaseUserCrews);
        router.Add("game/UpgradeUserCrew", UpgradeUserCrew);
        router.Add("game/FireUserCrews", FireUserCrews);
        router.Add("game/SellUserCrews", SellUserCrews);
        router.Add("game/OpenUnitCommunication", OpenUnitCommunication);
        router.Add("game/OpenDramaEncount", OpenDramaEncount);
    }

    /// <summary>
    /// Composes material heroes and training items into a hero, as the client's ComposeUtil counts it:
    /// each material hero gives (MATERIAL_BASIC_EXP + its exp * MATERIAL_TOTALEXP_COEFFICIENT) * its rarity's
    /// material_coefficient, each training item (item_ids, category 100) and crew-slot medal (medal_item_ids,
    /// category 300) its effect_val; the food is that of GetTrainingTotalCost (none in the tutorial). A material
    /// of the same person, and each medal, adds a crew slot. No great success here.
    /// </summary>
    static void Combine(ApiCall call)
    {
        World world = call.World;
        ApiRequest request = call.Request;
        SvUserHeroData baseHero = world.Roster.Hero(request.Long("user_hero_id"));
        List<SvUserHeroData> materials = MaterialHeroes(call, baseHero, request.LongList("material_user_hero_ids"));

        MasterData master = world.Master;
        float basicExp = master.Define("MATERIAL_BASIC_EXP", 100);
        float expCoefficient = master.Define("MATERIAL_TOTALEXP_COEFFICIENT", 0);
        int exp = 0;
        int costSum = 0;
        int slots = 0;
        int basePerson = master.Hero(baseHero.hero_id).Int("personal_id");
        foreach (SvUserHeroData material in materials)
        {
            exp += (int)((basicExp + material.exp * expCoefficient) * master.HeroRarity(material.rarity).Float("material_coefficient"));
            costSum += MaterialCost(master, material.level);
            if (master.Hero(material.hero_id).Int("personal_id") == basePerson)
            {
                slots++;
            }
        }
        List<(int category, int id)> items = request.IntList("item_ids").Select(id => (100, id))
            .Concat(request.IntList("medal_item_ids").Select(id => (300, id))).ToList();
        foreach ((int category, int id) in items)
        {
            JsonNode training = master.TrainingItem(category, id)
                ?? throw ResCodes.Fail(ResCodes.BASE_DATA_NOT_EXIST, "no training item " + category + "/" + id);
            world.Wallet.TakeItem(category, id, 1);
            exp += training.Int("effect_val");
            costSum += MaterialCost(master, 1);
            if (category == 300)
            {
                slots++;
            }
        }

        if (request.Int("is_tutorial") == 0)
        {
            float costCoefficient = master.Define("BASIC_COST_COEFFICIENT", 0);
            world.Wallet.SpendFood((int)(Math.Floor(costSum * (1 + baseHero.level * costCoefficient) / 10) * 10));
        }
        foreach (SvUserHeroData material in materials)
        {
            world.Roster.RemoveHero(material);
        }
        int maxSlots = master.HeroRarity(Math.Max(1, baseHero.rarity - baseHero.evolve_count)).Int("max_slot_num");
        baseHero.slot_num = Math.Min(maxSlots, baseHero.slot_num + slots);
        world.Roster.AddExp(baseHero, exp);

        call.Set("is_great_success", 0);
        call.Set("hero", new[] { baseHero });
        call.Changes(UserSection.Soldiers | UserSection.Ships | UserSection.Param | UserSection.Items);
    }

    static int MaterialCost(MasterData master, int level)
    {
        return (int)(Math.Ceiling(master.Define("MATERIAL_BASIC_COST_CONSTANT", 0)) + master.Define("MATERIAL_COST_COEFFICIENT", 0) * level);
    }

    /// <summary>Heroes to be used up: not the base, not the leader, not locked.</summary>
    static List<SvUserHeroData> MaterialHeroes(ApiCall call, SvUserHeroData baseHero, List<long> ids)
    {
        List<SvUserHeroData> materials = ids.Distinct().Select(call.World.Roster.Hero).ToList();
        foreach (SvUserHeroData material in materials)
        {
            if (material.user_hero_id == baseHero.user_hero_id)
            {
                throw ResCodes.Fail(ResCodes.COMBINE_SAME_BASE_AND_MATERIAL, "a hero cannot be its own material");
            }
            if (material.is_leader != 0)
            {
                throw ResCodes.Fail(ResCodes.COMBINE_LEADER_CAN_NOT_USE_MATERIAL, "the leader cannot be a material");
            }
            if (material.is_locked != 0)
            {
                throw ResCodes.Fail(ResCodes.IS_LOCKED, "a locked hero cannot be a material");
            }
        }
        return materials;
    }

    /// <summary>Evolves a hero at its level cap: one rarity up, back to level 1, for the rarity's food and material count.</summary>
    static void Evolve(ApiCall call)
    {
        World world = call.World;
        SvUserHeroData hero = world.Roster.Hero(call.Request.Long("user_hero_id"));
        List<SvUserHeroData> materials = MaterialHeroes(call, hero, call.Request.LongList("material_user_hero_ids"));
        JsonNode rarity = world.Master.HeroRarity(hero.rarity);
        if (!world.Roster.IsLevelMax(hero))
        {
            throw ResCodes.Fail(ResCodes.EVOLUTION_NOT_LEVEL_MAX, "the hero is not at its level cap");
        }
        if (world.Master.Find("heroRarityList", "id", hero.rarity + 1) == null)
        {
            throw ResCodes.Fail(ResCodes.EVOLUTION_RARITY_MAX, "the hero is at the highest rarity");
        }
        if (materials.Count < rarity.Int("evolve_req_num"))
        {
            throw ResCodes.Fail(ResCodes.EVOLUTION_MATERIAL_SHORT, "not enough material heroes");
        }
        foreach (int itemId in call.Request.IntList("item_ids"))
        {
            JsonNode training = world.Master.List("itemTrainingList").FirstOrDefault(t => t.Int("item_id") == itemId);
            if (training != null)
            {
                world.Wallet.TakeItem(training.Int("item_category"), itemId, 1);
            }
        }
        world.Wallet.SpendFood(rarity.Int("evolve_req_resource"));
        foreach (SvUserHeroData material in materials)
        {
            world.Roster.RemoveHero(material);
        }
        hero.rarity++;
        hero.evolve_count++;
        hero.level = 1;
        hero.exp = 0;
        world.Roster.UpdateStats(hero);
        call.Set("hero", hero);
        call.Changes(UserSection.Soldiers | UserSection.Ships | UserSection.Param | UserSection.Items);
    }

    static void PutUserHero(ApiCall call)
    {
        SvUserHeroData hero = call.World.Roster.Hero(call.Request.Long("user_hero_id"));
        long userShipId = call.Request.Long("user_ship_id");
        if (userShipId != 0)
        {
            call.World.Roster.Ship(userShipId);
        }
        hero.user_ship_id = userShipId;
        call.Changes(UserSection.Ships | UserSection.Soldiers);
    }

    /// <summary>The heroes (user_hero_ids, "_"-joined) sail on the ship user_ship_id; the others on it leave.</summary>
    static void PutUserHeroes(ApiCall call)
    {
        long userShipId = call.Request.Long("user_ship_id");
        call.World.Roster.Ship(userShipId);
        List<long> ids = call.Request.LongList("user_hero_ids");
        foreach (SvUserHeroData hero in call.State.Heroes)
        {
            if (ids.Contains(hero.user_hero_id))
            {
                hero.user_ship_id = userShipId;
            }
            else if (hero.user_ship_id == userShipId)
            {
                hero.user_ship_id = 0;
            }
        }
        call.Changes(UserSection.Ships | UserSection.Soldiers);
    }

    static void TakeUserHero(ApiCall call)
    {
        call.World.Roster.Hero(call.Request.Long("user_hero_id")).user_ship_id = 0;
        call.Changes(UserSection.Ships | UserSection.Soldiers);
    }

    static void SetLeader(ApiCall call)
    {
        SvUserHeroData leader = call.World.Roster.Hero(call.Request.Long("user_hero_id"));
        foreach (SvUserHeroData hero in call.State.Heroes)
        {
            hero.is_leader = hero == leader ? 1 : 0;
        }
        call.Changes(UserSection.Soldiers | UserSection.Ships);
    }

    /// <summary>Locks (is_locked 1) or unlocks heroes: user_hero_ids with their is_locked, "_"-joined, as the hero info sends them.</summary>
    static void LockFavoriteHero(ApiCall call)
    {
        List<long> ids = call.Request.LongList("user_hero_ids");
        List<int> locks = call.Request.IntList("is_locked");
        for (int i = 0; i < ids.Count; i++)
        {
            call.World.Roster.Hero(ids[i]).is_locked = i < locks.Count ? locks[i] : 1;
        }
        call.Changes(UserSection.Soldiers | UserSection.Ships);
    }

    static void FireUserHeros(ApiCall call)
    {
        foreach (long id in call.Request.LongList(call.Request.First("user_hero_ids", "user_hero_id")))
        {
            call.World.Roster.RemoveHero(call.World.Roster.Hero(id));
        }
        call.Changes(UserSection.Soldiers | UserSection.Ships);
    }

    /// <summary>Sells heroes (not locked, not the leader) and the crews on them for their rarity's prices (unitSellingList).</summary>
    static void SellUserHeroes(ApiCall call)
    {
        World world = call.World;
        int heroPrice = 0;
        int crewPrice = 0;
        foreach (long id in call.Request.LongList("user_hero_ids"))
        {
            SvUserHeroData hero = world.Roster.Hero(id);
            if (hero.is_locked != 0)
            {
                throw ResCodes.Fail(ResCodes.IS_LOCKED, "a locked hero cannot be sold");
            }
            if (hero.is_leader != 0)
            {
                throw ResCodes.Fail(ResCodes.PARAMETER, "the leader cannot be sold");
            }
            heroPrice += world.Master.UnitSelling(hero.rarity).Int("hero_price");
            foreach (SvUserCrewData crew in world.Roster.CrewsOf(hero.user_hero_id))
            {
                crewPrice += world.Master.UnitSelling(crew.rarity).Int("crew_price");
                call.State.Crews.Remove(crew);
            }
            world.Roster.RemoveHero(hero);
        }
        world.Wallet.GainGold(heroPrice + crewPrice);
        call.Set("total_hero_price", heroPrice);
        call.Set("total_crew_price", crewPrice);
        call.Changes(UserSection.Soldiers | UserSection.Ships | UserSection.Param);
    }

    /// <summary>
    /// Sets a hero's crews to user_crew_ids (the whole list, as the crew setting sends it), up to its slots: the
    /// crews listed leave the hero they were on, the hero's crews left out are dismissed (the client drops them).
    /// </summary>
    static void PutUserCrews(ApiCall call)
    {
        World world = call.World;
        SvUserHeroData hero = world.Roster.Hero(call.Request.Long("user_hero_id"));
        List<SvUserCrewData> crews = call.Request.LongList("user_crew_ids").Distinct().Select(world.Roster.Crew).ToList();
        if (crews.Count > hero.slot_num)
        {
            throw ResCodes.Fail(ResCodes.CREW_LIMIT_OVER, "the hero has " + hero.slot_num + " crew slots");
        }
        foreach (SvUserCrewData left in world.Roster.CrewsOf(hero.user_hero_id).Where(c => !crews.Contains(c)).ToList())
        {
            call.State.Crews.Remove(left);
        }
        foreach (SvUserCrewData crew in crews)
        {
            crew.user_hero_id = hero.user_hero_id;
        }
        call.Set("team", world.Roster.Team(hero));
        call.Changes(UserSection.Soldiers | UserSection.Ships);
    }

    /// <summary>Takes crews off their heroes for the food of each one's level (req_food_fire times its rarity's fire_coefficient).</summary>
    static void ReleaseUserCrews(ApiCall call)
    {
        List<SvUserCrewData> crews = call.Request.LongList("user_crew_ids").Select(id => call.World.Roster.Crew(id)).ToList();
        call.World.Wallet.SpendFood(crews.Sum(c => CrewFood(call.World, c, c.level, "req_food_fire", "fire_coefficient")));
        foreach (SvUserCrewData crew in crews)
        {
            crew.user_hero_id = 0;
        }
        call.Changes(UserSection.Soldiers | UserSection.Ships | UserSection.Param);
    }

    /// <summary>
    /// A crew's food as the client reckons it: a level's food field (crewGrowthTypeList) times the coefficient of
    /// the crew's rarity in the rarity type of its crew_type_id (crewRarityTypeList), cut to a whole number.
    /// </summary>
    static int CrewFood(World world, SvUserCrewData crew, int level, string food, string coefficient)
    {
        JsonNode master = world.Master.Crew(crew.crew_id);
        JsonNode step = world.Master.CrewGrowthLevel(master.Int("growth_type"), level);
        JsonNode rarity = world.Master.Find("crewRarityTypeList", "rarity_type", master.Int("crew_type_id"))?.Arr("rarity").FirstOrDefault(r => r.Int("rarity_id") == crew.rarity);
        return step == null ? 0 : (int)(step.Int(food) * (rarity == null ? 1f : rarity.Float(coefficient)));
    }

    /// <summary>Raises a crew one level for the food the client shows (the next level's req_food_lv times the rarity's level_up_coefficient).</summary>
    static void UpgradeUserCrew(ApiCall call)
    {
        World world = call.World;
        SvUserCrewData crew = world.Roster.Crew(call.Request.Long("user_crew_id"));
        if (crew.level >= (int)world.Master.Define("CREW_MAX_LEVEL", 10))
        {
            throw ResCodes.Fail(ResCodes.PARAMETER, "the crew is at its last level");
        }
        world.Wallet.SpendFood(CrewFood(world, crew, crew.level + 1, "req_food_lv", "level_up_coefficient"));
        crew.level++;
        world.Roster.UpdateStats(crew);
        call.Set("crew", crew);
        call.Changes(UserSection.Soldiers | UserSection.Ships | UserSection.Param);
    }

    static void FireUserCrews(ApiCall call)
    {
        foreach (long id in call.Request.LongList("user_crew_ids"))
        {
            call.State.Crews.Remove(call.World.Roster.Crew(id));
        }
        call.Changes(UserSection.Soldiers | UserSection.Ships);
    }

    /// <summary>Sells free crews for their rarity's crew_price. The reply carries the gold only: the client tells the
    /// sale from its own crew records and then removes them itself.</summary>
    static void SellUserCrews(ApiCall call)
    {
        World world = call.World;
        int price = 0;
        foreach (long id in call.Request.LongList("user_crew_ids"))
        {
            SvUserCrewData crew = world.Roster.Crew(id);
            price += world.Master.UnitSelling(crew.rarity).Int("crew_price");
            call.State.Crews.Remove(crew);
        }
        world.Wallet.GainGold(price);
        call.Set("total_price", price);
        call.Changes(UserSection.Param);
    }

    /// <summary>
    /// A new hero's encounter drama was seen: its unlock (category 6, the hero; param_0 -1 while the drama
    /// waits) goes to 0, so the island offers the drama no more and turns to the hero's awakening.
    /// </summary>
    static void OpenDramaEncount(ApiCall call)
    {
        int heroId = call.Request.Int("hero_id");
        foreach (SvUnlockData unlock in call.State.Unlocks.Where(u => u.item_category == 6 && u.item_id == heroId && u.param_0 == "-1"))
        {
            unlock.param_0 = "0";
        }
        call.Changes(UserSection.Unlocks);
    }

    /// <summary>
    /// A hero's communication story (unitCommuList): its item, if any, goes to the player, and the hero
    /// keeps the progress of a line that counts (commu_type 3 to 6: the client's UNIT_COMMU_TYPE of
    /// hero level, attack, HP and crew total level), so it is not offered again.
    /// </summary>
    static void OpenUnitCommunication(ApiCall call)
    {
        World world = call.World;
        SvUserHeroData hero = world.Roster.Hero(call.Request.Long("user_hero_id"));
        JsonNode commu = world.Master.Find("unitCommuList", "id", call.Request.Int("unit_commu_id"))
            ?? throw ResCodes.Fail(ResCodes.BASE_DATA_NOT_EXIST, "no communication " + call.Request.Int("unit_commu_id"));
        if (commu.Int("item_num") > 0)
        {
            world.Wallet.GiveItem(commu.Int("item_category"), commu.Int("item_id"), commu.Int("item_num"));
        }
        int progress = commu.Int("progress");
        switch (commu.Int("commu_type"))
        {
            case 3: hero.hero_level_achieve = Math.Max(hero.hero_level_achieve, progress); break;
            case 4: hero.hero_atk_achieve = Math.Max(hero.hero_atk_achieve, progress); break;
            case 5: hero.hero_hp_achieve = Math.Max(hero.hero_hp_achieve, progress); break;
            case 6: hero.crew_level_achieve = Math.Max(hero.crew_level_achieve, progress); break;
        }
        call.Set("hero", hero);
        call.Changes(UserSection.Items);
    }
}
