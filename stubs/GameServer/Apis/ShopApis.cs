// Stand-in for the game server's gacha, scout and shop APIs: the gacha packs and draws from a pack's
// lineup (paid in gems, free gacha points or tickets by the price level's point_type), the scout lineup
// (heroes, crews and items for their price, renewed after some hours or for gems), the decoration-point
// shop, premium items, and gem products (stamina or PvP cost refills). A reply leaves out the user_data
// sections of what the client pays through its resource consumers (gold, food, gems, points): the client
// takes the price off itself once the server has accepted.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Models;
using GameServer.Protocol;
using GameServer.State;

namespace GameServer.Apis;

static class ShopApis
{
    // SvGachaState.point_type, as the client's GachaContentBase reads it.
    const int kPayGems = 1;
    const int kPayFreePoints = 2;
    const int kPayTickets = 3;
    const int kTicketCategory = 10;
    const int kWantedPosterCategory = 18;
    // SvScoutLineupData.scout_category_type (the client's ScoutCategoryDef): what a lineup entry gives.
    const int kScoutHero = 1;
    const int kScoutCrew = 2;
    const int kScoutItem = 3;
    const int kScoutStayHero = 4;
    // SvScoutLineupData.resource_type (the client's ReqResource): what it costs.
    const int kCostGold = 1;
    const int kCostFood = 2;
    const int kCostGem = 3;
    const int kCostGachaPoint = 4;
    const int kCostDecoPoint = 5;
    // Item categories: the currencies a premium item's point_type names, and the heroes and crews it may give.
    const int kItemGold = 1;
    const int kItemFood = 2;
    const int kItemGem = 3;
    const int kItemHero = 6;
    const int kItemCrew = 7;
    const int kItemGachaPoint = 26;
    const int kItemDecoPoint = 27;
    /// <summary>The lineup_id of an entry already bought (the client's ScoutItem_Lineup.PURCHASED_ID).</summary>
    const int kPurchasedLineupId = -1;
    // SvCampaignData.type (the client's CampaignTypeDef) of the scout's sales.
    const int kCampaignScoutReset = 8;
    const int kCampaignScout = 17;
    // Gem products (shopProductList item categories) the stand-in knows.
    const int kStaminaFullCategory = 19;
    const int kPvPCostFullCategory = 25;

    public static void Register(ApiRouter router)
    {
        router.Add("game/Gacha", Gacha);
        router.Add("game/GachaExec", GachaExec);
        router.Add("game/GetUserScoutLineup", GetUserScoutLineup);
        router.Add("game/ResetUserScoutLineup", ResetUserScoutLineup);
        router.Add("game/ScoutUserHero", ScoutUserHero);
        router.Add("game/ScoutUserCrew", ScoutUserCrew);
        router.Add("game/ScoutUserItem", ScoutUserItem);
        router.Add("game/ScoutUseWantedPoster", ScoutUseWantedPoster);
        router.Add("game/GetUserDecorationPointShopLineup", GetUserDecorationPointShopLineup);
        router.Add("game/PurchaseDecorationPointShopItem", PurchaseDecorationPointShopItem);
        router.Add("game/PurchasePremiumItem", PurchasePremiumItem);
        router.Add("game/PurchaseProduct", PurchaseProduct);
    }

    static int Tickets(PlayerState state)
    {
        return state.Items.Where(i => i.category == kTicketCategory).Sum(i => i.num);
    }

    static void Gacha(ApiCall call)
    {
        call.Set("packs", Packs(call));
        call.Set("cp_num", call.State.Cp.cp_total);
        call.Set("ticket_num", Tickets(call.State));
        call.Set("lineup_explanation", call.World.Catalog.GachaExplanation);
    }

    static int Pulls(ApiCall call, int packId)
    {
        int pulls;
        return call.State.GachaPulls.TryGetValue(packId, out pulls) ? pulls : 0;
    }

