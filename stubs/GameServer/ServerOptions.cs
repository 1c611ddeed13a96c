// Stand-in for the game server's configuration: where its data and the project's downloadable content
// are, which seed to start from, and where its log goes.
using System;
using System.IO;

namespace GameServer;

public sealed class ServerOptions
{
    /// <summary>The folder holding basedata/, player.json, new_account.json and catalog.json; by default Data beside the assembly.</summary>
    public string DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");

    /// <summary>The project folder whose Assets/Download the content route serves (may also be given to Start).</summary>
    public string ProjectRoot;

    /// <summary>Start from a new account at intro tutorial progress 0 instead of the seeded player.</summary>
    public bool NewAccount;

    /// <summary>The content list's version; major.minor must equal the client's build version (Application.version 1.0.0).</summary>
    public string AssetVersion = "1.0.1";

    /// <summary>The oldest client build version the server takes (GetUrl's version); an older one is sent the
    /// update address. Null takes every version.</summary>
    public string RequiredClientVersion;

    /// <summary>A file the player's state is kept in between runs (read at the start when present, written
    /// after each call); null keeps it in memory only.</summary>
    public string StateFile;

    /// <summary>Where each call is reported, one line each; null for none.</summary>
    public Action<string> Log = Console.WriteLine;
}
