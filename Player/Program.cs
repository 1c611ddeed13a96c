// The start: runs the game on the engine stand-in and does the device's part, with the game server's
// stand-in on this machine. It holds no game logic.
//   dotnet run --project Player [-- --data DIR] [--fresh] [--new-account] [--server URL] [--port N] [--scene NAME] [--frames N] [--editor]
//   --editor plays the Unity editor's part (Application.isEditor) for the makers' tools; with it the command
//            "scene <name>" opens a tool's scene while the game runs, as the editor's menu does (the game's
//            scene change, stacking the scene it leaves: a scene that goes back comes back there)
//   dotnet run --project Player -- --tests NAME    runs the integration test scene Assets/Scenes/IntegrationTests/NAME
//                                                  until its TestRunner is done; the exit code is 1 if a test failed
// Commands on standard input, one a line:
//   tap <path>               a tap on an active object ("screen" shows the paths; "*" marks tappable ones)
//   drag <path> <dx> <dy>    a drag from an object by dx, dy screen pixels
//   press <text>             a press of the IMGUI button with this text (debug menus)
//   key back                 the device's back key
//   screen [path]            the active object tree with the texts it shows
//   frames <n>               run n frames (30 a second)
//   quit
using System;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
    static string FindProjectRoot()
    {
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            if (File.Exists(Path.Combine(d.FullName, "Assembly-CSharp.csproj"))) return d.FullName;
        return Directory.GetCurrentDirectory();
    }

    static int Main(string[] args)
    {
        string root = FindProjectRoot();
        string data = Path.Combine(root, ".data", "player");
        string scene = "start";
        string serverUrl = null;
        int startFrames = 30;
        bool fresh = false;
        bool newAccount = false;
        bool tests = false;
        int port = 0;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--data": data = Path.GetFullPath(args[++i]); break;
                case "--fresh": fresh = true; break;
                case "--new-account": newAccount = true; break;
                case "--server": serverUrl = args[++i]; break;
                // The stand-in's port (any free one if not given); 8080 is the debug scene picker's "localhost".
                case "--port": port = int.Parse(args[++i]); break;
                case "--scene": scene = args[++i]; break;
                case "--frames": startFrames = int.Parse(args[++i]); break;
                case "--editor": Application.isEditor = true; break;
                // Tests read project files by relative paths, as in the editor, whose folder is the project's.
                case "--tests": scene = "IntegrationTests/" + args[++i]; tests = true; Directory.SetCurrentDirectory(root); break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
        }
        if (fresh && Directory.Exists(data)) Directory.Delete(data, true);

        EngineHost.Start(root, data);

        // The game server: the stand-in on a loopback port (its player kept in the data folder), unless
        // another server is named. The game finds it through its saved root URL.
        GameServer.Server server = null;
        if (serverUrl == null)
        {
            server = new GameServer.Server(new GameServer.ServerOptions { NewAccount = newAccount, StateFile = Path.Combine(data, "server_state.json") });
            // The server's now is its start plus the game's time, so a timer the game sees end has ended there too.
            server.Clock.GameTime = () => TimeSpan.FromSeconds(Time.realtimeSinceStartup);
            server.Start(port, root);
            serverUrl = server.RootUrl;
        }
        PlayerPrefs.SetString("server_url_pref", serverUrl);
        // Read now, as the game's server setting: the test accessors take their server from it even
        // after a test has cleared the saved preferences.
        NetworkContext.rootURL = serverUrl;

        EngineHost.LoadScene(scene);
        EngineHost.Frames(startFrames);
        if (tests)
        {
            // The runner logs each test's outcome ("TestRunner: PASS|FAIL|TIMEOUT ...") and the totals.
            UnityTest.TestRunner runner = UnityEngine.Object.FindObjectOfType<UnityTest.TestRunner>();
            if (runner == null) { Console.WriteLine("no TestRunner in " + scene); server?.Stop(); return 2; }
            while (!runner.isFinished && !EngineHost.QuitRequested) EngineHost.Frames(30);
            server?.Stop();
            return runner.failed + runner.timedOut > 0 ? 1 : 0;
        }
        Console.WriteLine("ready (frame " + UnityEngine.Time.frameCount + ")");

        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string raw = line.TrimStart();
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            string[] parts = line.Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            try
            {
                switch (parts[0])
                {
                    case "quit": EngineHost.Stop(); server?.Stop(); return 0;
                    case "screen": Console.Write(EngineHost.ReadScreen(arg)); break;
                    case "frames": EngineHost.Frames(int.Parse(arg)); break;
                    case "tap": EngineHost.Tap(arg); break;
                    case "press": EngineHost.PressGUI(raw.Substring(raw.IndexOf(' ') + 1).TrimEnd('\r')); break; // the button's text as typed, its spaces kept
                    case "type": EngineHost.TypeText(arg); break;
                    case "wait":
                        // Frames until the object is there, as a player waits for a screen (at most 30 s of game time).
                        if (!EngineHost.RunUntil(() => EngineHost.Find(arg) != null || EngineHost.QuitRequested, 900)) throw new ArgumentException("no active object '" + arg + "' after 30 s");
                        break;
                    case "scene" when Application.isEditor: SceneManager.ChangeScene(arg, SceneManager.Type.Object, false, true, true, true, true, true); EngineHost.Frames(1); break;
                    case "key": EngineHost.Key(arg == "back" ? KeyCode.Escape : (KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
                    case "drag":
                        string[] d = arg.Split(' ');
                        GameObject go = EngineHost.Find(string.Join(" ", d.Take(d.Length - 2)));
                        if (go == null) throw new ArgumentException("no active object '" + string.Join(" ", d.Take(d.Length - 2)) + "'");
                        EngineHost.Drag(go, new Vector2(float.Parse(d[d.Length - 2]), float.Parse(d[d.Length - 1])), 10);
                        break;
                    default: Console.WriteLine("commands: tap <path> | drag <path> <dx> <dy> | press <text> | type <text> | key back | screen [path] | frames <n> | wait <path> | quit"); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("! " + e.Message);
            }
        }
        EngineHost.Stop();
        server?.Stop();
        return 0;
    }
}
