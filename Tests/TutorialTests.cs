// The tutorials, run from the start as a new player meets them: the intro's island part to the intro's end,
// and the island's, pub's and sea chart's lessons that winning a quest brings.
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class TutorialTests
{
    const string Ring = "start/ui/ui_root/ui_main/anc_center/tutorial_focus_circle/tapRegion";
    const string Ring3D = "start/ui/ui_root/ui_main/tutorial_focus_circle/tapRegion";
    const string Talk = "tap start/ui/ui_root/ui_drama/anc_center/drama*/m_scaling_node/m_tap\nframes 60\n";

    const string Boot = "frames 1500\n" + GameDriver.Terms + GameDriver.Download + "frames 600\n";

    static string TapRing(string ring) { return "wait " + ring + "\nframes 10\ntap " + ring + "\nframes 30\n"; }

    // A data folder whose server holds a new account at the given intro phase, with the first quest and the
    // given one won.
    static string NewAccount(int intro, int quest = 0)
    {
        string data = GameDriver.NewData();
        JsonNode seed = JsonNode.Parse(File.ReadAllText(Path.Combine(GameDriver.ProjectRoot, "stubs", "GameServer", "Data", "new_account.json")));
        seed["IntroTutorial"] = intro;
        if (quest != 0) seed["Quests"] = JsonNode.Parse("[{\"quest_id\": 101, \"is_cleared\": 1}, {\"quest_id\": " + quest + ", \"is_cleared\": 1}]");
        Directory.CreateDirectory(data);
        File.WriteAllText(Path.Combine(data, "server_state.json"), seed.ToJsonString());
        return data;
    }

    // A new account from its boot: "no" to the transfer, the download, the opening drama, the first battle's
    // lesson (start, the raider as the guns' target, the gunner's skill once it is charged, Next), its end
    // drama, the sea chart's lesson to the second quest's sortie, the second battle, the ship it won and
    // the way home, the island's part and the name: the intro ends on the island with its login bonus.
    [Fact]
    public void IntroPlaysFromANewAccountsBootToTheIsland()
    {
        const string Dialog = "start/ui/ui_root/ui_dialog/anc_center/dialog_*/m_buttons/no_yes_deny";
        const string Drama = "start/ui/ui_root/ui_drama/anc_center/drama*/";
        const string Say = "wait " + Drama + "m_scaling_node/m_tap\n" + Talk;
        const string Lesson = "wait " + Drama + "m_bottom_node/m_box/m_arrow\nscreen " + Drama + "m_bottom_node\n" + Talk;
        const string Next = "start/ui/ui_root/ui_main/anc_center/result_window/m_next_button";
        const string Input = "start/scene/user_name_input/";
        string data = GameDriver.NewData();
        string output = GameDriver.RunPlayer("frames 1500\n" + GameDriver.Terms + "wait " + Dialog + "\ntap " + Dialog + "\nframes 200\n" + GameDriver.Download + "frames 400\n" +
            Say + Say + Say + Say + "tap " + Drama + "select/m_selector/m_two_buttons/button_2/m_button_orig*\nframes 60\n" + Say + "frames 300\n" +
            Lesson + TapRing(Ring) + Lesson + TapRing(Ring3D) + Lesson + TapRing(Ring) + TapRing(Ring) + Lesson + TapRing(Ring) + "frames 300\n" +
            Say + Say + "frames 300\n" + Lesson + TapRing(Ring) + TapRing(Ring) + TapRing(Ring) + Lesson + Lesson + TapRing(Ring) + TapRing(Ring) + "frames 300\n" +
            Say + Say + "frames 300\n" + Lesson + TapRing(Ring) + "wait " + Next + "\nframes 30\ntap " + Next + "\nframes 300\n" +
            Say + Say + "frames 300\n" + Lesson + TapRing(Ring) + Lesson + TapRing(Ring) + "frames 300\n" +
            Talk + TapRing(Ring) + TapRing(Ring) + TapRing(Ring) + "frames 90\n" + TapRing(Ring3D) + "frames 100\n" + TapRing(Ring) + "frames 200\n" +
            "tap start/ui/ui_root/ScoutUIRoot/m_grid/scout_cell(Clone)[1]/m_button\nframes 10\n" +
            "tap start/ui/ui_root/ui_dialog/anc_center/simple_hero_info/m_btn_purchase\nframes 200\n" +
            "tap start/ui/ui_root/ui_drama/anc_center/hero_get_direction/root/charaNameLabel\nframes 30\n" +
            TapRing(Ring3D) + TapRing(Ring) + TapRing(Ring) + TapRing(Ring) +
            "wait " + Input + "m_name_input\ntap " + Input + "m_name_input\ntype Anne\ntap " + Input + "m_ok_button\nframes 600\n" +
            Talk + Talk + Talk + "wait start/ui/ui_root/ui_dialog/anc_center/login_bonus_got_window/m_ok_button\nscreen start/scene", data, "--new-account");

        Assert.DoesNotContain("[Exception]", output);
        Assert.DoesNotContain("! no active object", output);
        int at = 0;
        foreach (string step in new[] { "Tap Start to begin the battle.", "Tap the raider to aim every gun at it.", "Your gunner's skill is ready!",
            "Victory! Tap Next to go on.", "NotifyTutorialPhase(phase=4)", "Tap Gull Rock to see its quest.", "NotifyTutorialPhase(phase=6)",
            "This time the battle is yours to lead.", "NotifyTutorialPhase(phase=8)", "The raiders left a ship behind.", "NotifyTutorialPhase(phase=10)",
            "game/InputUserName(name=Anne) -> 0", "NotifyTutorialPhase(phase=15)", "  sim\n" })
        {
            int next = output.IndexOf(step, at);
            Assert.True(next > at, step + "\n" + output);
            at = next;
        }
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(15, (int)state["IntroTutorial"]);
        Assert.Equal(new[] { 101, 102 }, state["Quests"].AsArray().Where(q => (int)q["is_cleared"] == 1).Select(q => (int)q["quest_id"]).ToArray());
    }

    // A new player at the island's phase: the guided steps build the won frigate, recruit a captain in the
    // tavern's scout shop, upgrade the flagship and point at the sea chart; then the opening, the name,
    // the game summary over the sea chart, and the island with the intro done.
    [Fact]
    public void IntroIslandPartRunsToTheIntrosEnd()
    {
        const string Input = "start/scene/user_name_input/";
        string data = NewAccount(10);
        string output = GameDriver.RunPlayer(Boot + Talk +
            TapRing(Ring) + TapRing(Ring) + TapRing(Ring) + "frames 90\n" + TapRing(Ring3D) + "frames 100\n" + TapRing(Ring) + "frames 200\n" +
            "tap start/ui/ui_root/ScoutUIRoot/m_grid/scout_cell(Clone)[1]/m_button\nframes 10\n" +
            "tap start/ui/ui_root/ui_dialog/anc_center/simple_hero_info/m_btn_purchase\nframes 200\n" +
            "tap start/ui/ui_root/ui_drama/anc_center/hero_get_direction/root/charaNameLabel\nframes 30\n" +
            "screen start/scene\n" + TapRing(Ring3D) + TapRing(Ring) + TapRing(Ring) + TapRing(Ring) +
            "wait " + Input + "m_name_input\ntap " + Input + "m_name_input\ntype Anne\ntap " + Input + "m_ok_button\nframes 600\n" +
            "screen start/ui/ui_root/ui_drama/anc_center/drama*/m_center_node\n" + Talk + Talk + Talk + "frames 300\nscreen start/scene", data, "--new-account");

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/ScoutUserHero(index=0, campaign_id=0) -> 0", output);
        Assert.Contains("  sim\n", output.Substring(output.IndexOf("game/ScoutUserHero")));
        Assert.Contains("Win quests on the sea chart", output);
        int phase = 0;
        foreach (int p in new[] { 11, 12, 13, 14, 15 })
        {
            int at = output.IndexOf("game/NotifyTutorialPhase(phase=" + p + ")");
            Assert.True(at > phase, "phase " + p + "\n" + output);
            phase = at;
        }
        Assert.Contains("  sim\n", output.Substring(phase));
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(15, (int)state["IntroTutorial"]);
        Assert.Equal("Anne", (string)state["Param"]["name"]);
        Assert.Equal(new[] { 2, 1, 1 }, state["Ships"].AsArray().Select(s => (int)s["level"]).ToArray());
    }

    // A player past the intro who has won quest 104: on the island the lesson rings the build button, the
    // ship to build and its build button; the next one rings the tavern and, in the pub, the scout shop's
    // button. The server records both lessons done.
    [Fact]
    public void ScoutLessonsGoFromTheDockToTheScoutShop()
    {
        string data = NewAccount(15, 104);
        string output = GameDriver.RunPlayer(Boot +
            "screen start/ui/ui_root/ui_drama/anc_center/drama*/m_bottom_node\n" + Talk + TapRing(Ring) + TapRing(Ring) + TapRing(Ring) + "frames 30\n" +
            "screen start/ui/ui_root/ui_drama/anc_center/drama*/m_bottom_node\n" + Talk + "frames 30\n" + TapRing(Ring3D) + "frames 100\n" +
            TapRing(Ring) + "frames 100\nscreen start/scene", data, "--new-account");

        Assert.Contains("Tap Build to build it.", output);
        Assert.Contains("Use wanted posters at the tavern.", output);
        int built = output.IndexOf("game/UpgradeUserShip(user_ship_id=1003");
        int first = output.IndexOf("game/NotifyIngameTutorial(phase=6)");
        int second = output.IndexOf("game/NotifyIngameTutorial(phase=36)");
        Assert.True(built > 0 && first > built && output.IndexOf("game/Gacha()") > first && second > first, output);
        Assert.Contains("  scout\n", output.Substring(second));
        Assert.Equal((1L << 6) | (1L << 36), (long)GameDriver.ServerState(data)["IngameTutorial"]);
    }

    // A player whose intro frigate is built wins quest 104 on the sea chart: its frigate comes not built, as the
    // intro's does, and at the next start the scout lesson builds it, with its objects, and goes on to the scout shop.
    [Fact]
    public void AFrigateWonInQuest104IsBuiltInTheScoutLesson()
    {
        const string Dialogs = "start/ui/ui_root/ui_dialog/anc_center/";
        const string Main = "start/ui/ui_root/ui_main/anc_center/";
        string data = NewAccount(15);
        JsonNode state = GameDriver.ServerState(data);
        state["Quests"] = JsonNode.Parse("[{\"quest_id\": 101, \"is_cleared\": 1}, {\"quest_id\": 104, \"is_new\": 1}]");
        state["Ships"][2]["level"] = 1;
        File.WriteAllText(Path.Combine(data, "server_state.json"), state.ToJsonString());
        string output = GameDriver.RunPlayer(Boot + "wait " + Dialogs + "login_bonus_got_window/m_ok_button\ntap " + Dialogs + "login_bonus_got_window/m_ok_button\nframes 30\n" +
            "tap " + Dialogs + "login_bonus_window/m_window/close\nframes 30\ntap " + Main + "sim_main_ui/m_map_button\nframes 400\n" +
            "tap " + Main + "map_ui/m_map_camera/hub_1_4/m_icon_button_object\nframes 20\ntap " + Dialogs + "map_quest_window/m_grid/quest_cell_00\nframes 10\n" +
            "tap " + Dialogs + "map_quest_window/m_grid/quest_cell_00/m_detail_root/m_button_start\nframes 30\ntap " + Dialogs + "sortie_select_window/m_start_button\nframes 30\n" +
            "tap " + Dialogs + "dialog_*/m_buttons/yes_no_accept\nframes 30\ntap " + Dialogs + "sortie_select_window/m_helper_root/m_helper_grid/helper_00\nframes 5\ntap " + Dialogs + "sortie_select_window/m_start_button\nframes 300\n" +
            "tap " + Main + "BattleUIRoot/m_start_btn\nframes 150\ntap " + Main + "BattleUIRoot/shipSelector/m_all_attack_btn\nframes 30\n" +
            "tap " + Main + "BattleUIRoot/shipCommand/cannon_btn_0\nframes 1500\ntap " + Main + "result_window/m_next_button\nframes 400\n" +
            "tap " + Main + "result_friend/m_close_button\nframes 100\ntap " + Dialogs + "map_quest_clear_direction/m_tap_area\nframes 60\nscreen " + Dialogs + "map_ship_got_window/m_message", data, "--new-account");

        Assert.Contains("game/EndQuestBattle(quest_battle_id=10000, is_success=1", output);
        Assert.Contains("m_message \"Map Ship Got Message Frigate\"", output);
        JsonNode won = GameDriver.ServerState(data)["Ships"].AsArray().Last();
        Assert.Equal(2, (int)won["ship_id"]);
        Assert.Equal(0, (int)won["level"]);

        output = GameDriver.RunPlayer("frames 2100\nscreen start/ui/ui_root/ui_drama/anc_center/drama*/m_bottom_node\n" + Talk + TapRing(Ring) + TapRing(Ring) + TapRing(Ring) + "frames 30\n" + Talk + "frames 30\n" +
            TapRing(Ring3D) + "frames 100\n" + TapRing(Ring) + "frames 100", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("Tap Build to build it.", output);
        int built = output.IndexOf("game/UpgradeUserShip(user_ship_id=" + (long)won["key"]);
        Assert.True(built > 0 && output.IndexOf("game/NotifyIngameTutorial(phase=6)") > built, output);
        Assert.Contains("game/NotifyIngameTutorial(phase=36)", output);
        // Built, it holds the objects its level lists (the frigate's two).
        Assert.Equal(2, GameDriver.ServerState(data)["ShipObjs"].AsArray().Count(o => (long)o["user_ship_id"] == (long)won["key"]));
    }

    // Once quest 202 is won, the island's lesson rings the gold building's icon: the tap collects its gold.
    [Fact]
    public void EarnResourceLessonCollectsTheIslandsGold()
    {
        string data = NewAccount(15, 202);
        string output = GameDriver.RunPlayer(Boot +
            Talk + "screen start/ui/ui_root/ui_drama/anc_center/drama*/m_bottom_node\n" + Talk + TapRing(Ring3D) + "frames 60", data, "--new-account");

        Assert.Contains("Tap the icon to collect them.", output);
        int collected = output.IndexOf("game/CollectResources(user_product_id=1");
        Assert.True(collected > 0 && output.IndexOf("game/NotifyIngameTutorial(phase=1)") > collected, output);
        Assert.Equal(1L << 1, (long)GameDriver.ServerState(data)["IngameTutorial"]);
    }

    // The sea chart's talk-only lessons, each where its condition holds and its bit alone is not done: a
    // share quest held (map_17) and the hard sea open (map_25). The tap on its line ends it as done.
    [Fact]
    public void SeaChartLessonsOnShareQuestsAndTheHardSeaPlay()
    {
        const string Dialogs = "start/ui/ui_root/ui_dialog/anc_center/";
        foreach (var (phase, line, change) in new (int, string, System.Action<JsonNode>)[] {
            (23, "You have a share quest!", s => { s["Quests"].AsArray().Add(JsonNode.Parse("{\"quest_id\": 1101, \"is_new\": 1}")); s["Areas"].AsArray().Add(11); }),
            (42, "Coral Sea (Hard) is open!", s => { s["Quests"] = JsonNode.Parse("[{\"quest_id\": 104, \"is_cleared\": 1}, {\"quest_id\": 3101, \"is_new\": 1}]"); s["Areas"].AsArray().Add(31); }) })
        {
            string data = GameDriver.Seeded(s => { change(s); s["IngameTutorial"] = 0x7FFFFFFFFFE & ~(1L << phase); });
            string output = GameDriver.RunPlayer("frames 1500\n" + GameDriver.Download + "frames 300\n" +
                "wait " + Dialogs + "login_bonus_got_window/m_ok_button\ntap " + Dialogs + "login_bonus_got_window/m_ok_button\nframes 30\n" +
                "tap " + Dialogs + "login_bonus_window/m_window/close\nframes 30\ntap start/ui/ui_root/ui_main/anc_center/sim_main_ui/m_map_button\nframes 400\n" +
                "screen start/ui/ui_root/ui_drama/anc_center/drama*/m_bottom_node\n" + Talk, data);

            Assert.DoesNotContain("[Exception]", output);
            Assert.Contains(line, output);
            Assert.Contains("game/NotifyIngameTutorial(phase=" + phase + ")", output);
            Assert.Equal(0x7FFFFFFFFFE, (long)GameDriver.ServerState(data)["IngameTutorial"]);
        }
    }

    // Once quest 110 is won, the sea chart's lesson rings its PvP button; the tap opens the PvP sortie.
    [Fact]
    public void PvPLessonOnTheSeaChartOpensThePvPSortie()
    {
        string data = NewAccount(15, 110);
        string output = GameDriver.RunPlayer(Boot +
            "tap start/ui/ui_root/ui_main/anc_center/sim_main_ui/m_map_button\nframes 400\n" +
            "screen start/ui/ui_root/ui_drama/anc_center/drama*/m_bottom_node\n" + Talk + TapRing(Ring) + "frames 60\n" +
            "screen start/ui/ui_root/ui_dialog/anc_center/sortie_select_window/m_pvp_menu", data, "--new-account");

        Assert.Contains("Tap PvP.", output);
        Assert.Contains("game/NotifyIngameTutorial(phase=18)", output);
        Assert.DoesNotContain("no active object 'start/ui/ui_root/ui_dialog/anc_center/sortie_select_window/m_pvp_menu'", output);
        Assert.Equal(1L << 18, (long)GameDriver.ServerState(data)["IngameTutorial"]);
    }
}
