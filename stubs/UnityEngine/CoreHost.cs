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
            Loop.Reset(); Input.Reset();
            FrameTime = 1f / 60f; ScreenWidth = 1280; ScreenHeight = 720;
            OnSceneLoaded = null;
            Logs.Clear();
            if (Resetting != null) Resetting();
        }
    }

    internal static class Loop
    {
        internal static double time, levelTime;
        internal static int frameCount;
        internal static bool inFrame, endOfFrame;

        internal static void Reset() { time = levelTime = 0; frameCount = 0; inFrame = endOfFrame = false; }

        internal static void Frame()
        {
            WWW.Pace();
            inFrame = true; endOfFrame = false;
            frameCount++;
            time += Host.FrameTime; levelTime += Host.FrameTime;
            try
            {
                Lifecycle.RunStarts();
                // Unlike Unity's player loop, no FixedUpdate, physics step or rendering runs
                // anywhere in the frame.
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
        /// <summary>
        /// Always the fixed Host.FrameTime, whereas Unity reports the measured duration of the last
        /// frame.
        /// </summary>
        public static float deltaTime { get { return Host.FrameTime; } }
        public static float realtimeSinceStartup { get { return (float)Loop.time; } }   // time never scales here
        public static float timeSinceLevelLoad { get { return (float)Loop.levelTime; } }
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
        /// <summary>
        /// Always 0 in this stub, unlike Unity, which reports the touches on the device.
        /// </summary>
        public static int touchCount { get { return 0; } }
    }

    public static class Screen
    {
        public static int width { get { return Host.ScreenWidth; } }
        public static int height { get { return Host.ScreenHeight; } }
        /// <summary>
        /// Only stores the value in this stub, whereas in Unity it changes when the device screen
        /// dims.
        /// </summary>
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>
    /// Only these ten keys exist here, while Unity's KeyCode covers the whole keyboard, mouse and
    /// joysticks.
    /// </summary>
    public enum KeyCode { A = 97, C = 99, E = 101, G = 103, J = 106, K = 107, L = 108, R = 114, S = 115, T = 116 }
}
