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
        string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
        GameDriver.RunPlayer("frames 1500", data);

        string output = GameDriver.RunPlayer("frames 1500", data);

        Assert.DoesNotContain("game/RegistAccount(", output);
        Assert.Contains("game/Login(account_id=acc", output);
    }
}
