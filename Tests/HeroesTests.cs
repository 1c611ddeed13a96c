// The heroes job, run from the start as a player does: the island's inn shows the player's heroes one at a
// time; at the training camp a hero is trained with another as material, and the server keeps the new level
// with the material gone. Then the rules it rests on: training needs the food, the leader and locked heroes
// are not sold, a hero takes no more crews than its slots.
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class HeroesTests
{
    const string Dialogs = "start/ui/ui_root/ui_dialog/anc_center/";
    const string Main = "start/ui/ui_root/ui_main/anc_center/";
    const string Boot = "frames 1500\ntap " + Dialogs + "dialog_*/m_buttons/no_yes_deny\nframes 300\n" +
        "tap " + Dialogs + "login_bonus_got_window/m_ok_button\nframes 30\ntap " + Dialogs + "login_bonus_window/m_window/close\nframes 30\n";
    const string Action = "frames 30\ntap " + Main + "SimBuildingSetUI/m_button_obj/m_normal_button/m_action_button\n";
    const string Inn = "tap start/scene/sim/_sim_homeport_islandbase_01_(Clone)/*/landmark_2/_sim_barracks_01_(Clone)\n" + Action + "frames 60\n";
    const string HeroList = Dialogs + "sim_hero_info_new(Clone)_full_window/";
    const string Info = HeroList + "m_bg_root/sim_hero_info_new(Clone)/m_info_root/hero_info_content(Clone)/";
    const string List = Main + "compose_select/m_hero_list/m_dynamic_scroll/";
    // At the camp: training, the leader (first hero in the list) as the base, the other hero as material, train.
    const string Train = "tap start/scene/sim/_sim_homeport_islandbase_01_(Clone)/*/landmark_7/_sim_training_01_(Clone)\n" + Action +
        "frames 200\ntap " + Main + "compose_main/m_training_button\nframes 60\ntap " + List + "cell_1/hero_icon*\nframes 30\n" +
        "tap " + List + "cell_2/hero_icon*\nframes 30\ntap " + Main + "compose_select/m_upgrade_listener\nframes 300\n";

    [Fact]
    public void InnShowsTheHeroesAndTrainingLevelsAHeroWithAMaterial()
    {
        string data = NewData();
        string output = GameDriver.RunPlayer(Boot + Inn + "screen " + Info + "m_status\ntap " + HeroList + "m_close_button\nframes 60\n" +
            Train + "tap " + Main + "compose_select/m_result/m_ok_listener\nframes 60\nscreen " + Main + "compose_select/m_base_hero_window", data);

        Assert.Contains("m_name \"Grace\"", output);
        Assert.Contains("m_crew_num \"Hero Status Crew 2 2\"", output);
        Assert.Contains("game/Combine(user_hero_id=2001, material_user_hero_ids=2002, item_ids=, medal_item_ids=, is_tutorial=0", output);
        Assert.Contains("m_level_now \"Lv.2\"", output);
        JsonNode state = ServerState(data);
        JsonArray heroes = state["Heroes"].AsArray();
        Assert.Single(heroes);
        Assert.Equal(2, (int)heroes[0]["level"]);
        Assert.Equal(4890, (int)state["Param"]["food"]);
    }

    // Short of food, training offers to make up the food for gems and sends nothing.
    [Fact]
    public void TrainingWithoutTheFoodIsNotSent()
    {
        string data = NewData();
        GameDriver.RunPlayer(Boot, data);
        JsonNode state = ServerState(data);
        state["Param"]["food"] = 50;
        File.WriteAllText(Path.Combine(data, "server_state.json"), state.ToJsonString());

        string output = GameDriver.RunPlayer("frames 900\n" + Train + "screen " + Dialogs + "dialog_*", data);

        Assert.Contains("textResource", output);
        Assert.DoesNotContain("game/Combine(", output);
        Assert.Equal(2, ServerState(data)["Heroes"].AsArray().Count);
    }

    // The leader cannot be sold; nor can a hero once locked, and the lock reaches the server when the list closes.
    [Fact]
    public void LeaderAndLockedHeroesAreNotSold()
    {
        string data = NewData();
        string output = GameDriver.RunPlayer(Boot + Inn + "tap " + Info + "m_sell_button/m_sell_button\nframes 5\n" +
            "tap " + Info + "m_arrow_right\nframes 10\ntap " + Info + "m_lock_button\nframes 10\n" +
            "tap " + Info + "m_sell_button/m_sell_button\nframes 5\nscreen start/ui/ui_root/ui_system/anc_top/instant_message\n" +
            "tap " + HeroList + "m_close_button\nframes 60", data);

        Assert.DoesNotContain("game/SellUserHeroes(", output);
        Assert.Contains("game/LockFavoriteHero(", output);
        JsonNode hero = ServerState(data)["Heroes"].AsArray().First(h => (long)h["user_hero_id"] == 2002);
        Assert.Equal(1, (int)hero["is_locked"]);
    }

    // A hero with its slots full takes no further crew; a crew set in place of one of its own dismisses that one.
    [Fact]
    public void CrewsAreSetUpToTheHerosSlots()
    {
        const string Crews = Dialogs + "crew_setting(Clone)_full_window/m_bg_root/crew_setting(Clone)/";
        string data = NewData();
        string output = GameDriver.RunPlayer(Boot + Inn + "tap " + Info + "m_attachment/m_crew_slot/m_slot_button\nframes 60\n" +
            "tap " + Crews + "m_crew_part/m_crew_list/m_grid/crew_icon*\nframes 10\nscreen " + Crews + "m_crew_part\n" +
            "tap " + Crews + "m_hero_part/m_grid/crew_icon*\nframes 30\ntap " + Crews + "m_crew_part/m_set_button\nframes 30\ntap " + Crews + "m_confirm_dialog/m_ok_button\nframes 30\n" +
            "tap " + Dialogs + "dialog_*/m_buttons/confirm\nframes 60", data);

        Assert.Contains("\n  m_set_button\n", output.Replace("\r", ""));
        Assert.Contains("game/PutUserCrews(user_hero_id=2001, user_crew_ids=3002_3003) -> 0", output);
        JsonArray crews = ServerState(data)["Crews"].AsArray();
        Assert.Equal(new long[] { 3002, 3003 }, crews.Where(c => (long)c["user_hero_id"] == 2001).Select(c => (long)c["user_crew_id"]).OrderBy(x => x));
        Assert.DoesNotContain(crews, c => (long)c["user_crew_id"] == 3001);
    }

    static JsonNode ServerState(string data)
    {
        return JsonNode.Parse(File.ReadAllText(Path.Combine(data, "server_state.json")));
    }

    static string NewData()
    {
        return Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
    }
}
