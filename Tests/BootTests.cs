// The boot job, run from the start as a player does: a new device registers, logs in, reads the base
// and user data and is offered the download; a returning device logs in with the account it saved.
using System.Linq;
using Xunit;

public class BootTests
{
    [Fact]
    public void NewDeviceRegistersLogsInAndIsAskedForTheDownload()
    {
        string output = GameDriver.RunPlayer("frames 1500\nscreen start/ui/ui_root/ui_dialog");

        Assert.DoesNotContain("[Exception]", output);
        int regist = output.IndexOf("game/RegistAccount(");
        int login = output.IndexOf("game/Login(account_id=acc");
        int userData = output.IndexOf("game/GetUserData()");
        Assert.True(regist > 0 && login > regist && userData > login, output);
        Assert.Contains("of data now?", output);
    }

    // The tracking through the start: the login's key starts deltaDNA, the gameStarted event carries the
    // player's figures (sent once the user data is read), Noah's banner shows, and each window opened is told.
    [Fact]
    public void TrackingStartsAtLoginWithThePlayersFiguresAndTellsTheWindowsOpened()
    {
        const string Dialogs = "start/ui/ui_root/ui_dialog/anc_center/";
        string output = GameDriver.RunPlayer("frames 1500\n" + GameDriver.Download + "frames 300\n" +
            "wait " + Dialogs + "login_bonus_got_window/m_ok_button");

        int start = output.IndexOf("DDNA.StartSDK 00000000000000000000000000000000 user acc100001");
        int userData = output.IndexOf("game/GetUserData() -> 0");
        int started = output.IndexOf("DDNA.RecordEvent gameStarted ");
        Assert.True(start > output.IndexOf("game/Login(") && userData > start && started > userData, output);
        Assert.Contains("\"totalCoins\":5000,\"totalGems\":100,", output);
        Assert.Contains("\"userLevel\":1,", output);
        Assert.Contains("\"gameUserId\":100001}", output);
        Assert.Contains("Noah.ShowBannerView BANNER_300_100", output);
        Assert.Contains("\"UIName\":\"login_bonus_window\",\"UIAction\":\"View\"", output);
    }

    [Fact]
    public void ReturningDeviceLogsInWithoutRegistering()
    {
        string data = GameDriver.NewData();
        GameDriver.RunPlayer("frames 1500", data);

        string output = GameDriver.RunPlayer("frames 1500", data);

        Assert.DoesNotContain("game/RegistAccount(", output);
        Assert.Contains("game/Login(account_id=acc", output);
    }

