// The chat, friends, rankings and the PvP log, run from the start as a player does: from the home island's buttons
// into the chat window, the friend window, the ranking window and the log; and the rules they rest on.
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class SocialTests
{
    const string Main = "start/ui/ui_root/ui_main/anc_center/sim_main_ui/";
    const string Download = "start/ui/ui_root/ui_dialog/anc_center/dialog_*/m_buttons/confirm";
    const string Dialogs = "start/ui/ui_root/ui_dialog/anc_center/";
    // Boot, the download, the day's login bonus closed, and time for the chat to connect.
    const string Island = "wait " + Download + "\nframes 600\n" + GameDriver.Download +
        "wait " + Dialogs + "login_bonus_got_window/m_ok_button\nframes 30\ntap " + Dialogs + "login_bonus_got_window/m_ok_button\nframes 30\n" +
        "tap " + Dialogs + "login_bonus_window/m_window/close\nframes 900\n";
    const string Chat = "start/ui/ui_root/ui_dialog/anc_center/chat_log_window/";
    const string HeroWindow = "start/ui/ui_root/ui_dialog/anc_center/chat_hero_window/";
    const string Friends = "start/ui/ui_root/ui_dialog/anc_center/common_tab_list*/m_bg_root/common_tab_list*/";
    const string Search = Friends + "m_anchors_1/friend_search*/";
    const string ErrorDialog = "start/ui/ui_root/ui_dialog/anc_center/dialog_*/";
    const string LogWindow = "start/ui/ui_root/ui_main/anc_center/common_tab_list(Clone)_full_window/";
    const string Log = LogWindow + "m_bg_root/common_tab_list*/";
    const string Ranking = "start/ui/ui_root/ui_dialog/anc_center/ranking_tab_list*/m_bg_root/ranking_tab_list*/";

    static JsonNode Friend(string data, int userId)
    {
        foreach (JsonNode f in GameDriver.ServerState(data)["Friends"].AsArray())
            if ((int)f["user_id"] == userId) return f;
        return null;
    }

    // The seed player, its server state changed before the run (the state the server keeps in the data
    // folder); the island's chat lesson (a tutorial drama, not these jobs) is done.
    static string PlayerWith(System.Action<JsonNode> change = null)
    {
        string data = GameDriver.NewData();
        GameDriver.RunPlayer("frames 1", data);
        JsonNode state = GameDriver.ServerState(data);
        state["IngameTutorial"] = (long)state["IngameTutorial"] | 1L << 14;
        if (change != null) change(state);
        File.WriteAllText(Path.Combine(data, "server_state.json"), state.ToJsonString());
        return data;
    }

    [Fact]
    public void IslandChatSaysAMessageAndTheFriendWindowAcceptsSearchesAsksAndVisits()
    {
        string data = PlayerWith();
        string output = GameDriver.RunPlayer(Island +
            "tap " + Main + "m_chat_button\nframes 60\n" +
            "tap " + Chat + "m_input\ntype Ahoy from the island\ntap " + Chat + "m_send_button\nframes 120\n" +
            "screen " + Chat + "m_chat_log_list\n" +
            "tap " + Chat + "m_window/close\nframes 30\n" +
            "tap " + Main + "m_tab/m_friend_button\nframes 60\n" +
            "tap " + Friends + "tabs/three/tab_1\nframes 30\n" +
            "tap " + Friends + "m_ui_grid/cell_0/button_0\nframes 60\n" +
            "screen " + Friends + "tabs/three\n" +
            "tap " + Friends + "tabs/three/tab_2\nframes 30\n" +
            "tap " + Search + "m_input\ntype 200003001\ntap " + Search + "m_search_button\nframes 60\n" +
            "screen " + Search + "m_cell_root\ntap " + Search + "m_cell_root/friend_list_cell*/button_0\nframes 60\n" +
            "tap " + ErrorDialog + "m_buttons/confirm\nframes 30\n" +
            "tap " + Friends + "tabs/three/tab_0\nframes 30\n" +
            "tap " + Friends + "m_ui_grid/cell_0/button_1\nframes 1500\n" +
            "screen start/scene", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("chatsv/Chat(category=wg, channel=4, message=Ahoy from the island", output);
        Assert.Contains("[u][Captain][/u][-] [FFFFFF]Ahoy from the island", output);
        Assert.Contains("game/AcceptFriendRequest(user_id=200002) -> 0", output);
        Assert.Contains("(2/21)\"", output);
        Assert.Equal(3, (int)Friend(data, 200002)["status"]);
        // Cora found by her friend code (last played just now), and asked.
        Assert.Contains("m_friend_name \"Cora\"", output);
        Assert.Contains("Minutes", output.Split("> screen ")[3]);
        Assert.Contains("game/RequestFriend(user_id=200003", output);
        Assert.Equal(1, (int)Friend(data, 200003)["status"]);
        Assert.Contains("game/GetUserDataOthers(user_id=", output);
        Assert.Contains("sim_friend", output);
    }

    [Fact]
    public void FriendRulesRefuseAFullListAndAnUnknownCode()
    {
        // Anne already fills a list of one.
        string data = PlayerWith(state => state["FriendMax"] = 1);
        string output = GameDriver.RunPlayer(Island +
            "tap " + Main + "m_tab/m_friend_button\nframes 60\n" +
            "tap " + Friends + "tabs/three/tab_1\nframes 30\n" +
            "tap " + Friends + "m_ui_grid/cell_0/button_0\nframes 60\n" +
            "screen " + ErrorDialog + "\ntap " + ErrorDialog + "m_buttons/system\nframes 30\n" +
            "tap " + Friends + "tabs/three/tab_2\nframes 30\n" +
            "tap " + Search + "m_input\ntype 123456789\ntap " + Search + "m_search_button\nframes 60\n" +
            "screen " + ErrorDialog + "\nscreen " + Search, data);

        Assert.Contains("game/AcceptFriendRequest(user_id=200002) -> 17001", output);
        Assert.Contains("\"[282828]the friend list is full[-]\"", output);
        Assert.Equal(2, (int)Friend(data, 200002)["status"]);
        Assert.Contains("game/SearchFriend(friend_code=123456789) -> 20006", output);
        Assert.Contains("\"[282828]no player with friend code 123456789[-]\"", output);
        Assert.DoesNotContain("friend_list_cell", output);
    }

    // Accepting one of two requests (Bart's, the last to play) keeps the other in the list (the list is built again
    // from new cells).
    [Fact]
    public void FriendRequestsListKeepsTheOtherRequestAfterAnAccept()
    {
        string data = PlayerWith(state => state["Friends"].AsArray().Add(JsonNode.Parse(
            "{ \"user_id\": 200003, \"level\": 15, \"name\": \"Cora\", \"hero_id\": 1004, \"hero_rarity\": 3, \"hero_level\": 25, \"status\": 2, \"last_play_time\": 1 }")));
        string output = GameDriver.RunPlayer(Island +
            "tap " + Main + "m_tab/m_friend_button\nframes 60\n" +
            "tap " + Friends + "tabs/three/tab_1\nframes 30\n" +
            "tap " + Friends + "m_ui_grid/cell_0/button_0\nframes 60\n" +
            "screen " + Friends + "m_ui_grid", data);

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/AcceptFriendRequest(user_id=200002) -> 0", output);
        string list = output.Split("> screen ")[1];
        Assert.Contains("m_friend_name \"Cora\"", list);
        Assert.DoesNotContain("\"Bart\"", list);
    }

    // "Visit" on a friend's row leaves the friend list behind: the friend's island shows with no list over it.
    [Fact]
    public void FriendListClosesForTheVisitedFriendsIsland()
    {
        string output = GameDriver.RunPlayer(Island +
            "tap " + Main + "m_tab/m_friend_button\nframes 60\n" +
            "tap " + Friends + "m_ui_grid/cell_0/button_1\nframes 900\nscreen start/ui", PlayerWith());

        string screen = output.Substring(output.LastIndexOf("> screen start/ui"));
        Assert.Contains("m_player_name \"Anne\"", screen);
        Assert.DoesNotContain("common_tab_list", screen);
    }

    // The friend code field takes nine digits only: letters typed into it are left out.
    [Fact]
    public void FriendCodeFieldTakesNineDigitsOnly()
    {
        string output = GameDriver.RunPlayer(Island +
            "tap " + Main + "m_tab/m_friend_button\nframes 60\n" +
            "tap " + Friends + "tabs/three/tab_2\nframes 30\n" +
            "tap " + Search + "m_input\ntype 2000ab03001-77\ntap " + Search + "m_search_button\nframes 60\n" +
            "screen " + Search + "m_cell_root", PlayerWith());

        Assert.DoesNotContain("[Exception]", output);
        Assert.Contains("game/SearchFriend(friend_code=200003001) -> 0", output);
        Assert.Contains("m_friend_name \"Cora\"", output);
    }

    [Fact]
    public void ChatChannelsKeepTheirOwnTalkALinkedHeroShowsAndAHiddenPlayerIsNotShown()
    {
        string output = GameDriver.RunPlayer(Island +
            "tap " + Main + "m_chat_button\nframes 60\n" +
            "tap " + Chat + "m_input\ntype Ahoy channel four\ntap " + Chat + "m_send_button\nframes 120\n" +
            "tap " + Chat + "m_chanel_list/m_ui_grid/chat_channel_toggle*[2]/m_toggle\nframes 120\n" +
            "screen " + Chat + "tabs\nscreen " + Chat + "m_chat_log_list\n" +
            "tap " + Chat + "tabs/all\nframes 10\nscreen " + Chat + "m_chat_log_list\n" +
            "tap " + Chat + "m_chat_log_list/m_ui_grid/chat_log_cell*[1]/chat_button_cell*/button\nframes 60\n" +
            "screen " + HeroWindow + "\ntap " + HeroWindow + "m_window/close\nframes 30\n" +
            "tap " + Chat + "m_chat_log_list/m_ui_grid/chat_log_cell*/chat_touch_cell*\nframes 60\n" +
            "tap start/ui/ui_root/ui_dialog/anc_center/chat_friend_window/m_bracklist_button\nframes 30\n" +
            "tap " + ErrorDialog + "m_buttons/confirm\nframes 30\n" +
            "screen " + Chat + "m_chat_log_list", PlayerWith());

        Assert.Contains("chatsv/ChatGroupRoomCreate(channel=2, ", output);
        string[] screens = output.Split("> screen ");
        Assert.Contains("\"Chat Channel Tab 2\"", screens[1]);
        Assert.Contains("label \"Chat All Tab\"", screens[1]);
        Assert.DoesNotContain("Ahoy channel four", screens[2]);
        Assert.Contains("[Anne]", screens[3]);
        // Anne's linked hero, with its skill.
        Assert.Contains("m_name \"Finn\"", screens[4]);
        Assert.Contains("Broadside", screens[4]);
        Assert.Contains("game/GetProfile(user_id=200001)", output);
        Assert.DoesNotContain("chat_log_cell", screens[5]);
    }

    [Fact]
    public void RankingListsThisWeekAndLastWeekByRankWithThePlayersOwnRowPinned()
    {
        string output = GameDriver.RunPlayer(Island +
            "tap " + Main + "m_tab/m_ranking_button\nframes 60\n" +
            "screen " + Ranking + "lists/total\nscreen " + Ranking + "tabs\n" +
            "tap " + Ranking + "tabs/tab_3\nframes 30\nscreen " + Ranking + "lists/prev\nscreen " + Ranking + "m_sort_button");

        Assert.Contains("game/GetUserRanking(top_num=0, ranking_id=1) -> 0", output);
        string[] screens = output.Split("> screen ");
        string list = screens[1];
        int cora = list.IndexOf("\"Cora\""), anne = list.IndexOf("\"Anne\""), bart = list.IndexOf("\"Bart\""), me = list.IndexOf("\"Captain\"");
        Assert.True(cora > 0 && cora < anne && anne < bart && bart < me, list);
        // The player's row, pinned under the list, has the player's frame and rank.
        string pinned = list.Substring(list.IndexOf("player_node"));
        Assert.Contains("m_player_cell_frame", pinned);
        Assert.Contains("m_rank \"4\"", pinned);
        // Last week's ranking (the seed's): its tab opens it, the player's row pinned.
        Assert.Contains("tab_3 *", screens[2]);
        string prev = screens[3];
        int anne1 = prev.IndexOf("\"Anne\""), me1 = prev.IndexOf("\"Captain\""), cora1 = prev.IndexOf("\"Cora\"");
        Assert.True(anne1 > 0 && anne1 < me1 && me1 < cora1, prev);
        Assert.Contains("m_rank \"2\"", prev.Substring(prev.IndexOf("player_node")));
        // The sort conditions show only when the sort button is pressed.
        Assert.Contains("m_sort_title \"Weekly Plunder\"", screens[4]);
        Assert.DoesNotContain("m_filter_button_prefab", screens[4]);
    }

    // The rewards tab: each reward's ranks (one rank, or from and to), and the player's own rank.
    [Fact]
    public void RankingRewardsTabShowsTheRanksOfEachReward()
    {
        string output = GameDriver.RunPlayer(Island +
            "tap " + Main + "m_tab/m_ranking_button\nframes 60\ntap " + Ranking + "tabs/tab_2\nframes 60\n" +
            "screen " + Ranking + "lists/reward");

        Assert.DoesNotContain("[Exception]", output);
        string screen = output.Substring(output.IndexOf("> screen "));
        Assert.Matches("m_item_name1 \"Captain's Contract×3\"\\s+m_item_name2\\s+m_rank \"Rank 1\"", screen);
        Assert.Contains("m_rank \"Rank 2～Rank 10\"", screen);
        Assert.Matches("\\n  m_rank \"Rank 4\"", screen);
    }

    [Fact]
    public void PvPLogShowsARaidOnTheIslandSendsAFriendRequestAndTakesRevenge()
    {
        string data = PlayerWith();
        string output = GameDriver.RunPlayer(Island +
            "tap " + Main + "m_pvp_button/m_log_button\nframes 60\n" +
            "tap " + Log + "m_ui_grid/log_cell*\nframes 30\n" +
            "screen " + Log + "m_ui_grid\n" +
            "tap " + Log + "m_ui_grid/log_cell*/m_button_friend\nframes 60\n" +
            "tap " + ErrorDialog + "m_buttons/confirm\nframes 30\n" +
            "tap " + Log + "tabs/two/tab_1\nframes 30\nscreen " + Log + "m_center_label\n" +
            "tap " + Log + "tabs/two/tab_0\nframes 30\ntap " + Log + "m_ui_grid/log_cell*/m_button_revenge\nframes 60\n" +
            "screen " + Dialogs + "sortie_select_window/m_caption\nscreen " + LogWindow + "\ntap " + Dialogs + "sortie_select_window/m_start_button\nframes 600", data);

        Assert.DoesNotContain("[Exception]", output);
        string[] screens = output.Split("> screen ");
        // Cora's raid: her name, the gold and food taken, her hero (the opened cell).
        Assert.Contains("m_name \"Cora\"", screens[1]);
        Assert.Contains("300\"", screens[1]);
        Assert.Contains("m_level \"Lv 25\"", screens[1]);
        Assert.Contains("game/RequestFriend(user_id=200003, req_place=4) -> 0", output);
        Assert.Equal(1, (int)Friend(data, 200003)["status"]);
        Assert.Contains("m_center_label \"Log No Atk Log Msg\"", screens[2]);
        // Revenge on Cora: the log closes (its new raid read) for the revenge's sortie, whose battle is with her.
        Assert.Contains("m_caption \"Sortie Select Revenge Cora\"", screens[3]);
        Assert.Contains("no active object", screens[4]);
        Assert.Contains("game/OpenPvPLog(read_ids=9001) -> 0", output);
        Assert.Contains("game/StartPvPBattle(user_id=200003) -> 0", output);
        Assert.Equal(0, (int)GameDriver.ServerState(data)["PvP"]["DefenceLogs"][0]["is_new"]);
    }

    // The login bonus comes once a game day: the first island of the day gives the calendar's next day;
    // a client that asks again the same day (its own check moved back a day) gets nothing from the server.
    [Fact]
    public void LoginBonusComesOnceAGameDay()
    {
        string data = PlayerWith();
        string first = GameDriver.RunPlayer(Island, data);

        Assert.Contains("game/GetLoginBonus() -> 0", first);
        Assert.Equal(1, (int)GameDriver.ServerState(data)["LoginBonus"]["ReceivedDays"]);

        string prefsFile = Path.Combine(data, "PlayerPrefs.json");
        JsonNode prefs = JsonNode.Parse(File.ReadAllText(prefsFile));
        prefs["LOGIN_BONUS_TIME"] = System.DateTime.Parse((string)prefs["LOGIN_BONUS_TIME"]).AddDays(-1).ToString();
        File.WriteAllText(prefsFile, prefs.ToJsonString());
        string again = GameDriver.RunPlayer("wait " + Main + "m_chat_button\nframes 300\nscreen " + Dialogs, data);

        Assert.Contains("game/GetLoginBonus() -> 0", again);
        Assert.DoesNotContain("login_bonus", again.Split("> screen ")[1]);
        Assert.Equal(1, (int)GameDriver.ServerState(data)["LoginBonus"]["ReceivedDays"]);
    }

    // The chat's poll refused (its key gone): no dialog stops the island, the client polls again (a
    // refusal is a completed request, so the retries never add up to a new entry) and, once the server
    // answers, goes on with the same entry.
    [Fact]
    public void ChatPollRefusedIsRetriedQuietly()
    {
        GameServer.Server server = new GameServer.Server();
        System.Threading.ThreadPool.SetMinThreads(32, 32);
        System.Threading.Tasks.Task.Run(() => server.Start(0, GameDriver.ProjectRoot)).Wait();
        try
        {
            server.FailApi("chatsv/Chat", 1801, "chat key expired", 2);
            string output = GameDriver.RunPlayer(Island + "frames 1200\nscreen " + Dialogs, null, "--server", server.RootUrl);

            // Two polls refused, each retried (the retry count stays at 1); a third answered.
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(output, "\\[CHAT\\].*:1\n").Count);
            Assert.True(server.Calls.Count(c => c.Api == "chatsv/Chat") >= 3, output);
            Assert.Single(server.Calls, c => c.Api == "chat/ChatEntry");
            Assert.DoesNotContain("dialog_", output.Split("> screen ")[1]);
        }
        finally
        {
            server.Stop();
        }
    }
}