    /// <summary>
    /// The packs as this player sees them after their draws: a limited pack counts its draws left (and is gone at none),
    /// a first price level with a count of draws (remain_count) counts down to the second level, shown then as the first, and a pack grouped under
    /// a pack that is gone stands on its own.
    /// </summary>
    static List<SvGachaPack> Packs(ApiCall call)
    {
        List<SvGachaPack> packs = new List<SvGachaPack>();
        foreach (SvGachaPack pack in call.World.Catalog.GachaPacks)
        {
            SvGachaPack shown = Json.Copy(pack);
            int pulls = Pulls(call, pack.id);
            if (pack.limit_count > 0)
            {
                shown.left_count = pack.limit_count - pulls;
                if (shown.left_count <= 0)
                {
                    continue;
                }
            }
            if (pack.state_1.remain_count > 0)
            {
                shown.state_1.remain_count = Math.Max(0, pack.state_1.remain_count - pulls);
                // The client shows state_1's price (GachaContent_Rare, GachaButton.SetState): the level in force stands there.
                if (shown.state_1.remain_count == 0 && shown.state_2.point > 0)
                {
                    shown.state_1 = shown.state_2;
                }
            }
            packs.Add(shown);
        }
        foreach (SvGachaPack shown in packs)
        {
            if (shown.group_gacha_id > 0 && !packs.Exists(p => p.id == shown.group_gacha_id))
            {
                shown.group_gacha_id = 0;
            }
        }
        return packs;
    }

    /// <summary>
    /// Draws from a pack (gacha_id) at its current price level (state_1, or state_2 once state_1 has no draws left),
    /// paid by the level's point_type. A bulk-buy pack (has_matome) draws count times, up to the level's multi_num, for
    /// its price each; any other pack draws its num for one price. Draws go round the lineup in order; a hero entry
    /// makes a new hero, an item entry gives the item.
    /// </summary>
    static void GachaExec(ApiCall call)
    {
        World world = call.World;
        ApiRequest request = call.Request;
        int packId = request.Int("gacha_id");
        SvGachaPack pack = Packs(call).FirstOrDefault(p => p.id == packId)
            ?? throw ResCodes.Fail(ResCodes.GACHA_ERROR, "no gacha " + packId);
        if (pack.lineup_list.Length == 0)
        {
            throw ResCodes.Fail(ResCodes.GACHA_ERROR, "the gacha has no lineup");
        }
        SvGachaState state = pack.state_1.remain_count == 0 && pack.state_2.point > 0 ? pack.state_2 : pack.state_1;
        int price = state.discounted_point >= 0 ? state.discounted_point : state.point;
        int count = Math.Max(1, pack.num);
        if (pack.has_matome != 0)
        {
            count = Math.Min(Math.Max(1, request.Int("count", 1)), Math.Max(1, state.multi_num));
            price *= count;
        }
        if (pack.limit_count > 0 && pack.left_count < count)
        {
            throw ResCodes.Fail(ResCodes.GACHA_ERROR, "no draws left");
        }
        Pay(world, state, price);
        call.State.GachaPulls[packId] = Pulls(call, packId) + count;

        List<SvUserHeroData> heroes = new List<SvUserHeroData>();
        List<SvItemData> items = new List<SvItemData>();
        for (int i = 0; i < count; i++)
        {
            SvGachaLineup entry = pack.lineup_list[(int)(call.State.GachaDraws++ % pack.lineup_list.Length)];
            if (entry.hero_data.hero_id != 0)
            {
                heroes.Add(world.Roster.NewHero(entry.hero_data.hero_id, entry.hero_data.rarity));
            }
            else
            {
                items.Add(Json.Copy(entry.item_data));
                world.Wallet.GiveReward(entry.item_data);
            }
        }

        call.Set("cp_num", call.State.Cp.cp_total);
        call.Set("ticket_num", Tickets(call.State));
        call.Set("is_present_box", 0);
        call.Set("got_bonus", 0);
        call.Set("items", items);
        call.Set("heroes", heroes);
        call.Set("packs", Packs(call));
        call.Changes(UserSection.Soldiers);
    }

    /// <summary>Pays a price level: point_type 1 gems, 2 free gacha points, 3 gacha tickets (any ticket held).</summary>
    static void Pay(World world, SvGachaState state, int price)
    {
        switch (state.point_type)
        {
            case kPayGems:
                world.Wallet.SpendCp(price);
                break;
            case kPayFreePoints:
                if (world.State.Param.free_gacha_point < price)
                {
                    throw ResCodes.Fail(ResCodes.LESS_FREE_GACHA_POINT, "not enough free gacha points");
                }
                world.State.Param.free_gacha_point -= price;
                break;
            case kPayTickets:
                if (Tickets(world.State) < price)
                {
                    throw ResCodes.Fail(ResCodes.LESS_ITEM, "not enough gacha tickets");
                }
                foreach (SvItemData ticket in world.State.Items.Where(i => i.category == kTicketCategory && i.num > 0).ToList())
                {
                    int taken = Math.Min(ticket.num, price);
                    world.Wallet.TakeItem(kTicketCategory, ticket.id, taken);
                    price -= taken;
                }
                break;
        }
    }