    // Login takes only the device that registered the account, or the hash its transfer password gave: another
    // device that saved the account's id is refused (no data is read) until it brings that hash.
    [Fact]
    public void LoginTakesOnlyTheRegisteringDeviceOrTheTransferHash()
    {
        string data = GameDriver.NewData();
        GameDriver.RunPlayer("frames 300", data);
        string state = System.IO.Path.Combine(data, "server_state.json");
        System.IO.File.WriteAllText(state, System.IO.File.ReadAllText(state).Replace("\"TransferHash\":\"\"", "\"TransferHash\":\"" + LoginUtil.CreateHash("secret1") + "\""));
        string prefs = System.IO.Path.Combine(data, "PlayerPrefs.json");
        System.Text.Json.Nodes.JsonNode device = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(prefs));
        device["__uuid__"] = "OTHER-DEVICE";
        foreach (string hash in new[] { "", LoginUtil.CreateHash("secret2"), LoginUtil.CreateHash("secret1") })
        {
            device["account_hash"] = hash;
            System.IO.File.WriteAllText(prefs, device.ToJsonString());
            string output = GameDriver.RunPlayer("frames 300", data);

            bool transferred = hash == LoginUtil.CreateHash("secret1");
            Assert.Contains("game/Login(account_id=acc100001", output);
            Assert.Equal(transferred, output.Contains("game/GetBaseData("));
            Assert.Equal(!transferred, output.Contains(") -> 201 "));
        }
    }

    // Terms renewed since the last consent: the game waits on the terms dialog, whose accept sends
    // the consent before the base data is read.
    [Fact]
    public void RenewedTermsWaitForTheConsent()
    {
        string data = GameDriver.NewData();
        GameDriver.RunPlayer("frames 1500", data);
        string state = System.IO.Path.Combine(data, "server_state.json");
        System.IO.File.WriteAllText(state, System.IO.File.ReadAllText(state).Replace("\"KiyakuConsent\":1", "\"KiyakuConsent\":0"));

        string output = GameDriver.RunPlayer("frames 900\nscreen start/ui/ui_root/ui_dialog\ntap start/ui/ui_root/ui_dialog/anc_center/dialog_policy/m_buttons/accept\nframes 600", data);

        Assert.Contains("\"The Terms of Service have been updated\"", output);
        int consent = output.IndexOf("game/ConcentToKiyaku() -> 0");
        Assert.True(consent > output.IndexOf("\"The Terms of Service have been updated\"") && output.IndexOf("game/GetUserData()") > consent, output);
    }

    // A new account has not agreed to the terms: they come first, under the first-time caption; "Read the
    // terms" opens the terms address in a web view, and the accept sends the consent.
    [Fact]
    public void NewAccountIsAskedToAcceptTheTerms()
    {
        string output = GameDriver.RunPlayer("frames 900\nscreen start/ui/ui_root/ui_dialog\n" +
            "tap start/ui/ui_root/ui_dialog/anc_center/dialog_policy/m_buttons/check\nframes 10\n" + GameDriver.Terms + "frames 100", null, "--new-account");

        Assert.Contains("m_title_label \"Terms of Service\"", output);
        Assert.Contains("/web/kiyaku", output.Substring(output.IndexOf("WebViewObject.LoadURL")));
        Assert.Contains("game/ConcentToKiyaku() -> 0", output);
    }

    // A new account's first question after the terms, on the boot that made it: bring data over. A wrong transfer
    // password is refused with the server's message; the right one takes the account over and boots again as it.
    [Fact]
    public void AccountTransferNeedsTheAccountsPassword()
    {
        const string Window = "start/ui/ui_root/ui_dialog/anc_center/transfer_window/";
        const string Yes = "start/ui/ui_root/ui_dialog/anc_center/dialog_*/m_buttons/no_yes_accept";
        string script = "frames 900\n" + GameDriver.Terms + "wait " + Yes + "\ntap " + Yes + "\nframes 30\n" +
            "tap " + Window + "m_account_id\ntype acc100001\ntap " + Window + "m_password\ntype {0}\ntap " + Window + "m_ok_button\nframes 600\nscreen";

        string wrong = GameDriver.RunPlayer(string.Format(script, "secret2"), NewAccountWithTransferPassword("secret1"));
        string right = GameDriver.RunPlayer(string.Format(script, "secret1"), NewAccountWithTransferPassword("secret1"));

        Assert.Contains("common/AccountTransfer(account_id=acc100001", wrong);
        Assert.Contains("\"[282828]no account with this id and password[-]\"", wrong);
        int transfer = right.IndexOf("common/AccountTransfer(account_id=acc100001");
        Assert.True(transfer > 0 && right.IndexOf("game/Login(account_id=acc100001, uuid=", transfer) > transfer, right);
        Assert.Contains("hash=" + LoginUtil.CreateHash("secret1"), right.Substring(right.IndexOf("game/Login(", transfer)));
    }

    // Only the boot that made the account asks about bringing data over: a later boot of the same new account goes on
    // with the intro.
    [Fact]
    public void TransferQuestionComesOnlyOnTheBootThatMadeTheAccount()
    {
        const string Question = "start/ui/ui_root/ui_dialog/anc_center/dialog_*/m_buttons/no_yes_accept";
        string data = GameDriver.NewData();
        string first = GameDriver.RunPlayer("frames 900\n" + GameDriver.Terms + "wait " + Question + "\nframes 10", data, "--new-account");
        string later = GameDriver.RunPlayer("frames 900", data);

        Assert.DoesNotContain("NotifyTutorialPhase", first);
        Assert.Contains("game/NotifyTutorialPhase(phase=1) -> 0", later);
    }

    // A data folder whose server holds a new account (not registered yet) with a transfer password.
    static string NewAccountWithTransferPassword(string password)
    {
        string data = GameDriver.NewData();
        System.Text.Json.Nodes.JsonNode seed = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(GameDriver.ProjectRoot, "stubs", "GameServer", "Data", "new_account.json")));
        seed["TransferHash"] = LoginUtil.CreateHash(password);
        System.IO.Directory.CreateDirectory(data);
        System.IO.File.WriteAllText(System.IO.Path.Combine(data, "server_state.json"), seed.ToJsonString());
        return data;
    }

    // A new player who reached the name input (intro phase 12) names the captain: the server takes the
    // name and the intro goes on to its last download.
    [Fact]
    public void NameInputNamesTheCaptain()
    {
        const string Input = "start/scene/user_name_input/";
        string data = GameDriver.NewData();
        GameDriver.RunPlayer("frames 300", data, "--new-account");
        string state = System.IO.Path.Combine(data, "server_state.json");
        System.IO.File.WriteAllText(state, System.Text.RegularExpressions.Regex.Replace(System.IO.File.ReadAllText(state), "\"IntroTutorial\":\\d+", "\"IntroTutorial\":12"));

        string output = GameDriver.RunPlayer("frames 1500\n" + GameDriver.Terms + GameDriver.Download + "wait " + Input + "m_name_input\n" +
            "tap " + Input + "m_name_input\ntype Anne\ntap " + Input + "m_ok_button\nframes 60", data);

        int name = output.IndexOf("game/InputUserName(name=Anne) -> 0");
        Assert.True(name > 0 && output.IndexOf("game/NotifyTutorialPhase(phase=13)") > name, output);
    }

    // On a device's first start the optional dialog gives the size of what it offers (the story dramas), not that
    // and the size of the forced download before it.
    [Fact]
    public void OptionalDownloadGivesTheSizeOfWhatItOffers()
    {
        const string Dialog = "start/ui/ui_root/ui_dialog/anc_center/dialog_*";
        string output = GameDriver.RunPlayer("frames 1500\nwait " + Dialog + "/m_buttons/confirm\ntap " + Dialog + "/m_buttons/confirm\n" +
            "wait " + Dialog + "/m_buttons/no_yes_deny\nscreen " + Dialog + "/m_text");

        string chapter = System.IO.Path.Combine(GameDriver.ProjectRoot, "Assets/Download/Data/Drama/English/main/chapter01");
        long size = new[] { "captain_joins", "ember_sea", "q105_end", "q107_end" }.Sum(name => new System.IO.FileInfo(System.IO.Path.Combine(chapter, name + ".txt")).Length);
        Assert.Contains("m_text \"[282828]Download " + DownloadMain.ConvertFileSize(size) + " of data?", output);
    }

    // The boot's downloads: the forced one (one button; its close button does not put it off) brings what the boot and the island need; on the
    // optional one, "Download now" fetches the rest, "Later" and the back key (the window's close) go on to the
    // island without it; "don't ask again" with "Later" skips the dialog from then on.
    [Fact]
    public void DownloadDialogRepliesDecideTheDownload()
    {
        const string Dialog = "start/ui/ui_root/ui_dialog/anc_center/dialog_*";
        const string Forced = "frames 1500\ntap " + Dialog + "/m_window/close\nframes 30\ntap " + Dialog + "/m_buttons/confirm\nwait " + Dialog + "/m_buttons/no_yes_deny\n";
        const string Island = "\nwait start/ui/ui_root/ui_dialog/anc_center/login_bonus_got_window/m_ok_button";
        foreach (var (reply, fetched) in new[] {
            ("tap " + Dialog + "/m_buttons/no_yes_deny", true),
            ("tap " + Dialog + "/m_buttons/no_yes_accept", false),
            ("key back", false) })
        {
            string data = GameDriver.NewData();
            string output = GameDriver.RunPlayer(Forced + reply + Island, data);
            string downloads = System.IO.Path.Combine(data, "Downloads", "Assets", "Download", "Data");
            Assert.DoesNotContain("[Exception]", output);
            Assert.Contains("game/GetLoginBonus() -> 0", output);
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(downloads, "Localization_AssetBundle.txt.unity3d")), output);
            Assert.Equal(fetched, System.IO.File.Exists(System.IO.Path.Combine(downloads, "Drama", "English", "main", "chapter01", "captain_joins.txt.unity3d")));
        }

        string noMore = GameDriver.NewData();
        GameDriver.RunPlayer(Forced + "tap " + Dialog + "/m_check_box\ntap " + Dialog + "/m_buttons/no_yes_accept\nframes 300", noMore);
        string again = GameDriver.RunPlayer("frames 1500\nscreen\nwait start/scene/sim\nscreen start/scene", noMore);
        Assert.DoesNotContain("Download now", again);
        Assert.Contains("\n  sim\n", again);
    }
    // Content changed on the server since the device stored it (each stored file's MD5 in the version file
    // stale) is downloaded again once: the next start finds it current and asks nothing.
    [Fact]
    public void ContentUpdatedSinceIsDownloadedOnce()
    {
        string data = GameDriver.NewData();
        GameDriver.RunPlayer("frames 1500\n" + GameDriver.Download + "frames 300", data);
        string versions = System.IO.Path.Combine(data, "Downloads", "VersionAssetBundleFiles.txt");
        System.IO.File.WriteAllLines(versions, System.IO.File.ReadAllLines(versions).Select(l => l.Split(':')[0] + ":0:0"));

        string update = GameDriver.RunPlayer("frames 600\n" + GameDriver.Download + "frames 300", data);
        string next = GameDriver.RunPlayer("frames 600\nscreen start/ui/ui_root/ui_dialog", data);

        Assert.DoesNotContain("! no active object", update);
        Assert.DoesNotContain("dialog_", next.Split("> screen ")[1]);
    }
}
