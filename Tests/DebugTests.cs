// The debug job: the IMGUI debug overlay on the resident root and its pages, from the start; an
// in-game integration test scene run by its TestRunner through Player's --tests; the rules of the
// test helpers the game's code holds.
using System;
using UnityEngine;
using UnityTest;
using Xunit;

public class DebugTests
{
    // The screen's IMGUI part after each "screen" command of a run.
    static string[] Screens(string output)
    {
        string[] parts = output.Split("> screen");
        return parts[1..];
    }

    [Fact]
    public void OverlayOpensEachPageAndGoesBack()
    {
        string output = GameDriver.RunPlayer(string.Join("\n",
            "frames 30", "press DEBUG", "frames 1", "screen start/debug",
            "press Battle", "frames 1", "press OCEAN : None", "frames 1", "screen start/debug", "press Back",
            "press LOG View", "frames 1", "press   >  ", "frames 1", "screen start/debug", "press Back",
            "press A/B Test", "frames 1", "screen start/debug", "press Back",
            "press Close", "frames 1", "screen start/debug"));

        Assert.DoesNotContain("[Exception]", output);
        string[] s = Screens(output);
        Assert.Equal(5, s.Length);
        Assert.Contains("button Battle", s[0]);
        Assert.Contains("button LOG View", s[0]);
        Assert.Contains("button A/B Test", s[0]);
        // A press of the ocean button moves to the next ocean.
        Assert.Contains("button OCEAN : 01_01", s[1]);
        Assert.Contains("button Back", s[1]);
        // The log view's "  >  " (its spaces are the button's text) turns to the warnings.
        Assert.Contains("------- Log[ Warning ] -------", s[2]);
        Assert.Contains("Debug A/B Group - NO GROUP", s[3]);
        Assert.Contains("button DEBUG", s[4]);
        Assert.DoesNotContain("button Battle", s[4]);
    }

    // A debug build's start: the scene picker offers its servers (dev-local is the saved server, the
    // stand-in here) and Start boots the game, which registers and logs in there.
    [Fact]
    public void DebugStartPicksTheServerAndBoots()
    {
        string output = GameDriver.RunPlayer("frames 30\nscreen start_debug/scene\npress dev-local\npress Start\nframes 900", null, "--scene", "start_debug");

        Assert.Contains("grid localhost", output);
        Assert.Contains("button clear_account", output);
        int start = output.IndexOf("> press Start");
        Assert.True(start > 0 && output.IndexOf("game/RegistAccount(") > start, output);
        Assert.Contains("game/Login(account_id=acc", output);
    }

    // The picker's "account" entry registers a debug account on the picked server, saves it and boots as it;
    // pressed again on the device that holds that account, it makes a new one with its own user id and friend
    // code (the one before stays among the other players).
    [Fact]
    public void DebugAccountRegistersAndBootsAsIt()
    {
        string data = GameDriver.NewData();
        const string Account = "frames 30\npress dev-local\npress account\nframes 900";
        string output = GameDriver.RunPlayer(Account, data, "--scene", "start_debug");

        int regist = output.IndexOf("dbg/DbgRegistAccount(");
        Assert.True(regist > 0 && output.IndexOf("game/Login(account_id=acc100001", regist) > regist, output);

        string again = GameDriver.RunPlayer(Account, data, "--scene", "start_debug");

        regist = again.IndexOf("dbg/DbgRegistAccount(");
        Assert.True(regist > 0 && again.IndexOf("game/Login(account_id=acc100002", regist) > regist, again);
        Assert.Equal(100002001, (int)GameDriver.ServerState(data)["FriendCode"]);
    }

    // Start boots on the server picked in the picker: "free" (its saved address) names a second server.
    [Fact]
    public void DebugStartBootsOnThePickedServer()
    {
        GameServer.Server second = new GameServer.Server();
        System.Threading.Tasks.Task.Run(() => second.Start(0, GameDriver.ProjectRoot)).Wait();
        try
        {
            string data = GameDriver.NewData();
            System.IO.Directory.CreateDirectory(data);
            System.IO.File.WriteAllText(System.IO.Path.Combine(data, "PlayerPrefs.json"), "{\"free_adress\":\"" + second.RootUrl + "\"}");
            string output = GameDriver.RunPlayer("frames 30\npress free\npress Start\nframes 900", data, "--scene", "start_debug");

            Assert.DoesNotContain("game/Login(", output);
            Assert.Contains(second.Calls, c => c.Api == "game/Login");
        }
        finally
        {
            second.Stop();
        }
    }