    // --- scout ---

    /// <summary>Renews the scout lineup when its time is up (or when asked): everything is on offer again.</summary>
    static bool RenewScout(World world, bool force)
    {
        ScoutState scout = world.State.Scout;
        if (!force && scout.RefreshTime > world.Now)
        {
            return false;
        }
        scout.Bought.Clear();
        scout.RefreshTime = world.Now + (long)TimeSpan.FromHours(world.Catalog.ScoutRefreshHours).TotalMilliseconds;
        return true;
    }

    /// <summary>The lineup as shown: entries bought since the renewal carry lineup_id -1.</summary>
    static SvUserScoutItemData[] ScoutOffer(World world)
    {
        return world.Catalog.ScoutItems.Select(item =>
        {
            SvUserScoutItemData shown = Json.Copy(item);
            if (world.State.Scout.Bought.Contains(item.index))
            {
                shown.lineup_id = kPurchasedLineupId;
            }
            return shown;
        }).ToArray();
    }

    static void GetUserScoutLineup(ApiCall call)
    {
        World world = call.World;
        bool renewed = RenewScout(world, false);
        call.Set("refresh_unix_time", world.State.Scout.RefreshTime);
        call.Set("scout_items", ScoutOffer(world));
        call.Set("scout_crew_datas", world.Catalog.ScoutCrews);
        call.Set("premium_items", PremiumOffer(world));
        call.Set("is_renewed", renewed ? 1 : 0);
        call.Set("reset_cp", world.Catalog.ScoutResetCp);
    }

    /// <summary>
    /// A price under the sale the client names (campaign_id not 0) when a campaign of that type runs now: param1
    /// percent of it, as the client's CampaignUtil.GetCost counts.
    /// </summary>
    static int CampaignPrice(ApiCall call, int price, int type)
    {
        long now = call.World.Now;
        SvCampaignData campaign = call.State.Campaign.FirstOrDefault(c => c.type == type && c.start <= now && now < c.end);
        return call.Request.Int("campaign_id") == 0 || campaign == null ? price : price * campaign.param1 / 100;
    }

    static void ResetUserScoutLineup(ApiCall call)
    {
        World world = call.World;
        world.Wallet.SpendCp(CampaignPrice(call, world.Catalog.ScoutResetCp, kCampaignScoutReset));
        RenewScout(world, true);
        call.Set("scout_items", ScoutOffer(world));
        call.Set("scout_crew_datas", world.Catalog.ScoutCrews);
        call.Set("reset_cp", world.Catalog.ScoutResetCp);

    }

    /// <summary>Buys the lineup entry at index for its price (scoutLineupList: price and resource_type); it is then shown as bought.</summary>
    static SvUserScoutItemData BuyScout(ApiCall call, params int[] categories)
    {
        World world = call.World;
        int index = call.Request.Int("index");
        SvUserScoutItemData item = world.Catalog.ScoutItems.FirstOrDefault(i => i.index == index && !world.State.Scout.Bought.Contains(i.index))
            ?? throw ResCodes.Fail(ResCodes.SHOP_CATALOG_NOT_FOUND, "nothing on offer at " + index);
        JsonNode lineup = world.Master.ScoutLineup(item.lineup_id) ?? throw ResCodes.Fail(ResCodes.BASE_DATA_NOT_EXIST, "no scout lineup " + item.lineup_id);
        if (!categories.Contains(lineup.Int("scout_category_type")))
        {
            throw ResCodes.Fail(ResCodes.PARAMETER, "the entry at " + index + " is another kind");
        }
        int price = CampaignPrice(call, lineup.Int("price"), kCampaignScout);
        switch (lineup.Int("resource_type"))
        {
            case kCostGold:
                world.Wallet.SpendGold(price);
                break;
            case kCostFood:
                world.Wallet.SpendFood(price);
                break;
            case kCostGem:
                world.Wallet.SpendCp(price);
                break;
            case kCostGachaPoint:
                if (world.State.Param.free_gacha_point < price)
                {
                    throw ResCodes.Fail(ResCodes.LESS_FREE_GACHA_POINT, "not enough free gacha points");
                }
                world.State.Param.free_gacha_point -= price;
                break;
            case kCostDecoPoint:
                world.Wallet.SpendDecoPoint(price);
                break;
        }
        world.State.Scout.Bought.Add(index);

        return item;
    }

