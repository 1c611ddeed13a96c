// Rules of the core classes that every job rests on, through the game's own classes.
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreTests
{
    // Scenes entered with "stack" remember the one they left; BackScene returns along that stack and,
    // once it is empty, to the island. Only the current scene's object stands.
    [Fact]
    public void SceneStackAndBackNavigation()
    {
        string root = GameDriver.TempProject(
            ("Assets/Scenes/root.prefab", "TutorialManager\nchild scene : SceneManager\n"),
            ("Assets/Resources/Prefabs/Scenes/a.prefab", "SceneObject\n"),
            ("Assets/Resources/Prefabs/Scenes/b.prefab", "SceneObject\n"),
            ("Assets/Resources/Prefabs/Scenes/c.prefab", "SceneObject\n"));
        GameDriver.Start(root);
        EngineHost.LoadScene("root");
        EngineHost.Frames(2);

        string[] visited = new[] { Change("a", false), Change("b", true), Change("c", true), Back(), Back() };
        Assert.Equal(new[] { "a", "b", "c", "b", "a" }, visited);
        Assert.Equal(new[] { "a" }, SceneNames());

        Change("b", false);
        SceneManager.BackScene();
        Assert.Equal("sim", SceneManager.NextScene.name);
    }

    static string Change(string scene, bool stack)
    {
        SceneManager.ChangeScene(scene, SceneManager.Type.Object, false, stack);
        EngineHost.RunUntil(() => SceneManager.IsDone, 300);
        return SceneManager.CurrentScene.name;
    }

    static string Back()
    {
        SceneManager.BackScene();
        EngineHost.RunUntil(() => SceneManager.IsDone, 300);
        return SceneManager.CurrentScene.name;
    }

    static string[] SceneNames()
    {
        return SceneManager.Instance.transform.Cast<Transform>().Select(t => t.name).ToArray();
    }

    // A reply's sections merge into the held user data by key (kept, updated, added); a section the
    // reply leaves out keeps what is held; "replace" swaps a sent section whole.
    [Fact]
    public void UserDataMergesAndReplacesBySection()
    {
        UserDataManager.SetUserData(new UserData { ships = new[] { Ship(1, 1), Ship(2, 1) }, landmarks = new[] { new SvLandmarkAllData { user_landmark_id = 7, level = 2 } } }, true);
        UserDataManager.SetUserData(new UserData { ships = new[] { Ship(2, 5), Ship(3, 1) } });

        Assert.Equal(new long[] { 1, 2, 3 }, UserDataManager.Ships.Keys.OrderBy(k => k).ToArray());
        Assert.Equal(5, UserDataManager.Ships[2].level);
        Assert.Equal(2, UserDataManager.Landmarks[7].level);

        UserDataManager.SetUserData(new UserData { ships = new[] { Ship(3, 2) } }, true);
        Assert.Equal(new long[] { 3 }, UserDataManager.Ships.Keys.ToArray());
    }

    static SvShipAllData Ship(long key, int level)
    {
        return new SvShipAllData { key = key, level = level };
    }
}
