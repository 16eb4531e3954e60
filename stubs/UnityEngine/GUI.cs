// Stand-in for the Unity 4 engine (UnityEngine): immediate-mode GUI that draws nothing, records texts and answers host taps.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's GUI without drawing. Texts and buttons go to EngineLoop lists, with button
    /// rectangles shifted by any enclosing ModalWindow, and a host tap held between BeginFrame and
    /// EndFrame makes the first button containing it return true.
    /// </summary>
    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.white;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public Font font;
        public TextAnchor alignment;

        public GUIStyle() { }

        static readonly GUIStyle s_none = new GUIStyle();
        public static GUIStyle none { get { return s_none; } }

        /// <summary>An inspector style as the scene would hold it: a blank 64x64 background.</summary>
        internal static GUIStyle Blank(string name)
        {
            GUIStyle s = new GUIStyle();
            s.normal.background = new Texture2D(64, 64);
            s.normal.background.name = name;
            return s;
        }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        static bool s_tapPending, s_tapActive;
        static float s_tapX, s_tapY;
        static Vector2 s_offset;

        public static bool Button(Rect position, string text) { return Button(position, text, GUIStyle.none); }
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Record(text);
            RecordButton(!string.IsNullOrEmpty(text) ? text : style.normal.background != null ? "(" + style.normal.background.name + ")" : "(button)", position);
            return Hit(position);
        }
        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            RecordButton(image != null ? "(" + image.name + ")" : "(button)", position);
            return Hit(position);
        }

        public static void Label(Rect position, string text) { Record(text); }
        public static void Label(Rect position, string text, GUIStyle style) { Record(text); }

        /// <summary>
        /// Draws nothing here, unlike Unity, which draws the texture.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image) { }

        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            Record(text);
            Vector2 saved = s_offset;
            s_offset = new Vector2(saved.x + clientRect.x, saved.y + clientRect.y);
            try { func(id); }
            finally { s_offset = saved; }
            return clientRect;
        }

        static void Record(string text)
        {
            if (!string.IsNullOrEmpty(text)) EngineLoop.GuiLabels.Add(text);
        }

        static void RecordButton(string what, Rect r)
        {
            var ci = System.Globalization.CultureInfo.InvariantCulture;
            EngineLoop.GuiButtons.Add(what + " [" + (r.x + s_offset.x).ToString("0.#", ci) + " " + (r.y + s_offset.y).ToString("0.#", ci)
                + " " + r.width.ToString("0.#", ci) + " " + r.height.ToString("0.#", ci) + "]");
        }

        static bool Hit(Rect r)
        {
            if (!s_tapActive) return false;
            Rect w = new Rect(r.x + s_offset.x, r.y + s_offset.y, r.width, r.height);
            if (!w.Contains(new Vector2(s_tapX, s_tapY))) return false;
            s_tapActive = false;
            return true;
        }

        internal static void SetTap(float x, float y) { s_tapPending = true; s_tapX = x; s_tapY = y; }
        internal static void BeginFrame()
        {
            s_tapActive = s_tapPending;
            s_tapPending = false;
            s_offset = new Vector2(0, 0);
        }
        internal static void EndFrame() { s_tapActive = false; }
        internal static void Clear() { s_tapPending = false; s_tapActive = false; }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// Does nothing here, unlike Unity, which rotates the GUI matrix around the pivot.
        /// </summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }

    public class GUITexture : Behaviour
    {
    }
}
