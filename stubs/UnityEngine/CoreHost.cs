// Stand-in for Unity's player loop, Time, Input and Screen (engine not available on .NET); Host is the stand-in's own
// API for the start program and the tests: it runs frames, feeds input, registers scenes and prefabs, resets the world.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        public static float FrameTime = 1f / 60f;
        public static int ScreenWidth = 1280, ScreenHeight = 720;
        public static Action<string> OnSceneLoaded;
        public static readonly List<string> Logs = new List<string>();
        internal static event Action Resetting;   // other stand-ins clear their static state here
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        public static Vector3 MousePosition { get { return Input.mouse; } set { Input.mouse = value; } }
        public static void PressKey(KeyCode key) { Input.pressed.Add(key); }
        public static void SetMouseButton(int button, bool down)
        {
            if (Input.held[button] == down) return;
            Input.held[button] = down;
            if (down) Input.down[button] = true;
        }

        public static void RunFrames(int n = 1) { for (int i = 0; i < n; i++) Loop.Frame(); }
        public static bool RunUntil(Func<bool> cond, int maxFrames = 100000)
        {
            for (int i = 0; !cond(); i++)
            {
                if (i >= maxFrames) return false;
                Loop.Frame();
            }
            return true;
        }

        public static void SetScenes(params string[] names) { Application.scenes = new List<string>(names); }

        public static void RegisterPrefab(string path, Object prefab)
        {
            var go = prefab as GameObject ?? (prefab is Component ? ((Component)prefab).gameObject : null);
            if (go != null)
            {
                if (go.transform.parent != null) { go.transform.parent.children.Remove(go.transform); go.transform.parentTr = null; }
                Cloner.RemoveFromWorld(go);
                foreach (var c in go.GetComponentsInChildren<Component>(true))
                {
                    c.enableSent = false;
                    if (c is MonoBehaviour) Coroutines.StopOwner((MonoBehaviour)c);
                }
            }
            prefabs[path] = prefab;
        }

        public static void Reset()
        {
            foreach (var g in World.all.ToArray()) if (g.transform.parent == null) Lifecycle.DestroyNow(g, false);
            World.all.Clear();
            prefabs.Clear();
            Lifecycle.Reset(); Coroutines.Reset(); Invokes.Reset(); Messages.Reset(); Resources.Reset(); PlayerPrefs.Reset();
            Application.scenes = new List<string>();
            Application.level = -1; Application.levelName = ""; Application.pendingLoad = null;
            Application.targetFrameRate = -1;
            Loop.Reset(); Input.Reset();
            FrameTime = 1f / 60f; ScreenWidth = 1280; ScreenHeight = 720; Screen.sleepTimeout = SleepTimeout.SystemSetting;
            OnSceneLoaded = null;
            Logs.Clear();
            if (Resetting != null) Resetting();
        }
    }

    internal static class Loop
    {
        internal static double time, realtime, levelTime;
        internal static int frameCount;
        internal static float timeScale = 1f;
        internal static bool inFrame, endOfFrame;

        internal static void Reset() { time = realtime = levelTime = 0; frameCount = 0; timeScale = 1f; inFrame = endOfFrame = false; }

        internal static void Frame()
        {
            WWW.Pace();
            inFrame = true; endOfFrame = false;
            frameCount++;
            time += Time.deltaTime; levelTime += Time.deltaTime; realtime += Host.FrameTime;
            try
            {
                Lifecycle.RunStarts();
                Lifecycle.RunUpdate("Update");
                Coroutines.RunFrame();
                Invokes.Run();
                Lifecycle.RunUpdate("LateUpdate");
                endOfFrame = true;
                Coroutines.RunEndOfFrame();
                Lifecycle.RunDestroys();
                Application.RunPendingLoad();
                Input.EndFrame();
            }
            finally { inFrame = endOfFrame = false; }
        }
    }

    public static class Time
    {
        public static float time { get { return (float)Loop.time; } }
        public static float deltaTime { get { return Host.FrameTime * Loop.timeScale; } }
        public static float realtimeSinceStartup { get { return (float)Loop.realtime; } }
        public static float timeSinceLevelLoad { get { return (float)Loop.levelTime; } }
        public static int frameCount { get { return Loop.frameCount; } }
        public static float timeScale { get { return Loop.timeScale; } set { Loop.timeScale = value; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Input
    {
        internal static Vector3 mouse;
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static bool[] held = new bool[3], down = new bool[3];

        internal static void Reset()
        {
            mouse = Vector3.zero; pressed.Clear();
            held = new bool[3]; down = new bool[3];
        }
        internal static void EndFrame()
        {
            pressed = new HashSet<KeyCode>();
            down = new bool[3];
        }

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        public static int touchCount { get { return 0; } }
    }

    public static class Screen
    {
        public static int width { get { return Host.ScreenWidth; } }
        public static int height { get { return Host.ScreenHeight; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        LeftShift = 304, RightShift = 303, LeftControl = 306, RightControl = 305,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
