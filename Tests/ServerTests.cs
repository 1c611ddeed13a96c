// The errors the client handles on its server traffic, each met during boot from the start with the
// server stand-in run by the test: a res code by its resCodeList state, maintenance, a non-200 status
// and a time-out.
using System;
using System.Linq;
using Xunit;

public class ServerTests : IDisposable
{
    readonly GameServer.Server m_server = new GameServer.Server();

    public ServerTests()
    {
        // The server answers on pool threads, which the test host keeps few of.
        System.Threading.ThreadPool.SetMinThreads(32, 32);
        // Started off the test framework's synchronisation context, so its replies never wait on the test.
        System.Threading.Tasks.Task.Run(() => m_server.Start(0, GameDriver.ProjectRoot)).Wait();
    }

    public void Dispose()
    {
        m_server.Stop();
    }

    string Run(string script)
    {
        return GameDriver.RunPlayer(script, null, "--server", m_server.RootUrl);
    }

    const string Dialog = "start/ui/ui_root/ui_system/anc_center/dialog_*";

    // A fatal res code (state 2) offers a retry that sends the request again; a res code of state 1
    // shows the server's message with OK; maintenance (-4) shows its message, its page and the way
    // back to the title, which boots again.
    [Fact]
    public void ResCodesShowTheirDialogs()
    {
        m_server.FailApi("game/GetUserData", 2, "fatal trouble", 1);
        string fatal = Run("frames 1500\nscreen " + Dialog + "\ntap " + Dialog + "/m_buttons/yes_no_accept\nframes 300");
        Assert.Contains("fatal trouble", fatal);
        Assert.Equal(2, m_server.Calls.Count(c => c.Api == "game/GetUserData"));

        m_server.FailApi("game/GetUserData", 10000, "no such captain", 1);
        string normal = Run("frames 1500\nscreen start/ui/ui_root/ui_dialog");
        Assert.Contains("no such captain", normal);
        Assert.Contains("\"OK\"", normal);

        m_server.FailApi("game/GetUserData", -4, "under maintenance", 1, m_server.WebUrl + "maintenance");
        int roots = m_server.Calls.Count(c => c.Api == "common/GetRootUrls");
        string maintenance = Run("frames 1500\nscreen " + Dialog + "\ntap " + Dialog + "/m_buttons/yes_no_accept\nframes 1500");
        Assert.Contains("under maintenance", maintenance);
        Assert.Contains("\"Details\"", maintenance);
        Assert.Equal(roots + 2, m_server.Calls.Count(c => c.Api == "common/GetRootUrls"));
    }

    // A client older than the server takes is told to update, with the store's page as the way on, and
    // goes no further.
    [Fact]
    public void AnOldClientIsSentToUpdate()
    {
        m_server.Options.RequiredClientVersion = "1.0.300";

        string output = Run("frames 600\nscreen " + Dialog + "\ntap " + Dialog + "/m_buttons/confirm\nframes 30");

        Assert.Contains("A new version is available. Please update.", output);
        Assert.Contains("Application.OpenURL " + m_server.WebUrl + "update", output);
        Assert.DoesNotContain("game/Login(", output);
    }

    // A non-200 status and a reply that does not come in time both offer a retry, which sends the
    // request again (a call answered with a bad status is not among the server's answered calls).
    [Fact]
    public void BadStatusAndTimeOutOfferARetry()
    {
        m_server.Faults.FailStatus("game/GetUserData", 503, 1);
        string status = Run("frames 1500\nscreen " + Dialog + "\ntap " + Dialog + "/m_buttons/*\nframes 300");
        Assert.Contains("\"Retry\"", status);
        Assert.Single(m_server.Calls, c => c.Api == "game/GetUserData");

        m_server.HangApi("game/GetUserData", TimeSpan.FromSeconds(45), 1);
        string timeout = Run("frames 1500\nsleep 33000\nframes 100\nscreen " + Dialog + "\ntap " + Dialog + "/m_buttons/*\nframes 300");
        Assert.Contains("\"Retry\"", timeout);
        Assert.Equal(3, m_server.Calls.Count(c => c.Api == "game/GetUserData"));
    }
}