    static void ScoutUserHero(ApiCall call)
    {
        SvUserScoutItemData item = BuyScout(call, kScoutHero, kScoutStayHero);
        call.Set("hero", call.World.Roster.NewHero((int)item.param_id));
        call.Changes(UserSection.Soldiers);
    }

    /// <summary>Hires the crew the entry points at (param_id: a user_crew_id of the scout crews).</summary>
    static void ScoutUserCrew(ApiCall call)
    {
        SvUserScoutItemData item = BuyScout(call, kScoutCrew);
        SvUserCrewData offered = call.World.Catalog.ScoutCrews.FirstOrDefault(c => c.user_crew_id == item.param_id)
            ?? throw ResCodes.Fail(ResCodes.SHOP_CATALOG_NOT_FOUND, "no scout crew " + item.param_id);
        SvUserCrewData crew = call.World.Roster.NewCrew(offered.crew_id, Math.Max(1, offered.rarity));
        crew.name = offered.name;
        call.Set("crew", crew);
        call.Changes(UserSection.Soldiers);
    }

    /// <summary>An item entry: item_type is the item's category, param_id its id.</summary>
    static void ScoutUserItem(ApiCall call)
    {
        SvUserScoutItemData item = BuyScout(call, kScoutItem);
        call.World.Wallet.GiveItem(item.item_type, (int)item.param_id, Math.Max(1, item.num));
        call.Changes(UserSection.Items);
    }

    /// <summary>Turns a hero's wanted posters (item 18/hero_id, as many as its wanted_poster) into that hero.</summary>
    static void ScoutUseWantedPoster(ApiCall call)
    {
        World world = call.World;
        int heroId = call.Request.Int("item_id");
        int needed = Math.Max(1, world.Master.Hero(heroId).Int("wanted_poster"));
        world.Wallet.TakeItem(kWantedPosterCategory, heroId, needed);
        call.Set("hero", world.Roster.NewHero(heroId));
        call.Set("used_item", world.Wallet.Item(kWantedPosterCategory, heroId));
        call.Changes(UserSection.Soldiers | UserSection.Items);
    }

    // --- decoration-point shop and premium items ---

    /// <summary>The premium items as this player sees them: one bought waits for its restock time.</summary>
    static SvUserPremiumItemData[] PremiumOffer(World world)
    {
        return world.Catalog.PremiumItems.Select(item =>
        {
            SvUserPremiumItemData shown = Json.Copy(item);
            long restock;
            if (world.State.Scout.PremiumRestock.TryGetValue(item.lineup_id, out restock) && restock > world.Now)
            {
                shown.tm_restock = restock;
            }
            return shown;
        }).ToArray();
    }

    static void GetUserDecorationPointShopLineup(ApiCall call)
    {
        World world = call.World;
        bool renewed = RenewScout(world, false);
        if (renewed)
        {
            world.State.Scout.DecoBought.Clear();
        }
        call.Set("shop_items", world.Catalog.DecoShopItems.Select(item =>
        {
            SvUserDecoPointShopItem shown = Json.Copy(item);
            if (world.State.Scout.DecoBought.Contains(item.index))
            {
                shown.lineup_id = kPurchasedLineupId;
            }
            return shown;
        }).ToArray());
        call.Set("premium_items", PremiumOffer(world));
        call.Set("refresh_unix_time", world.State.Scout.RefreshTime);
        call.Set("is_renewed", renewed ? 1 : 0);
    }

