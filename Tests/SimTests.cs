// The home island job, run from the start as a player does: after boot and the download the island
// shows the seed player's buildings, ships and values, the day's login bonus, and its own actions
// reach the server.
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

public class SimTests
{
    const string DownloadNow = "tap start/ui/ui_root/ui_dialog/anc_center/dialog_*/m_buttons/no_yes_deny\n";
    const string Dialogs = "start/ui/ui_root/ui_dialog/anc_center/";
    const string Param = "start/ui/ui_root/ui_main/anc_center/common_pl_parameter(Clone)";
    const string Island = "start/scene/sim/";

    // Boot, download and the island: the login bonus (received, then closed), the seed player's
    // figures and landmarks; a tap on the gold ship's icon collects its gold, which the server keeps.
    [Fact]
    public void IslandShowsThePlayerAndCollectsGold()
    {
        string data = NewData();
        string output = GameDriver.RunPlayer("frames 1500\n" + DownloadNow + "frames 300\n" +
            "screen " + Dialogs + "\n" +
            "tap " + Dialogs + "login_bonus_got_window/m_ok_button\nframes 30\n" +
            "tap " + Dialogs + "login_bonus_window/m_window/close\nframes 30\n" +
            "screen " + Param + "\nscreen " + Island + "_sim_homeport_islandbase_01_(Clone)\n" +
            "tap " + Island + "m_icon_manager/sim_icon(Clone)[2]\nframes 60\n" +
            "screen " + Param, data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/GetLoginBonus() -> 0", output);
        Assert.Contains("m_got_item_text \"Training Manual×1\"", output);
        Assert.Contains("m_pl_name \"Captain\"", output);
        Assert.Contains("m_level_value \"Lv 1\"", output);
        Assert.Contains("m_gem_now \"100\"", output);
        Assert.Contains("_sim_headquarters_01_(Clone) *", output);
        Assert.Contains("_sim_gold_ship_01_(Clone) *", output);
        int before = output.IndexOf("m_gold_now \"5,000\"");
        int after = output.IndexOf("m_gold_now \"6,000\"");
        Assert.True(before > 0 && after > before, output);
        Assert.Contains("game/CollectResources(user_product_id=1, value=1000", output);
        Assert.Equal(6000, (int)ServerState(data)["Param"]["gold"]);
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
