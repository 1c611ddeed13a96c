// Stand-in for Unity's asset loading: Resources, TextAsset, AssetBundle, WWW and WWWForm read the files under
// the project's Assets/ folder (and real HTTP for http URLs). A text asset is the real file; a prefab is a
// text file built by PrefabLoader; a missing picture, model, sound or animation is a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;

        public TextAsset() { m_bytes = new byte[0]; }
        internal TextAsset(string name, byte[] bytes) { this.name = name; m_bytes = bytes; }

        public string text
        {
            get
            {
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }

        public byte[] bytes { get { return m_bytes; } }
        public override string ToString() { return text; }
    }

    internal static class AssetStore
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly HashSet<string> s_text_ext = new HashSet<string> { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".tsv", ".md" };

        public static string Root { get { return Application.projectPath; } }

        // "Assets/…" paths are under the project folder; anything else is taken as it stands.
        public static string FullPath(string assetPath)
        {
            if (Path.IsPathRooted(assetPath)) return assetPath;
            return Path.Combine(Root, assetPath.Replace('\\', '/'));
        }

        // A Resources path names a file without its extension.
        public static string FindResource(string path)
        {
            string baseName = FullPath(Path.Combine("Assets", "Resources", path));
            string dir = Path.GetDirectoryName(baseName);
            if (!Directory.Exists(dir)) return null;
            string file = Path.GetFileName(baseName);
            if (File.Exists(baseName + ".prefab")) return baseName + ".prefab";
            string match = Directory.EnumerateFiles(dir, file + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == file && !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
            if (match != null) return match;
            return File.Exists(baseName) ? baseName : null;
        }

        public static Object LoadFile(string fullPath, Type type)
        {
            string key = fullPath + "|" + (type == null ? "" : type.FullName);
            Object cached;
            if (s_cache.TryGetValue(key, out cached) && cached != null) return cached;
            Object o = Build(fullPath, File.ReadAllBytes(fullPath), type);
            if (o != null) s_cache[key] = o;
            return o;
        }

        // Builds an asset of the wanted type from a file's name and bytes.
        public static Object Build(string fileName, byte[] bytes, Type type)
        {
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(fileName);
            if (type == null || type == typeof(Object)) type = ext == ".prefab" ? typeof(GameObject) : s_text_ext.Contains(ext) ? typeof(TextAsset) : null;
            if (ext == ".prefab" && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                GameObject go = PrefabLoader.Build(name, Encoding.UTF8.GetString(bytes), fileName);
                return type == typeof(GameObject) ? go : go.GetComponent(type) as Object;
            }
            if (type == typeof(TextAsset)) return new TextAsset(name, bytes);
            if (type == null) type = GuessArtType(ext);
            Object art = Placeholder(name, type);
            Texture2D tex = art as Texture2D;
            if (tex != null) tex.LoadImage(bytes);
            return art;
        }

        static Type GuessArtType(string ext)
        {
            switch (ext)
            {
                case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": return typeof(Texture2D);
                case ".wav": case ".mp3": case ".ogg": case ".acb": case ".awb": return typeof(AudioClip);
                case ".anim": return typeof(AnimationClip);
                case ".mat": return typeof(Material);
                case ".physicmaterial": return typeof(PhysicMaterial);
                case ".ttf": case ".otf": return typeof(Font);
                default: return typeof(GameObject);
            }
        }

        // A blank object of the wanted kind, for art the project does not have.
        public static Object Placeholder(string name, Type type)
        {
            if (type == null || type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name, true);
                if (type != null && typeof(Component).IsAssignableFrom(type) && type != typeof(Transform)) return go.AddComponent(type);
                return type == typeof(Transform) ? (Object)go.transform : go;
            }
            if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(4, 4) { name = name };
            if (type == typeof(Material)) return new Material(new Shader { name = "Diffuse" }) { name = name };
            if (type == typeof(TextAsset)) return null;
            if (type.IsAbstract) return null;
            try
            {
                Object o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            catch (MissingMethodException) { return null; }
        }

        public static Object Missing(string path, Type type)
        {
            if (type == typeof(TextAsset)) return null;
            if (type == null || type == typeof(Object)) type = GuessArtType(Path.GetExtension(path).ToLowerInvariant());
            Debug.LogWarning("Asset '" + path + "' is not in the project: a blank placeholder stands in for it");
            string key = "missing:" + path + "|" + (type == null ? "" : type.FullName);
            Object cached;
            if (s_cache.TryGetValue(key, out cached) && cached != null) return cached;
            Object o = Placeholder(Path.GetFileNameWithoutExtension(path), type);
            if (o != null) s_cache[key] = o;
            return o;
        }

        internal static void Reset() { s_cache.Clear(); }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = AssetStore.FindResource(path);
            // A path with no file gives a blank placeholder of the asked type here, with a warning
            // (null only for TextAsset), whereas Unity's Resources.Load returns null, so a null
            // check will not catch a missing asset.
            if (file == null) return AssetStore.Missing("Assets/Resources/" + path, systemTypeInstance);
            Object o = AssetStore.LoadFile(file, systemTypeInstance);
            return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        /// <summary>
        /// The asset is loaded during this call, not over later frames as in Unity's LoadAsync.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type) }; }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static Object[] LoadAll(string path, Type type)
        {
            string dir = AssetStore.FullPath(Path.Combine("Assets", "Resources", path));
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta")).OrderBy(f => f)
                .Select(f => AssetStore.LoadFile(f, type)).Where(o => o != null && type.IsInstanceOfType(o)).ToArray();
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

        // The editor's path lookup ("Assets/…/x.prefab").
        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            string full = AssetStore.FullPath(assetPath);
            // A missing file also gives a placeholder here rather than null.
            if (!File.Exists(full)) return AssetStore.Missing(assetPath, type);
            Object o = AssetStore.LoadFile(full, type);
            return o != null && type.IsInstanceOfType(o) ? o : null;
        }

        public static T LoadAssetAtPath<T>(string assetPath) where T : Object { return LoadAssetAtPath(assetPath, typeof(T)) as T; }

        /// <summary>
        /// Neither call frees anything here; loaded assets stay in AssetStore's cache until its
        /// Reset.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    // A bundle stands for the file it was made from: its main asset is that file's asset, and Load finds
    // the named assets under the project's Assets/ folder.
    public sealed class AssetBundle : Object
    {
        string m_file_name;
        byte[] m_bytes;
        Object m_main;

        internal static AssetBundle From(string fileName, byte[] bytes)
        {
            return new AssetBundle { m_file_name = fileName, m_bytes = bytes, name = Path.GetFileName(fileName) };
        }

        public static AssetBundle CreateFromFile(string path)
        {
            return File.Exists(path) ? From(path, File.ReadAllBytes(path)) : null;
        }

        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            return new AssetBundleCreateRequest { assetBundle = From("memory", binary) };
        }

        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return From("memory", binary); }

        public Object mainAsset
        {
            get
            {
                // A stored bundle carries ".unity3d" after the name of the asset it holds.
                string file = m_file_name.EndsWith(".unity3d") ? m_file_name.Substring(0, m_file_name.Length - 8) : m_file_name;
                if (m_main == null && m_bytes != null) m_main = AssetStore.Build(file, m_bytes, null);
                return m_main;
            }
        }

        public bool Contains(string name) { return Find(name) != null; }

        static string Find(string name)
        {
            string full = AssetStore.FullPath(name);
            if (File.Exists(full)) return full;
            string assets = AssetStore.FullPath("Assets");
            if (!Directory.Exists(assets)) return null;
            string file = Path.GetFileName(name);
            return Directory.EnumerateFiles(assets, "*", SearchOption.AllDirectories)
                .FirstOrDefault(f => Path.GetFileName(f) == file || Path.GetFileNameWithoutExtension(f) == file);
        }

        public Object Load(string name) { return Load(name, typeof(Object)); }

        public Object Load(string name, Type type)
        {
            string full = Find(name);
            // A name found nowhere under Assets gives a placeholder here, whereas Unity gives null
            // for an asset the bundle lacks.
            if (full == null) return AssetStore.Missing(name, type);
            Object o = AssetStore.LoadFile(full, type);
            return o != null && type.IsInstanceOfType(o) ? o : null;
        }

        public T Load<T>(string name) where T : Object { return Load(name, typeof(T)) as T; }
        public Object LoadAsset(string name) { return Load(name); }
        public Object LoadAsset(string name, Type type) { return Load(name, type); }
        public T LoadAsset<T>(string name) where T : Object { return Load<T>(name); }
        public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Load(name, type) }; }
        public Object[] LoadAll() { Object m = mainAsset; return m == null ? new Object[0] : new[] { m }; }
        public Object[] LoadAll(Type type) { return LoadAll().Where(type.IsInstanceOfType).ToArray(); }
        /// <summary>
        /// Only the cached main asset is dropped here: unloadAllLoadedObjects is ignored and loaded
        /// objects stay alive, whereas Unity destroys them when it is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { m_main = null; }
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        readonly Dictionary<string, string> m_headers = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };

        public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, string value, Encoding e) { AddField(fieldName, value); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        /// <summary>
        /// Unity sends binary data as a multipart file part and switches the form to
        /// multipart/form-data; here the bytes go as a base64 text field of the url-encoded form,
        /// and fileName and mimeType are ignored.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents) { AddField(fieldName, Convert.ToBase64String(contents)); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { AddBinaryData(fieldName, contents); }

        public Dictionary<string, string> headers { get { return m_headers; } }

        // The fields form-encoded, as a browser posts them.
        public byte[] data
        {
            get
            {
                // Uri.EscapeDataString writes a space as %20, where Unity's form encoding writes
                // '+'.
                return Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
            }
        }

        internal IList<KeyValuePair<string, string>> Fields { get { return m_fields; } }
    }

    public sealed class WWW : IDisposable
    {
        // A request to a server on this machine holds the frames while it is in flight, for at most this
        // long in real time: its reply arrives in the frame after it, whatever the machine's speed (as a
        // loopback reply does on a device), and a server that never answers still lets the game's own
        // time-outs run.
        public const int HoldMilliseconds = 5000;
        static readonly List<KeyValuePair<Task, DateTime>> s_holding = new List<KeyValuePair<Task, DateTime>>();

        // Not a Unity API: the HTTP plug-in's requests hold the frames too.
        public static void HoldFrames(Uri uri, Task request)
        {
            if (!uri.IsLoopback) return;
            lock (s_holding) s_holding.Add(new KeyValuePair<Task, DateTime>(request, DateTime.UtcNow.AddMilliseconds(HoldMilliseconds)));
        }

        // Called by the player loop before each frame.
        internal static void WaitForLoopback()
        {
            KeyValuePair<Task, DateTime>[] holding;
            lock (s_holding) { holding = s_holding.ToArray(); s_holding.Clear(); }
            foreach (var h in holding)
            {
                TimeSpan left = h.Value - DateTime.UtcNow;
                if (left > TimeSpan.Zero) ((IAsyncResult)h.Key).AsyncWaitHandle.WaitOne(left);
            }
        }

        static readonly HttpClient s_client = new HttpClient(new HttpClientHandler { ServerCertificateCustomValidationCallback = (m, c, ch, e) => true }) { Timeout = TimeSpan.FromSeconds(60) };

        readonly Task m_task;
        byte[] m_bytes = new byte[0];
        string m_error;
        bool m_disposed;
        Dictionary<string, string> m_response_headers = new Dictionary<string, string>();

        public string url { get; private set; }

        public WWW(string url) : this(url, (byte[])null, (Dictionary<string, string>)null) { }
        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null) { }
        public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, headers == null ? null : headers.Cast<DictionaryEntry>().ToDictionary(e => e.Key.ToString(), e => e.Value == null ? "" : e.Value.ToString())) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (url != null && (url.StartsWith("http://") || url.StartsWith("https://")))
            {
                m_task = Fetch(url, postData, headers);
                Uri uri;
                if (Uri.TryCreate(url, UriKind.Absolute, out uri)) HoldFrames(uri, m_task);
                return;
            }
            string path = url == null ? "" : url.StartsWith("file://") ? Uri.UnescapeDataString(url.Substring(7)) : url;
            if (File.Exists(path)) m_bytes = File.ReadAllBytes(path);
            else m_error = "Couldn't open file " + path;
        }

        async Task Fetch(string u, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, u);
                string contentType = null;
                if (headers != null)
                    foreach (var h in headers)
                    {
                        if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { contentType = h.Value; continue; }
                        req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                }
                using (HttpResponseMessage resp = await s_client.SendAsync(req).ConfigureAwait(false))
                {
                    m_bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    Dictionary<string, string> rh = new Dictionary<string, string>();
                    foreach (var h in resp.Headers.Concat(resp.Content.Headers)) rh[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    rh["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    m_response_headers = rh;
                    if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_error = e is TaskCanceledException ? "Request timeout" : e.InnerException != null ? e.InnerException.Message : e.Message;
            }
        }

        public bool isDone { get { return m_task == null || m_task.IsCompleted; } }

        /// <summary>
        /// Progress jumps from 0 to 1 when the request completes, whereas Unity reports fractions
        /// while data arrives.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public float uploadProgress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? m_error : null; } }
        /// <summary>
        /// Before isDone, the data reads as empty here with nothing logged, whereas Unity logs an
        /// error when data is read before the download completes.
        /// </summary>
        public byte[] bytes { get { return isDone ? m_bytes : new byte[0]; } }
        public int bytesDownloaded { get { return bytes.Length; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Dictionary<string, string> responseHeaders { get { return isDone ? m_response_headers : new Dictionary<string, string>(); } }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(4, 4) { name = Path.GetFileNameWithoutExtension(url ?? "") };
                t.LoadImage(bytes);
                return t;
            }
        }

        public Texture2D textureNonReadable { get { return texture; } }
        /// <summary>
        /// The bytes are not decoded here: the clip is blank and named after the URL's file name.
        /// </summary>
        public AudioClip audioClip { get { return new AudioClip { name = Path.GetFileNameWithoutExtension(url ?? "") }; } }

        public AssetBundle assetBundle
        {
            get
            {
                if (!isDone || m_error != null) return null;
                string name = url ?? "";
                int q = name.IndexOf('?');
                if (q >= 0) name = name.Substring(0, q);
                return AssetBundle.From(name, m_bytes);
            }
        }

        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace("+", " ")); }

        /// <summary>
        /// version is ignored and nothing is cached here: each call starts a new request, whereas
        /// Unity serves a cached bundle of that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        /// <summary>
        /// Dispose only sets a flag here; a request already sent runs on, whereas Unity aborts it.
        /// </summary>
        public void Dispose() { m_disposed = true; }
    }

    public static class Caching
    {
        /// <summary>
        /// Nothing is stored or cleared here: CleanCache always reports success and ready is always
        /// true.
        /// </summary>
        public static bool CleanCache() { return true; }
        public static bool enabled { get; set; } = true;
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
        public static bool ready { get { return true; } }
    }
}
