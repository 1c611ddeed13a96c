// The heroes job, run from the start as a player does: the island's inn shows the player's heroes one at a
// time; at the training camp a hero is trained with another hero and an item as materials, and the server
// keeps the new level with the materials gone, also with five materials; a hero at its level cap evolves; a hero
// is sold from its info and leaves the inn's list; crews are set and released, a free crew reinforced, dismissed
// or fired; the leader is picked from the header's list; an awakening skill shows its quests, and its quest won awakens the hero; the item box uses a potion,
// its list is laid out anew after an item runs out and a tab switch, and it closes with the scene. Then the rules
// they rest on: training needs the food, only a hero at its cap is an evolution base and the warning can be
// declined, the leader, defending and locked heroes are not sold, a hero takes no more crews than its slots, a
// potion for a full gauge is not used, a gold ticket past the cap gives up to the cap and none at the cap, no
// hero awakens below its level and a skip does not pass the awakening scene.
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class HeroesTests
{
    const string Dialogs = "start/ui/ui_root/ui_dialog/anc_center/";
    const string Main = "start/ui/ui_root/ui_main/anc_center/";
    const string Boot = "frames 1500\n" + GameDriver.Download + "frames 300\n" +
        "wait " + Dialogs + "login_bonus_got_window/m_ok_button\ntap " + Dialogs + "login_bonus_got_window/m_ok_button\nframes 30\ntap " + Dialogs + "login_bonus_window/m_window/close\nframes 30\n";
    const string Action = "frames 30\ntap " + Main + "SimBuildingSetUI/m_button_obj/m_normal_button/m_action_button\n";
    const string Inn = "tap start/scene/sim/_sim_homeport_islandbase_01_(Clone)/*/landmark_2/_sim_barracks_01_(Clone)\n" + Action + "frames 60\n";
    const string HeroList = Dialogs + "sim_hero_info_new(Clone)_full_window/";
    const string Info = HeroList + "m_bg_root/sim_hero_info_new(Clone)/m_info_root/hero_info_content(Clone)/";
    const string List = Main + "compose_select/m_hero_list/m_dynamic_scroll/";
    // At the camp: training, the leader (first hero in the list) as the base, the other hero and a training manual
    // (the item before the heroes) as materials, train.
    const string Train = "tap start/scene/sim/_sim_homeport_islandbase_01_(Clone)/*/landmark_7/_sim_training_01_(Clone)\n" + Action +
        "frames 200\ntap " + Main + "compose_main/m_training_button\nframes 60\ntap " + List + "cell_1/hero_icon*\nframes 30\n" +
        "tap " + List + "cell_2/hero_icon*\nframes 30\ntap " + List + "cell_0/item_icon*\nframes 30\ntap " + Main + "compose_select/m_upgrade_listener\nframes 300\n";

    [Fact]
    public void InnShowsTheHeroesAndTrainingLevelsAHeroWithTwoMaterials()
    {
        string data = GameDriver.NewData();
        string output = GameDriver.RunPlayer(Boot + Inn + "screen " + Info + "m_status\ntap " + HeroList + "m_close_button\nframes 60\n" +
            Train + "tap " + Main + "compose_select/m_result/m_ok_listener\nframes 60\nscreen " + Main + "compose_select/m_base_hero_window", data);

        Assert.Contains("m_name \"Grace\"", output);
        Assert.Contains("m_crew_num \"Hero Status Crew 2 2\"", output);
        Assert.Contains("game/Combine(user_hero_id=2001, material_user_hero_ids=2002, item_ids=1, medal_item_ids=, is_tutorial=0", output);
        Assert.Contains("m_level_now \"Lv.3\"", output);
        JsonNode state = GameDriver.ServerState(data);
        JsonArray heroes = state["Heroes"].AsArray();
        Assert.Single(heroes);
        Assert.Equal(3, (int)heroes[0]["level"]);
        Assert.Equal(4770, (int)state["Param"]["food"]);
    }

    // Training with five materials (three heroes and a manual twice): the materials fly, the hero levels and the
    // consumed heroes leave the list.
    [Fact]
    public void TrainingTakesFiveMaterials()
    {
        string data = GameDriver.Seeded(seed =>
        {
            for (int id = 2003; id <= 2005; id++)
                seed["Heroes"].AsArray().Add(JsonNode.Parse("{\"user_hero_id\":" + id + ",\"user_ship_id\":0,\"hero_id\":1002,\"personal_id\":2,\"rarity\":1,\"level\":1,\"slot_num\":1}"));
        });
        string output = GameDriver.RunPlayer(Boot + Train.Replace("cell_0/item_icon*\n", "cell_3/hero_icon*\nframes 30\ntap " + List + "cell_4/hero_icon*\nframes 30\n" +
            "tap " + List + "cell_0/item_icon*\nframes 30\ntap " + List + "cell_0/item_icon*\n") + "screen " + Main + "compose_select", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/Combine(user_hero_id=2001, material_user_hero_ids=2002_2003_2004, item_ids=1_1,", output);
        Assert.Contains("m_level_now \"Lv.4\"", output);
        Assert.Equal(3, output.Substring(output.LastIndexOf("> screen")).Split("hero_icon(Clone)").Length - 1); // the base and the two left in the list
        Assert.DoesNotContain("m_list_grid", output.Substring(output.LastIndexOf("> screen"))); // the sort conditions wait for their button
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(new long[] { 2001, 2005 }, state["Heroes"].AsArray().Select(h => (long)h["user_hero_id"]));
        Assert.Equal(4, (int)state["Heroes"][0]["level"]);
    }

    // Short of food, training offers to make up the food missing for gems (a shortfall below the rate table's
    // first row costs that row's gems) and sends nothing.
    [Fact]
    public void TrainingWithoutTheFoodIsNotSent()
    {
        string data = GameDriver.NewData();
        GameDriver.RunPlayer(Boot, data);
        SetState(data, state => state["Param"]["food"] = 200);

        string output = GameDriver.RunPlayer("frames 900\n" + Train + "screen " + Dialogs + "dialog_*", data);

        Assert.Contains("textResource", output);
        Assert.Contains("m_text \"[282828]You are 30 food short. Make up the difference with gems?[-]\"", output);
        Assert.Matches("confirm \\*\\s+label \" +1\"", output); // up to the table's first row, its gem
        Assert.DoesNotContain("game/Combine(", output);
        Assert.Equal(2, GameDriver.ServerState(data)["Heroes"].AsArray().Count);
    }

    // From the inn's hero info a hero is sold for gold once confirmed (the dialogs name it and its price);
    // the leader is refused.
    [Fact]
    public void AHeroIsSoldFromItsInfoButNotTheLeader()
    {
        string data = GameDriver.NewData();
        string output = GameDriver.RunPlayer(Boot + Inn + "tap " + Info + "m_sell_button/m_sell_button\nframes 5\n" +
            "screen start/ui/ui_root/ui_system/anc_top/instant_message\ntap " + Info + "m_arrow_right\nframes 10\n" +
            "tap " + Info + "m_sell_button/m_sell_button\nframes 30\nscreen " + Dialogs + "dialog_*\ntap " + Dialogs + "dialog_*/m_buttons/confirm\nframes 60\n" +
            "screen " + Dialogs + "dialog_*", data);

        Assert.Contains("message \"Hero Sell Cant Sell Is Leader\"", output);
        Assert.Single(output.Split("game/SellUserHeroes(").Skip(1));
        Assert.Contains("game/SellUserHeroes(user_hero_ids=2002) -> 0", output);
        Assert.Contains("m_text \"[282828]Sell Morgan (rarity 1) for 100 gold?[-]\"", output);
        Assert.Contains("m_text \"[282828]Sold Morgan (rarity 1) for 100 gold.[-]\"", output);
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(2001, (long)Assert.Single(state["Heroes"].AsArray())["user_hero_id"]);
        Assert.Equal(5100, (int)state["Param"]["gold"]);
    }

    // A hero sold from the inn's list leaves it: once the result is closed the next hero is shown and the arrows
    // go round the heroes left.
    [Fact]
    public void ASoldHeroLeavesTheInnsList()
    {
        string data = GameDriver.Seeded(seed =>
        {
            seed["Heroes"][1]["level"] = 2;
            seed["Heroes"].AsArray().Add(JsonNode.Parse("{\"user_hero_id\":2003,\"user_ship_id\":0,\"hero_id\":1002,\"personal_id\":2,\"rarity\":1,\"level\":3,\"slot_num\":1}"));
        });
        string output = GameDriver.RunPlayer(Boot + Inn + "tap " + Info + "m_arrow_right\nframes 10\ntap " + Info + "m_sell_button/m_sell_button\nframes 30\n" +
            "tap " + Dialogs + "dialog_*/m_buttons/confirm\nframes 60\ntap " + Dialogs + "dialog_*/m_buttons/confirm\nframes 30\nscreen " + Info + "m_status\n" +
            "tap " + Info + "m_arrow_right\nframes 10\ntap " + Info + "m_arrow_right\nframes 10\nscreen " + Info + "m_status", data);

        Assert.Contains("game/SellUserHeroes(user_hero_ids=2002) -> 0", output);
        string after = output.Substring(output.IndexOf("> screen " + Info));
        Assert.DoesNotContain("m_level \"Lv 2\"", after);
        Assert.Equal(2, after.Split("m_level \"Lv 3\"").Length - 1);
    }

    // A skill that opens with awakening leads from the hero's info to its awakening quests, with the level
    // the awakening needs and its reward.
    [Fact]
    public void AnAwakeningSkillShowsItsQuests()
    {
        string output = GameDriver.RunPlayer(Boot + Inn + "tap " + Info + "m_arrow_right\nframes 10\n" +
            "tap " + Info + "m_attachment/m_skill_list/m_scroll_view/m_grid/hero_skill_cell(Clone)[1]/m_awoke_quest_button\nframes 30\n" +
            "screen " + Dialogs + "sim_hero_quest_window", GameDriver.NewData());

        Assert.Contains("m_title \"Morgan's Reckoning\"", output);
        Assert.Contains("m_title_label \"Morgan's Awakening\"", output);
        Assert.Contains("m_need_level_label \"Needs level 20\"", output);
        Assert.Contains("m_reward_label \"Reward: 5 gems\"", output);
    }

    // A hero defending a ship is not sold, nor once locked (the lock is told first); the lock reaches the server
    // when the list closes.
    [Fact]
    public void DefendingAndLockedHeroesAreNotSold()
    {
        string data = GameDriver.NewData();
        GameDriver.RunPlayer(Boot, data);
        SetState(data, state => state["Heroes"][1]["defense_user_ship_id"] = 1001);
        string output = GameDriver.RunPlayer("frames 900\n" + Inn + "tap " + Info + "m_arrow_right\nframes 10\n" +
            "tap " + Info + "m_sell_button/m_sell_button\nframes 5\nscreen start/ui/ui_root/ui_system/anc_top/instant_message\nframes 200\n" +
            "tap " + Info + "m_lock_button\nframes 10\ntap " + Info + "m_sell_button/m_sell_button\nframes 5\n" +
            "screen start/ui/ui_root/ui_system/anc_top/instant_message\ntap " + HeroList + "m_close_button\nframes 60", data);

        Assert.Contains("message \"Hero Sell Cant Sell Is Defense\"", output);
        Assert.Contains("message \"Hero Sell Cant Sell Is Locked\"", output);
        Assert.DoesNotContain("game/SellUserHeroes(", output);
        Assert.Contains("game/LockFavoriteHero(", output);
        JsonNode hero = GameDriver.ServerState(data)["Heroes"].AsArray().First(h => (long)h["user_hero_id"] == 2002);
        Assert.Equal(1, (int)hero["is_locked"]);
    }

    // A hero with its slots full takes no further crew; a crew set in place of one of its own dismisses that one;
    // a crew released leaves the hero for its food and stays with the player.
    [Fact]
    public void CrewsAreSetUpToTheHerosSlotsAndReleased()
    {
        const string Crews = Dialogs + "crew_setting(Clone)_full_window/m_bg_root/crew_setting(Clone)/";
        string data = GameDriver.NewData();
        string output = GameDriver.RunPlayer(Boot + Inn + "tap " + Info + "m_attachment/m_crew_slot/m_slot_button\nframes 60\n" +
            "tap " + Crews + "m_crew_part/m_crew_list/m_grid/crew_icon*\nframes 10\nscreen " + Crews + "m_crew_part\n" +
            "tap " + Crews + "m_hero_part/m_grid/crew_icon*\nframes 30\ntap " + Crews + "m_crew_part/m_set_button\nframes 30\ntap " + Crews + "m_confirm_dialog/m_ok_button\nframes 30\n" +
            "tap " + Dialogs + "dialog_*/m_buttons/confirm\nframes 60\n" +
            "tap " + Crews + "m_hero_part/m_grid/crew_icon*\nframes 90\ntap " + Crews + "m_hero_part/m_release_button\nframes 30\n" +
            "tap " + Crews + "m_confirm_dialog/m_ok_button\nframes 60", data);

        Assert.Contains("\n  m_set_button\n", output.Replace("\r", ""));
        Assert.Contains("game/PutUserCrews(user_hero_id=2001, user_crew_ids=3002_3003) -> 0", output);
        Assert.Contains("game/ReleaseUserCrews(user_crew_ids=300", output);
        JsonArray crews = GameDriver.ServerState(data)["Crews"].AsArray();
        Assert.Single(crews, c => (long)c["user_hero_id"] == 2001);
        Assert.Equal(new long[] { 3002, 3003 }, crews.Select(c => (long)c["user_crew_id"]).OrderBy(x => x));
        Assert.Equal(4980, (int)GameDriver.ServerState(data)["Param"]["food"]);
    }

    // A crew set the server refuses: its message is shown, and the hero keeps its crews on the device too,
    // with no word that the crew was set.
    [Fact]
    public void ACrewSetTheServerRefusesLeavesTheCrewsAsTheyWere()
    {
        const string Crews = Dialogs + "crew_setting(Clone)_full_window/m_bg_root/crew_setting(Clone)/";
        GameServer.Server server = new GameServer.Server();
        System.Threading.ThreadPool.SetMinThreads(32, 32);
        System.Threading.Tasks.Task.Run(() => server.Start(0, GameDriver.ProjectRoot)).Wait();
        try
        {
            server.FailApi("game/PutUserCrews", 10000, "crew refused", 1);
            string output = GameDriver.RunPlayer(Boot + Inn + "tap " + Info + "m_attachment/m_crew_slot/m_slot_button\nframes 60\n" +
                "tap " + Crews + "m_crew_part/m_crew_list/m_grid/crew_icon*\nframes 10\n" +
                "tap " + Crews + "m_hero_part/m_grid/crew_icon*\nframes 30\ntap " + Crews + "m_crew_part/m_set_button\nframes 30\ntap " + Crews + "m_confirm_dialog/m_ok_button\nframes 30\n" +
                "tap " + Dialogs + "dialog_*/m_buttons/confirm\nframes 60\nscreen " + Dialogs + "\ntap " + Dialogs + "dialog_*/m_buttons/*\nframes 30\nscreen", null, "--server", server.RootUrl);
            string page = output.Substring(output.LastIndexOf("> screen"));
            Assert.Contains("m_text \"[282828]crew refused[-]\"", output);
            Assert.DoesNotContain("message \"Crew Set Conplete\"", page);
            Assert.Contains("m_hero_skill_bonus \"Crew Set Hp +180\\nCrew Set Atk +50\"", page);
            Assert.Contains("m_crew_count \"Crew Set Crew Count 1 100\"", page);
        }
        finally
        {
            server.Stop();
        }
    }

    // The release question names the crew and its hero, and its button the crew's cost in food.
    [Fact]
    public void CrewReleaseNamesTheCrewAndItsFood()
    {
        const string Crews = Dialogs + "crew_setting(Clone)_full_window/m_bg_root/crew_setting(Clone)/";
        string output = GameDriver.RunPlayer(Boot + Inn + "tap " + Info + "m_attachment/m_crew_slot/m_slot_button\nframes 60\n" +
            "tap " + Crews + "m_hero_part/m_grid/crew_icon*\nframes 90\ntap " + Crews + "m_hero_part/m_release_button\nframes 30\nscreen " + Crews + "m_confirm_dialog");

        Assert.Contains("m_text_label \"[282828]Take Ned Rowe out of Grace's crew?[-]\"", output);
        Assert.Contains("m_ok_label \"20 food\"", output);
    }

    // With three crews free, the third in the list (lowest level) is on the screen: picked, it is set on the second hero.
    [Fact]
    public void TheThirdCrewIsPickedAndSet()
    {
        const string Crews = Dialogs + "crew_setting(Clone)_full_window/m_bg_root/crew_setting(Clone)/";
        string data = GameDriver.Seeded(seed =>
        {
            seed["Crews"].AsArray().Add(JsonNode.Parse("{\"user_crew_id\":3004,\"user_hero_id\":0,\"crew_id\":1,\"level\":2,\"rarity\":1,\"visual_id\":1}"));
            seed["Crews"].AsArray().Add(JsonNode.Parse("{\"user_crew_id\":3005,\"user_hero_id\":0,\"crew_id\":2,\"level\":3,\"rarity\":1,\"visual_id\":2}"));
        });
        string output = GameDriver.RunPlayer(Boot + Inn + "tap " + Info + "m_arrow_right\nframes 10\ntap " + Info + "m_attachment/m_crew_slot/m_slot_button\nframes 60\n" +
            "tap " + Crews + "m_crew_part/m_crew_list/m_grid/crew_icon*[2]\nframes 10\ntap " + Crews + "m_crew_part/m_set_button\nframes 30\n" +
            "tap " + Crews + "m_confirm_dialog/m_ok_button\nframes 60", data);

        Assert.Contains("game/PutUserCrews(user_hero_id=2002, user_crew_ids=3003) -> 0", output);
        Assert.Equal(2002, (long)GameDriver.ServerState(data)["Crews"].AsArray().First(c => (long)c["user_crew_id"] == 3003)["user_hero_id"]);
    }

    // In the crew setting the hero button opens the side list of the other heroes, sorted by rarity (the sort named, its
    // rows without the ship list's "not built" label); a row's info shows that hero (nothing to buy); a row picked, the
    // setting shows that hero.
    [Fact]
    public void CrewSettingPicksAnotherHeroFromTheSideList()
    {
        const string Crews = Dialogs + "crew_setting(Clone)_full_window/m_bg_root/crew_setting(Clone)/";
        const string Menu = Dialogs + "m_hero_part_tab_menu/";
        string output = GameDriver.RunPlayer(Boot + Inn + "tap " + Info + "m_attachment/m_crew_slot/m_slot_button\nframes 60\n" +
            "tap " + Crews + "m_hero_part/m_hero_select_button\nframes 60\nscreen " + Menu + "\ntap " + Menu + "m_list/m_dynamic_scroll/cell_0/m_info_button\nframes 30\n" +
            "screen " + Dialogs + "chat_hero_window\ntap " + Dialogs + "chat_hero_window/m_window/close\nframes 30\ntap " + Menu + "m_list/m_dynamic_scroll/cell_0/m_item_button\nframes 60\n" +
            "screen " + Crews + "m_hero_part/m_hero_name", GameDriver.NewData());

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("m_sort_title \"Rarity\"", output);
        Assert.Contains("m_level_label \"Lv 1\"", output);
        Assert.DoesNotContain("Ship Building List Not Building", output);
        Assert.Contains("m_title_label \"Morgan (Musketeers)\"", output);
        Assert.DoesNotContain("m_btn_purchase", output);
        Assert.Contains("m_hero_name \"Morgan\"", output);
    }

    // The training list's sort button: its list of conditions, Level picked, orders the heroes by level (the leader,
    // first by rarity, after the level 5 hero) and names the condition.
    [Fact]
    public void TheTrainingListIsSortedByTheConditionPicked()
    {
        const string Sort = Main + "compose_select/m_hero_list/m_sort_button/";
        string data = GameDriver.Seeded(seed => seed["Heroes"].AsArray().Add(JsonNode.Parse("{\"user_hero_id\":2003,\"user_ship_id\":0,\"hero_id\":1002,\"personal_id\":2,\"rarity\":1,\"level\":5,\"slot_num\":1}")));
        string output = GameDriver.RunPlayer(Boot + "tap start/scene/sim/_sim_homeport_islandbase_01_(Clone)/*/landmark_7/_sim_training_01_(Clone)\n" + Action +
            "frames 200\ntap " + Main + "compose_main/m_training_button\nframes 60\nscreen " + List + "cell_1\ntap " + Sort + "m_sort_button\nframes 30\n" +
            "tap " + Sort + "m_list_root/m_list_grid/m_filter_button_prefab(Clone)[1]\nframes 30\nscreen " + Sort + "m_sort_title\nscreen " + List, data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Matches("cell_1\\s+hero_icon\\(Clone\\) \\*(\\s+\\w+)*\\s+m_level \"Lv 1\"\\s+m_leader", output);
        Assert.Contains("m_sort_title \"Level\"", output);
        string list = output.Substring(output.LastIndexOf("> screen "));
        Assert.Matches("cell_1\\s+hero_icon\\(Clone\\) \\*(\\s+\\w+)*\\s+m_level \"Lv 5\"(.|\\n)*cell_2(\\s+\\S+)*\\s+m_level \"Lv 1\"\\s+m_leader", list);
    }

    // A long training list scrolls: of seven heroes and the manuals it shows five cells; a drag up on a cell brings
    // the last heroes (rarity 1, levels 8 and 9) in, and one of them tapped is the base.
    [Fact]
    public void TheTrainingListIsDraggedToItsLastHeroes()
    {
        string data = GameDriver.Seeded(seed =>
        {
            int[][] heroes = { new[] { 1001, 2, 1 }, new[] { 1001, 2, 1 }, new[] { 1001, 3, 1 }, new[] { 1002, 1, 8 }, new[] { 1002, 1, 9 } };
            for (int i = 0; i < heroes.Length; i++)
                seed["Heroes"].AsArray().Add(JsonNode.Parse("{\"user_hero_id\":" + (2003 + i) + ",\"user_ship_id\":0,\"hero_id\":" + heroes[i][0] + ",\"personal_id\":" +
                    (heroes[i][0] - 1000) + ",\"rarity\":" + heroes[i][1] + ",\"level\":" + heroes[i][2] + ",\"slot_num\":1}"));
        });
        string output = GameDriver.RunPlayer(Boot + "tap start/scene/sim/_sim_homeport_islandbase_01_(Clone)/*/landmark_7/_sim_training_01_(Clone)\n" + Action +
            "frames 200\ntap " + Main + "compose_main/m_training_button\nframes 60\nscreen " + List + "\ndrag " + List + "cell_1/hero_icon* 0 400\nframes 30\n" +
            "screen " + List + "\ntap " + List + "cell_0/hero_icon*\nframes 30\nscreen " + Main + "compose_select/m_base_hero_window/m_level_now", data);

        Assert.DoesNotContain("[Exception]", output);
        string[] screens = output.Split("> screen ");
        Assert.DoesNotContain("\"Lv 9\"", screens[1]);
        Assert.Contains("m_level \"Lv 8\"", screens[2]);
        Assert.Matches("cell_0\\s+hero_icon\\(Clone\\) \\*(\\s+\\w+)*\\s+m_level \"Lv 9\"", screens[2]);
        Assert.Contains("m_level_now \"Lv.9\"", screens[3]);
    }

    // Evolution: the camp's keeper says her line; below its level cap the leader is no base; at its cap it
    // evolves with a hero of its rarity, once the warning is accepted (declined, nothing is sent).
    [Fact]
    public void AHeroAtItsCapEvolvesWithAMaterialOfItsRarity()
    {
        const string ToEvolution = "tap start/scene/sim/_sim_homeport_islandbase_01_(Clone)/*/landmark_7/_sim_training_01_(Clone)\n" + Action +
            "frames 200\ntap " + Main + "compose_main/m_initiation_button\nframes 60\ntap " + List + "cell_0/hero_icon*\nframes 30\n";
        string data = GameDriver.NewData();
        string output = GameDriver.RunPlayer(Boot + ToEvolution + "screen " + List + "\nscreen " + Main + "compose_main/m_chara_serif", data);
        Assert.Contains("m_chara_serif \"Train your heroes here, Captain.\"", output);
        Assert.Contains("m_unable_label \"Compose Cant Select Level\"", output);
        Assert.DoesNotContain("m_select_single", output);

        SetState(data, state =>
        {
            state["Heroes"][0]["level"] = 20;
            state["Heroes"][1]["rarity"] = 2;
            state["IngameTutorial"] = (long)state["IngameTutorial"] | (1L << 10) | (1L << 31); // the awakening and can-evolve tutorials seen
        });
        output = GameDriver.RunPlayer("frames 900\n" + ToEvolution + "tap " + List + "cell_1/hero_icon*\nframes 30\n" +
            "tap " + Main + "compose_select/m_upgrade_listener\nframes 30\ntap " + Dialogs + "dialog_*/m_buttons/yes_no_deny\nframes 30\n" +
            "tap " + Main + "compose_select/m_upgrade_listener\nframes 30\ntap " + Dialogs + "dialog_*/m_buttons/yes_no_accept\nframes 300\n" +
            "screen " + Main + "compose_select/m_result", data);

        Assert.Single(output.Split("game/Evolve(").Skip(1));
        Assert.Contains("game/Evolve(user_hero_id=2001, material_user_hero_ids=2002, item_ids=) -> 0", output);
        Assert.Contains("m_desc_1_txt \"Evolution Raised Levelcap 10\"", output);
        JsonNode state = GameDriver.ServerState(data);
        JsonNode hero = Assert.Single(state["Heroes"].AsArray());
        Assert.Equal(3, (int)hero["rarity"]);
        Assert.Equal(1, (int)hero["level"]);
        Assert.Equal(3000, (int)state["Param"]["food"]);
    }

    // The item box: a stamina potion fills the stamina and one is gone; a PvP potion with the PvP cost full is
    // refused without asking the server; the poster tab, with no poster held, says so.
    [Fact]
    public void TheItemBoxUsesAPotionButNotForAFullGauge()
    {
        const string Cells = Dialogs + "item_box_list(Clone)_full_window/m_bg_root/item_box_list(Clone)/m_ui_grid/item_box_cell(Clone)";
        const string Tab = "start/ui/ui_root/ui_main/anc_center/sim_main_ui/m_tab/";
        string data = GameDriver.NewData();
        GameDriver.RunPlayer(Boot, data);
        SetState(data, state =>
        {
            state["Param"]["stamina"] = 5;
            state["Items"].AsArray().Add(JsonNode.Parse("{\"category\": 9, \"id\": 1, \"num\": 1, \"total_num\": 1}"));
        });

        string output = GameDriver.RunPlayer("frames 900\ntap " + Tab + "m_tab_button\nframes 30\ntap " + Tab + "m_item_box_button\nframes 60\n" +
            "tap " + Cells + "[3]/m_button_node/m_button\nframes 5\nscreen start/ui/ui_root/ui_system/anc_top/instant_message\n" +
            "tap " + Cells + "[2]/m_button_node/m_button\nframes 30\nscreen " + Dialogs + "item_box_list(Clone)_full_window/m_stamina_label\n" +
            "tap " + ItemTabs + "tab_1\nframes 30\nscreen " + ItemBox + "m_bg_root/item_box_list(Clone)/m_center_label", data);

        Assert.Contains("message \"Item Box Warning Pvp Potion\"", output);
        Assert.DoesNotContain("game/UseItem(category=9", output);
        Assert.Contains("game/UseItem(category=8, id=1) -> 0", output);
        Assert.Contains("m_stamina_label \"22\"", output);
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(22, (int)state["Param"]["stamina"]);
        Assert.Equal(1, (int)state["Items"].AsArray().First(i => (int)i["category"] == 9)["num"]);
        Assert.Contains("m_center_label \"You have no wanted posters.\"", output);
    }

    // The header's leader button lists the other heroes; its sort conditions show only when the sort button is
    // pressed, and one picked is shown and closes them; the hero picked becomes the leader on the server.
    [Fact]
    public void TheLeaderIsPickedFromTheHeadersSortedList()
    {
        const string Menu = Dialogs + "m_leader_button_tab_menu/";
        string data = GameDriver.NewData();
        string output = GameDriver.RunPlayer(Boot + "tap " + Main + "common_pl_parameter(Clone)/m_leader_button\nframes 60\nscreen " + Menu + "m_sort_button\n" +
            "tap " + Menu + "m_sort_button/m_sort_button\nframes 10\ntap " + Menu + "m_sort_button/m_list_root/m_list_grid/m_filter_button_prefab(Clone)[1]\nframes 10\n" +
            "screen " + Menu + "m_sort_button\ntap " + Menu + "m_list/m_dynamic_scroll/cell_0/m_item_button\nframes 60", data);

        string[] screens = output.Split("> screen ");
        Assert.DoesNotContain("  m_list_grid", screens[1]);
        Assert.Contains("m_sort_title \"Level\"", screens[2]);
        Assert.DoesNotContain("  m_list_grid", screens[2]);
        Assert.Contains("game/SetLeader(user_hero_id=2002) -> 0", output);
        Assert.Equal(1, (int)GameDriver.ServerState(data)["Heroes"].AsArray().First(h => (long)h["user_hero_id"] == 2002)["is_leader"]);
    }

    const string ItemBox = Dialogs + "item_box_list(Clone)_full_window/";
    const string ItemCells = ItemBox + "m_bg_root/item_box_list(Clone)/m_ui_grid/item_box_cell(Clone)";
    const string ItemTabs = ItemBox + "m_bg_root/item_box_list(Clone)/tabs/three/";
    const string OpenItemBox = "tap " + Main + "sim_main_ui/m_tab/m_tab_button\nframes 30\ntap " + Main + "sim_main_ui/m_tab/m_item_box_button\nframes 60\n";

    // The item box's list is laid out anew when an item runs out and on a tab switch: with the PvP potion used up
    // the gold ticket (now in its place) is used, and on the poster tab the complete poster leads to the scout.
    [Fact]
    public void TheItemBoxListIsUsableAfterAnItemRunsOutAndATabSwitch()
    {
        string data = GameDriver.Seeded(seed =>
        {
            seed["Param"]["pvp_cost"] = 0;
            seed["Param"]["pvp_cost_max_time"] = 4102444800000;
            seed["IngameTutorial"] = (long)seed["IngameTutorial"] | (1L << 6); // the scout tutorial seen
            seed["Items"].AsArray().Add(JsonNode.Parse("{\"category\": 9, \"id\": 1, \"num\": 1, \"total_num\": 1}"));
            seed["Items"].AsArray().Add(JsonNode.Parse("{\"category\": 16, \"id\": 500, \"num\": 1, \"total_num\": 1}"));
            seed["Items"].AsArray().Add(JsonNode.Parse("{\"category\": 18, \"id\": 1002, \"num\": 10, \"total_num\": 10}"));
        });
        string output = GameDriver.RunPlayer(Boot + OpenItemBox + "tap " + ItemCells + "[3]/m_button_node/m_button\nframes 30\n" +
            "tap " + ItemCells + "[3]/m_button_node/m_button\nframes 30\ntap " + ItemTabs + "tab_1\nframes 30\n" +
            "tap " + ItemCells + "/m_button_node/m_button\nframes 300\nscreen start/scene", data);

        Assert.Contains("game/UseItem(category=9, id=1) -> 0", output);
        Assert.Contains("game/UseItem(category=16, id=500) -> 0", output);
        Assert.Equal(5500, (int)GameDriver.ServerState(data)["Param"]["gold"]);
        Assert.Matches("scene\\s+scout\\s", output.Substring(output.LastIndexOf("> screen")));
    }

    // A gold ticket's id is its amount: past the cap the player is asked first and the server gives up to the
    // cap; at the cap the ticket is refused without asking the server.
    [Fact]
    public void AGoldTicketPastTheCapIsRoundedAndAtTheCapRefused()
    {
        string data = GameDriver.Seeded(seed =>
        {
            seed["Param"]["gold"] = 9800;
            seed["Items"].AsArray().Add(JsonNode.Parse("{\"category\": 16, \"id\": 500, \"num\": 2, \"total_num\": 2}"));
        });
        string output = GameDriver.RunPlayer(Boot + OpenItemBox + "tap " + ItemCells + "[3]/m_button_node/m_button\nframes 30\nscreen " + Dialogs + "dialog_*/m_text\n" +
            "tap " + Dialogs + "dialog_*/m_buttons/yes_no_accept\nframes 30\nscreen " + ItemBox + "m_gold_label\n" +
            "tap " + ItemCells + "[3]/m_button_node/m_button\nframes 5\nscreen start/ui/ui_root/ui_system/anc_top/instant_message", data);

        Assert.Contains("Item Box Warning Resource Ticket Round", output);
        Assert.Contains("m_gold_label \"10,000\"", output);
        Assert.Contains("message \"Item Box Warning Resource Ticket Full\"", output);
        Assert.Single(output.Split("game/UseItem(category=16, id=500) -> 0").Skip(1));
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(10000, (int)state["Param"]["gold"]);
        Assert.Equal(1, (int)state["Items"].AsArray().First(i => (int)i["category"] == 16)["num"]);
    }

    // A training manual's button leads from the item box to the training camp, and the box goes with the island.
    [Fact]
    public void TheItemBoxClosesWithTheScene()
    {
        string output = GameDriver.RunPlayer(Boot + OpenItemBox + "tap " + ItemCells + "[0]/m_button_node/m_button\nframes 300\nscreen start", GameDriver.NewData());

        string screen = output.Substring(output.LastIndexOf("> screen start"));
        Assert.Matches("scene\\s+compose\\s", screen);
        Assert.DoesNotContain("item_box_list", screen);
    }

    // The awakening quest open (Morgan's 105 or the captain's 107; Morgan at the person's awaken level or not), the
    // first quests cleared, the leader strong enough, tutorials done.
    static string AwakeningSeed(int level, int quest = 105)
    {
        return GameDriver.Seeded(seed =>
        {
            seed["Quests"] = JsonNode.Parse("[{\"quest_id\":101,\"is_cleared\":1},{\"quest_id\":102,\"is_cleared\":1},{\"quest_id\":" + quest + ",\"is_new\":1}]");
            seed["Heroes"][0]["level"] = 30;
            seed["Heroes"][1]["level"] = level;
            seed["IngameTutorial"] = 0x7FFFFFFFFFE & ~(1L << 23 | 1L << 42);
        });
    }

    // From the island to the awakening quest's window on the map.
    const string ToBattle = Boot + "tap " + Main + "sim_main_ui/m_map_button\nframes 400\n" +
        "tap " + Main + "map_ui/m_map_camera/hub_1_5/m_icon_button_object\nframes 20\ntap " + Dialogs + "map_quest_window/m_grid/quest_cell_00\nframes 10\n";

    // From the sortie on the map's quest window: the battle won, the result passed, the end drama's line tapped.
    const string Ui = Main + "BattleUIRoot/";
    const string BattleToDrama = "tap " + Dialogs + "map_quest_window/m_grid/quest_cell_00/m_detail_root/m_button_start\nframes 30\n" +
        "tap " + Dialogs + "sortie_select_window/m_start_button\nframes 30\ntap " + Dialogs + "sortie_select_window/m_helper_root/m_helper_grid/helper_00\nframes 5\n" +
        "tap " + Dialogs + "sortie_select_window/m_start_button\nframes 300\ntap " + Ui + "m_start_btn\nframes 150\ntap " + Ui + "shipSelector/m_all_attack_btn\nframes 30\n" +
        "tap " + Ui + "shipCommand/cannon_btn_0\nframes 1500\ntap " + Main + "result_window/m_next_button\nframes 400\n" +
        "screen start/ui/ui_root/ui_drama/anc_center/drama*/m_scaling_node/m_left\ntap start/ui/ui_root/ui_drama/anc_center/drama*/m_scaling_node/m_tap\nframes 90\n";

    // The awakening quest from the hero's skill: the quest's button asks first, the map opens on it, the battle is won, and after the end
    // drama's line the awakening scene names the skill gained; its button leads back to the map. The server
    // keeps the hero awakened.
    [Fact]
    public void AnAwakeningQuestWonAwakensTheHero()
    {
        string data = AwakeningSeed(20);
        string output = GameDriver.RunPlayer(Boot + Inn + "tap " + Info + "m_arrow_right\nframes 10\n" +
            "tap " + Info + "m_attachment/m_skill_list/m_scroll_view/m_grid/hero_skill_cell(Clone)[1]/m_awoke_quest_button\nframes 30\n" +
            "tap " + Dialogs + "sim_hero_quest_window/m_quest_list_grid/*[1]/m_quest_button\nframes 30\nscreen " + Dialogs + "dialog_*/m_text\n" +
            "tap " + Dialogs + "dialog_*/m_buttons/yes_no_accept\nframes 400\n" +
            BattleToDrama + "screen start/ui/ui_root/ui_drama/anc_right\ntap start/ui/ui_root/ui_drama/anc_right/dialog_*/m_buttons/system\nframes 400\nscreen start", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("m_text \"[282828]Go to the quest for this skill?[-]\"", output);
        Assert.Contains("game/StartQuestBattle(quest_id=105", output);
        Assert.Contains("game/EndQuestBattle(quest_battle_id=10000, is_success=1", output);
        Assert.Contains("I feel a new strength, Captain!", output);
        Assert.Contains("Awakening Get Skill Steady Hand", output);
        Assert.Matches("scene\\s+map\\s", output.Substring(output.LastIndexOf("> screen start")));
        Assert.DoesNotContain("sim_hero_quest_window", output.Substring(output.LastIndexOf("> screen start")));
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(2, (int)state["Heroes"].AsArray().First(h => (long)h["user_hero_id"] == 2002)["awakening_type"]);
        Assert.Equal("2", (string)state["Unlocks"].AsArray().First(u => (int)u["item_id"] == 1002)["param_0"]);
    }

    // Below the person's awaken level the quest is won and its drama plays, but no hero awakens and no
    // awakening scene shows; at the level, skipping the drama still stops at the awakening scene.
    [Fact]
    public void AwakeningNeedsTheLevelAndIsNotSkipped()
    {
        string data = AwakeningSeed(19);
        string output = GameDriver.RunPlayer(ToBattle + BattleToDrama + "screen start/ui/ui_root/ui_drama", data);

        Assert.Contains("game/EndQuestBattle(quest_battle_id=10000, is_success=1", output);
        Assert.Contains("I feel a new strength, Captain!", output);
        Assert.DoesNotContain("hero_awakening", output);
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(0, (int)state["Heroes"].AsArray().First(h => (long)h["user_hero_id"] == 2002)["awakening_type"]);
        Assert.Equal(1, (int)state["Quests"].AsArray().First(q => (int)q["quest_id"] == 105)["is_cleared"]);

        output = GameDriver.RunPlayer(ToBattle + BattleToDrama.Replace("m_scaling_node/m_tap", "m_buttons/m_skip_btn") +
            "screen start/ui/ui_root/ui_drama/anc_right", AwakeningSeed(20));
        Assert.Contains("Awakening Get Skill Steady Hand", output);
    }

    // The captain's awakening quest won, its end drama has the captain's line, then the awakening scene names the
    // captain; the server keeps the captain awakened.
    [Fact]
    public void TheCaptainsAwakeningQuestShowsTheAwakeningScene()
    {
        string data = AwakeningSeed(20, 107);
        string output = GameDriver.RunPlayer(ToBattle + BattleToDrama + "screen start/ui/ui_root/ui_drama/anc_right", data);

        Assert.Contains("game/EndQuestBattle(quest_battle_id=10000, is_success=1", output);
        Assert.Contains("m_name \"Grace\"", output);
        Assert.Contains("Something wakes in me, stronger than before!", output);
        Assert.Contains("Awakening Who Grace", output);
        Assert.Equal(2, (int)GameDriver.ServerState(data)["Heroes"].AsArray().First(h => (long)h["user_hero_id"] == 2001)["awakening_type"]);
    }

    // In the crew list a free crew is reinforced for the food shown; auto-selection picks only the crews below
    // rarity 3, which are dismissed for gold; a crew is fired for nothing.
    [Fact]
    public void FreeCrewsAreReinforcedDismissedByAutoSelectionAndFired()
    {
        const string Window = Dialogs + "crew_setting(Clone)_full_window/m_bg_root/crew_setting(Clone)/";
        const string Crews = Window + "m_crew_part/";
        string data = GameDriver.Seeded(seed => seed["Crews"].AsArray().Add(JsonNode.Parse("{\"user_crew_id\":3004,\"user_hero_id\":0,\"crew_id\":1,\"level\":1,\"rarity\":3,\"visual_id\":1}")));
        string output = GameDriver.RunPlayer(Boot + Inn + "tap " + Info + "m_attachment/m_crew_slot/m_slot_button\nframes 60\n" +
            "tap " + Crews + "m_crew_list/m_grid/crew_icon*\nframes 10\ntap " + Crews + "m_reinforce_button\nframes 30\n" +
            "tap " + Window + "m_confirm_dialog/m_ok_button\nframes 200\nscreen " + Crews + "m_crew_list\n" +
            "tap " + Crews + "m_sell_part/m_auto_select_button\nframes 30\ntap " + Crews + "m_sell_part/m_sell_button\nframes 30\n" +
            "tap " + Dialogs + "dialog_*/m_buttons/confirm\nframes 200\ntap " + Dialogs + "dialog_*/m_buttons/confirm\nframes 30\n" +
            "tap " + Crews + "m_crew_list/m_grid/crew_icon*\nframes 10\ntap " + Crews + "m_fire_button\nframes 30\n" +
            "tap " + Window + "m_confirm_dialog/m_ok_button\nframes 200", data);

        Assert.Contains("game/UpgradeUserCrew(user_crew_id=3004) -> 0", output);
        Assert.Contains("m_level \"Lv 2\"", output);
        Assert.Contains("game/SellUserCrews(user_crew_ids=3003) -> 0", output);
        Assert.Contains("game/FireUserCrews(user_crew_ids=3004) -> 0", output);
        JsonNode state = GameDriver.ServerState(data);
        Assert.Equal(new long[] { 3001, 3002 }, state["Crews"].AsArray().Select(c => (long)c["user_crew_id"]).OrderBy(x => x));
        Assert.Equal(4860, (int)state["Param"]["food"]);
        Assert.Equal(5020, (int)state["Param"]["gold"]);
    }

    static void SetState(string data, System.Action<JsonNode> change)
    {
        JsonNode state = GameDriver.ServerState(data);
        change(state);
        File.WriteAllText(Path.Combine(data, "server_state.json"), state.ToJsonString());
    }
}
