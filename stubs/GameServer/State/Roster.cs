// Stand-in for the game server's fleet rules: making heroes, crews, ships and ship objects from the master
// data, their figures (the client's HeroUtil formulas), hero experience, and the soldier teams (a hero with
// the crews put on it) as the client reads them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Models;
using GameServer.Protocol;

namespace GameServer.State;

public sealed class Roster
{
    readonly World m_world;

    public Roster(World world)
    {
        m_world = world;
    }

    PlayerState State
    {
        get { return m_world.State; }
    }

    MasterData Master
    {
        get { return m_world.Master; }
    }

    // --- heroes ---

    public SvUserHeroData Hero(long userHeroId)
    {
        return State.Heroes.FirstOrDefault(h => h.user_hero_id == userHeroId)
            ?? throw ResCodes.Fail(ResCodes.DATA_NOT_EXIST, "no hero " + userHeroId);
    }

    /// <summary>A new hero of the master's heroList at level 1 (rarity 0: its initial rarity), added to the player.</summary>
    public SvUserHeroData NewHero(int heroId, int rarity = 0)
    {
        JsonNode master = Master.Hero(heroId);
        int heroRarity = rarity > 0 ? rarity : Math.Max(1, master.Int("init_rarity"));
        SvUserHeroData hero = new SvUserHeroData
        {
            user_hero_id = m_world.NewId(),
            hero_id = heroId,
            personal_id = master.Int("personal_id"),
            rarity = heroRarity,
            level = 1,
            slot_num = Master.HeroRarity(heroRarity).Int("init_slot_num"),
        };
        UpdateStats(hero);
        State.Heroes.Add(hero);
        // A hero met for the first time is unlocked (category 6, the archive's met heroes): param_0 -1 while
        // its person's encounter drama waits to be seen, 0 when it has none.
        if (!State.Unlocks.Any(u => u.item_category == 6 && u.item_id == heroId))
        {
            string drama = Master.Find("heroPersonalList", "id", hero.personal_id).Str("encount_drama");
            State.Unlocks.Add(new SvUnlockData { item_id = heroId, item_category = 6, param_0 = drama == "" || drama == "NONE" ? "0" : "-1" });
        }
        return hero;
    }

    /// <summary>Sets hp, atk and the cannon figures from level, rarity and evolutions as the client's HeroUtil does.</summary>
    public void UpdateStats(SvUserHeroData hero)
    {
        JsonNode master = Master.Find("heroList", "id", hero.hero_id);
        JsonNode rarity = Master.Find("heroRarityList", "id", hero.rarity);
        if (master == null || rarity == null)
        {
            return;
        }
        JsonNode evolution = Master.HeroEvolution(hero.evolve_count);
        int steps = Math.Max(1, (int)Master.Define("HERO_MAX_LEVEL", 50) - 1);
        float Grow(string init, string max)
        {
            return master.Int(init) + (master.Int(max) - master.Int(init)) / steps * (hero.level - 1);
        }
        float Scale(float value, string coefficient)
        {
            if (rarity.Float(coefficient) > 0)
            {
                value *= rarity.Float(coefficient);
            }
            if (evolution != null && evolution.Float(coefficient) > 0)
            {
                value *= evolution.Float(coefficient);
            }
            return value;
        }
        hero.hp = (int)Scale(Grow("init_hp", "max_hp"), "hp_coefficient");
        hero.atk = (int)Scale(Grow("init_atk", "max_atk"), "atk_coefficient");
        hero.cannon_skill = (int)Scale(Grow("init_cannon_skill", "max_cannon_skill"), "cannon_skill_coefficient");
        hero.cannon_interval = (int)Scale(Grow("init_cannon_interval", "max_cannon_interval"), "cannon_interval_coefficient");
    }

    /// <summary>Adds experience; the level follows heroGrowthTypeList (req_exp is the total needed), capped by the rarity's levelcap.</summary>
    public void AddExp(SvUserHeroData hero, int exp)
    {
        JsonNode master = Master.Hero(hero.hero_id);
        int cap = Master.HeroRarity(hero.rarity).Int("levelcap");
        hero.exp += Math.Max(0, exp);
        JsonNode next;
        while (hero.level < cap && (next = Master.HeroGrowthLevel(master.Int("growth_type"), hero.level + 1)) != null && hero.exp >= next.Int("req_exp"))
        {
            hero.level++;
        }
        UpdateStats(hero);
    }

    public bool IsLevelMax(SvUserHeroData hero)
    {
        return hero.level >= Master.HeroRarity(hero.rarity).Int("levelcap");
    }

