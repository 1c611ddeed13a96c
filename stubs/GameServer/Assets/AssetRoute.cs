// Stand-in for the game's content (patch) server: AssetBundleFiles.txt lists every file under the project's
// Assets/Download (first line the version, then "type|file|ext|path|language|category|md5|loader|tags|size"
// per file, as the client's AssetBundleData reads it), and each file is served at <route><path><file>.<ext>,
// and for bundles also with ".unity3d" added (the name the client stores a bundle under; the bytes are
// the file itself, which the engine stand-in takes as the asset the bundle holds).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using GameServer.Http;

namespace GameServer.Assets;

public sealed class AssetRoute
{
    public const string FileList = "AssetBundleFiles.txt";
    const string kDownloadFolder = "Assets/Download";
    const string kBundleSuffix = ".unity3d";
    static readonly string[] s_rawExtensions = { "acb", "awb", "acf" };
    // The story dramas that neither the boot, the island nor the intro plays (a hero's encounter, the second area's
    // prologue, a later quest's end): offered by the optional download dialog only (tag "story" of the download scene;
    // not "common_load", which the boot loads), else fetched when a drama plays them. All else comes with the forced
    // download too (tag "tutorial", the download_tutorial scene).
    static readonly string[] s_optional = { "Data/Drama/English/main/chapter01/captain_joins.", "Data/Drama/English/main/chapter01/ember_sea.", "Data/Drama/English/main/chapter01/q105_end.", "Data/Drama/English/main/chapter01/q107_end." };

    readonly string m_projectRoot;
    readonly string m_version;
    readonly Dictionary<string, (long length, DateTime written, string md5)> m_md5Cache = new Dictionary<string, (long, DateTime, string)>();

    /// <param name="projectRoot">The folder holding Assets/Download; null serves an empty list.</param>
    /// <param name="version">The list's version, "major.minor.rev" (major.minor must be the client's build version).</param>
    public AssetRoute(string projectRoot, string version)
    {
        m_projectRoot = projectRoot == null ? null : Path.GetFullPath(projectRoot);
        m_version = version;
    }

    /// <summary>Answers a path below the route: the file list or one file.</summary>
    public HttpResponseData Serve(string relativePath)
    {
        relativePath = Uri.UnescapeDataString(relativePath);
        if (relativePath == FileList)
        {
            return HttpResponseData.Text(200, "text/plain; charset=utf-8", BuildList());
        }
        string local = LocalFile(relativePath);
        if (local == null && relativePath.EndsWith(kBundleSuffix, StringComparison.Ordinal))
        {
            // A bundle's stored name: the file itself, unless it is raw data (stored under its own name).
            local = LocalFile(relativePath.Substring(0, relativePath.Length - kBundleSuffix.Length));
            if (local != null && IsRaw(local))
            {
                local = null;
            }
        }
        return local == null ? HttpResponseData.NotFound() : new HttpResponseData(200, "application/octet-stream", File.ReadAllBytes(local));
    }

    /// <summary>The file list text, made from the files now under Assets/Download.</summary>
    public string BuildList()
    {
        StringBuilder list = new StringBuilder();
        list.Append(m_version).Append('\n');
        string root = DownloadRoot();
        if (root == null || !Directory.Exists(root))
        {
            return list.ToString();
        }
        foreach (string file in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
        {
            string ext = Path.GetExtension(file).TrimStart('.');
            if (ext.Length == 0 || ext == "meta")
            {
                continue;
            }
            string relative = Path.GetRelativePath(m_projectRoot, file).Replace('\\', '/');
            string path = relative.Substring(0, relative.LastIndexOf('/') + 1);
            string under = Path.GetRelativePath(root, file).Replace('\\', '/');
            string top = TopFolder(under);
            string type = IsRaw(file) ? "rawdata" : "asset";
            // Sound is only downloaded (CriWare reads the stored files): the boot's common_load does not load it.
            bool optional = s_optional.Any(under.StartsWith);
            string tags = IsRaw(file) ? "tutorial"
                : (optional ? "story" : "common_load") + (top.Length == 0 ? "" : "," + top.ToLowerInvariant()) + (optional ? "" : ",tutorial");
            string category = top.Length == 0 ? "common" : top;
            long size = new FileInfo(file).Length;
            list.Append(string.Join("|", type, Path.GetFileNameWithoutExtension(file), ext, path, "-1", category, Md5(file), "0", tags, size)).Append('\n');
        }
        return list.ToString();
    }

    /// <summary>Sound data (CRI .acb/.awb/.acf) is listed as "rawdata"; everything else is a bundle ("asset").</summary>
    static bool IsRaw(string file)
    {
        return s_rawExtensions.Contains(Path.GetExtension(file).TrimStart('.').ToLowerInvariant());
    }

    static string TopFolder(string pathUnderDownload)
    {
        int slash = pathUnderDownload.IndexOf('/');
        return slash < 0 ? "" : pathUnderDownload.Substring(0, slash);
    }

    string DownloadRoot()
    {
        return m_projectRoot == null ? null : Path.Combine(m_projectRoot, kDownloadFolder);
    }

    /// <summary>The local file for a served path ("Assets/Download/..."), or null (also for paths leaving the folder).</summary>
    string LocalFile(string relativePath)
    {
        string root = DownloadRoot();
        if (root == null || !relativePath.StartsWith(kDownloadFolder + "/", StringComparison.Ordinal))
        {
            return null;
        }
        string full = Path.GetFullPath(Path.Combine(m_projectRoot, relativePath));
        string rootFull = Path.GetFullPath(root) + Path.DirectorySeparatorChar;
        return full.StartsWith(rootFull, StringComparison.Ordinal) && File.Exists(full) ? full : null;
    }

    string Md5(string file)
    {
        FileInfo info = new FileInfo(file);
        lock (m_md5Cache)
        {
            (long length, DateTime written, string md5) cached;
            if (m_md5Cache.TryGetValue(file, out cached) && cached.length == info.Length && cached.written == info.LastWriteTimeUtc)
            {
                return cached.md5;
            }
            string md5 = Convert.ToHexStringLower(MD5.HashData(File.ReadAllBytes(file)));
            m_md5Cache[file] = (info.Length, info.LastWriteTimeUtc, md5);
            return md5;
        }
    }
}
