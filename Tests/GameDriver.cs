// Drives the game on the engine stand-in the way Player does: a fresh world and data folder, frames, taps,
// the screen. Tests share one engine, so they run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class GameDriver
{
    public static readonly string ProjectRoot = FindRoot();

    static string FindRoot()
    {
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            if (File.Exists(Path.Combine(d.FullName, "Assembly-CSharp.csproj"))) return d.FullName;
        throw new InvalidOperationException("project root not found");
    }

    // A new empty world over a project folder (the real one unless a test brings its own Assets/).
    public static string Start(string projectRoot = null)
    {
        string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        EngineHost.Start(projectRoot ?? ProjectRoot, data);
        return data;
    }

    // A project folder of the test's own, holding the given Assets/ files.
    public static string TempProject(params (string path, string text)[] files)
    {
        string root = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        foreach (var (path, text) in files)
        {
            string full = Path.Combine(root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            File.WriteAllText(full, text);
        }
        return root;
    }
}
