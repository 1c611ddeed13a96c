// Battles, run from the start as a player does: from a map quest the sortie takes a ship and a helper
// into the battle scene, where the ships sail, the heroes board and fight, the cannon fires on a tap;
// the result goes to the server and the map shows the quest cleared (or the next area). PvP starts from
// the island's button, an expedition from the item box's drawing. The map's other ways in (special,
// hard and awakening quests), the debug battle launcher and the rules of the map and the sortie are here too.
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class BattleTests
{
    const string Dialogs = "start/ui/ui_root/ui_dialog/anc_center/";
    const string Main = "start/ui/ui_root/ui_main/anc_center/";
    const string Ui = Main + "BattleUIRoot/";
    const string SortieWindow = Dialogs + "sortie_select_window/";

    // Boot, download, the login bonus closed: the island.
    const string ToIsland = "frames 1500\n" + GameDriver.Download + "frames 300\n" +
        "wait " + Dialogs + "login_bonus_got_window/m_ok_button\ntap " + Dialogs + "login_bonus_got_window/m_ok_button\nframes 30\n" +
        "tap " + Dialogs + "login_bonus_window/m_window/close\nframes 30\n";

    // Then the map, the third hub and its quest (it has no start drama), the sortie with the first
    // helper: the battle scene loads, its start button starts the battle.
    const string ToBattle = ToIsland + "tap " + Main + "sim_main_ui/m_map_button\nframes 400\n" +
        "tap " + Main + "map_ui/m_map_camera/hub_1_3/m_icon_button_object\nframes 20\n" + Sortie;
    const string Sortie =
        "tap " + Dialogs + "map_quest_window/m_grid/quest_cell_00\nframes 10\n" +
        "tap " + Dialogs + "map_quest_window/m_grid/quest_cell_00/m_detail_root/m_button_start\nframes 30\n" +
        WithHelper + "tap " + Ui + "m_start_btn\nframes 150\n";
    // The sortie window's start, the first helper, start: the battle scene loads.
    const string WithHelper = "tap " + SortieWindow + "m_start_button\nframes 30\n" +
        "tap " + SortieWindow + "m_helper_root/m_helper_grid/helper_00\nframes 5\n" +
        "tap " + SortieWindow + "m_start_button\nframes 300\n";
    // All heroes attack and the cannon fires on a tap of the enemy ship: the battle is won.
    const string Fight = "tap " + Ui + "shipSelector/m_all_attack_btn\nframes 30\n" +
        "tap start/scene/battle/ShipScript(Clone)[1]/_ship_sloop_01_(Clone)/ship_col\nframes 3\n" +
        "screen " + Ui + "shipCommand\nscreen " + Ui + "cannonTargetMng\nframes 1500\n";

    // The item box's drawings, the frigate drawing's way to get it: the expedition map.
    const string Box = Dialogs + "item_box_list(Clone)_full_window/m_bg_root/item_box_list(Clone)/";
    const string ToExpedition = "tap " + Main + "sim_main_ui/m_tab/m_tab_button\nframes 30\ntap " + Main + "sim_main_ui/m_tab/m_item_box_button\nframes 60\n" +
        "tap " + Box + "tabs/three/tab_2\nframes 30\n" +
        "tap " + Box + "m_ui_grid/item_box_cell(Clone)[1]/m_button_node/m_button\nframes 400\n";

    // Start, all heroes attack, the cannon fires on the enemy ship (a shot used, its target marked):
    // the enemy ship sinks, the result shows the win and its score, the server records the quest
    // cleared and offers the next; back on the map the hub shows its clear mark, the next hub is new
    // and the clear direction names the quest and its rewards.
    [Fact]
    public void QuestBattleIsWonAndTheMapShowsTheQuestCleared()
    {
        string data = GameDriver.Seeded(FirstTwoCleared);
        string output = GameDriver.RunPlayer(ToBattle + Fight +
            "screen " + Main + "result_window\n" +
            "tap " + Main + "result_window/m_next_button\nframes 400\n" +
            "screen start/ui/ui_root", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Matches("(?s)labelBulletNum \"11\".*?cannonTargetMng\\s+m_target_mark", output);
        Assert.Contains("m_result_label \"WIN\"", output);
        Assert.Contains("game/EndQuestBattle(quest_battle_id=10000, is_success=1, point=200", output);
        Assert.Contains("m_quest_title \"Tide Pass\"", output);
        Assert.Contains("m_message \"Rewards: 200 gold, 200 food, 0 gems\"", output);
        Assert.Matches("hub_1_3\\s+m_icon_button_object \\*\\s+m_title \"Tide Pass\"\\s+m_clear_mark\\s+hub_1_4\\s+m_icon_button_object \\*\\s+m_title \"Storm Cape\"\\s+m_new_mark", output);
        JsonNode state = GameDriver.ServerState(data);
        JsonNode[] quests = state["Quests"].AsArray().ToArray();
        Assert.Equal(1, (int)quests.First(q => (int)q["quest_id"] == 103)["is_cleared"]);
        Assert.Equal(1, (int)quests.First(q => (int)q["quest_id"] == 104)["is_new"]);
    }

    // The helper's hero fights beside the player's own: it rides the flagship as its second team, with
    // its button named as a friend's.
    [Fact]
    public void HelpersHeroFightsInTheQuestBattle()
    {
        string data = GameDriver.Seeded(FirstTwoCleared);
        string output = GameDriver.RunPlayer(ToBattle + "screen " + Ui + "shipSelector/m_grid", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/StartQuestBattle(quest_id=103, user_ship_ids=1001, helper_user_id=200001) -> 0", output);
        Assert.Matches("hero_button_0_0 \\*(\\s+\\w+)*\\s+hero_button_0_1 \\*(\\s+\\w+)*\\s+m_name_label \"Btl Lbl Friend\"", output);
    }

    // A won quest battle gives the sortie's heroes experience: the quest's stamina times ten (as the
    // player gets), times the observatory's level coefficient (level 2: 1.2); a hero left ashore gets none.
    [Fact]
    public void WonQuestBattleGivesTheSortiesHeroesExpByTheObservatory()
    {
        string data = GameDriver.Seeded(seed =>
        {
            FirstTwoCleared(seed);
            seed["Landmarks"].AsArray().Add(JsonNode.Parse("{\"user_landmark_id\":5016,\"landmark_id\":16,\"level\":2,\"type\":16}"));
        });
        string output = GameDriver.RunPlayer(ToBattle + Fight, data);

        Assert.Contains("game/EndQuestBattle(quest_battle_id=10000, is_success=1", output);
        JsonNode[] heroes = GameDriver.ServerState(data)["Heroes"].AsArray().ToArray();
        Assert.Equal(36, (int)heroes.First(h => (int)h["user_hero_id"] == 2001)["exp"]);
        Assert.Equal(0, (int)heroes.First(h => (int)h["user_hero_id"] == 2002)["exp"]);
    }

    // A quest with an opening drama: its lines (a choice made) lead into the battle, and after the win
    // its closing drama plays (a first clear) and the game comes back to the map the drama was started
    // from. (The seed player as it is: its ship's island place is also its place in the fleet that meets
    // the enemy.)
    [Fact]
    public void QuestAfterItsOpeningDramaComesBackToTheMap()
    {
        const string Drama = "start/ui/ui_root/ui_drama/anc_center/drama*/";
        string data = GameDriver.Seeded(seed => { });
        string output = GameDriver.RunPlayer(ToIsland + "tap " + Main + "sim_main_ui/m_map_button\nframes 400\n" +
            "tap " + Main + "map_ui/m_map_camera/hub_1_1/m_icon_button_object\nframes 20\n" +
            Sortie.Substring(0, Sortie.IndexOf("tap " + Ui)) +
            "tap " + Drama + "m_buttons/m_skip_btn\nframes 30\ntap " + Drama + "select/m_selector/m_two_buttons/button_1/m_button_orig*\nframes 30\n" +
            "tap " + Drama + "m_buttons/m_skip_btn\nframes 300\ntap " + Ui + "m_start_btn\nframes 150\n" + Fight +
            "tap " + Main + "result_window/m_next_button\nframes 400\nscreen " + Drama + "m_scaling_node\n" +
            "tap " + Drama + "m_scaling_node/m_tap\nframes 30\ntap " + Drama + "m_scaling_node/m_tap\nframes 30\ntap " + Drama + "m_scaling_node/m_tap\nframes 400\nscreen start/scene", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/EndQuestBattle(quest_battle_id=10000, is_success=1", output);
        Assert.Contains("They are running! Coral Bay is ours.", output);
        Assert.Matches("scene\\s+map\\s", output);
    }

    // Winning an area's last story quest opens the next area: after the clear direction and the
    // ship the quest gave, the new area's prologue is skipped (to its picture help and the join of the
    // hero it brings), and the map has the new area with its first hub new; the hard sea, opened with it,
    // has its lesson there. The server holds the area, its first quest and the ship. (The seed player, with
    // the first area's other quests cleared and a stronger hero, its tutorials but those two done.)
    [Fact]
    public void WinningAnAreasLastQuestOpensTheNextArea()
    {
        const string UiDrama = "start/ui/ui_root/ui_drama/anc_center/";
        const string Drama = UiDrama + "drama*/";
        string data = GameDriver.Seeded(seed =>
        {
            seed["Quests"] = JsonNode.Parse("[{\"quest_id\":101,\"is_cleared\":1},{\"quest_id\":102,\"is_cleared\":1},{\"quest_id\":103,\"is_cleared\":1},{\"quest_id\":104,\"is_new\":1}]");
            seed["Heroes"][0]["level"] = 30;
            seed["IngameTutorial"] = 0x7FFFFFFFFFE & ~(1L << 23 | 1L << 42); // all but the share-quest and hard-sea lessons done
        });
        string output = GameDriver.RunPlayer(ToIsland + "tap " + Main + "sim_main_ui/m_map_button\nframes 400\n" +
            "tap " + Main + "map_ui/m_map_camera/hub_1_4/m_icon_button_object\nframes 20\n" + Sortie + Fight +
            "tap " + Main + "result_window/m_next_button\nframes 400\n" +
            "tap " + Dialogs + "map_quest_clear_direction/m_tap_area\nframes 60\n" +
            "screen " + Dialogs + "map_ship_got_window/m_ship_grid\n" +
            "tap " + Dialogs + "map_ship_got_window/m_ok_button\nframes 300\n" +
            "tap " + Drama + "m_buttons/m_skip_btn\nframes 30\ntap " + UiDrama + "tutorial_explanation/m_next\nframes 30\n" +
            "tap " + UiDrama + "dialog_/m_buttons/system\nframes 200\n" +
            "screen " + Drama + "m_bottom_node\ntap " + Drama + "m_scaling_node/m_tap\nframes 60\nscreen " + Main + "map_ui", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/EndQuestBattle(quest_battle_id=10000, is_success=1", output);
        Assert.Contains("m_name \"Frigate\"", output);
        Assert.Contains("Coral Sea (Hard) is open!", output);
        Assert.Contains("game/NotifyIngameTutorial(phase=42)", output);
        Assert.Matches("m_title \"Ember Port\"\\s+m_new_mark", output);
        JsonNode state = GameDriver.ServerState(data);
        Assert.Contains(2, state["Areas"].AsArray().Select(a => (int)a));
        Assert.Equal(1, (int)state["Quests"].AsArray().First(q => (int)q["quest_id"] == 201)["is_new"]);
        Assert.Contains(state["Ships"].AsArray(), s => (int)s["ship_id"] == 2);
    }

    // An expedition, as the item box leads to one: a drawing short of its count names the expedition
    // quest that gives it, and its button goes to the expedition map, whose area the server opens on the
    // first visit with its quest; the quest's sortie asks the server for the expedition's helpers and
    // starts it; won, both fleets' state goes to the server, the expedition's drawing is given and the
    // expedition map shows the quest cleared. (The seed player holding one frigate drawing.)
    [Fact]
    public void ExpeditionFromTheItemBoxIsWon()
    {
        string data = GameDriver.Seeded(seed =>
        {
            seed["Items"].AsArray().Add(JsonNode.Parse("{\"category\": 17, \"id\": 2, \"num\": 1, \"total_num\": 1}"));
        });
        string output = GameDriver.RunPlayer(ToIsland + ToExpedition +
            "tap " + Main + "map_ui/m_map_camera/hub_21_1/m_icon_button_object\nframes 20\n" + Sortie.Replace("m_start_button\nframes 30", "m_start_button\nframes 90") + Fight +
            "tap " + Main + "result_window/m_next_button\nframes 400\n" +
            "screen " + Main + "map_ui", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/OpenArea(area_id=21) -> 0", output);
        Assert.Contains("game/ReadyExpeditionBattle(quest_id=2101) -> 0", output);
        Assert.Contains("game/StartExpeditionBattle(quest_id=2101, user_ship_ids=1001, helper_user_id=200001) -> 0", output);
        Assert.Contains("game/EndExpeditionBattle(quest_battle_id=10000, is_success=1", output);
        Assert.Matches("m_title \"Far Waters\"\\s+m_clear_mark\\s+m_area_title \"Far Expedition\"", output);
        JsonNode state = GameDriver.ServerState(data);
        JsonNode quest = state["Quests"].AsArray().First(q => (int)q["quest_id"] == 2101);
        Assert.Equal(1, (int)quest["is_cleared"]);
        Assert.Equal(0, (int)quest["is_new"]);
        Assert.Equal(2, (int)state["Items"].AsArray().First(i => (int)i["category"] == 17 && (int)i["id"] == 2)["num"]);
    }

    // An expedition lost keeps what the battle left of both fleets: the next battle starts from it (the
    // enemy ship's damaged parts, the helper's hero's wounds), and given up at once it ends as it began.
    [Fact]
    public void ExpeditionLostCarriesTheDamageIntoTheNextBattle()
    {
        string sortie = "tap " + Main + "map_ui/m_map_camera/hub_21_1/m_icon_button_object\nframes 20\n" + Sortie.Replace("m_start_button\nframes 30", "m_start_button\nframes 90");
        const string GiveUp = "tap " + Ui + "m_end_btn\nframes 10\ntap " + Ui + "m_giveup_dialog/m_giveup_yes\nframes 400\n";
        string data = GameDriver.Seeded(seed => seed["Items"].AsArray().Add(JsonNode.Parse("{\"category\": 17, \"id\": 2, \"num\": 1, \"total_num\": 1}")));
        string output = GameDriver.RunPlayer(ToIsland + ToExpedition + sortie +
            "tap " + Ui + "shipSelector/m_all_attack_btn\nframes 30\ntap start/scene/battle/ShipScript(Clone)[1]/_ship_sloop_01_(Clone)/ship_col\nframes 500\n" + GiveUp +
            "tap " + Main + "result_window/m_next_button\nframes 400\n" + sortie + GiveUp, data);

        Assert.DoesNotContain("[Exception]", output);
        System.Text.RegularExpressions.MatchCollection ends = System.Text.RegularExpressions.Regex.Matches(output,
            "game/EndExpeditionBattle\\(quest_battle_id=\\d+, is_success=0, .*my_hero_data=(.*), enemy_ship_basic_facility_hp=900000:(\\d+), enemy_ship_add_facility_hp=(\\S+),");
        Assert.Equal(2, ends.Count);
        // The enemy took damage (where, the battle's seed decides: it is the device clock's).
        Assert.DoesNotContain("enemy_ship_basic_facility_hp=900000:500, enemy_ship_add_facility_hp=900000:200,300,", ends[0].Value);
        Assert.Matches(";200001\\d+:9\\d\\d,", ends[0].Groups[1].Value);
        Assert.Equal(ends[0].Groups[2].Value, ends[1].Groups[2].Value);
        Assert.Equal(ends[0].Groups[3].Value, ends[1].Groups[3].Value);
        Assert.Equal(ends[0].Groups[1].Value.Split(';')[1].Split(',')[0], ends[1].Groups[1].Value.Split(';')[1].Split(',')[0]);
    }

    // An event quest, as the item box leads to one: the drawing its quest gives names the event area,
    // and its button goes to the event map, where the share quest's lesson speaks; the hub's quest starts
    // as any other. (The seed player holding one brig drawing, the event area and quest open, its
    // tutorials but the share quest's and the hard sea's done.)
    [Fact]
    public void EventQuestStartsFromTheItemBoxOnTheEventMap()
    {
        string data = GameDriver.Seeded(seed =>
        {
            seed["Items"].AsArray().Add(JsonNode.Parse("{\"category\": 17, \"id\": 3, \"num\": 1, \"total_num\": 1}"));
            seed["Quests"].AsArray().Add(JsonNode.Parse("{\"quest_id\": 1101, \"is_new\": 1}"));
            seed["Areas"].AsArray().Add(11);
            seed["IngameTutorial"] = 0x7FFFFFFFFFE & ~(1L << 23 | 1L << 42); // all but the share-quest and hard-sea lessons done
        });
        string output = GameDriver.RunPlayer(ToIsland +
            "tap " + Main + "sim_main_ui/m_tab/m_tab_button\nframes 30\ntap " + Main + "sim_main_ui/m_tab/m_item_box_button\nframes 60\n" +
            "tap " + Box + "tabs/three/tab_2\nframes 30\nscreen " + Box + "m_ui_grid/item_box_cell(Clone)[1]/m_button_text\n" +
            "tap " + Box + "m_ui_grid/item_box_cell(Clone)[1]/m_button_node/m_button\nframes 400\nscreen start/scene\n" +
            "screen start/ui/ui_root/ui_drama/anc_center/drama*/m_bottom_node\ntap start/ui/ui_root/ui_drama/anc_center/drama*/m_scaling_node/m_tap\nframes 60\n" +
            "tap " + Main + "map_ui/m_map_camera/hub_11_1/m_icon_button_object\nframes 20\n" + Sortie.Substring(0, Sortie.IndexOf("tap " + Ui)), data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("m_button_text \"Item Box Button Get Method\\nFestival Waters\"", output);
        Assert.Matches("scene\\s+event_map\\s", output);
        Assert.Contains("You have a share quest!", output);
        Assert.Contains("game/StartQuestBattle(quest_id=1101, user_ship_ids=1001, helper_user_id=200001) -> 0", output);
    }

    // Giving up is a loss: the give-up dialog's yes ends the battle and is not asked again, the result
    // shows the loss; the server is told so, the quest stays open and new (its hero gets no experience),
    // and the map shows no clear.
    [Fact]
    public void GivingUpLosesAndLeavesTheQuestOpen()
    {
        string data = GameDriver.Seeded(FirstTwoCleared);
        string output = GameDriver.RunPlayer(ToBattle +
            "tap " + Ui + "m_end_btn\nframes 10\n" +
            "tap " + Ui + "m_giveup_dialog/m_giveup_yes\nframes 30\n" +
            "screen " + Ui + "m_giveup_dialog\nframes 400\n" +
            "screen " + Main + "result_window\n" +
            "tap " + Main + "result_window/m_next_button\nframes 300\n" +
            "screen " + Main + "map_ui", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("no active object '" + Ui + "m_giveup_dialog'", output);
        Assert.Contains("m_result_label \"LOSE\"", output);
        Assert.Contains("game/EndQuestBattle(quest_battle_id=10000, is_success=0, point=0", output);
        Assert.Matches("m_title \"Tide Pass\"\\s+m_new_mark\\s+m_area_title", output);
        JsonNode state = GameDriver.ServerState(data);
        JsonNode quest = state["Quests"].AsArray().First(q => (int)q["quest_id"] == 103);
        Assert.Equal(0, (int)quest["is_cleared"]);
        Assert.Equal(0, (int)state["Heroes"][0]["exp"]);
    }

    // A quest battle reaches the analytics (the deltaDNA stand-in's log) where it reaches the server: its
    // start with the quest, the stamina it cost, the helper and its hero and both fleets' strengths; its
    // end, given up, as a quit with no continue, the rewards and the same strengths.
    [Fact]
    public void QuestBattlesStartAndEndReachTheAnalytics()
    {
        string data = GameDriver.Seeded(FirstTwoCleared);
        string output = GameDriver.RunPlayer(ToBattle +
            "tap " + Ui + "m_end_btn\nframes 10\ntap " + Ui + "m_giveup_dialog/m_giveup_yes\nframes 400\n", data);

        Assert.DoesNotContain("[Exception]", output);
        System.Text.RegularExpressions.Match start = System.Text.RegularExpressions.Regex.Match(output,
            "game/StartQuestBattle\\(quest_id=103, .*\n.*DDNA.RecordEvent missionStarted \\{.*\"isTutorial\":false,\"missionName\":\"103\",.*" +
            "\"battleFriendPirate\":\"1003\",\"battleFriendUserID\":\"200001\",\"energyUsed\":3,.*(\"teamStrength\":[1-9]\\d*,\"missionStrength\":[1-9]\\d*)\\}");
        Assert.True(start.Success, output);
        Assert.Matches("game/EndQuestBattle\\(quest_battle_id=10000, is_success=0, .*\n.*DDNA.RecordEvent missionCompleted \\{.*\"missionName\":\"103\",.*" +
            "\"virtualCurrencyName\":\"gold\",.*\"battleResult\":\"QUIT\",\"extraLivesUsed\":0,.*" + System.Text.RegularExpressions.Regex.Escape(start.Groups[1].Value), output);
    }

    // PvP from the island's button: the sortie spends a PvP cost and sends the fleet, the server finds
    // the opponent, the enemy shown is taken when the pick time runs out and the battle starts; won, the
    // end goes to the server (rank points, the opponent's from its own, the attack log) and the island
    // comes back.
    [Fact]
    public void PvPBattleFromTheIslandIsWon()
    {
        string data = GameDriver.NewData();
        string output = GameDriver.RunPlayer(ToIsland +
            "tap " + Main + "sim_main_ui/m_pvp_button/m_pvp_button\nframes 60\n" +
            "tap " + SortieWindow + "m_start_button\nframes 2100\n" +
            "screen " + Main + "result_window\n" +
            "tap " + Main + "result_window/m_next_button\nframes 400\n" +
            "screen " + Main + "sim_main_ui/m_map_button", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/ConsumePvPCost() -> 0\n[server] game/ReadyPvPBattle(defence_log_id=0", output);
        Assert.Contains("game/StartPvPBattle(user_id=200001) -> 0", output);
        Assert.Contains("game/EndPvPBattle(pvp_battle_id=1, is_success=1", output);
        Assert.Matches("DDNA.RecordEvent arenaStarted \\{.*\"enemyID\":\"200001\",\"enemyStrength\":[1-9]\\d*,\"teamStrength\":[1-9]", output);
        Assert.Matches("DDNA.RecordEvent arenaEnded \\{.*\"enemyID\":\"200001\",.*\"battleResult\":\"WIN\",\"newRanking\":[1-9]", output);
        Assert.Contains("m_result_label \"WIN\"", output);
        Assert.Contains("\nm_map_button *", output);
        JsonNode pvp = GameDriver.ServerState(data)["PvP"];
        Assert.Equal(1020, (int)pvp["RankPoint"]);
        Assert.Equal(1, (int)pvp["AttackLogs"][0]["is_succeed"]);
        Assert.Equal(900 + 20 * 12 - 20, (int)pvp["AttackLogs"][0]["rank_point"]); // Anne, level 12, lost 20
        Assert.Equal(4, (int)GameDriver.ServerState(data)["Param"]["pvp_cost"]);
    }

    // With no PvP cost left the sortie asks first: the recovery dialog's potion refills it and the sortie
    // goes on, spending one; with neither potion nor gems the gems are short and there is no sortie.
    [Fact]
    public void PvPWithoutCostOffersThePotionOrGemsAndIsRefusedWithout()
    {
        const string Try = "tap " + Main + "sim_main_ui/m_pvp_button/m_pvp_button\nframes 60\ntap " + SortieWindow + "m_start_button\nframes 30\n";
        string potion = GameDriver.Seeded(seed =>
        {
            seed["Param"]["pvp_cost"] = 0;
            seed["Param"]["pvp_cost_max_time"] = 4102444800000; // full again only far ahead
            seed["Items"].AsArray().Add(JsonNode.Parse("{\"category\": 9, \"id\": 0, \"num\": 1, \"total_num\": 1}"));
        });
        string output = GameDriver.RunPlayer(ToIsland + Try + "tap " + Dialogs + "dialog_stamina_recovery/m_btn_potion\nframes 60\n", potion);
        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/UseItem(category=9, id=0) -> 0\n", output);
        Assert.Contains("game/ConsumePvPCost() -> 0\n[server] game/ReadyPvPBattle(defence_log_id=0", output);
        Assert.Equal(4, (int)GameDriver.ServerState(potion)["Param"]["pvp_cost"]);

        string none = GameDriver.Seeded(seed =>
        {
            seed["Param"]["pvp_cost"] = 0;
            seed["Param"]["pvp_cost_max_time"] = 4102444800000;
            seed["Cp"] = JsonNode.Parse("{\"cp_free\": 0, \"cp_buy\": 0, \"cp_total\": 0}");
        });
        output = GameDriver.RunPlayer(ToIsland + Try + "screen " + Dialogs + "dialog_stamina_recovery\n" +
            "tap " + Dialogs + "dialog_stamina_recovery/m_btn_cp\nframes 60\nscreen " + Dialogs + "dialog_/m_text", none);
        Assert.DoesNotContain("[Exception]", output);
        Assert.DoesNotContain("m_btn_potion", output);
        Assert.Contains("m_text \"[282828]You do not have enough gems.[-]\"", output);
        Assert.DoesNotContain("game/ConsumePvPCost", output);
        Assert.DoesNotContain("game/ReadyPvPBattle", output);
    }

    // A special quest: back on the island from the map with its trigger quest cleared, its drama plays,
    // the server opens it, the dialog's yes jumps to its hub on the map with its cell open, and it
    // starts as any quest does.
    [Fact]
    public void SpecialQuestOpensOnTheWayBackFromTheMapAndStarts()
    {
        string data = GameDriver.Seeded(seed => seed["Quests"] = JsonNode.Parse("[{\"quest_id\":101,\"is_cleared\":1},{\"quest_id\":102,\"is_new\":1}]"));
        string output = GameDriver.RunPlayer(ToIsland + "tap " + Main + "sim_main_ui/m_map_button\nframes 400\n" +
            "tap " + Main + "map_ui/m_obj_sim_button\nframes 600\n" +
            "tap start/ui/ui_root/ui_drama/anc_center/drama*/m_buttons/m_skip_btn\nframes 100\n" +
            "tap " + Dialogs + "dialog_*/m_buttons/no_yes_accept\nframes 400\n" +
            "screen " + Dialogs + "map_quest_window/m_grid\n" +
            "tap " + Dialogs + "map_quest_window/m_grid/quest_cell_01/m_detail_root/m_button_start\nframes 30\n" + WithHelper, data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/OpenSpecialQuest(special_quest_id=1) -> 0", output);
        Assert.Matches("quest_cell_01 \\*\\s+m_detail_root\\s+m_button_start \\*\\s+m_bg\\s+m_title \"Coral Ghost\"", output);
        Assert.Contains("game/StartQuestBattle(quest_id=106, user_ship_ids=1001, helper_user_id=200001) -> 0", output);
        Assert.Equal(1, (int)GameDriver.ServerState(data)["Quests"].AsArray().First(q => (int)q["quest_id"] == 106)["is_new"]);
    }

    // The hard map: once its first area is open the map has its lesson, and the map's hard button leads
    // there; the island's map button then goes straight back to it; its quest is won like any other and
    // the clear direction bears the hard mark. (The first area cleared, the hard area and its quest open.)
    [Fact]
    public void HardMapQuestIsWonFromTheIslandsMapButton()
    {
        string data = GameDriver.Seeded(seed =>
        {
            FirstTwoCleared(seed);
            seed["Quests"] = JsonNode.Parse("[{\"quest_id\":104,\"is_cleared\":1},{\"quest_id\":3101,\"is_new\":1}]");
            seed["Areas"].AsArray().Add(31);
        });
        string output = GameDriver.RunPlayer(ToIsland + "tap " + Main + "sim_main_ui/m_map_button\nframes 400\n" +
            "screen start/ui/ui_root/ui_drama/anc_center/drama*/m_bottom_node\ntap start/ui/ui_root/ui_drama/anc_center/drama*/m_scaling_node/m_tap\nframes 60\n" +
            "tap " + Main + "map_ui/m_hard_button\nframes 300\ntap " + Main + "map_ui/m_obj_sim_button\nframes 600\n" +
            "tap " + Main + "sim_main_ui/m_map_button\nframes 300\nscreen start/scene\n" +
            "tap " + Main + "map_ui/m_map_camera/hub_31_1/m_icon_button_object\nframes 20\n" + Sortie + Fight +
            "tap " + Main + "result_window/m_next_button\nframes 400\nscreen start/ui/ui_root", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("Coral Sea (Hard) is open!", output);
        Assert.Matches("scene\\s+hard_map\\s", output);
        Assert.Contains("game/StartQuestBattle(quest_id=3101, user_ship_ids=1001, helper_user_id=200001) -> 0", output);
        Assert.Matches("m_title \"Dread Bay\"\\s+m_clear_mark\\s+m_area_title \"Coral Sea \\(Hard\\)\"", output);
        Assert.Matches("m_hard_mark\\s+m_quest_title \"Dread Bay\"", output);
        Assert.Equal(1, (int)GameDriver.ServerState(data)["Quests"].AsArray().First(q => (int)q["quest_id"] == 3101)["is_cleared"]);
    }

    // What the map opens: only open areas, at the last of them, with a hub where the player holds a
    // quest (the cleared quest of the closed hard area and the quests not held make none); the hard
    // button only once the hard area is open; a hub lists the quests held there. Back on the island no
    // special quest opens when its quest is held already.
    [Fact]
    public void MapShowsOnlyOpenAreasAndTheQuestsHeld()
    {
        string data = GameDriver.Seeded(seed =>
        {
            seed["Quests"] = JsonNode.Parse("[{\"quest_id\":101,\"is_cleared\":1},{\"quest_id\":106,\"is_new\":1},{\"quest_id\":202,\"is_cleared\":1},{\"quest_id\":3101,\"is_new\":1}]");
            seed["Areas"].AsArray().Add(2);
        });
        string output = GameDriver.RunPlayer(ToIsland + "tap " + Main + "sim_main_ui/m_map_button\nframes 400\nscreen " + Main + "map_ui\n" +
            "tap " + Main + "map_ui/m_prev_area_button\nframes 30\ntap " + Main + "map_ui/m_map_camera/hub_1_1/m_icon_button_object\nframes 20\n" +
            "screen " + Main + "map_ui/m_area_title\nscreen " + Dialogs + "map_quest_window/m_grid\n" +
            "tap " + Main + "map_ui/m_obj_sim_button\nframes 600\nscreen start/ui/ui_root/ui_drama", data);

        Assert.DoesNotContain("[Exception]", output);
        string map = output.Substring(output.IndexOf("\nmap_ui\n"));
        map = map.Substring(0, map.IndexOf("\n> "));
        Assert.Matches("m_map_camera\\s+hub_1_1\\s+m_icon_button_object \\*\\s+m_title \"Coral Port\"\\s+m_new_mark\\s+" +
            "hub_2_2\\s+m_icon_button_object \\*\\s+m_title \"Ash Reef\"\\s+m_clear_mark\\s+m_area_title \"Ember Sea\"", map);
        Assert.Contains("m_prev_area_button *", map);
        Assert.DoesNotContain("m_next_area_button", map);
        Assert.DoesNotContain("m_hard_button", map);
        Assert.DoesNotContain("hub_31", map);
        Assert.Contains("m_area_title \"Coral Sea\"", output);
        Assert.Matches("quest_cell_00 \\*(\\s+m_\\w+)*\\s+m_title \"Coral Bay\"(.|\\n)*quest_cell_01 \\*(\\s+m_\\w+)*\\s+m_title \"Coral Ghost\"", output);
        Assert.Contains("ui_drama\n[GUI]", output);
        Assert.DoesNotContain("game/OpenSpecialQuest", output);
    }

    // The quest map's test scene: the map's auto play clears each quest that can be played in turn, the
    // map reloading the player's quests after each (the end's reply leaves them to the map), and passes.
    [Fact]
    public void QuestMapTestSceneClearsTheQuestsInTurn()
    {
        string data = GameDriver.NewData();
        GameDriver.RunPlayer(ToIsland, data);
        string output = GameDriver.RunPlayer("", data, "--tests", "QuestMap");

        Assert.Contains("game/StartQuestBattle(quest_id=104", output);
        Assert.Contains("TestRunner: PASS QuestTest", output);
        Assert.Equal(1, (int)GameDriver.ServerState(data)["Quests"].AsArray().First(q => (int)q["quest_id"] == 104)["is_cleared"]);
    }

    // The sortie's rules: stamina short of the quest's cost asks first (here the gems refill it, and the
    // sortie goes on); no more ships than the quest's max_sortie; a ship without a hero is asked about
    // (no: the window stays); with no ship chosen a hero has nowhere to go and the start is off; the
    // helper tapped twice is unchosen, and the one chosen last is the one sent.
    [Fact]
    public void SortieKeepsTheQuestsRulesAndSendsTheChosenHelper()
    {
        const string Ships = SortieWindow + "m_select_root/m_ship_grid/";
        const string Message = "screen start/ui/ui_root/ui_system/anc_top/instant_message\n";
        string data = GameDriver.Seeded(seed =>
        {
            FirstTwoCleared(seed);
            seed["Param"]["stamina"] = 2;
            seed["Param"]["stamina_max_time"] = 4102444800000; // full again only far ahead
            seed["Ships"].AsArray().Add(JsonNode.Parse("{\"key\": 1002, \"sortie_index\": -1, \"level\": 1, \"ship_id\": 1, \"placement_id\": 2}"));
            seed["Ships"].AsArray().Add(JsonNode.Parse("{\"key\": 1003, \"sortie_index\": -1, \"level\": 1, \"ship_id\": 1, \"placement_id\": 3}"));
        });
        string output = GameDriver.RunPlayer(ToIsland + "tap " + Main + "sim_main_ui/m_map_button\nframes 400\n" +
            "tap " + Main + "map_ui/m_map_camera/hub_1_3/m_icon_button_object\nframes 20\n" +
            Sortie.Substring(0, Sortie.IndexOf("tap " + SortieWindow)) +
            "tap " + Dialogs + "dialog_stamina_recovery/m_btn_cp\nframes 30\n" +
            "tap " + Ships + "ship_1002\nframes 5\ntap " + Ships + "ship_1003\nframes 5\n" + Message +
            "screen " + SortieWindow + "m_sortie_max_label\ntap " + SortieWindow + "m_start_button\nframes 10\n" +
            "screen " + Dialogs + "dialog_*/m_text\ntap " + Dialogs + "dialog_*/m_buttons/yes_no_deny\nframes 10\n" +
            "tap " + Ships + "ship_1002\nframes 5\ntap " + Ships + "ship_1001\nframes 5\ntap " + Ships + "ship_1001\nframes 5\n" +
            "tap " + SortieWindow + "m_select_root/m_hero_grid/hero_001\nframes 5\n" + Message + "screen " + SortieWindow + "m_start_button\n" +
            "tap " + Ships + "ship_1001\nframes 5\ntap " + SortieWindow + "m_start_button\nframes 30\n" +
            "tap " + SortieWindow + "m_helper_root/m_helper_grid/helper_00\nframes 5\ntap " + SortieWindow + "m_helper_root/m_helper_grid/helper_00\nframes 5\n" +
            "tap " + SortieWindow + "m_helper_root/m_helper_grid/helper_01\nframes 5\ntap " + SortieWindow + "m_start_button\nframes 60\n", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/PurchaseProduct(product_id=1", output);
        Assert.Contains("message \"Sortie Select Ship Max\"", output);
        Assert.Contains("m_sortie_max_label \"Sortie Select Count 2 2\"", output);
        Assert.Contains("m_text \"[282828]Sortie Select No Hero Context[-]\"", output);
        Assert.Contains("message \"Sortie Select Choose Ship\"", output);
        Assert.Contains("\nm_start_button\n", output);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "game/GetBattleHelperList"));
        Assert.Contains("game/StartQuestBattle(quest_id=103, user_ship_ids=1001, helper_user_id=200003) -> 0", output);
        Assert.Equal(19, (int)GameDriver.ServerState(data)["Param"]["stamina"]);
    }

    // A hero's skill, aimed and fired: charged, the hero's button stops the time and shows the
    // skill's range and the play button; a drag turns it; the play button fires it: its blow (250%,
    // half as much again on the ship's parts) lands far above her plain hits, and her button waits
    // for the next charge.
    [Fact]
    public void HeroSkillIsAimedAndFired()
    {
        const string Hero = Ui + "shipSelector/m_grid/hero_button_0_0";
        const string Timer = "screen " + Ui + "timeKeeper\n";
        string data = GameDriver.Seeded(seed => { FirstTwoCleared(seed); seed["Heroes"][0]["level"] = 2; });
        string output = GameDriver.RunPlayer(ToBattle + "tap " + Ui + "shipSelector/m_all_attack_btn\nframes 120\n" +
            "wait " + Hero + "/m_skill_eff\ntap " + Hero + "\nframes 3\n" + Timer + "screen start/scene/battle/m_skill_range\n" +
            "screen " + Ui + "m_skill_play_button\ndrag start/scene/battle/m_skill_range/skill_range_circle* -150 0\nframes 10\n" + Timer +
            "tap " + Ui + "m_skill_play_button\nframes 30\nscreen start/scene/battle/m_sprite_manager\nscreen " + Hero + "/m_skill_eff", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Matches("(?s)m_time_label (\"[0-9:]+\").*?skill_range_circle\\(Clone\\) \\*.*?m_time_label \\1", output);
        Assert.Contains("\nm_skill_play_button *", output);
        Assert.Matches("float_label_\\d \"(\\d{4}|[7-9]\\d\\d)\"", output);
        Assert.Contains("no active object '" + Hero + "/m_skill_eff'", output);
    }

    // The battle menu: its speed button doubles the battle's time (the clock, started by the all-attack,
    // runs 2.4 seconds in 1.2 seconds' frames), its label showing it; close closes it.
    [Fact]
    public void BattleMenuDoublesTheSpeedAndCloses()
    {
        const string Menu = Dialogs + "battle_menu/";
        const string Timer = "screen " + Ui + "timeKeeper\n";
        string output = GameDriver.RunPlayer(ToBattle + "tap " + Ui + "m_menu_btn\nframes 1\ntap " + Menu + "m_speed_btn\nscreen " + Menu + "m_speed_label\n" +
            "tap " + Ui + "shipSelector/m_all_attack_btn\n" + Timer + "frames 36\n" + Timer + "tap " + Menu + "m_close_btn\nframes 10\nscreen " + Dialogs + "battle_menu",
            GameDriver.Seeded(FirstTwoCleared));

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("m_speed_label \"x2\"", output);
        Assert.Matches("m_time_label \"03:00\"(.|\\n)*m_time_label \"02:58\"", output);
        Assert.Contains("no active object '" + Dialogs + "battle_menu'", output);
    }

    // A walk on a deck whose straight line is blocked: in a quest battle (run by Player's own start in a
    // load context of its own, so the battle's objects can be looked at), the cell amidships of the
    // player's ship is closed, as a part standing there closes it; the hero walks from its post at the bow
    // to the deck before the parts at the stern round it, by the side cells the ship's path search
    // gives, and arrives.
    [Fact]
    public void HeroWalksRoundWhatBlocksItsWayOnTheDeck()
    {
        GameContext game = GameContext.Play(ToBattle, GameDriver.Seeded(FirstTwoCleared));
        dynamic main = game.Type("Assembly-CSharp", "BtlMain").GetMethod("GetBtlMain").Invoke(null, null);
        dynamic hero = main.GetCharaSoldier(0, 0);
        dynamic ship = main.GetShip(0, 0);
        dynamic grid = ship.Grid;
        int bow = grid.GetCellIndex(hero.GetPosition());
        int aft = grid.ColumnCount + grid.GetColumn(bow);
        int middle = grid.RowCount / 2 * grid.ColumnCount + grid.GetColumn(bow);
        ship.UpdatePathGridSolidity(grid.GetCellCenter(middle), 1, 1, true);

        System.Type host = game.Type("UnityEngine", "UnityEngine.EngineHost");
        System.Collections.Generic.List<int> cells = new System.Collections.Generic.List<int> { bow };
        for (int i = 0; i < 300 && !(bool)hero.m_move_controller.CalcTargetMove(grid.GetCellCenter(aft), 0.5f, hero.GetMoveSpeed(true), true); i++)
        {
            host.GetMethod("Frame").Invoke(null, null);
            int cell = grid.GetCellIndex(hero.GetPosition());
            if (cell != cells.Last()) cells.Add(cell);
        }

        Assert.Empty((System.Collections.IEnumerable)host.GetProperty("Exceptions").GetValue(null));
        Assert.Equal(aft, cells.Last());
        Assert.DoesNotContain(middle, cells);
        Assert.Contains(cells, c => (int)grid.GetRow(c) == (int)grid.GetRow(middle));
        game.Unload();
    }

    // The debug menu's replay: a battle won, REPLAY switched on, the same quest again: the battle
    // replays the recorded one (its seed, its all-attack at the recorded frame), so it is won with
    // no tap of the player after the start.
    [Fact]
    public void ReplayFromTheDebugMenuWinsTheBattleAgain()
    {
        string data = GameDriver.Seeded(FirstTwoCleared);
        string output = GameDriver.RunPlayer(ToBattle + Fight + "tap " + Main + "result_window/m_next_button\nframes 400\n" +
            "tap " + Dialogs + "map_quest_clear_direction/m_tap_area\nframes 60\n" +
            "press DEBUG\npress Battle\npress REPLAY : False\npress Back\npress Close\n" +
            "tap " + Main + "map_ui/m_map_camera/hub_1_3/m_icon_button_object\nframes 20\n" + Sortie + "frames 400\n" +
            "screen " + Main + "result_window", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/EndQuestBattle(quest_battle_id=10000, is_success=1", output);
        Assert.Contains("game/EndQuestBattle(quest_battle_id=10001, is_success=1", output);
        Assert.Matches("result_window\\s+m_result_label \"WIN\"", output);
    }

    // The debug battle launcher, opened in the editor while the game runs: it lists the debug formations
    // (the player's at the origin, the enemy's out at sea) and its battle start fights them as a test
    // battle (no end request), whose result goes back to the island; the "next_enemy" scene
    // (ContinueMain) starts that battle again.
    [Fact]
    public void DebugLauncherBattleIsWonAndStartedAgain()
    {
        const string Win = "tap " + Ui + "m_start_btn\nframes 150\ntap " + Ui + "shipSelector/m_all_attack_btn\nframes 1500\n" +
            "screen " + Main + "result_window\ntap " + Main + "result_window/m_next_button\nframes 300\nscreen start/scene\n";
        string output = GameDriver.RunPlayer(ToIsland + "scene title\nframes 120\nscreen start/scene/title\npress Battle Start\nframes 300\n" +
            Win + "scene next_enemy\nframes 300\n" + Win, null, "--editor");

        Assert.DoesNotContain("[Exception]", output);
        Assert.Matches("label PLAEYR\\s+grid\\* HARBOUR_GUARD\\s+label ENEMY\\s+grid\\* CORAL_RAIDERS", output);
        Assert.Equal(2, output.Split("m_result_label \"WIN\"").Length - 1);
        Assert.DoesNotContain("EndQuestBattle", output);
        Assert.Equal(2, output.Split("> screen start/scene\nscene\n  sim\n").Length - 1);
    }

    // The first two quests cleared, the third new; a hero strong enough for it; tutorials done.
    static void FirstTwoCleared(JsonNode seed)
    {
        seed["Quests"] = JsonNode.Parse("[{\"quest_id\":101,\"is_cleared\":1},{\"quest_id\":102,\"is_cleared\":1},{\"quest_id\":103,\"is_new\":1}]");
        seed["Heroes"][0]["level"] = 30;
        seed["IngameTutorial"] = 0x7FFFFFFFFFE & ~(1L << 23 | 1L << 42);
    }
}
