// Drives the game on the engine stand-in the way Player does: a fresh world and data folder, frames, taps,
// the screen. Tests share one engine, so they run one at a time.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class GameDriver
{
    public static readonly string ProjectRoot = FindRoot();

    // A new account's first question after the login: the terms, accepted.
    public const string Terms = "wait start/ui/ui_root/ui_dialog/anc_center/dialog_policy/m_buttons/accept\ntap start/ui/ui_root/ui_dialog/anc_center/dialog_policy/m_buttons/accept\n";

    // The boot's downloads: the forced one's "Download" (what the boot, the island and the intro need), then the
    // optional one's "Download now" (the rest).
    public const string Download = "wait start/ui/ui_root/ui_dialog/anc_center/dialog_*/m_buttons/confirm\ntap start/ui/ui_root/ui_dialog/anc_center/dialog_*/m_buttons/confirm\n" +
        "wait start/ui/ui_root/ui_dialog/anc_center/dialog_*/m_buttons/no_yes_deny\ntap start/ui/ui_root/ui_dialog/anc_center/dialog_*/m_buttons/no_yes_deny\n";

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

    // A new data folder for a run (Player's saved data and the server's state file).
    public static string NewData()
    {
        return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    }

    // The player's state the server stand-in kept in a run's data folder.
    public static System.Text.Json.Nodes.JsonNode ServerState(string data)
    {
        return System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(data, "server_state.json")));
    }

    // The seed player as the server keeps it, changed for a test, in a new data folder.
    public static string Seeded(System.Action<System.Text.Json.Nodes.JsonNode> change)
    {
        string data = NewData();
        System.Text.Json.Nodes.JsonNode seed = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(ProjectRoot, "stubs", "GameServer", "Data", "player.json")));
        change(seed);
        Directory.CreateDirectory(data);
        File.WriteAllText(Path.Combine(data, "server_state.json"), seed.ToJsonString());
        return data;
    }

    // Runs the start (Player) in its own process on a fresh data folder, feeding it a script of
    // commands, and gives back everything it printed. The data folder can be passed on to a later run.
    public static string RunPlayer(string script, string data = null, params string[] options)
    {
        string dll = Path.Combine(AppContext.BaseDirectory, "Player.dll");
        ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
        info.ArgumentList.Add(dll);
        info.ArgumentList.Add("--data");
        info.ArgumentList.Add(data ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        foreach (string o in options) info.ArgumentList.Add(o);
        using (Process p = Process.Start(info))
        {
            var err = p.StandardError.ReadToEndAsync();
            // "sleep <ms>" lines are the driver's: real time passes while the game waits for input.
            foreach (string line in (script.Replace("\r", "") + "\nquit").Split('\n'))
            {
                if (line.StartsWith("sleep ")) { p.StandardInput.Flush(); System.Threading.Thread.Sleep(int.Parse(line.Substring(6))); continue; }
                p.StandardInput.WriteLine(line);
            }
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output + err.Result;
        }
    }
}

// The game's assemblies (the game, the stand-ins, Player) loaded anew beside the tests' own, so the
// game's statics stay out of the other tests; Play runs Player's own start there with the script as
// its standard input ("quit" last), after the test's own calls into the context (before), keeps what it
// printed (Output), and the world it leaves goes on in the test.
class GameContext : System.Runtime.Loader.AssemblyLoadContext
{
    static readonly string[] Own = { "Assembly-CSharp", "UnityEngine", "Plugins", "GameServer", "Player" };

    GameContext() : base(true) { }

    public string Output { get; private set; }

    protected override System.Reflection.Assembly Load(System.Reflection.AssemblyName name)
    {
        return Own.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(System.AppContext.BaseDirectory, name.Name + ".dll")) : null;
    }

    public System.Type Type(string assembly, string name)
    {
        return LoadFromAssemblyName(new System.Reflection.AssemblyName(assembly)).GetType(name, true);
    }

    public static GameContext Play(string script, string data, System.Action<GameContext> before = null)
    {
        GameContext context = new GameContext();
        if (before != null) before(context);
        System.IO.TextReader input = System.Console.In;
        System.IO.TextWriter output = System.Console.Out;
        StringWriter printed = new StringWriter();
        System.Console.SetIn(new StringReader(script + "\nquit\n"));
        System.Console.SetOut(printed);
        try
        {
            context.Type("Player", "Program").GetMethod("Main", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, new object[] { new[] { "--data", data } });
        }
        finally
        {
            System.Console.SetIn(input);
            System.Console.SetOut(output);
        }
        context.Output = printed.ToString();
        return context;
    }
}
