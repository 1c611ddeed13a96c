// The story job: dramas played from their triggers through taps to their end, and the intro tutorial of a
// new player; then the rules the drama player rests on (branches, skip).
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class StoryTests
{
    const string Dialog = "start/ui/ui_root/ui_dialog/anc_center/dialog_*/";
    const string Drama = "start/ui/ui_root/ui_drama/anc_center/drama*/";
    const string Tap = "tap " + Drama + "m_scaling_node/m_tap\nframes 30\n";

    // A new player: after boot the game asks about taking over another device's data (no), downloads,
    // and the intro's first drama plays (the story's opening lines, a choice whose branch is spoken); at
    // its end the server records the first battle's phase and the battle scene is asked for.
    [Fact]
    public void NewPlayerIntroPlaysItsDramaToTheFirstBattle()
    {
        string data = NewData();
        string output = GameDriver.RunPlayer("frames 1500\nscreen " + Dialog + "m_text\ntap " + Dialog + "m_buttons/no_yes_deny\nframes 200\n" +
            "tap " + Dialog + "m_buttons/no_yes_deny\nframes 400\nscreen " + Drama + "m_narration\n" + Tap + Tap + Tap + Tap +
            "screen " + Drama + "select\ntap " + Drama + "select/m_selector/m_two_buttons/button_2/m_button_orig*\nframes 60\n" +
            "screen " + Drama + "m_scaling_node/m_left\n" + Tap + Tap + "frames 60", data, "--new-account");

        Assert.Contains("Do you have data to bring over from another device?", output);
        Assert.Contains("The southern isles, in the year of storms.", output);
        Assert.Contains("label \"Wait for them to come closer.\"", output);
        Assert.Contains("Steady... Let them come.", output);
        Assert.DoesNotContain("Raise the anchor.", output);
        int drama = output.IndexOf("NotifyTutorialPhase(phase=2)");
        int battle = output.IndexOf("NotifyTutorialPhase(phase=3)");
        Assert.True(output.IndexOf("NotifyTutorialPhase(phase=1)") < drama && drama < battle, output);
        Assert.Contains("a change to battle is under way", output);
        Assert.Equal(3, (int)ServerState(data)["IntroTutorial"]);
    }

    // Rows tagged with a choice run only when it was chosen; skip runs through to a choice the player must
    // make and waits there, and a skip past the last choice ends the drama.
    [Fact]
    public void ChoicesPickTheirBranchAndSkipStopsAtAChoice()
    {
        string root = GameDriver.TempProject(
            Real("Assets/Resources/Prefabs/Interfaces/drama.prefab"), Real("Assets/Resources/Prefabs/System/ui_root.prefab"),
            ("Assets/Download/Data/Drama/English/s/c_txt/t.txt", "1\nFirst line\n2\nWhich way?\n3\nLeft\n4\nRight\n5\nWent left\n6\nWent right\n7\nThe end\n"));
        GameDriver.Start(root);
        new GameObject("scene").AddComponent<SceneManager>();
        Object.Instantiate(Resources.Load("Prefabs/System/ui_root"));
        DramaDataManager.s_Story = "s";
        DramaDataManager.s_Chapter = "c";
        string script = ",INIT,t,,,,,,,,\n,NARRATION,1,,,,,,,,\n,SELECTION_SET,l,3,,,,,,,\n,SELECTION_SET,r,4,,,,,,,\n,SELECTION,0,2,,,,,,,\n"
            + "l,NARRATION,5,,,,,,,,\nr,NARRATION,6,,,,,,,,\n,NARRATION,7,,,,,,,,\n";

        DramaPlayer player = Play(script);
        EngineHost.Frames(30);
        Assert.Contains("First line", EngineHost.ReadScreen());
        EngineHost.Tap(player.transform.Find("m_scaling_node/m_tap").gameObject);
        EngineHost.Frames(10);
        EngineHost.Tap(Choice(player, 2));
        EngineHost.Frames(10);
        string screen = EngineHost.ReadScreen();
        Assert.Contains("Went right", screen);
        Assert.DoesNotContain("Went left", screen);

        // Skip from the first line: it stops at the choice the player must make, then runs on to the end.
        bool finished = false;
        player = Play(script);
        player.eventFinished += () => finished = true;
        EngineHost.Frames(30);
        EngineHost.Tap(player.transform.Find("m_buttons/m_skip_btn").gameObject);
        EngineHost.Frames(30);
        Assert.True(player.transform.Find("select/m_selector").gameObject.activeInHierarchy);
        EngineHost.Tap(Choice(player, 1));
        EngineHost.Frames(10);
        Assert.Contains("Went left", EngineHost.ReadScreen());
        EngineHost.Tap(player.transform.Find("m_buttons/m_skip_btn").gameObject);
        EngineHost.Frames(60);
        Assert.True(finished);
        Assert.Empty(EngineHost.Exceptions);
    }

    // On the island the first in-game lesson (in the request's order) whose condition holds starts; a lesson
    // the server has recorded as done is passed over, and none starts while one is running.
    [Fact]
    public void IslandLessonsStartInOrderSkippingDoneOnes()
    {
        GameDriver.Start(GameDriver.TempProject(("Assets/Scenes/root.prefab", "TutorialManager\nchild drama : DramaDataManager\nchild scene : SceneManager\n")));
        EngineHost.LoadScene("root");
        EngineHost.Frames(2);
        UserDataManager.SetUserData(new UserData
        {
            landmarks = new[] { new SvLandmarkAllData { user_landmark_id = 1, landmark_id = 11, level = 1 } },
            soldiers = new[] { new SvSoldierTeamObj { hero = new SvUserHeroData(), crew_list = new[] { new SvUserCrewData { user_crew_id = 5 } } } },
        }, true);

        TutorialManager.SetProgress_Ingame(0);
        Assert.True(TutorialManager.RequestIngameTutorial_SIM());
        Assert.True(TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_TreatCrew));
        Assert.False(TutorialManager.RequestIngameTutorial_SIM());

        TutorialManager.Instance.ForceSuspendTutorial();
        TutorialManager.SetProgress_Ingame((1L << (int)TutorialIngameDef.SIM_TreatCrew) | (1L << (int)TutorialIngameDef.SIM_TreatCrew2));
        Assert.True(TutorialManager.RequestIngameTutorial_SIM());
        Assert.True(TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_Landmark));
        TutorialManager.Instance.ForceSuspendTutorial();
    }

    static JsonNode ServerState(string data)
    {
        return JsonNode.Parse(File.ReadAllText(Path.Combine(data, "server_state.json")));
    }

    static string NewData()
    {
        return Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
    }

    static (string, string) Real(string path)
    {
        return (path, File.ReadAllText(Path.Combine(GameDriver.ProjectRoot, path)));
    }

    static DramaPlayer Play(string script)
    {
        GameObject go = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Interfaces/drama"));
        DramaPlayer player = go.GetComponent<DramaPlayer>();
        player.m_parser = new Drama.CommandParser(script);
        return player;
    }

    static GameObject Choice(DramaPlayer player, int slot)
    {
        return player.transform.Find("select/m_selector/m_two_buttons/button_" + slot).GetChild(0).gameObject;
    }
}
