// Battles, run from the start as a player does: from a map quest the sortie takes a ship and a helper
// into the battle scene, where the ships sail, the heroes board and fight, the cannon fires on a tap;
// the result goes to the server and the map shows the quest cleared (or the next area). PvP starts from
// the island's button, an expedition from the item box's drawing.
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
    const string ToIsland = "frames 1500\ntap " + Dialogs + "dialog_*/m_buttons/no_yes_deny\nframes 300\n" +
        "tap " + Dialogs + "login_bonus_got_window/m_ok_button\nframes 30\n" +
        "tap " + Dialogs + "login_bonus_window/m_window/close\nframes 30\n";

    // Then the map, the third hub and its quest (it has no start drama), the sortie with the first
    // helper: the battle scene loads, its start button starts the battle.
    const string ToBattle = ToIsland + "tap " + Main + "sim_main_ui/m_map_button\nframes 400\n" +
        "tap " + Main + "map_ui/m_map_camera/hub_1_3/m_icon_button_object\nframes 20\n" + Sortie;
    const string Sortie =
        "tap " + Dialogs + "map_quest_window/m_grid/quest_cell_00\nframes 10\n" +
        "tap " + Dialogs + "map_quest_window/m_grid/quest_cell_00/m_detail_root/m_button_start\nframes 30\n" +
        "tap " + SortieWindow + "m_start_button\nframes 30\n" +
        "tap " + SortieWindow + "m_helper_root/m_helper_grid/helper_00\nframes 5\n" +
        "tap " + SortieWindow + "m_start_button\nframes 300\n" +
        "tap " + Ui + "m_start_btn\nframes 150\n";
    // All heroes attack and the cannon fires: the battle is won.
    const string Fight = "tap " + Ui + "shipSelector/m_all_attack_btn\nframes 30\n" +
        "tap " + Ui + "shipCommand/cannon_btn_0\nframes 1500\n";

    // Start, all heroes attack, the cannon fires: the enemy ship sinks, the result shows the win and
    // its score, the server records the quest cleared and offers the next; back on the map the hub
    // shows its clear mark, the next hub is new and the clear direction names the quest.
    [Fact]
    public void QuestBattleIsWonAndTheMapShowsTheQuestCleared()
    {
        string data = Seeded(FirstTwoCleared);
        string output = GameDriver.RunPlayer(ToBattle + Fight +
            "screen " + Main + "result_window\n" +
            "tap " + Main + "result_window/m_next_button\nframes 400\n" +
            "screen start/ui/ui_root", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("m_result_label \"WIN\"", output);
        Assert.Contains("game/EndQuestBattle(quest_battle_id=10000, is_success=1, point=200", output);
        Assert.Contains("m_quest_title \"Tide Pass\"", output);
        Assert.Matches("hub_1_3\\s+m_icon_button_object \\*\\s+m_title \"Tide Pass\"\\s+m_clear_mark\\s+hub_1_4\\s+m_icon_button_object \\*\\s+m_title \"Storm Cape\"\\s+m_new_mark", output);
        JsonNode state = GameDriver.ServerState(data);
        JsonNode[] quests = state["Quests"].AsArray().ToArray();
        Assert.Equal(1, (int)quests.First(q => (int)q["quest_id"] == 103)["is_cleared"]);
        Assert.Equal(1, (int)quests.First(q => (int)q["quest_id"] == 104)["is_new"]);
    }

    // A quest with an opening drama: its lines (a choice made) lead into the battle, and after the win
    // its closing drama plays (a first clear) and the game comes back to the map the drama was started
    // from. (The seed player as it is: its ship's island place is also its place in the fleet that meets
    // the enemy.)
    [Fact]
    public void QuestAfterItsOpeningDramaComesBackToTheMap()
    {
        const string Drama = "start/ui/ui_root/ui_drama/anc_center/drama*/";
        string data = Seeded(seed => { });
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
    // ship the quest gave, the map moves on to the new area with its first hub new; the server holds
    // the area, its first quest and the ship. (The seed player, with the first area's other quests
    // cleared and a stronger hero, its tutorials done.)
    [Fact]
    public void WinningAnAreasLastQuestOpensTheNextArea()
    {
        string data = Seeded(seed =>
        {
            seed["Quests"] = JsonNode.Parse("[{\"quest_id\":101,\"is_cleared\":1},{\"quest_id\":102,\"is_cleared\":1},{\"quest_id\":103,\"is_cleared\":1},{\"quest_id\":104,\"is_new\":1}]");
            seed["Heroes"][0]["level"] = 30;
            seed["IngameTutorial"] = 0x7FFFFFFFFFE;
        });
        string output = GameDriver.RunPlayer(ToIsland + "tap " + Main + "sim_main_ui/m_map_button\nframes 400\n" +
            "tap " + Main + "map_ui/m_map_camera/hub_1_4/m_icon_button_object\nframes 20\n" + Sortie + Fight +
            "tap " + Main + "result_window/m_next_button\nframes 400\n" +
            "tap " + Dialogs + "map_quest_clear_direction/m_tap_area\nframes 60\n" +
            "screen " + Dialogs + "map_ship_got_window/m_ship_grid\n" +
            "tap " + Dialogs + "map_ship_got_window/m_ok_button\nframes 100\n" +
            "screen " + Main + "map_ui", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/EndQuestBattle(quest_battle_id=10000, is_success=1", output);
        Assert.Contains("m_name \"Frigate\"", output);
        Assert.Contains("m_area_title \"Ember Sea\"", output);
        Assert.Matches("m_title \"Ember Port\"\\s+m_new_mark", output);
        JsonNode state = GameDriver.ServerState(data);
        Assert.Contains(2, state["Areas"].AsArray().Select(a => (int)a));
        Assert.Equal(1, (int)state["Quests"].AsArray().First(q => (int)q["quest_id"] == 201)["is_new"]);
        Assert.Contains(state["Ships"].AsArray(), s => (int)s["ship_id"] == 2);
    }

    // An expedition, as the item box leads to one: a drawing short of its count names the expedition
    // quest that gives it, and its button goes to the expedition map; there the quest's sortie asks
    // the server for the expedition's helpers and starts it; won, both fleets' state goes to the
    // server and the expedition map shows the quest cleared. (The seed player holding one frigate
    // drawing, the expedition area and quest open.)
    [Fact]
    public void ExpeditionFromTheItemBoxIsWon()
    {
        const string Box = Dialogs + "item_box_list(Clone)_full_window/m_bg_root/item_box_list(Clone)/";
        string data = Seeded(seed =>
        {
            seed["Items"].AsArray().Add(JsonNode.Parse("{\"category\": 17, \"id\": 2, \"num\": 1, \"total_num\": 1}"));
            seed["Quests"].AsArray().Add(JsonNode.Parse("{\"quest_id\": 2101, \"is_new\": 1}"));
            seed["Areas"].AsArray().Add(21);
        });
        string output = GameDriver.RunPlayer(ToIsland +
            "tap " + Main + "sim_main_ui/m_tab/m_tab_button\nframes 30\ntap " + Main + "sim_main_ui/m_tab/m_item_box_button\nframes 60\n" +
            "tap " + Box + "tabs/three/tab_2\nframes 30\n" +
            "tap " + Box + "m_ui_grid/item_box_cell(Clone)[1]/m_button_node/m_button\nframes 400\n" +
            "tap " + Main + "map_ui/m_map_camera/hub_21_1/m_icon_button_object\nframes 20\n" + Sortie.Replace("m_start_button\nframes 30", "m_start_button\nframes 90") + Fight +
            "tap " + Main + "result_window/m_next_button\nframes 400\n" +
            "screen " + Main + "map_ui", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/ReadyExpeditionBattle(quest_id=2101) -> 0", output);
        Assert.Contains("game/StartExpeditionBattle(quest_id=2101, user_ship_ids=1001, helper_user_id=200001) -> 0", output);
        Assert.Contains("game/EndExpeditionBattle(quest_battle_id=10000, is_success=1", output);
        Assert.Matches("m_title \"Far Waters\"(\\s+m_new_mark)?\\s+m_clear_mark\\s+m_area_title \"Far Expedition\"", output);
        Assert.Equal(1, (int)GameDriver.ServerState(data)["Quests"].AsArray().First(q => (int)q["quest_id"] == 2101)["is_cleared"]);
    }

    // Giving up is a loss: the give-up dialog's yes ends the battle, the lost battle's dialog is
    // closed, the result shows the loss; the server is told so, the quest stays open and new, and the
    // map shows no clear.
    [Fact]
    public void GivingUpLosesAndLeavesTheQuestOpen()
    {
        string data = Seeded(FirstTwoCleared);
        string output = GameDriver.RunPlayer(ToBattle +
            "tap " + Ui + "m_end_btn\nframes 10\n" +
            "tap " + Ui + "m_giveup_dialog/m_giveup_yes\nframes 30\n" +
            "tap " + Ui + "m_giveup_dialog/m_giveup_no\nframes 400\n" +
            "screen " + Main + "result_window\n" +
            "tap " + Main + "result_window/m_next_button\nframes 300\n" +
            "screen " + Main + "map_ui", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("m_result_label \"LOSE\"", output);
        Assert.Contains("game/EndQuestBattle(quest_battle_id=10000, is_success=0, point=0", output);
        Assert.Matches("m_title \"Tide Pass\"\\s+m_new_mark\\s+m_area_title", output);
        JsonNode quest = GameDriver.ServerState(data)["Quests"].AsArray().First(q => (int)q["quest_id"] == 103);
        Assert.Equal(0, (int)quest["is_cleared"]);
    }

    // PvP from the island's button: the sortie sends the fleet, the server finds the opponent, the
    // enemy shown is taken when the pick time runs out and the battle starts; won, the end goes to the
    // server (rank points, the attack log) and the island comes back.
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
        Assert.Contains("game/ReadyPvPBattle(defence_log_id=0", output);
        Assert.Contains("game/StartPvPBattle(user_id=200001) -> 0", output);
        Assert.Contains("game/EndPvPBattle(pvp_battle_id=1, is_success=1", output);
        Assert.Contains("m_result_label \"WIN\"", output);
        Assert.Contains("\nm_map_button *", output);
        JsonNode pvp = GameDriver.ServerState(data)["PvP"];
        Assert.Equal(1020, (int)pvp["RankPoint"]);
        Assert.Equal(1, (int)pvp["AttackLogs"][0]["is_succeed"]);
    }

    // The seed player as the server keeps it, changed for a test, in a new data folder.
    static string Seeded(System.Action<JsonNode> change)
    {
        string data = GameDriver.NewData();
        JsonNode seed = JsonNode.Parse(File.ReadAllText(Path.Combine(GameDriver.ProjectRoot, "stubs", "GameServer", "Data", "player.json")));
        change(seed);
        Directory.CreateDirectory(data);
        File.WriteAllText(Path.Combine(data, "server_state.json"), seed.ToJsonString());
        return data;
    }

    // The first two quests cleared, the third new; a hero strong enough for it; tutorials done.
    static void FirstTwoCleared(JsonNode seed)
    {
        seed["Quests"] = JsonNode.Parse("[{\"quest_id\":101,\"is_cleared\":1},{\"quest_id\":102,\"is_cleared\":1},{\"quest_id\":103,\"is_new\":1}]");
        seed["Heroes"][0]["level"] = 30;
        seed["IngameTutorial"] = 0x7FFFFFFFFFE;
    }
}
