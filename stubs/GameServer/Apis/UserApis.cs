// Stand-in for the game server's user APIs: the base data, the whole user data at boot, another
// player's own island (a friend visit), items and their use, collecting the resource products, the open
// areas and the options.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Models;
using GameServer.Protocol;
using GameServer.State;

namespace GameServer.Apis;

static class UserApis
{
    // Item kinds the stand-in knows how to use (the client's ITEM_KIND).
    const int kStaminaItem = 8;
    const int kPvPCostItem = 9;
    const int kStaminaFullItem = 19;

    public static void Register(ApiRouter router)
    {
        router.Add("game/GetBaseData", call => call.Set("basedata", call.World.Master.ToBaseData()));
        router.Add("game/GetUserData", GetUserData);
        router.Add("game/GetUserDataOthers", GetUserDataOthers);
        router.Add("game/GetUserItem", call => call.Set("items", call.State.Items));
        router.Add("game/UseItem", UseItem);
        router.Add("game/CollectResources", CollectResources);
        router.Add("game/GetUserArea", call => call.Set("areas", call.State.Areas));
        router.Add("game/GetUserOptions", call => call.Set("option", new SvOptionData()));
        router.Add("game/SetUserOptions", call => { });
        router.Add("game/NotifyShipDisplay", NotifyShipDisplay);
    }

    public static SvGameFunctionData Functions(PlayerState state)
    {
        return new SvGameFunctionData
        {
            enable_chat = 1,
            enable_invite = 1,
            enable_store = 1,
            enable_picture_book = 1,
            enable_pvp = 1,
            enable_ranking = 1,
            enable_noah = state.EnableNoah,
        };
    }

    static void GetUserData(ApiCall call)
    {
        call.Set("user_id", call.State.UserId);
        call.Set("friend_code", call.State.FriendCode);
        call.Set("server_time", call.World.Now);
        call.Set("functions", Functions(call.State));
        call.Changes(UserSection.All);
    }

    /// <summary>
    /// Another player's island for a visit: their name and level, their own landmarks and ships as the seed
    /// keeps them, the first ship carrying their leader hero. The client reads it from user_data, so it
    /// replaces the player's sections there.
    /// </summary>
    static void GetUserDataOthers(ApiCall call)
    {
        int userId = call.Request.Int("user_id");
        SvFriendProfileData other = SocialApis.FindPlayer(call, userId);
        World world = call.World;
        OtherPlayer island = world.Catalog.Players.FirstOrDefault(p => p.Profile.user_id == userId)
            ?? throw ResCodes.Fail(ResCodes.FRIEND_NOT_FOUND, "no island of player " + userId);

        SvShipAllData[] ships = island.Ships.Select((seed, i) =>
        {
            SvShipAllData ship = world.Roster.ForeignShip(seed.key, seed.ship_id, seed.level, i == 0 ? SocialApis.LeaderHero(world, other) : null, 0);
            ship.pos_x = seed.pos_x;
            ship.pos_y = seed.pos_y;
            ship.sortie_index = seed.sortie_index;
            ship.placement_id = seed.placement_id;
            return ship;
        }).ToArray();

        JsonObject data = new JsonObject
        {
            ["ships"] = Json.ToNode(ships),
            ["soldiers"] = Json.ToNode(ships.SelectMany(s => s.soldiers).ToArray()),
            ["param"] = Json.ToNode(new SvUserParam { name = other.name, level = other.level }),
            ["landmarks"] = Json.ToNode(island.Landmarks),
            ["new_badge_flags"] = world.State.NewBadgeFlags,
        };
        call.Set("user_id", userId);
        call.Set("server_time", world.Now);
        call.OverrideUserData(data);
    }

    /// <summary>Uses one item: resource tickets give their resource up to its cap, recovery items fill stamina or PvP cost.</summary>
    static void UseItem(ApiCall call)
    {
        int category = call.Request.Int("category");
        int id = call.Request.Int("id");
        World world = call.World;
        world.Wallet.TakeItem(category, id, 1);

        JsonNode ticket = world.Master.ResourceTicket(category, id);
        if (ticket != null)
        {
            // A ticket past the cap gives up to the cap (the client's "round" dialog says so).
            SvUserParam param = call.State.Param;
            world.Wallet.GainGold(Math.Min(ticket.Int("resource_val"), Math.Max(0, param.gold_max - param.gold)));
        }
        else if (category == kStaminaItem || category == kStaminaFullItem)
        {
            world.Wallet.FillStamina();
        }
        else if (category == kPvPCostItem)
        {
            world.Wallet.FillPvPCost();
        }
        call.Changes(UserSection.Items | UserSection.Param);
    }

    /// <summary>
    /// Takes what the client collected out of each product (user_product_id and value, "_"-joined, pairwise):
    /// gold and food (types 1, 2) up to their cap, gems (types 3, 4) as free gems.
    /// </summary>
    static void CollectResources(ApiCall call)
    {
        List<long> ids = call.Request.LongList("user_product_id");
        List<int> values = call.Request.IntList("value");
        World world = call.World;
        SvUserParam param = call.State.Param;
        for (int i = 0; i < ids.Count; i++)
        {
            SvProductAllData product = call.State.Products.FirstOrDefault(p => p.user_product_id == ids[i])
                ?? throw ResCodes.Fail(ResCodes.DATA_NOT_EXIST, "no product " + ids[i]);
            int wanted = i < values.Count ? values[i] : product.value;
            int taken = Math.Clamp(wanted, 0, Timers.ProductValue(product, world.Now));
            switch (product.type)
            {
                case 1:
                    taken = Math.Min(taken, Math.Max(0, param.gold_max - param.gold));
                    world.Wallet.GainGold(taken);
                    break;
                case 2:
                    taken = Math.Min(taken, Math.Max(0, param.food_max - param.food));
                    world.Wallet.GainFood(taken);
                    break;
                default:
                    world.Wallet.GainCp(taken);
                    break;
            }
            Timers.TakeFromProduct(product, taken, world.Now);
        }
        call.Changes(UserSection.Products | UserSection.Param | UserSection.Cp);
    }

    /// <summary>The client has shown the new ships: they are no longer new.</summary>
    static void NotifyShipDisplay(ApiCall call)
    {
        foreach (SvShipAllData ship in call.State.Ships)
        {
            ship.is_new = 0;
        }
    }
}