    /// <summary>Takes a hero away with its crews (their hero is cleared).</summary>
    public void RemoveHero(SvUserHeroData hero)
    {
        if (hero.is_leader != 0)
        {
            throw ResCodes.Fail(ResCodes.LEADER_CAN_NOT_DELETE, "the leader cannot leave");
        }
        foreach (SvUserCrewData crew in CrewsOf(hero.user_hero_id))
        {
            crew.user_hero_id = 0;
        }
        State.Heroes.Remove(hero);
    }

    // --- crews ---

    public SvUserCrewData Crew(long userCrewId)
    {
        return State.Crews.FirstOrDefault(c => c.user_crew_id == userCrewId)
            ?? throw ResCodes.Fail(ResCodes.DATA_NOT_EXIST, "no crew " + userCrewId);
    }

    public IEnumerable<SvUserCrewData> CrewsOf(long userHeroId)
    {
        return State.Crews.Where(c => c.user_hero_id == userHeroId).ToList();
    }

    /// <summary>A new crew of the master's crewList at level 1, named, not put on a hero, added to the player.</summary>
    public SvUserCrewData NewCrew(int crewId, int rarity = 1)
    {
        Master.Crew(crewId);
        long id = m_world.NewId();
        SvUserCrewData crew = new SvUserCrewData
        {
            user_crew_id = id,
            crew_id = crewId,
            level = 1,
            rarity = rarity,
            name = CrewName(id),
            visual_id = crewId,
        };
        UpdateStats(crew);
        State.Crews.Add(crew);
        return crew;
    }

    /// <summary>The name a crew the server makes gets: one of the catalog's crew names, by its id.</summary>
    string CrewName(long userCrewId)
    {
        List<string> names = m_world.Catalog.CrewNames;
        return names[(int)(userCrewId % names.Count)];
    }

    /// <summary>Sets a crew's figures from its level: from init to max over CREW_MAX_LEVEL levels.</summary>
    public void UpdateStats(SvUserCrewData crew)
    {
        JsonNode master = Master.Find("crewList", "id", crew.crew_id);
        if (master == null)
        {
            return;
        }
        int steps = Math.Max(1, (int)Master.Define("CREW_MAX_LEVEL", 10) - 1);
        crew.base_hp = master.Int("init_hp");
        crew.base_atk = master.Int("init_atk");
        crew.hp = crew.base_hp + (master.Int("max_hp") - crew.base_hp) / steps * (crew.level - 1);
        crew.atk = crew.base_atk + (master.Int("max_atk") - crew.base_atk) / steps * (crew.level - 1);
        crew.cannon_skill = crew.base_cannon_skill;
        crew.cannon_interval = crew.base_cannon_interval;
    }

    // --- ships ---

    public SvShipAllData Ship(long userShipId)
    {
        return State.Ships.FirstOrDefault(s => s.key == userShipId)
            ?? throw ResCodes.Fail(ResCodes.DATA_NOT_EXIST, "no ship " + userShipId);
    }

    /// <summary>A new ship of the master's shipList at level 1 with the objects its level lists, or at level 0 (not
    /// built yet, as a ship won from a quest comes) with none.</summary>
    public SvShipAllData NewShip(int shipId, float posX, float posY, int placementId, int shipLevel = 1)
    {
        JsonNode level = Master.ShipLevel(shipId, 1) ?? throw ResCodes.Fail(ResCodes.BASE_DATA_NOT_EXIST, "ship " + shipId + " has no level 1");
        SvShipAllData ship = new SvShipAllData
        {
            key = m_world.NewId(),
            ship_id = shipId,
            level = shipLevel,
            pos_x = posX,
            pos_y = posY,
            placement_id = placementId,
            is_new = 1,
        };
        State.Ships.Add(ship);
        if (shipLevel > 0)
        {
            AddLevelObjects(ship);
        }
        return ship;
    }

    /// <summary>Gives a ship the objects its level lists that it does not hold yet (a new ship's, or those of a ship
    /// built from level 0).</summary>
    public void AddLevelObjects(SvShipAllData ship)
    {
        JsonArray list = Master.ShipLevel(ship.ship_id, ship.level).Arr("obj_list");
        for (int index = State.ShipObjs.Count(o => o.user_ship_id == ship.key); index < list.Count; index++)
        {
            NewShipObject(ship.key, (int)list[index].GetValue<double>(), index);
        }
    }

    public SvShipObjectOne ShipObject(long userShipObjId)
    {
        return State.ShipObjs.FirstOrDefault(o => o.user_ship_obj_id == userShipObjId)
            ?? throw ResCodes.Fail(ResCodes.DATA_NOT_EXIST, "no ship object " + userShipObjId);
    }

