// The home island job, run from the start as a player does: after boot and the download the island
// shows the seed player's buildings, ships and values, the day's login bonus, and its own actions
// reach the server.
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class SimTests
{
    const string DownloadNow = GameDriver.Download;
    const string Dialogs = "start/ui/ui_root/ui_dialog/anc_center/";
    const string Param = "start/ui/ui_root/ui_main/anc_center/common_pl_parameter(Clone)";
    const string Island = "start/scene/sim/";
    const string Menu = "start/ui/ui_root/ui_main/anc_center/sim_main_ui/";
    const string Landmarks = "_sim_homeport_islandbase_01_(Clone)/null:null/";
    // Boot, the download, and the day's login bonus received and closed.
    const string Boot = "frames 1500\n" + DownloadNow + "frames 300\n" +
        "wait " + Dialogs + "login_bonus_got_window/m_ok_button\ntap " + Dialogs + "login_bonus_got_window/m_ok_button\nframes 30\n" +
        "tap " + Dialogs + "login_bonus_window/m_window/close\nframes 30\n";

    // Sound: the boot registers the downloaded cue sheets; the island's BGM and a button's SE reach CriWare.
    [Fact]
    public void IslandPlaysItsBgmAndAButtonsSe()
    {
        string output = GameDriver.RunPlayer(Boot);

        Assert.DoesNotContain("Load Failed.", output);
        Assert.Contains("CriAtomSource.Play BGM SIM_01", output);
        Assert.Contains("CriAtomSource.Play SE SYS_02", output.Substring(output.IndexOf("login_bonus_window/m_window/close")));
    }

    // The options are kept: BGM switched off stays off at the next start, muted before the island's BGM plays.
    [Fact]
    public void BgmSwitchedOffStaysOffAtTheNextStart()
    {
        string data = GameDriver.NewData();
        GameDriver.RunPlayer(Boot + "tap " + Menu + "m_tab/m_option_button\nframes 30\ntap " + Dialogs + "option_01/m_bgm_button\nframes 10", data);

        string output = GameDriver.RunPlayer("frames 600\nwait start/scene/sim\nframes 30", data);

        int mute = output.IndexOf("CriAtomExCategory.Mute BGM True");
        Assert.True(mute > 0 && output.IndexOf("CriAtomSource.Play BGM SIM_01") > mute, output);
    }

    // Boot, download and the island: the login bonus (received, then closed), the seed player's
    // figures and landmarks; the gold ship's icon collects its gold, the mail box's presents and a
    // completed daily mission are received, and the server keeps it all.
    [Fact]
    public void IslandShowsThePlayerAndItsActionsReachTheServer()
    {
        const string Missions = Dialogs + "common_tab_list*/m_bg_root/common_tab_list*/";
        string data = GameDriver.NewData();
        string output = GameDriver.RunPlayer("frames 1500\n" + DownloadNow + "frames 300\n" +
            "wait " + Dialogs + "login_bonus_got_window/m_ok_button\nscreen " + Dialogs + "\ntap " + Dialogs + "login_bonus_got_window/m_ok_button\nframes 30\n" +
            "tap " + Dialogs + "login_bonus_window/m_window/close\nframes 30\n" +
            "screen " + Param + "\nscreen " + Island + "_sim_homeport_islandbase_01_(Clone)\n" +
            "tap " + Island + "m_icon_manager/sim_icon(Clone)[2]\nframes 60\n" +
            "screen " + Param + "/m_gold_now\n" +
            "tap " + Menu + "m_tab/m_mail_button\nframes 60\n" +
            "screen " + Dialogs + "present_box_list*/m_bg_root/present_box_list*/m_ui_grid\n" +
            "tap " + Dialogs + "present_box_list*/m_bg_root/present_box_list*/m_receive_all_button\nframes 300\n" +
            "tap " + Dialogs + "present_box_list*/m_close_button\nframes 30\n" +
            "tap " + Menu + "m_mission_button\nframes 60\n" +
            "tap " + Missions + "m_ui_grid/daily_event_cell(Clone)/m_complete_button/m_reward_button\nframes 60", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("m_got_item_text \"Training Manual×1\"", output);
        Assert.Contains("m_pl_name \"Captain\"", output);
        Assert.Contains("m_level_value \"Lv 1\"", output);
        Assert.Contains("m_gem_now \"100\"", output);
        Assert.Contains("_sim_headquarters_01_(Clone) *", output);
        Assert.Contains("_sim_gold_ship_01_(Clone) *", output);
        int before = output.IndexOf("m_gold_now \"5,000\"");
        int after = output.IndexOf("m_gold_now \"6,000\"");
        Assert.True(before > 0 && after > before, output);
        Assert.Contains("title \"Welcome aboard\"", output);
        Assert.Contains("game/ReceiveUserDailyMissionItem(mission_id=1", output);
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(6000, (int)state["Param"]["gold"]);
        Assert.Equal(1, (int)state["Presents"][0]["is_received"]);
        Assert.Equal(1, (int)state["DailyMissions"][0]["is_received"]);
    }

    // A reward is credited by its kind: a present's gold and gems and a daily mission's gold go to the
    // player's gold and gems, not into the item box (the present, seeded in a state file, is in the box).
    [Fact]
    public void PresentAndMissionRewardsOfGoldAndGemsAreCreditedByKind()
    {
        string data = GameDriver.Seeded(state =>
        {
            state["Presents"][0]["reward_list"] = JsonNode.Parse("[ { \"category\": 1, \"id\": 0, \"num\": 700 }, { \"category\": 3, \"id\": 0, \"num\": 15 } ]");
            state["DailyMissions"][0]["reward_list"] = JsonNode.Parse("[ { \"category\": 1, \"id\": 0, \"num\": 250 } ]");
        });
        string output = GameDriver.RunPlayer(Boot +
            "tap " + Menu + "m_tab/m_mail_button\nframes 60\n" +
            "tap " + Dialogs + "present_box_list*/m_bg_root/present_box_list*/m_receive_all_button\nframes 300\n" +
            "tap " + Dialogs + "present_box_list*/m_close_button\nframes 30\n" +
            "tap " + Menu + "m_mission_button\nframes 60\n" +
            "tap " + Dialogs + "common_tab_list*/m_bg_root/common_tab_list*/m_ui_grid/daily_event_cell(Clone)/m_complete_button/m_reward_button\nframes 60\n" +
            "screen " + Param, data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/ReceivePresent(", output);
        Assert.Contains("game/ReceiveUserDailyMissionItem(mission_id=1, campaign_id=0) -> 0", output);
        Assert.Contains("m_gold_now \"5,950\"", output);
        Assert.Contains("m_gem_now \"115\"", output);
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(5950, (int)state["Param"]["gold"]);
        Assert.Equal(115, (int)state["Cp"]["cp_total"]);
        Assert.DoesNotContain(state["Items"].AsArray(), i => (int)i["category"] == 1 || (int)i["category"] == 3);
    }

    // The island's banner shows base data's banner (it takes taps once shown); a tap opens its page in the
    // news window, which closes.
    [Fact]
    public void IslandBannerOpensItsPage()
    {
        const string Banner = Menu + "m_banner_button/rotation_banner";
        string output = GameDriver.RunPlayer(Boot + "frames 300\n" +
            "tap " + Banner + "\nframes 30\nscreen " + Dialogs + "info_window\n" +
            "tap " + Dialogs + "info_window/m_window/close\nframes 30\nscreen " + Dialogs);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Matches("WebViewObject.LoadURL http://127.0.0.1:[0-9]+/web/banner/welcome", output);
        string[] screens = output.Split("> screen ");
        Assert.Contains("m_webview", screens[1]);
        Assert.DoesNotContain("info_window", screens[2]);
    }

    // Landmark upgrades are paid in gold: short of it, the upgrade is not sent and the shortage dialog
    // offers gems for the gold missing. A cancelled upgrade gives back half its gold. A landmark being built is
    // finished now for a gem a minute left (rounded up), which the server takes and records with the
    // new level, and the level-up shows.
    [Fact]
    public void LandmarkUpgradeNeedsItsGoldAndFinishesForGems()
    {
        string data = GameDriver.Seeded(state =>
        {
            state["Param"]["gold"] = 500;
            JsonNode market = Landmark(state, 5011);
            market["is_building"] = 1;
            market["last_build_end_time"] = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + 180000; // two minutes left after the boot
            Landmark(state, 5003)["is_building"] = 1;
            Landmark(state, 5003)["last_build_end_time"] = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + 600000;
        });
        const string Buttons = "start/ui/ui_root/ui_main/anc_center/SimBuildingSetUI/m_button_obj/";
        string output = GameDriver.RunPlayer(Boot +
            "tap " + Island + Landmarks + "landmark_1/_sim_headquarters_01_(Clone)\nframes 10\n" +
            "tap " + Buttons + "m_normal_button/m_upgrade_button\nframes 10\n" +
            "tap " + Dialogs + "sim_landmark_upgrade_info_window/m_upgrade_button\nframes 30\n" +
            "screen " + Dialogs + "dialog_*\n" +
            "tap " + Dialogs + "dialog_*/m_window/close\nframes 30\n" +
            "tap " + Island + Landmarks + "landmark_3/_sim_tavern_01_(Clone)\nframes 10\n" +
            "tap " + Buttons + "m_upgrading_button/m_cancel_button\nframes 10\n" +
            "tap " + Dialogs + "dialog_*/m_buttons/confirm\nframes 60\n" +
            "tap " + Island + Landmarks + "landmark_11/_sim_market_01_(Clone)\nframes 10\n" +
            "tap " + Buttons + "m_upgrading_button/m_complete_button\nframes 10\n" +
            "screen " + Dialogs + "dialog_*/m_buttons\n" +
            "tap " + Dialogs + "dialog_*/m_buttons/confirm\nframes 20\nscreen start/ui/ui_root/ui_main/landmark_levelup_anim(Clone)", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("\"Not enough gold\"", output);
        // The dialog names the gold missing (1,000 for the upgrade, 500 held) and the gems held.
        Assert.Contains("m_text \"[282828]You are 500 gold short. Make up the difference with gems?[-]\"", output);
        Assert.Matches("textResource \"You have +100\"", output);
        Assert.DoesNotContain("game/UpgradeUserLandmark(", output);
        Assert.Contains("game/CancelUserLandmark(user_landmark_id=5003) -> 0", output);
        Assert.Contains("game/ImmediateBuildUserLandmark(user_landmark_id=5011, cp=2) -> 0", output);
        Assert.Contains("m_text \"Sim Upgrade Complete\"", output);
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(1000, (int)state["Param"]["gold"]);
        Assert.Equal(0, (int)Landmark(state, 5003)["is_building"]);
        Assert.Equal(98, (int)state["Cp"]["cp_total"]);
        Assert.Equal(2, (int)Landmark(state, 5011)["level"]);
    }

    // The server keeps the game's time: an upgrade that ends while the island runs has ended on the
    // server too, and the next request finds the landmark a level up.
    [Fact]
    public void UpgradeEndedOnTheIslandHasEndedOnTheServer()
    {
        string data = GameDriver.Seeded(state =>
        {
            Landmark(state, 5011)["is_building"] = 1;
            Landmark(state, 5011)["last_build_end_time"] = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + 100000;
        });
        string output = GameDriver.RunPlayer(Boot + "frames 1200\n" +
            "tap " + Island + "m_icon_manager/sim_icon(Clone)[2]\nframes 60\n", data);

        Assert.Contains("game/CollectResources(", output);
        Assert.Equal(2, (int)Landmark(GameDriver.ServerState(data), 5011)["level"]);
    }

    // A ship's collection fills the storage only up to its cap; what does not fit stays in the ship.
    [Fact]
    public void CollectionStopsAtTheStorageCap()
    {
        string data = GameDriver.Seeded(state => state["Param"]["gold"] = 9500);
        string output = GameDriver.RunPlayer(Boot +
            "tap " + Island + "m_icon_manager/sim_icon(Clone)[2]\nframes 60\n" +
            "screen " + Param + "/m_gold_now", data);

        Assert.Contains("game/CollectResources(user_product_id=1, value=500", output);
        Assert.Contains("m_gold_now \"10,000\"", output);
        Assert.Equal(10000, (int)GameDriver.ServerState(data)["Param"]["gold"]);
    }

    // The start of the island, run after run: the day's login bonus, then what the player's borrowed hero
    // earned (its gold paid at login), then the PvP ranking's first check (it only learns when the
    // season ends). After the season's end the island opens with the ranking reward, which waits in
    // the present box, and the next season's dates; the same season is not rewarded twice.
    [Fact]
    public void IslandStartShowsHelpedInfoAndTheRankingRewardOnce()
    {
        string data = GameDriver.Seeded(state =>
        {
            state["BorrowedNum"] = 2;
            // The PvP tutorial (and the defence setting it leads to) done: the ranking is checked.
            state["IngameTutorial"] = (long)state["IngameTutorial"] | (1L << 18) | (1L << 15);
        });
        string first = GameDriver.RunPlayer(Boot + "screen " + Dialogs + "dialog_*/m_window\n" +
            "tap " + Dialogs + "dialog_*/m_buttons/confirm\nframes 60\nscreen " + Param + "/m_gold_now", data);
        Assert.DoesNotContain("[Exception]", first);
        Assert.Contains("m_title_label \"Helped Info Title\"", first);
        Assert.Contains("m_gold_now \"5,200\"", first);
        Assert.Contains("game/GetPvPRewardInfo(is_first=1) -> 0", first);
        Assert.Equal(5200, (int)GameDriver.ServerState(data)["Param"]["gold"]);

        const string Reward = "frames 1200\nscreen " + Dialogs + "\ntap " + Dialogs + "map_quest_clear_direction/m_tap_area\nframes 60\n" +
            "tap " + Dialogs + "dialog_*/m_buttons/confirm\nframes 100\n" +
            "screen " + Dialogs + "present_box_list*/m_bg_root/present_box_list*/m_ui_grid\n" +
            "tap " + Dialogs + "present_box_list*/m_close_button\nframes 60\nscreen " + Dialogs + "dialog_*/m_window";
        SeasonEnded(data);
        string second = GameDriver.RunPlayer(Reward, data);
        Assert.DoesNotContain("[Exception]", second);
        Assert.Contains("game/GetPvPRewardInfo(is_first=0) -> 0", second);
        Assert.Contains("m_message \"Ranking Bonus Direction Rank 4\"", second);
        Assert.Contains("title \"PvP ranking\"", second);
        Assert.Contains("m_title_label \"Ranking Start Dialog Title\"", second);

        SeasonEnded(data);
        string third = GameDriver.RunPlayer(Reward, data);
        Assert.DoesNotContain("Ranking Bonus Direction", third);
        Assert.Contains("m_title_label \"Ranking Start Dialog Title\"", third);
        Assert.Single(GameDriver.ServerState(data)["Presents"].AsArray(), p => (string)p["title"] == "PvP ranking");
    }

    // A landmark's info button opens its info window: its name, level, effect and flavour; the close
    // button closes it.
    [Fact]
    public void LandmarkInfoWindowShowsTheLandmark()
    {
        const string Info = Dialogs + "sim_landmark_info_window";
        string output = GameDriver.RunPlayer(Boot +
            "tap " + Island + Landmarks + "landmark_11/_sim_market_01_(Clone)\nframes 10\n" +
            "tap start/ui/ui_root/ui_main/anc_center/SimBuildingSetUI/m_button_obj/m_normal_button/m_info_button1\nframes 30\n" +
            "screen " + Info + "\ntap " + Info + "/m_window/close\nframes 30\nscreen " + Dialogs);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("m_title_label \"Market\"", output);
        Assert.Contains("m_level \"Lv.1\"", output);
        Assert.Contains("m_effect \"Makes gems.\"", output);
        Assert.Contains("m_flavor \"Goods from every port.\"", output);
        Assert.DoesNotContain("sim_landmark_info_window", output.Substring(output.LastIndexOf("> screen " + Dialogs)));
    }

    // A landmark's action goes by its type: the training camp waits for its tutorial (a dialog says so,
    // the scene stays), the market hands over the gems it made, the inn opens the hero list, the tavern (the
    // pub) leads to the gacha. The mess hall and barracks of the island (types 9 and 11) have no action: no button.
    [Fact]
    public void LandmarkActionsGoByType()
    {
        const string Action = "tap start/ui/ui_root/ui_main/anc_center/SimBuildingSetUI/m_button_obj/m_normal_button/m_action_button\n";
        const string HeroList = Dialogs + "sim_hero_info_new(Clone)_full_window";
        string data = GameDriver.Seeded(state => state["IngameTutorial"] = (long)state["IngameTutorial"] & ~(1L << 11));
        const string Buttons = "start/ui/ui_root/ui_main/anc_center/SimBuildingSetUI/m_button_obj/m_normal_button";
        string output = GameDriver.RunPlayer(Boot +
            "tap " + Island + Landmarks + "landmark_4/*\nframes 10\nscreen " + Buttons + "\ntap " + Island + Landmarks + "landmark_4/*\nframes 10\n" +
            "tap " + Island + Landmarks + "landmark_3/*\nframes 10\nscreen " + Buttons + "\ntap " + Island + Landmarks + "landmark_3/*\nframes 10\n" +
            "tap " + Island + Landmarks + "landmark_7/*\nframes 10\n" + Action + "frames 60\nscreen " + Dialogs + "dialog_*/m_text\n" +
            "tap " + Dialogs + "dialog_*/m_buttons/confirm\nframes 30\n" +
            "tap " + Island + Landmarks + "landmark_11/_sim_market_01_(Clone)\nframes 10\n" + Action + "frames 60\n" +
            "screen " + Param + "/m_gem_now\n" +
            "tap " + Island + Landmarks + "landmark_2/_sim_barracks_01_(Clone)\nframes 10\n" + Action + "frames 60\n" +
            "screen " + HeroList + "/m_bg_root\ntap " + HeroList + "/m_close_button\nframes 30\n" +
            "tap " + Island + Landmarks + "landmark_1/_sim_headquarters_01_(Clone)\nframes 10\n" + Action + "frames 300\nscreen start/scene", data);

        Assert.DoesNotContain("[Exception]", output);
        string[] rows = output.Split("> screen " + Buttons + "\n");
        Assert.Equal(3, rows.Length);
        Assert.All(rows.Skip(1), row => Assert.Matches("^m_normal_button\n  m_info_button1 \\*\n  m_upgrade_button \\*\n(    .*\n)*\\[GUI\\]", row));
        Assert.Contains("m_text \"[282828]Finish the tutorial first.[-]\"", output);
        Assert.DoesNotContain("compose", output);
        Assert.Contains("game/CollectResources(user_product_id=3, value=5", output);
        Assert.Contains("m_gem_now \"105\"", output);
        Assert.Equal(105, (int)GameDriver.ServerState(data)["Cp"]["cp_total"]);
        Assert.Contains("hero_info_content(Clone)", output);
        Assert.Contains("scene\n  gacha\n", output);
    }

    // A full window tells it opened, as dialogs do: the mail box's present list.
    [Fact]
    public void AFullWindowOpenedIsTold()
    {
        string output = GameDriver.RunPlayer(Boot + "tap " + Menu + "m_tab/m_mail_button\nframes 60");

        Assert.Contains("\"UIName\":\"present_box_list\",\"UIAction\":\"View\"", output);
    }

    // With every mission of the day received the missions tab says none are left; an empty achievements tab says so.
    [Fact]
    public void EmptyMissionAndAchievementTabsSaySo()
    {
        const string Missions = Dialogs + "common_tab_list*/m_bg_root/common_tab_list*/";
        string data = GameDriver.Seeded(state =>
        {
            foreach (JsonNode mission in state["DailyMissions"].AsArray()) mission["is_received"] = 1;
            state["Achievements"] = new JsonArray();
        });
        string output = GameDriver.RunPlayer(Boot + "tap " + Menu + "m_mission_button\nframes 60\nscreen " + Missions + "m_center_label\n" +
            "tap " + Missions + "tabs/two/tab_1\nframes 30\nscreen " + Missions + "m_center_label", data);

        Assert.Contains("m_center_label \"No missions left today. New ones come tomorrow.\"", output);
        Assert.Contains("m_center_label \"No achievements yet.\"", output);
    }

    // A landmark's name and action button say what its action does: the tavern recruits (the gacha), the inn
    // shows the heroes (their list).
    [Fact]
    public void LandmarkNamesAndActionsSayWhatTheyDo()
    {
        const string SetUi = "start/ui/ui_root/ui_main/anc_center/SimBuildingSetUI";
        string output = GameDriver.RunPlayer(Boot +
            "tap " + Island + Landmarks + "landmark_1/_sim_headquarters_01_(Clone)\nframes 10\nscreen " + SetUi + "\ntap " + Island + Landmarks + "landmark_1/_sim_headquarters_01_(Clone)\nframes 10\n" +
            "tap " + Island + Landmarks + "landmark_2/_sim_barracks_01_(Clone)\nframes 10\nscreen " + SetUi);

        string[] screens = output.Split("> screen " + SetUi + "\n");
        Assert.Contains("m_action_button_text \"Recruit\"", screens[1]);
        Assert.Contains("m_name \"Tavern\"", screens[1]);
        Assert.Contains("m_action_button_text \"Heroes\"", screens[2]);
        Assert.Contains("m_name \"Inn\"", screens[2]);
    }

    // A crew's line on the island: the hero has reached the level a line of its crew waits for, so a
    // crew stands by it with a talk icon; a tap shows the line, a tap on the balloon closes it and
    // the server records the line as said.
    [Fact]
    public void CrewTalksOnceItsHeroReachesTheLevel()
    {
        const string Talk = Island + "m_chara_manager/m_icon_balloon_parent/";
        string data = GameDriver.Seeded(state =>
        {
            state["Heroes"][0]["level"] = 10;
            // The awakening tutorial (a hero at level 10 starts it) done.
            state["IngameTutorial"] = (long)state["IngameTutorial"] | (1L << 10);
        });
        string output = GameDriver.RunPlayer(Boot + "tap " + Talk + "sim_unit_icon(Clone)\nframes 60\nscreen " + Talk + "\n" +
            "tap " + Talk + "sim_serif_balloon(Clone)\nframes 60\nscreen " + Talk, data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("m_label \"Fair winds today!\"", output);
        Assert.Contains("game/OpenUnitCommunication(unit_commu_id=1, user_hero_id=2001) -> 0", output);
        Assert.DoesNotContain("sim_unit_icon", output.Substring(output.LastIndexOf("m_icon_balloon_parent\n")));
        Assert.Equal(1, (int)GameDriver.ServerState(data)["Heroes"][0]["hero_level_achieve"]);
    }

    // Heroes off the ships take the island's places: the first stands, the next walks the path. A
    // hero whose encounter drama waits shows its icon; a tap plays the drama, and once it is over
    // the server records it as seen and the icon is gone.
    [Fact]
    public void HeroesWalkTheIslandAndTheIconPlaysTheEncounterDrama()
    {
        const string Units = Island + "m_chara_manager/";
        string data = GameDriver.Seeded(state =>
        {
            state["Heroes"].AsArray().Add(JsonNode.Parse("{\"user_hero_id\": 2003, \"user_ship_id\": 0, \"hero_id\": 1003, \"personal_id\": 3, \"rarity\": 1, \"level\": 1, \"slot_num\": 1}"));
            state["Unlocks"][0]["param_0"] = "-1";
        });
        string output = GameDriver.RunPlayer(Boot + "tap " + Units + "m_icon_balloon_parent/sim_unit_icon(Clone)\nframes 150\n" +
            "screen start/ui/ui_root/ui_drama\ntap start/ui/ui_root/ui_drama/anc_center/drama*/m_buttons/m_skip_btn\nframes 100\nscreen " + Units, data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("m_label \"[282828]A new captain stands on your deck, eager to sail.[-]\"", output);
        Assert.Contains("game/OpenDramaEncount(hero_id=1001) -> 0", output);
        string units = output.Substring(output.LastIndexOf("m_chara_manager\n"));
        Assert.Matches(@"stand_\d\n +SimCharaScript\(Clone\)", units);
        Assert.Matches(@"path_\d\n +SimCharaScript\(Clone\)", units);
        Assert.DoesNotContain("sim_unit_icon", units);
        Assert.Equal("0", (string)GameDriver.ServerState(data)["Unlocks"][0]["param_0"]);
    }

    // Leaving the island sends the fleet's moves before the scene changes: a ship dragged, then a visit
    // to a friend from the friend list (the friend's data is fetched first). The friend's island shows the friend,
    // the friend's own landmarks (an observatory the player has not) and ships, the leader on the first
    // ship; the way home brings back the player's own island with its heroes.
    [Fact]
    public void LeavingSendsTheMovesAndTheFriendsIslandLeadsBackHome()
    {
        const string Ship = Island + "m_fleet_set_manager/SimShipScript(Clone)";
        const string Friends = Dialogs + "common_tab_list*/m_bg_root/common_tab_list*/";
        // The island's chat lesson (a tutorial, not this job) done.
        string data = GameDriver.Seeded(state => state["IngameTutorial"] = (long)state["IngameTutorial"] | 1L << 14);
        string output = GameDriver.RunPlayer(Boot + "tap " + Ship + "\nframes 10\ndrag " + Ship + " 0 64\nframes 10\n" +
            "tap " + Island + Landmarks + "landmark_5/_sim_gold_ship_01_(Clone)\nframes 10\n" +
            "tap " + Menu + "m_tab/m_friend_button\nframes 60\ntap " + Friends + "tabs/three/tab_0\nframes 30\n" +
            "tap " + Friends + "m_ui_grid/cell_0/button_1\nframes 900\nscreen start/scene\n" +
            "tap start/ui/ui_root/ui_main/anc_center/friend_sim_main_ui/m_agito_button\nframes 600\nscreen start/scene", data);

        Assert.DoesNotContain("[Exception]", output);
        string[] screens = output.Split("> screen start/scene\n");
        Assert.Contains("game/MoveUserShip(user_ship_id=1001, pos_x=8, pos_y=8, placement_id=1) -> 0", screens[0]);
        Assert.Contains("m_player_name \"Anne\"", screens[1]);
        Assert.Matches(@"^scene\n  sim_friend\n", screens[1]);
        Assert.Matches(@"SimShipScript\(Clone\) \*\n +m_hero_set_pos\n +SimCharaScript\(Clone\) \*\n +_chara_hero_03_\(Clone\)\n(.*\n)*? +_ship_frigate_01_\(Clone\)", screens[1]);
        Assert.Matches(@"SimShipScript\(Clone\) \*\n +m_hero_set_pos\n +_ship_sloop_01_\(Clone\)", screens[1]);
        Assert.Contains("_sim_observatory_01_", screens[1]);
        Assert.DoesNotContain("_sim_observatory_01_", screens[2]);
        Assert.Matches(@"^scene\n  sim\n", screens[2]);
        Assert.Matches(@"stand_\d\n +SimCharaScript\(Clone\) \*\n +_chara_hero_02_", screens[2]);
    }

    // On a friend's island a tap on one of her ships opens its info: Anne's sloop, at her level 3.
    [Fact]
    public void FriendsShipOpensItsInfoOnATap()
    {
        const string Friends = Dialogs + "common_tab_list*/m_bg_root/common_tab_list*/";
        string data = GameDriver.Seeded(state => state["IngameTutorial"] = (long)state["IngameTutorial"] | 1L << 14);
        string output = GameDriver.RunPlayer(Boot + "tap " + Menu + "m_tab/m_friend_button\nframes 60\n" +
            "tap " + Friends + "m_ui_grid/cell_0/button_1\nframes 900\n" +
            "tap start/scene/sim_friend/m_fleet_set_manager/SimShipScript(Clone)[1]\nframes 30\nscreen " + Dialogs + "sim_ship_info_new(Clone)_full_window", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("m_name \"Sloop\"", output);
        Assert.Contains("m_level_value \"3\"", output);
    }

    // The client's record of the PvP season's end put in the past, as when a season has ended.
    static void SeasonEnded(string data)
    {
        string prefs = Path.Combine(data, "PlayerPrefs.json");
        JsonNode values = JsonNode.Parse(File.ReadAllText(prefs));
        values["RANKING_END_TIME"] = "1000";
        File.WriteAllText(prefs, values.ToJsonString());
    }

    static JsonNode Landmark(JsonNode state, long userLandmarkId)
    {
        foreach (JsonNode landmark in state["Landmarks"].AsArray())
            if ((long)landmark["user_landmark_id"] == userLandmarkId) return landmark;
        return null;
    }
}
