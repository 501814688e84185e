// Stand-in for the Unity 4 engine (not Unity's code): immediate-mode GUI. Each OnGUI pass records
// what it draws; a pending click answers in the first control drawn under its point.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>One control drawn in an OnGUI pass, in screen coordinates.</summary>
    public sealed class GUIControl
    {
        public string kind, text;
        public Rect rect;
        public object value;
        public Color color;
        public override string ToString()
        {
            return kind + " \"" + text + "\" at " + rect + (value != null ? " = " + value : "") + (color != Color.white ? " colour " + color : "");
        }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static GUISkin skin;
        public static Color color = Color.white;
        public static bool enabled = true;
        /// <summary>
        /// depth is only reset and never read, so overlapping controls from different scripts are
        /// hit-tested in call order, unlike Unity, where a lower depth puts a script's GUI on top.
        /// </summary>
        public static int depth;

        static List<GUIControl> pass = new List<GUIControl>();
        /// <summary>What the last complete OnGUI pass drew.</summary>
        public static IReadOnlyList<GUIControl> LastPass { get; private set; } = new List<GUIControl>();
        static readonly Stack<(Vector2 origin, Rect clip)> frames = new Stack<(Vector2, Rect)>();
        static Vector2 origin;
        static Rect clip = new Rect(-1e6f, -1e6f, 2e6f, 2e6f);
        static Vector2? pendingClick, click;

        /// <summary>Queues a click at a screen point for the next pass.</summary>
        public static void Click(Vector2 point) { pendingClick = point; }

        internal static void Reset()
        {
            pass = new List<GUIControl>(); LastPass = pass; pendingClick = click = null;
            skin = null; color = Color.white; enabled = true; depth = 0;
        }
        internal static void BeginPass() { pass = new List<GUIControl>(); click = pendingClick; pendingClick = null; }
        internal static void BeginCall()
        {
            skin = null; color = Color.white; enabled = true; depth = 0;
            frames.Clear(); origin = Vector2.zero; clip = new Rect(-1e6f, -1e6f, 2e6f, 2e6f);
        }
        internal static void EndPass() { LastPass = pass; click = null; }

        static Rect Screen(Rect r) { return new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height); }
        static GUIControl Record(string kind, Rect r, string text, object value = null)
        {
            var c = new GUIControl { kind = kind, rect = Screen(r), text = text ?? "", value = value, color = color };
            pass.Add(c);
            return c;
        }
        static bool Clicked(GUIControl c)
        {
            if (click == null || !enabled || !c.rect.Contains(click.Value) || !clip.Contains(click.Value)) return false;
            click = null;
            return true;
        }
        static string Name(Texture t) { return t ? t.name : ""; }

        public static void Label(Rect position, string text) { Record("Label", position, text); }
        /// <summary>
        /// The style argument is ignored here, as in the styled Button and Toggle overloads, unlike
        /// Unity, which lays out and draws with it; only kind, rect, text and colour are recorded.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text); }
        public static void Label(Rect position, Texture image) { Record("Label", position, Name(image)); }
        public static void Box(Rect position, string text) { Record("Box", position, text); }
        public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, Name(image)); }

        public static bool Button(Rect position, string text) { return Clicked(Record("Button", position, text)); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
        public static bool Button(Rect position, Texture image) { return Clicked(Record("Button", position, Name(image))); }

        public static bool Toggle(Rect position, bool value, string text)
        {
            GUIControl c = Record("Toggle", position, text, value);
            if (Clicked(c)) { value = !value; c.value = value; }
            return value;
        }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, text); }

        public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue)
        {
            GUIControl c = Record("Scrollbar", position, "", value);
            Vector2? at = click;
            if (Clicked(c))
            {
                float frac = (at.Value.x - c.rect.x) / c.rect.width;
                value = leftValue + frac * (rightValue - leftValue);
                value = Mathf.Clamp(value, Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue) - size);
                c.value = value;
            }
            return value;
        }

        /// <summary>
        /// Both do nothing in this stub, so no control gets a name or keyboard focus, unlike Unity,
        /// where a named control can be given focus.
        /// </summary>
        public static void SetNextControlName(string name) { }
        public static void FocusControl(string name) { }

        /// <summary>
        /// The window function runs at once and clientRect always comes back unchanged, so a window
        /// never moves here, unlike Unity, where dragging changes the rect it returns.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Record("Window", clientRect, text);
            Push(clientRect);
            func(id);
            Pop();
            return clientRect;
        }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, text); }

        /// <summary>
        /// scrollPosition always comes back as passed and viewRect is ignored, so no scrollbars are
        /// drawn or moved, unlike Unity, which returns the position after the user scrolls.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            Push(new Rect(position.x - scrollPosition.x, position.y - scrollPosition.y, position.width, position.height), Screen(position));
            return scrollPosition;
        }
        public static void EndScrollView() { Pop(); }

        static void Push(Rect area) { Push(area, Screen(area)); }
        static void Push(Rect area, Rect visible)
        {
            frames.Push((origin, clip));
            origin = new Vector2(origin.x + area.x, origin.y + area.y);
            clip = visible;
        }
        static void Pop() { if (frames.Count > 0) (origin, clip) = frames.Pop(); }
    }
}
