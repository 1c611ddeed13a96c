// The pub's shops, run from the start as a player does: from the island's pub the gacha draws a hero for
// free gacha points, the scout shop sells its lineup and premium items (at a sale's prices while one runs)
// and renews it for gems; what is short is refused, an unpaid store grants nothing and a paid purchase
// credits its gems.
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class ShopTests
{
    const string Dialogs = "start/ui/ui_root/ui_dialog/anc_center/";
    const string Gacha = "start/ui/ui_root/GachaUIRoot/";
    const string FreePull = Gacha + "m_gacha_free/m_grid/gacha_free(Clone)/m_button_single/m_button";
    const string Accept = Dialogs + "dialog_/m_buttons/yes_no_accept";
    const string Cells = "start/ui/ui_root/ScoutUIRoot/m_grid/";

    // Boot, download, the login bonus closed, then the pub's icon on the island opens the gacha.
    const string ToGacha = "frames 1500\n" + GameDriver.Download + "frames 300\n" +
        "wait " + Dialogs + "login_bonus_got_window/m_ok_button\ntap " + Dialogs + "login_bonus_got_window/m_ok_button\nframes 30\n" +
        "tap " + Dialogs + "login_bonus_window/m_window/close\nframes 30\n" +
        "tap start/scene/sim/m_icon_manager/sim_icon(Clone)[0]\nframes 300\n";

    // Ten premium draws, short of gems: the shortage dialog's button opens the gem shop, and its pack is
    // bought (the confirmation accepted).
    const string ToGemPurchase = ToGacha +
        "tap " + Gacha + "m_gacha_premium/m_grid/gacha_rare(Clone)[0]/m_button_10/m_button\nframes 30\n" +
        "tap " + Dialogs + "dialog_/m_buttons/confirm\nframes 30\n" +
        "tap " + Dialogs + "dialog_/m_buttons/confirm\nframes 30\n" +
        "tap " + Dialogs + "shop_window/m_grid/shop_cell(Clone)\nframes 30\nscreen " + Dialogs + "dialog_\ntap " + Accept + "\nframes 30\n";

    // The free tab's pull: confirm, the hero is revealed and tapped away, the result is confirmed; the
    // server has made the hero and taken the points. A second pull is refused for want of points.
    [Fact]
    public void PubGachaFreePullGivesAHeroForItsPoints()
    {
        string data = GameDriver.NewData();
        string output = GameDriver.RunPlayer(ToGacha +
            "tap " + Gacha + "m_tab_free\nframes 10\ntap " + FreePull + "\nframes 30\n" +
            "screen " + Dialogs + "dialog_\ntap " + Accept + "\nframes 300\n" +
            "screen start/ui/ui_root/ui_drama\ntap start/ui/ui_root/ui_drama/anc_center/hero_get_direction\nframes 60\n" +
            "screen " + Dialogs + "dialog_\ntap " + Dialogs + "dialog_/m_buttons/confirm\nframes 30\n" +
            "screen " + Gacha + "m_gacha_free\ntap " + FreePull + "\nframes 30\nscreen " + Dialogs + "dialog_", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("m_text \"[282828]Draw Friendly Recruits x1?[-]\"", output);
        Assert.Single(Calls(output, "game/GachaExec(gacha_id=2, count=1) -> 0"));
        Assert.Contains("charaNameLabel \"Morgan\"", output);
        Assert.Contains("m_text \"[282828]Morgan\\n", output);
        Assert.Matches("m_gacha_point_label \".* 0\"", output);
        Assert.Contains("m_text \"[282828]Not enough gacha points.[-]\"", output);
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(0, (int)state["Param"]["free_gacha_point"]);
        Assert.Contains(state["Heroes"].AsArray(), h => (int)h["hero_id"] == 1002);
    }

    // A bulk pull that spends the points leaves the single button: the bulk buttons are put away with their prices.
    [Fact]
    public void FreeBulkPullLeavesOnlyTheSingleButtonAndItsPrice()
    {
        string data = GameDriver.Seeded(state => state["Param"]["free_gacha_point"] = 400);
        string output = GameDriver.RunPlayer(ToGacha +
            "tap " + Gacha + "m_tab_free\nframes 10\ntap " + Gacha + "m_gacha_free/m_grid/gacha_free(Clone)/m_button_10/m_button\nframes 30\n" +
            "tap " + Accept + "\nframes 300\ntap start/ui/ui_root/ui_drama/anc_center/hero_get_direction\nframes 100\n" +
            "tap " + Dialogs + "dialog_/m_buttons/confirm\nframes 30\nscreen " + Gacha + "m_gacha_free", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Single(Calls(output, "game/GachaExec(gacha_id=2, count=2) -> 0"));
        string screen = output.Split("> screen ")[1];
        Assert.Contains("m_label \"x1 ", screen);
        Assert.DoesNotContain("x2 ", screen);
    }

    // The step-up pack's first step is its cheap one; once it is drawn, the button shows the price now in force.
    [Fact]
    public void StepUpButtonShowsTheNextStepsPriceAfterTheFirst()
    {
        string data = GameDriver.Seeded(state => { });
        string output = GameDriver.RunPlayer(ToGacha +
            "tap " + Gacha + "m_gacha_premium/m_grid/gacha_rare(Clone)[2]/m_button_ticket/m_button\nframes 30\n" +
            "tap " + Dialogs + "dialog_/m_buttons/confirm\nframes 300\ntap start/ui/ui_root/ui_drama/anc_center/hero_get_direction\nframes 100\n" +
            "screen " + Gacha + "m_gacha_premium/m_grid/gacha_rare(Clone)[2]", data);

        Assert.Single(Calls(output, "game/GachaExec(gacha_id=5, count=1) -> 0"));
        Assert.Contains("m_label \"x1              30\"", output.Split("> screen ")[1]);
    }

    // Ten premium draws cost more gems than held: the shortage dialog leads to the gem shop, where the
    // server starts the purchase but the store takes no payment, so it is not completed: nothing is drawn
    // and no gem is given.
    [Fact]
    public void GemsShortRefuseThePullAndTheUnpaidStoreGrantsNothing()
    {
        string data = GameDriver.NewData();
        string output = GameDriver.RunPlayer(ToGemPurchase +
            "screen " + Dialogs + "dialog_\ntap " + Dialogs + "dialog_/m_buttons/confirm\nframes 30\n" +
            "tap " + Dialogs + "shop_window/m_window/close\nframes 30\nscreen start/ui/ui_root/bar_top", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("m_text \"[282828]Buy Gem Pouch for USD 0.99?[-]\"", output);
        Assert.Single(Calls(output, "google/StartIapPurchaseGoogle(product_id=gem_pack_01) -> 0"));
        Assert.Matches("InAppPurchase.Purchase gem_pack_01 iap\\d+: not paid", output);
        Assert.Contains("m_text \"[282828]The purchase was not completed.[-]\"", output);
        Assert.DoesNotContain("game/GachaExec(", output);
        Assert.DoesNotContain("CompleteIapPurchase", output);
        Assert.Contains("m_gem_label \"100\"", output);
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(100, (int)state["Cp"]["cp_total"]);
        Assert.Equal(2, state["Heroes"].AsArray().Count); // the seed's two heroes, none granted
    }

    // The same purchase with the store told to pay it (the test's own call, in Player's start run in the
    // test's process): the server completes it with the store's receipt and credits the pack's 10 gems as
    // paid gems, the header shows them, the purchase is tracked, and no "not completed" dialog opens.
    [Fact]
    public void PaidGemPurchaseCreditsThePacksGems()
    {
        string data = GameDriver.NewData();
        GameContext game = GameContext.Play(ToGemPurchase + "tap " + Dialogs + "shop_window/m_window/close\nframes 30\nscreen start/ui/ui_root/bar_top", data,
            context => context.Type("Plugins", "InAppPurchase").GetMethod("PayNextPurchase", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, null));
        string output = game.Output;
        game.Unload();

        Assert.DoesNotContain("[Exception]", output);
        Assert.Matches("google/CompleteIapPurchaseGoogle\\(uniq_id=iap\\d+, receipt=stand-in receipt gem_pack_01 iap\\d+\\) -> 0", output);
        Assert.Contains("AppsFlyer.trackRichEvent af_purchase", output);
        Assert.DoesNotContain("The purchase was not completed.", output);
        Assert.Contains("m_gem_label \"110\"", output);
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(110, (int)state["Cp"]["cp_total"]);
        Assert.Equal(10, (int)state["Cp"]["cp_buy"]);
    }

    // A premium ten-draw: each hero drawn is revealed and tapped away, then one dialog lists only what is
    // not a hero; its OK ends the result, and the gacha page takes the next draw.
    [Fact]
    public void PremiumDrawRevealsItsHeroesAndListsOnlyTheRest()
    {
        string data = GameDriver.Seeded(state => { state["Cp"]["cp_free"] = 1000; state["Cp"]["cp_total"] = 1000; });
        string reveal = "tap start/ui/ui_root/ui_drama/anc_center/hero_get_direction\nframes 100\n";
        string output = GameDriver.RunPlayer(ToGacha +
            "tap " + Gacha + "m_gacha_premium/m_grid/gacha_rare(Clone)[0]/m_button_10/m_button\nframes 30\n" +
            "tap " + Dialogs + "dialog_/m_buttons/confirm\nframes 200\n" + string.Concat(Enumerable.Repeat(reveal, 5)) +
            "screen " + Dialogs + "dialog_\ntap " + Dialogs + "dialog_/m_buttons/confirm\nframes 30\n" +
            "tap " + Gacha + "m_gacha_premium/m_grid/gacha_rare(Clone)[0]/m_button_1/m_button\nframes 30\nscreen " + Dialogs + "dialog_", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.DoesNotContain("! no active object", output);
        Assert.Single(Calls(output, "game/GachaExec(gacha_id=4, count=10) -> 0"));
        Assert.Contains("m_text \"[282828]Training Manual\\nTraining Manual\\nTraining Manual\\nTraining Manual\\nTraining Manual\\nYou received:\\n[-]\"", output);
        Assert.Contains("m_text \"[282828]Draw Captains' Tavern x1?[-]\"", output);
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(7, state["Heroes"].AsArray().Count); // the seed's two and the five drawn
    }

    // The scout's info windows, made at its entry, stand on the screen only while open: none at first, the crew's
    // (its crew named) once its cell is tapped, none once its close button closes it.
    [Fact]
    public void ScoutInfoWindowsShowOnlyWhileOpen()
    {
        string output = GameDriver.RunPlayer(ToGacha + "tap " + Gacha + "m_btn_scout\nframes 300\nscreen " + Dialogs + "\n" +
            "tap " + Cells + "scout_cell(Clone)[2]/m_button\nframes 10\nscreen " + Dialogs + "\n" +
            "tap " + Dialogs + "simple_crew_info/m_window/close\nframes 10\nscreen " + Dialogs);

        string[] screens = output.Split("> screen " + Dialogs + "\n").Skip(1).Select(s => s.Substring(0, s.IndexOf("[GUI]"))).ToArray();
        Assert.Equal(new[] { "anc_center\n", "anc_center\n" }, new[] { screens[0], screens[2] });
        Assert.StartsWith("anc_center\n  simple_crew_info\n", screens[1]);
        Assert.Contains("m_crew_name \"Salty Pete\"", screens[1]);
    }

    // The scout shop (from the gacha): a hero bought for gold leaves its poster empty; the reset takes its
    // gems and puts the hero on offer again.
    [Fact]
    public void ScoutSellsItsLineupAndResetsItForGems()
    {
        string data = GameDriver.NewData();
        string output = GameDriver.RunPlayer(ToGacha + "tap " + Gacha + "m_btn_scout\nframes 300\n" +
            "tap " + Cells + "scout_cell(Clone)[1]/m_button\nframes 10\n" +
            "tap " + Dialogs + "simple_hero_info/m_btn_purchase\nframes 300\n" +
            "tap start/ui/ui_root/ui_drama/anc_center/hero_get_direction\nframes 30\n" +
            "screen " + Cells + "scout_cell(Clone)[1]\n" +
            "tap start/ui/ui_root/ScoutUIRoot/m_btn_reset\nframes 10\ntap " + Accept + "\nframes 100\n" +
            "screen " + Cells + "scout_cell(Clone)[1]\nscreen start/ui/ui_root/bar_top", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/ScoutUserHero(index=0, campaign_id=0) -> 0", output);
        Assert.Contains("game/ResetUserScoutLineup(", output);
        int bought = output.IndexOf("> screen " + Cells);
        int reset = output.IndexOf("> screen " + Cells, bought + 1);
        Assert.DoesNotContain("m_name", output.Substring(bought, reset - bought));
        Assert.Contains("m_name \"Gunner\\nMorgan\"", output.Substring(reset));
        Assert.Contains("m_gem_label \"90\"", output);
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(4500, (int)state["Param"]["gold"]);
        Assert.Equal(90, (int)state["Cp"]["cp_total"]);
        Assert.Contains(state["Heroes"].AsArray(), h => (int)h["hero_id"] == 1002);
    }

    // Scout sales (a campaign running: 50% off scouting and 50% off the reset): the server takes the sale
    // prices the shop shows and the client takes.
    [Fact]
    public void ScoutSalesAreChargedAtTheSalePrice()
    {
        string data = GameDriver.Seeded(state => state["Campaign"] = JsonNode.Parse(
            "[ { \"campaign_id\": 701, \"start\": 0, \"end\": 4102444800000, \"type\": 17, \"param1\": 50 }," +
            "  { \"campaign_id\": 702, \"start\": 0, \"end\": 4102444800000, \"type\": 8, \"param1\": 50 } ]"));
        string output = GameDriver.RunPlayer(ToGacha + "tap " + Gacha + "m_btn_scout\nframes 300\n" +
            "tap " + Cells + "scout_cell(Clone)[1]/m_button\nframes 10\n" +
            "tap " + Dialogs + "simple_hero_info/m_btn_purchase\nframes 300\n" +
            "tap start/ui/ui_root/ui_drama/anc_center/hero_get_direction\nframes 30\n" +
            "tap start/ui/ui_root/ScoutUIRoot/m_btn_reset\nframes 10\ntap " + Accept + "\nframes 100\n" +
            "screen start/ui/ui_root/bar_top", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/ScoutUserHero(index=0, campaign_id=17) -> 0", output);
        Assert.Contains("game/ResetUserScoutLineup(campaign_id=702) -> 0", output);
        Assert.Contains("m_gold_label \"4,750\"", output);
        Assert.Contains("m_gem_label \"95\"", output);
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(4750, (int)state["Param"]["gold"]);
        Assert.Equal(95, (int)state["Cp"]["cp_total"]);
    }

    // A premium item bought is sold out until restocked; a lineup reset leaves it so.
    [Fact]
    public void PremiumItemBoughtStaysSoldOutAfterAReset()
    {
        string data = GameDriver.NewData();
        string output = GameDriver.RunPlayer(ToGacha + "tap " + Gacha + "m_btn_scout\nframes 300\n" +
            "tap " + Cells + "scout_cell(Clone)[0]/m_button\nframes 10\n" +
            "tap " + Dialogs + "item_info_window/m_btn_purchase\nframes 100\n" +
            "tap start/ui/ui_root/ScoutUIRoot/m_btn_reset\nframes 10\ntap " + Accept + "\nframes 100\n" +
            "screen " + Cells + "scout_cell(Clone)[0]", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Single(Calls(output, "game/PurchasePremiumItem(lineup_id=1, campaign_id=0) -> 0"));
        Assert.Contains("game/ResetUserScoutLineup(campaign_id=0) -> 0", output);
        Assert.Contains("m_txt_restock_time \"8h 0m left\"", output.Split("> screen ")[1]);
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(40, (int)state["Cp"]["cp_total"]);
    }

    static string[] Calls(string output, string call)
    {
        return output.Split('\n').Where(l => l.Contains(call)).ToArray();
    }
}
