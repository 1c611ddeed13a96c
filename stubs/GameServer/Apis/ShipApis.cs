// Stand-in for the game server's ship APIs: building, upgrading (a ship shows its new level while it
// builds, until last_build_end_time), cancelling (half the gold back, the level back), finishing at once
// for gems, moving, the ship objects the same way, and the formations (which heroes sail on which ship).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Models;
using GameServer.Protocol;
using GameServer.State;

namespace GameServer.Apis;

static class ShipApis
{
    const int kDrawingCategory = 17;

    public static void Register(ApiRouter router)
    {
        router.Add("game/GetUserShip", GetUserShip);
        router.Add("game/BuildUserShip", BuildUserShip);
        router.Add("game/UpgradeUserShip", UpgradeUserShip);
        router.Add("game/CancelUserShip", CancelUserShip);
        router.Add("game/ImmediateBuildUserShip", ImmediateBuildUserShip);
        router.Add("game/MoveUserShip", MoveUserShip);
        router.Add("game/BuildUserShipObj", BuildUserShipObj);
        router.Add("game/UpgradeUserShipObj", UpgradeUserShipObj);
        router.Add("game/CancelUserShipObj", CancelUserShipObj);
        router.Add("game/ImmediateBuildUserShipObj", ImmediateBuildUserShipObj);
        router.Add("game/MoveUserShipObj", MoveUserShipObj);
        router.Add("game/GetDefenseUserShip", GetDefenseUserShip);
        router.Add("game/SetDefenseFormation", SetDefenseFormation);
        router.Add("game/SetUserFormation", SetUserFormation);
        router.Add("game/GetFormationTeamList", GetFormationTeamList);
        router.Add("game/GetUserSoldier", call => call.Set("soldiers", call.World.Roster.Teams()));
        router.Add("game/GetUserSoldierFormation", call => call.Set("soldiers", call.World.Roster.Teams()));
    }

    /// <summary>One ship (user_ship_id) or all of them.</summary>
    static void GetUserShip(ApiCall call)
    {
        long userShipId = call.Request.Long("user_ship_id");
        Roster roster = call.World.Roster;
        call.Set("ships", userShipId == 0 ? roster.ShipViews() : new[] { roster.ShipView(roster.Ship(userShipId)) });
    }

    static void BuildUserShip(ApiCall call)
    {
        World world = call.World;
        int shipId = call.Request.Int("ship_id");
        JsonNode level = world.Master.ShipLevel(shipId, 1) ?? throw ResCodes.Fail(ResCodes.BASE_DATA_NOT_EXIST, "no ship " + shipId);
        world.Wallet.SpendGold(level.Int("gold"));
        SvShipAllData ship = world.Roster.NewShip(shipId, call.Request.Float("pos_x"), call.Request.Float("pos_y"), call.Request.Int("placement_id"));
        StartBuilding(world, ship, level.Int("time"));
        call.Set("user_ship_id", ship.key);
        call.Changes(UserSection.Ships | UserSection.ShipObjs | UserSection.Param);
    }

    /// <summary>Upgrades to the next level for its gold and drawings (items 17/ship_id); answers the ship at its new level
    /// (the items are not sent back: the client takes the drawings off itself).</summary>
    static void UpgradeUserShip(ApiCall call)
    {
        World world = call.World;
        SvShipAllData ship = world.Roster.Ship(call.Request.Long("user_ship_id"));
        if (ship.is_building == 1)
        {
            throw ResCodes.Fail(ResCodes.SHIP_ALREADY_BUILDING, "the ship is being built");
        }
        JsonNode next = world.Master.ShipLevel(ship.ship_id, ship.level + 1) ?? throw ResCodes.Fail(ResCodes.PARAMETER, "the ship is at its last level");
        world.Wallet.SpendGold(next.Int("gold"));
        int drawings = next.Int("req_drawings");
        if (drawings > 0)
        {
            world.Wallet.TakeItem(kDrawingCategory, ship.ship_id, drawings);
        }
        SetPosition(call.Request, ship);
        ship.level++;
        world.Roster.AddLevelObjects(ship);
        StartBuilding(world, ship, next.Int("time"));
        call.Set("ships", new[] { world.Roster.ShipView(ship) });
        call.Changes(UserSection.Ships | UserSection.ShipObjs | UserSection.Param);
    }