    public SvShipObjectOne NewShipObject(long userShipId, int objId, int index)
    {
        JsonNode level = Master.ShipObjectLevel(objId, 1);
        SvShipObjectOne obj = new SvShipObjectOne
        {
            user_ship_id = userShipId,
            user_ship_obj_id = m_world.NewId(),
            index = index,
            level = 1,
            obj_id = objId,
            hp = level.Int("hp"),
            atk = level.Int("atk"),
        };
        State.ShipObjs.Add(obj);
        return obj;
    }

    /// <summary>
    /// A ship that is not the player's (a quest's enemy, a PvP opponent, a visited island): the master's ship
    /// at a level, with its objects and one hero team. Nothing of it is kept.
    /// </summary>
    public SvShipAllData ForeignShip(long key, int shipId, int level, SvUserHeroData hero, int crewId)
    {
        JsonNode master = Master.Ship(shipId);
        int topLevel = master.Arr("level").Count;
        level = Math.Clamp(level, 1, Math.Max(1, topLevel));
        JsonNode levelData = Master.ShipLevel(shipId, level);
        SvShipAllData ship = new SvShipAllData { key = key, ship_id = shipId, level = level, sortie_index = 1, placement_id = 1 };
        int index = 0;
        ship.objdata = levelData.Arr("obj_list").Select(objId =>
        {
            JsonNode objLevel = Master.ShipObjectLevel((int)objId.GetValue<double>(), 1);
            return new SvShipObjectOne
            {
                user_ship_id = key,
                user_ship_obj_id = key * 10 + index,
                index = index++,
                level = 1,
                obj_id = (int)objId.GetValue<double>(),
                hp = objLevel.Int("hp"),
                atk = objLevel.Int("atk"),
            };
        }).ToArray();
        if (hero != null)
        {
            hero.user_ship_id = key;
            List<SvUserCrewData> crews = new List<SvUserCrewData>();
            if (crewId != 0 && Master.Find("crewList", "id", crewId) != null)
            {
                SvUserCrewData crew = new SvUserCrewData { user_crew_id = key * 10 + 9, user_hero_id = hero.user_hero_id, crew_id = crewId, level = 1, rarity = 1, name = CrewName(key * 10 + 9), visual_id = crewId };
                UpdateStats(crew);
                crews.Add(crew);
            }
            ship.soldiers = new[] { new SvSoldierTeamObj { hero = hero, crew_list = crews.ToArray() } };
        }
        return ship;
    }

    /// <summary>A hero that is not the player's (an enemy's, another player's leader), with its figures.</summary>
    public SvUserHeroData ForeignHero(long userHeroId, int heroId, int level, int rarity = 0)
    {
        JsonNode master = Master.Hero(heroId);
        SvUserHeroData hero = new SvUserHeroData
        {
            user_hero_id = userHeroId,
            hero_id = heroId,
            personal_id = master.Int("personal_id"),
            rarity = rarity > 0 ? rarity : Math.Max(1, master.Int("init_rarity")),
            level = Math.Max(1, level),
            slot_num = 1,
        };
        UpdateStats(hero);
        return hero;
    }

    // --- as the client reads them ---

    /// <summary>A hero with the crews put on it.</summary>
    public SvSoldierTeamObj Team(SvUserHeroData hero)
    {
        return new SvSoldierTeamObj { hero = hero, crew_list = CrewsOf(hero.user_hero_id).ToArray() };
    }

    /// <summary>
    /// Every hero's team, plus the crews not put on any hero as a team whose hero is empty (user_hero_id 0),
    /// which is how the client keeps them.
    /// </summary>
    public SvSoldierTeamObj[] Teams()
    {
        List<SvSoldierTeamObj> teams = State.Heroes.Select(Team).ToList();
        SvUserCrewData[] loose = State.Crews.Where(c => c.user_hero_id == 0 || State.Heroes.All(h => h.user_hero_id != c.user_hero_id)).ToArray();
        if (loose.Length > 0)
        {
            teams.Add(new SvSoldierTeamObj { hero = new SvUserHeroData(), crew_list = loose });
        }
        return teams.ToArray();
    }

    /// <summary>A ship with its soldiers (the heroes on it) and its objects filled in.</summary>
    public SvShipAllData ShipView(SvShipAllData ship)
    {
        SvShipAllData view = Json.Copy(ship);
        view.soldiers = State.Heroes.Where(h => h.user_ship_id == ship.key).Select(Team).ToArray();
        view.objdata = State.ShipObjs.Where(o => o.user_ship_id == ship.key).OrderBy(o => o.index).ToArray();
        return view;
    }

    public SvShipAllData[] ShipViews()
    {
        return State.Ships.Select(ShipView).ToArray();
    }
}
