// Stand-in for the Unity 4 engine (UnityEngine): Input fed by the host (keys, axes, touches, mouse, tilt) and Time.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds host-fed keys, axes and taps in pending sets that BeginFrame turns into held and down
    /// state and EndFrame clears. GetKeyDown lasts one frame, and a Press counts as held for that
    /// frame only, while a Hold stays until a Release.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Escape = 27,
        A = 97, D = 100, S = 115, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
    }

    /// <summary>Fed by the host through EngineLoop: PressKey/HoldKey/ReleaseKey, SetAxis, Tap, Tilt.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_pendPress = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_pendHold = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_pendRelease = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_releaseAtEnd = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static int s_tapTouches;
        static bool s_tapPending, s_mouseDown;

        /// <summary>The device's tilt, set by the host until it sets another.</summary>
        public static Vector3 acceleration { get; internal set; }

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }

        /// <summary>The host's value for the axis; otherwise -1/0/1 from held keys (W/S/arrows for Vertical, A/D/arrows for Horizontal).</summary>
        public static float GetAxis(string axisName)
        {
            float v;
            if (s_axes.TryGetValue(axisName, out v) && v != 0) return v;
            // Returns the key value at once, unlike Unity, whose GetAxis eases toward it with the
            // axis's sensitivity and gravity.
            if (axisName == "Vertical") return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1 : 0);
            if (axisName == "Horizontal") return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
            return 0;
        }

        public static int touchCount { get { return s_tapTouches; } }

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }

        // ---- host side ----
        internal static void Press(KeyCode k) { s_pendPress.Add(k); }
        internal static void Hold(KeyCode k) { s_pendHold.Add(k); }
        internal static void Release(KeyCode k) { s_pendRelease.Add(k); }
        internal static void SetAxis(string name, float v) { s_axes[name] = v; }
        internal static void Tap(float x, float y) { s_tapPending = true; }

        internal static void BeginFrame()
        {
            foreach (KeyCode k in s_pendRelease)
                s_held.Remove(k);
            foreach (KeyCode k in s_pendHold)
                if (s_held.Add(k)) s_down.Add(k);
            foreach (KeyCode k in s_pendPress)
            {
                s_down.Add(k);
                if (s_held.Add(k)) s_releaseAtEnd.Add(k);
            }
            s_pendRelease.Clear(); s_pendHold.Clear(); s_pendPress.Clear();
            if (s_tapPending)
            {
                s_tapPending = false;
                s_mouseDown = true;
                s_tapTouches = 1;
            }
        }

        internal static void EndFrame()
        {
            s_down.Clear();
            foreach (KeyCode k in s_releaseAtEnd) s_held.Remove(k);
            s_releaseAtEnd.Clear();
            s_mouseDown = false;
            s_tapTouches = 0;
        }

        internal static void Clear()
        {
            s_held.Clear(); s_down.Clear(); s_pendPress.Clear(); s_pendHold.Clear(); s_pendRelease.Clear();
            s_releaseAtEnd.Clear(); s_axes.Clear();
            s_tapTouches = 0; s_tapPending = false; s_mouseDown = false;
            acceleration = Vector3.zero;
        }
    }

    public static class Time
    {
        /// <summary>Scaled game time (seconds since the start).</summary>
        public static float time { get { return (float)EngineLoop.s_time; } }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get { return (float)EngineLoop.s_unscaledTime; } }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>Frame-driven like unscaledTime, so runs are repeatable.</summary>
        public static float realtimeSinceStartup { get { return (float)EngineLoop.s_unscaledTime; } }

        static float s_timeScale = 1f;
        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0 ? 0 : value; }
        }
    }
}