    // Runs a test scene on a new device that has downloaded the game's content first, as in the editor.
    static string RunTestScene(string scene)
    {
        string data = GameDriver.NewData();
        GameDriver.RunPlayer("frames 1500\n" + GameDriver.Download + "frames 1500", data);
        return GameDriver.RunPlayer("", data, "--tests", scene);
    }

    // The ship upgrade scene, on a device that has the game's content (as in the editor, where it is
    // local): each test logs in with a debug account (on the stand-in, never the test server address
    // the code names), accepts the new account's terms and reaches the island; the upgrade test's
    // request upgrades the player's ship on the server and passes, as does the immediate build's, at the level
    // the upgrade gave.
    [Fact]
    public void RunnerRunsATestSceneAndReportsEachTest()
    {
        string output = RunTestScene("ShipUpgrade");

        int regist = output.IndexOf("[server] dbg/DbgRegistAccount(");
        Assert.True(regist >= 0 && output.IndexOf("[server] game/ConcentToKiyaku() -> 0") > regist, output);
        Assert.Contains("[server] game/UpgradeUserShip(", output);
        Assert.Contains("TestRunner: PASS ShipUpgradeTest", output);
        Assert.Contains("TestRunner: PASS ShipUpgradeImmediateTest", output);
        Assert.Contains("TestRunner: done: 6 tests,", output);
    }

    // The drama scene on the downloaded content: the drama files and texts, each quest's dramas, and the
    // gauge animation on the header's coin and food gauges (anc_top_left/root_resource_*) all pass.
    [Fact]
    public void DramaSceneTestsPassOnTheContent()
    {
        string output = RunTestScene("Drama");

        Assert.Contains("TestRunner: PASS GaugeAnimationTest4Integration", output);
        Assert.Contains("TestRunner: done: 4 tests, 4 passed, 0 failed, 0 timed out", output);
    }

    // The tutorial scene on the downloaded content: the debug account the test registers was not made by the
    // boot's login, so the intro skips the transfer question, and its first phase there, the tutorial's
    // download, ends with no input, as Mantis3471 (its monkey removed) waits for.
    [Fact]
    public void TutorialSceneTestPassesOnTheContent()
    {
        string output = RunTestScene("Tutorial");

        int download = output.IndexOf("game/NotifyTutorialPhase(phase=1) -> 0");
        Assert.True(download > 0 && output.IndexOf("TestRunner: PASS Mantis3471", download) > download, output);
        Assert.Contains("TestRunner: done: 1 tests, 1 passed, 0 failed, 0 timed out", output);
    }

    // TestNetWorkAccessor.ExtendTime and TestWaitForSeconds give the running test more time for its
    // server calls; with no test running they change nothing. The debug menus lay out on a 960x640
    // base screen scaled by the smaller ratio, and DebugManager's grid cells divide the real screen.
    [Fact]
    public void HelpersExtendTheRunningTestAndLayOutOnTheScreen()
    {
        GameDriver.Start();
        GameObject runner = new GameObject("tests");
        GameObject test = new GameObject("t");
        test.transform.parent = runner.transform;
        TestComponent component = test.AddComponent<TestComponent>();
        component.timeout = 5f;
        runner.AddComponent<TestRunner>();
        EngineHost.Frames(2);

        TestNetWorkAccessor.ExtendTime(2f);
        TestNetWorkAccessor.TestWaitForSeconds(3f);
        Assert.Equal(10f, component.timeout);
        UnityEngine.Object.DestroyImmediate(runner);
        TestNetWorkAccessor.ExtendTime(2f);
        Assert.Equal(10f, component.timeout);

        DebugManager manager = new GameObject("debug").AddComponent<DebugManager>();
        Assert.Equal(new Rect(284, 160, 284, 80), manager.GetRectBasedOnScreenSize(4, 1, 8, 2));
        Assert.Equal(new Rect(50, 50, 120, 60), manager.GetRect(50, 50, 120, 60));
        Screen.SetResolution(1920, 1440, true);
        try
        {
            Assert.Equal(new Rect(100, 100, 240, 120), manager.GetRect(50, 50, 120, 60));
        }
        finally
        {
            Screen.SetResolution(1136, 640, true);
        }
    }
}
