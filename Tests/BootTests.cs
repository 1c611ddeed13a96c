// The boot job, run from the start as a player does: a new device registers, logs in, reads the base
// and user data and is offered the download; a returning device logs in with the account it saved.
using Xunit;

public class BootTests
{
    const string DownloadNow = "start/ui/ui_root/ui_dialog/anc_center/dialog_*/m_buttons/no_yes_deny";

    [Fact]
    public void NewDeviceRegistersLogsInAndIsOfferedTheDownload()
    {
        string output = GameDriver.RunPlayer("frames 1500\nscreen start/ui/ui_root/ui_dialog");

        Assert.DoesNotContain("[Exception]", output);
        int regist = output.IndexOf("game/RegistAccount(");
        int login = output.IndexOf("game/Login(account_id=acc");
        int userData = output.IndexOf("game/GetUserData()");
        Assert.True(regist > 0 && login > regist && userData > login, output);
        Assert.Contains("\"Download now\"", output);
    }

    [Fact]
    public void ReturningDeviceLogsInWithoutRegistering()
    {
        string data = NewData();
        GameDriver.RunPlayer("frames 1500", data);

        string output = GameDriver.RunPlayer("frames 1500", data);

        Assert.DoesNotContain("game/RegistAccount(", output);
        Assert.Contains("game/Login(account_id=acc", output);
    }

    // The download dialog's replies: "Download now" fetches the content, "Later" and the back key
    // (the window's close) do not; "don't ask again" with "Later" skips the dialog from then on.
    [Fact]
    public void DownloadDialogRepliesDecideTheDownload()
    {
        const string Dialog = "start/ui/ui_root/ui_dialog/anc_center/dialog_*";
        foreach (var (script, fetched) in new[] {
            (Dialog + "/m_buttons/no_yes_deny", true),
            (Dialog + "/m_buttons/no_yes_accept", false) })
        {
            string data = NewData();
            GameDriver.RunPlayer("frames 1500\ntap " + script + "\nframes 2500", data);
            Assert.Equal(fetched, System.IO.File.Exists(System.IO.Path.Combine(data, "Downloads", "Assets", "Download", "Data", "Localization_AssetBundle.txt.unity3d")));
        }

        string back = NewData();
        string output = GameDriver.RunPlayer("frames 1500\nkey back\nframes 100", back);
        Assert.Contains("Localization_AssetBundle.txt is not downloaded", output);

        string noMore = NewData();
        GameDriver.RunPlayer("frames 1500\ntap " + Dialog + "/m_check_box\ntap " + Dialog + "/m_buttons/no_yes_accept\nframes 300", noMore);
        string again = GameDriver.RunPlayer("frames 1500\nscreen", noMore);
        Assert.DoesNotContain("Download now", again);
    }

    static string NewData()
    {
        return System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
    }
}