    /// <summary>Buys a decoration-point shop entry (index) for its price in decoration points.</summary>
    static void PurchaseDecorationPointShopItem(ApiCall call)
    {
        World world = call.World;
        int index = call.Request.Int("index");
        SvUserDecoPointShopItem item = world.Catalog.DecoShopItems.FirstOrDefault(i => i.index == index && !world.State.Scout.DecoBought.Contains(i.index))
            ?? throw ResCodes.Fail(ResCodes.SHOP_CATALOG_NOT_FOUND, "nothing on offer at " + index);
        world.Wallet.SpendDecoPoint(item.price);
        world.Wallet.GiveItem(item.item_type, item.item_id, item.item_num);
        world.State.Scout.DecoBought.Add(index);
        call.Changes(UserSection.Items);
    }

    /// <summary>Spends a price in the currency of an item category: gold, food, gems, free gacha points or decoration points.</summary>
    static void Spend(World world, int category, int price)
    {
        switch (category)
        {
            case kItemGold:
                world.Wallet.SpendGold(price);
                break;
            case kItemFood:
                world.Wallet.SpendFood(price);
                break;
            case kItemGem:
                world.Wallet.SpendCp(price);
                break;
            case kItemGachaPoint:
                if (world.State.Param.free_gacha_point < price)
                {
                    throw ResCodes.Fail(ResCodes.LESS_FREE_GACHA_POINT, "not enough free gacha points");
                }
                world.State.Param.free_gacha_point -= price;
                break;
            case kItemDecoPoint:
                world.Wallet.SpendDecoPoint(price);
                break;
            default:
                throw ResCodes.Fail(ResCodes.PARAMETER, "no currency " + category);
        }
    }

    /// <summary>
    /// Buys a premium item (lineup_id) for its price in the currency of point_type (an item category); it is then sold out
    /// until restocked. A hero (item_type 6) or crew (7) joins the roster: user_data's first soldier team carries it.
    /// </summary>
    static void PurchasePremiumItem(ApiCall call)
    {
        World world = call.World;
        int lineupId = call.Request.Int("lineup_id");
        SvUserPremiumItemData item = PremiumOffer(world).FirstOrDefault(i => i.lineup_id == lineupId)
            ?? throw ResCodes.Fail(ResCodes.SHOP_CATALOG_NOT_FOUND, "no premium item " + lineupId);
        if (item.tm_restock > world.Now)
        {
            throw ResCodes.Fail(ResCodes.PREMIUM_ITEM_RESTOCK_NOT_YET, "sold out until restocked");
        }
        Spend(world, item.point_type, CampaignPrice(call, item.price, kCampaignScout));
        SvSoldierTeamObj got = null;
        if (item.item_type == kItemHero)
        {
            got = world.Roster.Team(world.Roster.NewHero(item.item_id));
        }
        else if (item.item_type == kItemCrew)
        {
            SvUserCrewData crew = world.Roster.NewCrew(item.item_id);
            got = new SvSoldierTeamObj { hero = new SvUserHeroData(), crew_list = world.Roster.Teams().Last().crew_list.OrderBy(c => c != crew).ToArray() };
        }
        else
        {
            world.Wallet.GiveItem(item.item_type, item.item_id, item.item_num);
        }
        item.tm_restock = world.Now + (long)TimeSpan.FromHours(world.Catalog.ScoutRefreshHours).TotalMilliseconds;
        world.State.Scout.PremiumRestock[lineupId] = item.tm_restock;
        call.Set("result", item);
        UserSection changed = UserSection.Items;
        if (got != null)
        {
            JsonObject data = UserDataWriter.Write(world, changed);
            data["soldiers"] = Json.ToNode(new[] { got });
            call.OverrideUserData(data);
        }
        call.Changes(changed);
    }

    /// <summary>A gem product of shopProductList (product_id): the stamina or PvP cost refills fill up, others give their item.</summary>
    static void PurchaseProduct(ApiCall call)
    {
        World world = call.World;
        JsonNode product = world.Master.ShopProduct(call.Request.Int("product_id"));
        JsonNode item = product["item"];
        world.Wallet.SpendCp(product.Int("req_gem"));
        if (item.Int("category") == kStaminaFullCategory)
        {
            world.Wallet.FillStamina();
        }
        else if (item.Int("category") == kPvPCostFullCategory)
        {
            world.Wallet.FillPvPCost();
        }
        else
        {
            world.Wallet.GiveItem(item.Int("category"), item.Int("id"), item.Int("num"));
        }
        call.Changes(UserSection.Param | UserSection.Items);
    }
}