    /// <summary>Stops an upgrade: the level goes back (a new ship's to 0, not built) and half its gold comes back (as the client counts it).</summary>
    static void CancelUserShip(ApiCall call)
    {
        World world = call.World;
        SvShipAllData ship = world.Roster.Ship(call.Request.Long("user_ship_id"));
        if (ship.is_building != 1)
        {
            throw ResCodes.Fail(ResCodes.SHIP_NOT_BUILDING, "the ship is not being built");
        }
        JsonNode building = world.Master.ShipLevel(ship.ship_id, ship.level);
        world.Wallet.GainGold(building.Int("gold") / 2);
        ship.is_building = 0;
        ship.last_build_end_time = 0;
        if (ship.level > 0)
        {
            ship.level--;
        }
        call.Changes(UserSection.Ships | UserSection.Param);
    }

    /// <summary>Finishes the building now for the gems the client counted (cp), or by cpRateList when it sent none.</summary>
    static void ImmediateBuildUserShip(ApiCall call)
    {
        World world = call.World;
        SvShipAllData ship = world.Roster.Ship(call.Request.Long("user_ship_id"));
        if (ship.is_building != 1)
        {
            throw ResCodes.Fail(ResCodes.SHIP_NOT_BUILDING, "the ship is not being built");
        }
        world.Wallet.SpendCp(call.Request.Has("cp") ? call.Request.Int("cp") : world.Timers.CpToFinish(ship.last_build_end_time));
        SetPosition(call.Request, ship);
        ship.is_building = 0;
        ship.last_build_end_time = world.Now;
        call.Set("ships", new[] { world.Roster.ShipView(ship) });
        call.Changes(UserSection.Ships | UserSection.Cp);
    }

    /// <summary>Moves ships: user_ship_id, pos_x, pos_y and placement_id, each "_"-joined, taken pairwise.</summary>
    static void MoveUserShip(ApiCall call)
    {
        ApiRequest request = call.Request;
        List<long> ids = request.LongList("user_ship_id");
        List<long> xs = request.LongList("pos_x");
        List<long> ys = request.LongList("pos_y");
        List<long> placements = request.LongList("placement_id");
        for (int i = 0; i < ids.Count; i++)
        {
            SvShipAllData ship = call.State.Ships.FirstOrDefault(s => s.key == ids[i]);
            if (ship == null)
            {
                continue;
            }
            if (i < xs.Count && i < ys.Count)
            {
                ship.pos_x = xs[i];
                ship.pos_y = ys[i];
            }
            if (i < placements.Count)
            {
                ship.placement_id = (int)placements[i];
            }
        }
    }

    static void BuildUserShipObj(ApiCall call)
    {
        World world = call.World;
        SvShipAllData ship = world.Roster.Ship(call.Request.Long("user_ship_id"));
        int objId = call.Request.Int("obj_id");
        JsonNode level = world.Master.ShipObjectLevel(objId, 1) ?? throw ResCodes.Fail(ResCodes.BASE_DATA_NOT_EXIST, "no ship object " + objId);
        world.Wallet.SpendGold(level.Int("gold"));
        int index = call.Request.Has("index") ? call.Request.Int("index") : call.State.ShipObjs.Count(o => o.user_ship_id == ship.key);
        SvShipObjectOne obj = world.Roster.NewShipObject(ship.key, objId, index);
        StartBuilding(world, obj, level.Int("time"));
        call.Set("user_ship_obj_id", obj.user_ship_obj_id);
        call.Changes(UserSection.ShipObjs | UserSection.Ships | UserSection.Param);
    }

    static void UpgradeUserShipObj(ApiCall call)
    {
        World world = call.World;
        SvShipObjectOne obj = world.Roster.ShipObject(call.Request.Long("user_ship_obj_id"));
        if (obj.is_building == 1)
        {
            throw ResCodes.Fail(ResCodes.SHIP_OBJ_ALREADY_BUILDING, "the object is being built");
        }
        JsonNode next = world.Master.ShipObjectLevel(obj.obj_id, obj.level + 1) ?? throw ResCodes.Fail(ResCodes.PARAMETER, "the object is at its last level");
        world.Wallet.SpendGold(next.Int("gold"));
        obj.level++;
        obj.hp = next.Int("hp");
        obj.atk = next.Int("atk");
        StartBuilding(world, obj, next.Int("time"));
        call.Changes(UserSection.ShipObjs | UserSection.Ships | UserSection.Param);
    }

