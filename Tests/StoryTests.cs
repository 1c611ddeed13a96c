// The story job: dramas played from their triggers through taps to their end, and the intro tutorial of a
// new player; then the rules the drama player rests on (branches, skip).
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class StoryTests
{
    const string Dialog = "start/ui/ui_root/ui_dialog/anc_center/dialog_*/";
    const string Drama = "start/ui/ui_root/ui_drama/anc_center/drama*/";
    const string Tap = "tap " + Drama + "m_scaling_node/m_tap\nframes 30\n";
    const string Menu = "start/ui/ui_root/ui_main/anc_center/sim_main_ui/m_tab/";
    const string Archive = "start/ui/ui_root/ui_dialog/anc_center/drama_collection(Clone)_full_window/m_bg_root/drama_collection(Clone)/";
    // Boot, both downloads, and the day's login bonus received and closed: the island.
    const string ToIsland = "frames 1500\n" + GameDriver.Download + "frames 400\n" +
        "wait start/ui/ui_root/ui_dialog/anc_center/login_bonus_got_window/m_ok_button\ntap start/ui/ui_root/ui_dialog/anc_center/login_bonus_got_window/m_ok_button\nframes 30\n" +
        "tap start/ui/ui_root/ui_dialog/anc_center/login_bonus_window/m_window/close\nframes 30\n";

    // A new player: after boot the game asks about taking over another device's data (no), downloads,
    // and the intro's first drama plays (the story's opening lines, a choice whose branch is spoken); at
    // its end the server records the first battle's phase and the battle scene is asked for.
    [Fact]
    public void NewPlayerIntroPlaysItsDramaToTheFirstBattle()
    {
        string data = GameDriver.NewData();
        string output = GameDriver.RunPlayer("frames 1500\n" + GameDriver.Terms + "wait " + Dialog + "m_buttons/no_yes_deny\nscreen " + Dialog + "m_text\ntap " + Dialog + "m_buttons/no_yes_deny\nframes 200\n" +
            GameDriver.Download + "frames 400\nscreen " + Drama + "m_narration\n" + Tap + Tap + Tap + Tap +
            "screen " + Drama + "select\ntap " + Drama + "select/m_selector/m_two_buttons/button_2/m_button_orig*\nframes 60\n" +
            "screen " + Drama + "m_scaling_node/m_left\n" + Tap + Tap + "frames 60", data, "--new-account");

        Assert.Contains("Do you have data to bring over from another device?", output);
        Assert.Contains("The southern isles, in the year of storms.", output);
        Assert.Contains("label \"Wait for them to come closer.\"", output);
        Assert.Contains("Steady... Let them come.", output);
        Assert.DoesNotContain("Raise the anchor.", output);
        int drama = output.IndexOf("NotifyTutorialPhase(phase=2)");
        int battle = output.IndexOf("NotifyTutorialPhase(phase=3)");
        Assert.True(output.IndexOf("NotifyTutorialPhase(phase=1)") < drama && drama < battle, output);
        Assert.Contains("a change to battle is under way", output);
        Assert.Equal(3, (int)GameDriver.ServerState(data)["IntroTutorial"]);
    }

    // An intro the server has at a later phase resumes there once the download is done, with no takeover
    // question: at the island's phase the intro's lines are spoken with touch locked, then touch comes back
    // and the first guided step rings the build button; nothing is reported until a phase ends.
    [Fact]
    public void IntroResumesAtTheServersPhaseBehindTheDownload()
    {
        string data = GameDriver.NewData();
        JsonNode state = JsonNode.Parse(File.ReadAllText(Path.Combine(GameDriver.ProjectRoot, "stubs", "GameServer", "Data", "new_account.json")));
        state["IntroTutorial"] = 10;
        Directory.CreateDirectory(data);
        File.WriteAllText(Path.Combine(data, "server_state.json"), state.ToJsonString());
        string output = GameDriver.RunPlayer("frames 1500\n" + GameDriver.Terms + GameDriver.Download + "frames 600\nscreen " + Drama + "m_bottom_node\n" +
            Tap + "screen " + Drama + "m_bottom_node\nscreen start/ui/ui_root/ui_main/anc_center/tutorial_focus_circle", data, "--new-account");

        Assert.DoesNotContain("Do you have data to bring over from another device?", output);
        int welcome = output.IndexOf("Welcome home, Captain!");
        int build = output.IndexOf("Tap Build to build the ship you won.");
        Assert.True(welcome > 0 && build > welcome, output);
        Assert.Contains("tapRegion *", output.Substring(build));
        Assert.DoesNotContain("NotifyTutorialPhase", output);
        Assert.Equal(10, (int)GameDriver.ServerState(data)["IntroTutorial"]);
    }

    // The archive from the island's side tab lists the main story's won quests by sea area; a quest's drama
    // replays over the island and its log shows the lines spoken so far.
    [Fact]
    public void ArchiveReplaysAWonQuestsDramaWithItsLog()
    {
        string data = GameDriver.Seeded(state => state["Quests"] = JsonNode.Parse("[{\"quest_id\": 101, \"is_cleared\": 1}, {\"quest_id\": 102}]"));
        string output = GameDriver.RunPlayer(ToIsland +
            "tap " + Menu + "m_tab_button\nframes 30\ntap " + Menu + "m_drama_collection_button\nframes 60\n" +
            "tap " + Archive + "top_page/table/orig_button(Clone)\nframes 30\ntap " + Archive + "second_page/areaList/grid/orig_button(Clone)\nframes 30\n" +
            "screen " + Archive + "second_page/dramaList\ntap " + Archive + "second_page/dramaList/grid/drama_cell(Clone)/play_button\nframes 200\n" +
            Tap + "tap " + Drama + "m_buttons/m_log_btn\nframes 30\nscreen " + Drama + "m_logviewer\nscreen start/scene", data);

        Assert.Contains("title \"Coral Bay\"", output);
        Assert.DoesNotContain("title \"Gull Rock\"", output);
        Assert.Contains("m_label \"\\nThe southern isles, in the year of storms. Raiders prowl the sea lanes.\\n\\n[40E0D0]Grace[-]\\nAnother quiet morning", output);
        Assert.Contains("  sim\n", output);
    }

    // The archive lists a won quest only when it has a drama to replay ("NONE" or an empty name is none):
    // of the first sea area's four won quests, Tide Pass and Storm Cape have neither drama; back goes to the top page.
    [Fact]
    public void ArchiveLeavesOutWonQuestsWithoutADrama()
    {
        string data = GameDriver.Seeded(s => s["Quests"] = JsonNode.Parse("[{\"quest_id\": 101, \"is_cleared\": 1}, {\"quest_id\": 102, \"is_cleared\": 1}, {\"quest_id\": 103, \"is_cleared\": 1}, {\"quest_id\": 104, \"is_cleared\": 1}]"));
        string output = GameDriver.RunPlayer(ToIsland +
            "tap " + Menu + "m_tab_button\nframes 30\ntap " + Menu + "m_drama_collection_button\nframes 60\n" +
            "tap " + Archive + "top_page/table/orig_button(Clone)\nframes 30\nscreen " + Archive + "second_page/dramaList\nscreen " + Archive +
            "\ntap " + Archive.Replace("m_bg_root/drama_collection(Clone)/", "") + "m_backbutton/backButtonRoot/backButton\nframes 30\nscreen " + Archive + "top_page/table", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("title \"Coral Bay\"", output);
        Assert.Contains("title \"Gull Rock\"", output);
        Assert.DoesNotContain("Tide Pass", output);
        Assert.DoesNotContain("Storm Cape", output);
        // The archive's window is the one around it (no second, idle one inside), whose back button goes back to the top page.
        Assert.DoesNotContain("m_full_window", output);
        Assert.Contains("label \"Main Story\"", output);
    }

    // "Later" on the optional download puts off the story dramas; the archive's Ember Sea prologue fetches its
    // drama when it plays (and nothing more), and the next start offers only the rest.
    [Fact]
    public void ADramaPutOffAtTheDownloadIsFetchedWhenItPlays()
    {
        string data = GameDriver.Seeded(state =>
        {
            state["Quests"] = JsonNode.Parse("[{\"quest_id\": 101, \"is_cleared\": 1}, {\"quest_id\": 102, \"is_cleared\": 1}, {\"quest_id\": 103, \"is_cleared\": 1}, {\"quest_id\": 104, \"is_cleared\": 1}, {\"quest_id\": 105, \"is_new\": 1}]");
            state["Areas"] = JsonNode.Parse("[1, 2]");
            state["IngameTutorial"] = 0x7FFFFFFFFFE;
        });
        string output = GameDriver.RunPlayer(ToIsland.Replace("no_yes_deny", "no_yes_accept") +
            "tap " + Menu + "m_tab_button\nframes 30\ntap " + Menu + "m_drama_collection_button\nframes 60\n" +
            "tap " + Archive + "top_page/table/orig_button(Clone)\nframes 30\ntap " + Archive + "second_page/areaList/grid/orig_button(Clone)[1]\nframes 30\n" +
            "tap " + Archive + "second_page/dramaList/grid/drama_cell(Clone)/play_button\nframes 300\nscreen " + Drama + "m_narration", data);
        string next = GameDriver.RunPlayer("frames 1500\nwait " + Dialog + "m_buttons/no_yes_deny\nscreen " + Dialog + "m_text", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("m_label \"Smoke hangs over the Ember Sea.", output);
        string chapter = "Assets/Download/Data/Drama/English/main/chapter01/";
        Assert.True(File.Exists(Path.Combine(data, "Downloads", chapter, "ember_sea.txt.unity3d")));
        Assert.False(File.Exists(Path.Combine(data, "Downloads", chapter, "captain_joins.txt.unity3d")));
        long rest = new[] { "captain_joins", "q105_end", "q107_end" }.Sum(name => new FileInfo(Path.Combine(GameDriver.ProjectRoot, chapter, name + ".txt")).Length);
        Assert.Contains("Download " + DownloadMain.ConvertFileSize(rest) + " of data?", next);
    }

    // The archive's Characters page counts the heroes met (the seed's unlock rows) and opens on the first
    // one's story: her meeting drama to replay and her caption.
    [Fact]
    public void ArchiveCharactersPageShowsAMetHerosStory()
    {
        string output = GameDriver.RunPlayer(ToIsland +
            "tap " + Menu + "m_tab_button\nframes 30\ntap " + Menu + "m_drama_collection_button\nframes 60\n" +
            "tap " + Archive + "top_page/table/orig_button(Clone)[2]\nframes 30\nscreen " + Archive + "chara_page", GameDriver.NewData());

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("totalCount \"Characters met: 2\"", output);
        Assert.Contains("dramaListTitle \"Grace's story\"", output);
        Assert.Contains("title \"Meeting\"", output);
        Assert.Contains("hero_caption \"The player's first captain.\"", output);
    }

    // A tap on a hero not yet met shows "Someone's story" without the story list of the hero shown before.
    [Fact]
    public void ArchiveCharactersPageShowsNoStoryListForAHeroNotMet()
    {
        string output = GameDriver.RunPlayer(ToIsland +
            "tap " + Menu + "m_tab_button\nframes 30\ntap " + Menu + "m_drama_collection_button\nframes 60\n" +
            "tap " + Archive + "top_page/table/orig_button(Clone)[2]\nframes 30\n" +
            "tap " + Archive + "chara_page/dynamic_grid/cell_1\nframes 30\nscreen " + Archive + "chara_page", GameDriver.NewData());

        string page = output.Substring(output.LastIndexOf("> screen "));
        Assert.Contains("dramaListTitle \"Someone's story\"", page);
        Assert.DoesNotContain("play_button", page);
    }

    // A player who has not met the first hero in the list: the page opens on it, as a hero not met.
    [Fact]
    public void ArchiveCharactersPageOpensOnAFirstHeroNotMet()
    {
        string data = GameDriver.Seeded(seed => seed["Unlocks"].AsArray().RemoveAt(0));
        string output = GameDriver.RunPlayer(ToIsland +
            "tap " + Menu + "m_tab_button\nframes 30\ntap " + Menu + "m_drama_collection_button\nframes 60\n" +
            "tap " + Archive + "top_page/table/orig_button(Clone)[2]\nframes 30\nscreen " + Archive + "chara_page", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("totalCount \"Characters met: 1\"", output);
        Assert.Contains("dramaListTitle \"Someone's story\"", output);
    }

    // Winning an area's last quest opens the next area, and the hero it brings joins at the end of the area's
    // prologue: its narration, a screen shake, a voiced line, the picture help on heroes, then the join
    // message; the map comes back, where the hard sea opened with the area has its lesson. The server holds
    // the hero and its unlock.
    [Fact]
    public void HeroAnOpenedAreaBringsJoinsAtTheEndOfItsPrologue()
    {
        const string Dialogs = "start/ui/ui_root/ui_dialog/anc_center/";
        const string Main = "start/ui/ui_root/ui_main/anc_center/";
        const string Ui = Main + "BattleUIRoot/";
        const string Sortie = Dialogs + "sortie_select_window/";
        const string UiDrama = "start/ui/ui_root/ui_drama/anc_center/";
        string data = GameDriver.Seeded(state =>
        {
            state["Quests"] = JsonNode.Parse("[{\"quest_id\":101,\"is_cleared\":1},{\"quest_id\":102,\"is_cleared\":1},{\"quest_id\":103,\"is_cleared\":1},{\"quest_id\":104,\"is_new\":1}]");
            state["Heroes"][0]["level"] = 30;
            state["IngameTutorial"] = 0x7FFFFFFFFFE & ~(1L << 23 | 1L << 42);
        });
        string output = GameDriver.RunPlayer("frames 1500\n" + GameDriver.Download + "frames 300\n" +
            "wait " + Dialogs + "login_bonus_got_window/m_ok_button\ntap " + Dialogs + "login_bonus_got_window/m_ok_button\nframes 30\ntap " + Dialogs + "login_bonus_window/m_window/close\nframes 30\n" +
            "tap " + Main + "sim_main_ui/m_map_button\nframes 400\ntap " + Main + "map_ui/m_map_camera/hub_1_4/m_icon_button_object\nframes 20\n" +
            "tap " + Dialogs + "map_quest_window/m_grid/quest_cell_00\nframes 10\n" +
            "tap " + Dialogs + "map_quest_window/m_grid/quest_cell_00/m_detail_root/m_button_start\nframes 30\n" +
            "tap " + Sortie + "m_start_button\nframes 30\ntap " + Sortie + "m_helper_root/m_helper_grid/helper_00\nframes 5\n" +
            "tap " + Sortie + "m_start_button\nframes 300\ntap " + Ui + "m_start_btn\nframes 150\n" +
            "tap " + Ui + "shipSelector/m_all_attack_btn\nframes 30\ntap " + Ui + "shipCommand/cannon_btn_0\nframes 1500\n" +
            "tap " + Main + "result_window/m_next_button\nframes 400\ntap " + Dialogs + "map_quest_clear_direction/m_tap_area\nframes 60\n" +
            "tap " + Dialogs + "map_ship_got_window/m_ok_button\nframes 300\nscreen " + Drama + "m_narration\n" + Tap + "frames 60\n" +
            "screen " + Drama + "m_scaling_node/m_left\n" + Tap + "screen " + UiDrama + "tutorial_explanation\n" +
            "tap " + UiDrama + "tutorial_explanation/m_next\nframes 60\nscreen " + UiDrama + "dialog_\n" +
            "tap " + UiDrama + "dialog_/m_buttons/system\nframes 200\nscreen " + Drama + "m_bottom_node\n" + Tap + "frames 60\nscreen " + Main + "map_ui", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/OpenArea(area_id=2) -> 0", output);
        Assert.Contains("m_label \"Smoke hangs over the Ember Sea.", output);
        Assert.Contains("m_label \"[282828]A navigator who knows these waters has come to sail with us![-]\"", output);
        Assert.Contains("m_page \"1/1\"", output);
        Assert.Contains("m_text \"[282828]Finn has joined your fleet![-]\"", output);
        Assert.Contains("Coral Sea (Hard) is open!", output);
        Assert.Contains("m_title \"Ember Port\"", output.Substring(output.LastIndexOf("> screen " + Main + "map_ui")));
        JsonNode state = GameDriver.ServerState(data);
        Assert.Contains(state["Heroes"].AsArray(), h => (int)h["hero_id"] == 1003);
        Assert.Contains(state["Unlocks"].AsArray(), u => (int)u["item_id"] == 1003 && (string)u["param_0"] == "0"); // no encounter drama
    }

    // A hero drawn at the pub is met: the server unlocks it with its encounter drama waiting, and once the
    // island has the player's data again (from the map) the archive's Characters page counts it and the
    // island offers its encounter drama. (The pack's draws so far: its next hero is the captain's other form.)
    [Fact]
    public void HeroDrawnAtThePubIsMetWithItsEncounterWaiting()
    {
        const string Pub = "start/ui/ui_root/GachaUIRoot/m_gacha_premium/m_grid/gacha_rare(Clone)[0]/m_button_1/m_button";
        string data = GameDriver.Seeded(state => state["GachaDraws"] = 2);
        string output = GameDriver.RunPlayer("frames 1500\n" + GameDriver.Download + "frames 300\n" +
            "wait start/ui/ui_root/ui_dialog/anc_center/login_bonus_got_window/m_ok_button\ntap start/ui/ui_root/ui_dialog/anc_center/login_bonus_got_window/m_ok_button\nframes 30\n" +
            "tap start/ui/ui_root/ui_dialog/anc_center/login_bonus_window/m_window/close\nframes 30\n" +
            "tap start/scene/sim/m_icon_manager/sim_icon(Clone)[0]\nframes 300\ntap " + Pub + "\nframes 30\n" +
            "tap " + Dialog + "m_buttons/confirm\nframes 300\ntap start/ui/ui_root/ui_drama/anc_center/hero_get_direction\nframes 60\n" +
            "key back\nframes 300\n" +
            "tap start/ui/ui_root/ui_main/anc_center/sim_main_ui/m_map_button\nframes 400\nkey back\nframes 300\n" +
            "screen start/scene/sim/m_chara_manager/m_icon_balloon_parent\n" +
            "tap " + Menu + "m_tab_button\nframes 30\ntap " + Menu + "m_drama_collection_button\nframes 60\n" +
            "tap " + Archive + "top_page/table/orig_button(Clone)[2]\nframes 30\nscreen " + Archive + "chara_page", data);

        Assert.Contains("game/GachaExec(gacha_id=1, count=1) -> 0", output);
        Assert.Contains("sim_unit_icon(Clone) *", output);
        Assert.Contains("totalCount \"Characters met: 3\"", output);
        JsonNode unlock = GameDriver.ServerState(data)["Unlocks"].AsArray().Single(u => (int)u["item_id"] == 1004);
        Assert.Equal(6, (int)unlock["item_category"]);
        Assert.Equal("-1", (string)unlock["param_0"]);
    }

    // A hero who joined with its encounter drama still to see wears an icon on the island; a tap plays the
    // drama, and at its end the server records it seen and the icon is gone.
    [Fact]
    public void JoinedHerosEncounterDramaPlaysFromItsIconOnce()
    {
        const string Icons = "start/scene/sim/m_chara_manager/m_icon_balloon_parent";
        string data = GameDriver.Seeded(state => state["Unlocks"] = JsonNode.Parse("[{\"item_id\": 1001, \"item_category\": 6, \"param_0\": \"-1\"}]"));
        string output = GameDriver.RunPlayer(ToIsland +
            "screen " + Icons + "\ntap " + Icons + "/sim_unit_icon(Clone)\nframes 200\nscreen " + Drama + "m_scaling_node/m_left\n" +
            Tap + "frames 30\nscreen " + Drama + "m_scaling_node/m_right\n" + Tap + "frames 60\nscreen " + Icons, data);

        Assert.Contains("sim_unit_icon(Clone) *", output);
        Assert.Contains("A new captain stands on your deck, eager to sail.", output);
        Assert.Contains("Welcome aboard! The fleet is stronger for it.", output);
        Assert.Contains("game/OpenDramaEncount(hero_id=1001) -> 0", output);
        Assert.DoesNotContain("sim_unit_icon", output.Substring(output.LastIndexOf("> screen " + Icons)));
        Assert.Equal("0", (string)GameDriver.ServerState(data)["Unlocks"][0]["param_0"]);
    }

    // Rows tagged with a choice run only when it was chosen; skip runs through to a choice the player must
    // make and waits there, and a skip past the last choice ends the drama.
    [Fact]
    public void ChoicesPickTheirBranchAndSkipStopsAtAChoice()
    {
        StartDramaProject("1\nFirst line\n2\nWhich way?\n3\nLeft\n4\nRight\n5\nWent left\n6\nWent right\n7\nThe end\n");
        string script = ",INIT,t,,,,,,,,\n,NARRATION,1,,,,,,,,\n,SELECTION_SET,l,3,,,,,,,\n,SELECTION_SET,r,4,,,,,,,\n,SELECTION,0,2,,,,,,,\n"
            + "l,NARRATION,5,,,,,,,,\nr,NARRATION,6,,,,,,,,\n,NARRATION,7,,,,,,,,\n";

        DramaPlayer player = Play(script);
        EngineHost.Frames(30);
        Assert.Contains("First line", EngineHost.ReadScreen());
        EngineHost.Tap(player.transform.Find("m_scaling_node/m_tap").gameObject);
        EngineHost.Frames(10);
        EngineHost.Tap(Choice(player, 2));
        EngineHost.Frames(10);
        string screen = EngineHost.ReadScreen();
        Assert.Contains("Went right", screen);
        Assert.DoesNotContain("Went left", screen);

        // Skip from the first line: it stops at the choice the player must make, then runs on to the end.
        bool finished = false;
        player = Play(script);
        player.eventFinished += () => finished = true;
        EngineHost.Frames(30);
        EngineHost.Tap(player.transform.Find("m_buttons/m_skip_btn").gameObject);
        EngineHost.Frames(30);
        Assert.True(player.transform.Find("select/m_selector").gameObject.activeInHierarchy);
        EngineHost.Tap(Choice(player, 1));
        EngineHost.Frames(10);
        Assert.Contains("Went left", EngineHost.ReadScreen());
        EngineHost.Tap(player.transform.Find("m_buttons/m_skip_btn").gameObject);
        EngineHost.Frames(60);
        Assert.True(finished);
        Assert.Empty(EngineHost.Exceptions);
    }

    // A fade of no time (0 ms) goes straight on to the next line, out and in alike.
    [Fact]
    public void AFadeOfNoTimeGoesStraightOn()
    {
        StartDramaProject("1\nFirst line\n");

        Play(",INIT,t,,,,,,,,\n,FADE,OUT,BLACK,0,,,,,,\n,FADE,IN,BLACK,0,,,,,,\n,NARRATION,1,,,,,,,,\n");
        EngineHost.Frames(30);
        Assert.Contains("First line", EngineHost.ReadScreen());
        Assert.Empty(EngineHost.Exceptions);
    }

    // On the island the first in-game lesson (in the request's order) whose condition holds starts; a lesson
    // the server has recorded as done is passed over, and none starts while one is running.
    [Fact]
    public void IslandLessonsStartInOrderSkippingDoneOnes()
    {
        GameDriver.Start(GameDriver.TempProject(("Assets/Scenes/root.prefab", "TutorialManager\nchild drama : DramaDataManager\nchild scene : SceneManager\n")));
        EngineHost.LoadScene("root");
        EngineHost.Frames(2);
        UserDataManager.SetUserData(new UserData
        {
            landmarks = new[] { new SvLandmarkAllData { user_landmark_id = 1, landmark_id = 11, level = 1 } },
            soldiers = new[] { new SvSoldierTeamObj { hero = new SvUserHeroData(), crew_list = new[] { new SvUserCrewData { user_crew_id = 5 } } } },
        }, true);

        TutorialManager.SetProgress_Ingame(0);
        Assert.True(TutorialManager.RequestIngameTutorial_SIM());
        Assert.True(TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_TreatCrew));
        Assert.False(TutorialManager.RequestIngameTutorial_SIM());

        TutorialManager.Instance.ForceSuspendTutorial();
        TutorialManager.SetProgress_Ingame((1L << (int)TutorialIngameDef.SIM_TreatCrew) | (1L << (int)TutorialIngameDef.SIM_TreatCrew2));
        Assert.True(TutorialManager.RequestIngameTutorial_SIM());
        Assert.True(TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_Landmark));
        TutorialManager.Instance.ForceSuspendTutorial();
    }

    static (string, string) Real(string path)
    {
        return (path, File.ReadAllText(Path.Combine(GameDriver.ProjectRoot, path)));
    }

    // A project of the drama's prefabs and one text table (story s, chapter c, table t), started with a scene
    // and the UI root, as a drama is played in the game.
    static void StartDramaProject(string table)
    {
        GameDriver.Start(GameDriver.TempProject(
            Real("Assets/Resources/Prefabs/Interfaces/drama.prefab"), Real("Assets/Resources/Prefabs/System/ui_root.prefab"),
            ("Assets/Download/Data/Drama/English/s/c_txt/t.txt", table)));
        new GameObject("scene").AddComponent<SceneManager>();
        Object.Instantiate(Resources.Load("Prefabs/System/ui_root"));
        DramaDataManager.s_Story = "s";
        DramaDataManager.s_Chapter = "c";
    }

    static DramaPlayer Play(string script)
    {
        GameObject go = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Interfaces/drama"));
        DramaPlayer player = go.GetComponent<DramaPlayer>();
        player.m_parser = new Drama.CommandParser(script);
        return player;
    }

    static GameObject Choice(DramaPlayer player, int slot)
    {
        return player.transform.Find("select/m_selector/m_two_buttons/button_" + slot).GetChild(0).gameObject;
    }
}
