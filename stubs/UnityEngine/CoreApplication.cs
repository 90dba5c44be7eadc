// Stand-in for Unity's Application, PlayerPrefs, Debug, WWW and Social (engine not available on .NET).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Application
    {
        internal static List<string> scenes = new List<string>();
        internal static int level = -1;
        internal static string levelName = "";
        internal static string pendingLoad;

        /// <summary>
        /// Always true here, while in Unity it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static int loadedLevel { get { return level; } }
        public static string loadedLevelName { get { return levelName; } }
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// Unity derives this folder from the company and product names; here it comes from
        /// UNITY_PERSISTENT_DATA_PATH or a fixed folder under the user profile.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "unity-stub", "persistent");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static void LoadLevel(string name) { Request(name); }
        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene #" + index + " couldn't be loaded because it has not been added to the build settings."); return; }
            Request(scenes[index]);
        }
        static void Request(string name)
        {
            if (!scenes.Contains(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
            pendingLoad = name;
            // When called outside a frame, the load is finished before this returns, whereas
            // Unity's loads take effect only after the current frame.
            if (!Loop.inFrame) RunPendingLoad();
        }

        internal static void RunPendingLoad()
        {
            var name = pendingLoad;
            if (name == null) return;
            pendingLoad = null;
            foreach (var g in World.all.ToArray())
                if (g.transform.parent == null && !g.persistent && !g.destroyed) Lifecycle.DestroyNow(g, true);
            level = scenes.IndexOf(name); levelName = name;
            Loop.levelTime = 0;
            if (Host.OnSceneLoaded != null) Host.OnSceneLoaded(name);
            Messages.SendToAll("OnLevelWasLoaded", level);
        }

        /// <summary>
        /// Only logs the address; Unity hands it to the operating system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        internal static void Reset() { prefs = null; }
        /// <summary>
        /// Prefs are kept in this JSON file rather than where Unity keeps them, and only as ints or
        /// strings.
        /// </summary>
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return prefs;
                try
                {
                    // { "key": { "int": 1 } | { "string": "text" } }
                    foreach (var kv in JsonNode.Parse(File.ReadAllText(FilePath)).AsObject())
                    {
                        var v = kv.Value.AsObject();
                        if (v.ContainsKey("int")) prefs[kv.Key] = v["int"].GetValue<int>();
                        else if (v.ContainsKey("string")) prefs[kv.Key] = v["string"].GetValue<string>();
                    }
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs file unreadable: " + e.Message); }
                return prefs;
            }
        }

        static T Get<T>(string key, T def) { object v; return Prefs.TryGetValue(key, out v) && v is T ? (T)v : def; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void Save()
        {
            var root = new JsonObject();
            foreach (var kv in Prefs)
            {
                var v = new JsonObject();
                if (kv.Value is int) v["int"] = (int)kv.Value;
                else v["string"] = (string)kv.Value;
                root[kv.Key] = v;
            }
            File.WriteAllText(FilePath, root.ToJsonString());
        }
    }

    public enum LogType { }   // only named by a log handler's signature; nothing delivers log callbacks here

    public static class Debug
    {
        /// <summary>
        /// Output goes to the console and Host.Logs, not to Unity's log, with a text prefix instead
        /// of a log type.
        /// </summary>
        static void Write(string line) { Console.WriteLine(line); Host.Logs.Add(line); }
        static string Text(object m) { return m == null ? "Null" : m.ToString(); }
        public static void Log(object message) { Write(Text(message)); }
        public static void LogWarning(object message) { Write("Warning: " + Text(message)); }
        public static void LogError(object message) { Write("Error: " + Text(message)); }
        public static void LogException(Exception exception) { Write("Exception: " + exception); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
    }

    public sealed class WWW : IDisposable
    {
        /// <summary>
        /// Requests give up after 5 seconds with the error Request timed out; Unity's WWW sets no
        /// such limit.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task task;
        byte[] data;
        string err;

        static readonly List<Task> inFlight = new List<Task>();

        public WWW(string url)
        {
            task = Task.Run(() => Fetch(url));
            lock (inFlight) inFlight.Add(task);
        }

        // While a request is in flight a frame lasts (up to) its real duration, so game-time timeouts match real ones.
        internal static void Pace()
        {
            Task[] pending;
            lock (inFlight) { inFlight.RemoveAll(t => t.IsCompleted); pending = inFlight.ToArray(); }
            if (pending.Length > 0) Task.WaitAny(pending, TimeSpan.FromSeconds(Host.FrameTime));
        }

        async Task Fetch(string address)
        {
            try
            {
                var uri = new Uri(address);
                var redirect = Environment.GetEnvironmentVariable("UNITY_WWW_REDIRECT");
                // With UNITY_WWW_REDIRECT set, the path and query are sent to that address's host
                // instead.
                if (!string.IsNullOrEmpty(redirect)) uri = new Uri(new Uri(redirect), uri.PathAndQuery);
                using (var r = await client.GetAsync(uri, cancel.Token))
                {
                    var body = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
                    data = body;
                }
            }
            catch (Exception e) { err = e is TaskCanceledException ? "Request timed out" : e.Message; }
        }

        public bool isDone { get { return task.IsCompleted; } }
        public string error { get { return isDone ? err : null; } }
        public byte[] bytes { get { return isDone && data != null ? data : new byte[0]; } }
        public string text
        {
            get
            {
                var b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        public void Dispose() { cancel.Cancel(); }
    }

    // No player is ever signed in to a social platform here.
    public static class Social
    {
        static readonly LocalUser user = new LocalUser();
        public static ILocalUser localUser { get { return user; } }
        public static void ShowAchievementsUI() { }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get { return false; } }
            public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}