    static void CancelUserShipObj(ApiCall call)
    {
        World world = call.World;
        SvShipObjectOne obj = world.Roster.ShipObject(call.Request.Long("user_ship_obj_id"));
        if (obj.is_building != 1)
        {
            throw ResCodes.Fail(ResCodes.SHIP_OBJ_NOT_BUILDING, "the object is not being built");
        }
        world.Wallet.GainGold(world.Master.ShipObjectLevel(obj.obj_id, obj.level).Int("gold") / 2);
        obj.is_building = 0;
        obj.last_build_end_time = 0;
        if (obj.level > 1)
        {
            obj.level--;
            JsonNode level = world.Master.ShipObjectLevel(obj.obj_id, obj.level);
            obj.hp = level.Int("hp");
            obj.atk = level.Int("atk");
        }
        call.Changes(UserSection.ShipObjs | UserSection.Ships | UserSection.Param);
    }

    static void ImmediateBuildUserShipObj(ApiCall call)
    {
        World world = call.World;
        SvShipObjectOne obj = world.Roster.ShipObject(call.Request.Long("user_ship_obj_id"));
        if (obj.is_building != 1)
        {
            throw ResCodes.Fail(ResCodes.SHIP_OBJ_NOT_BUILDING, "the object is not being built");
        }
        world.Wallet.SpendCp(call.Request.Has("cp") ? call.Request.Int("cp") : world.Timers.CpToFinish(obj.last_build_end_time));
        obj.is_building = 0;
        obj.last_build_end_time = world.Now;
        call.Changes(UserSection.ShipObjs | UserSection.Ships | UserSection.Cp);
    }

    /// <summary>Moves an object to another slot (index) of its ship.</summary>
    static void MoveUserShipObj(ApiCall call)
    {
        SvShipObjectOne obj = call.World.Roster.ShipObject(call.Request.Long("user_ship_obj_id"));
        obj.index = call.Request.Int("index", obj.index);
        call.Changes(UserSection.ShipObjs | UserSection.Ships);
    }

    /// <summary>The ships and the heroes set to defend them.</summary>
    static void GetDefenseUserShip(ApiCall call)
    {
        Roster roster = call.World.Roster;
        call.Set("ships", roster.ShipViews());
        call.Set("soldiers", call.State.Heroes.Where(h => h.defense_user_ship_id != 0).Select(roster.Team).ToArray());
    }

    /// <summary>Sets which heroes defend which ship: user_ship_id with user_hero_ids ("_"-joined).</summary>
    static void SetDefenseFormation(ApiCall call)
    {
        long userShipId = call.Request.Long("user_ship_id");
        List<long> heroIds = call.Request.LongList("user_hero_ids");
        foreach (SvUserHeroData hero in call.State.Heroes)
        {
            if (heroIds.Contains(hero.user_hero_id))
            {
                hero.defense_user_ship_id = userShipId;
            }
            else if (hero.defense_user_ship_id == userShipId)
            {
                hero.defense_user_ship_id = 0;
            }
        }
        call.Changes(UserSection.Soldiers);
    }

    /// <summary>Sets which heroes sail on a ship: user_ship_id with user_hero_ids ("_"-joined); others leave it.</summary>
    static void SetUserFormation(ApiCall call)
    {
        long userShipId = call.Request.Long("user_ship_id");
        call.World.Roster.Ship(userShipId);
        List<long> heroIds = call.Request.LongList("user_hero_ids");
        foreach (SvUserHeroData hero in call.State.Heroes)
        {
            if (heroIds.Contains(hero.user_hero_id))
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

    /// <summary>One formation per ship: its placement and the teams on it.</summary>
    static void GetFormationTeamList(ApiCall call)
    {
        Roster roster = call.World.Roster;
        call.Set("teams", call.State.Ships.Select(ship => new SvSoldierFormation
        {
            area_id = 0,
            ship_placement_id = ship.placement_id,
            soldiers = roster.ShipView(ship).soldiers,
        }).ToArray());
    }

    static void SetPosition(ApiRequest request, SvShipAllData ship)
    {
        if (request.Has("pos_x") && request.Has("pos_y"))
        {
            ship.pos_x = request.Float("pos_x");
            ship.pos_y = request.Float("pos_y");
        }
        if (request.Int("placement_id") > 0)
        {
            ship.placement_id = request.Int("placement_id");
        }
    }

    static void StartBuilding(World world, SvShipAllData ship, int seconds)
    {
        ship.last_build_start_time = world.Now;
        ship.last_build_end_time = world.Timers.EndTime(seconds);
        ship.is_building = seconds > 0 ? 1 : 0;
    }

    static void StartBuilding(World world, SvShipObjectOne obj, int seconds)
    {
        obj.last_build_start_time = world.Now;
        obj.last_build_end_time = world.Timers.EndTime(seconds);
        obj.is_building = seconds > 0 ? 1 : 0;
    }
}
