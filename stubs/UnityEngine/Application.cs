// Stand-in for the Unity 4 engine (not Unity's code): time, application, resources, saved
// preferences, screen and input, fed by Host and the console player.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public const float FrameTime = 1f / 60f;
        internal static double now;
        internal static bool inFixed;
        static float frameDelta;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get { return (float)now; } }
        internal static double timeAsDouble { get { return now; } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
        public static int frameCount { get; private set; }
        /// <summary>
        /// Each frame advances by a fixed 1/60 s times timeScale, so time and deltaTime ignore real
        /// elapsed time, unlike Unity, which measures it.
        /// </summary>
        internal static void BeginFrame()
        {
            frameDelta = FrameTime * timeScale;
            now += frameDelta;
            frameCount++;
        }
        internal static void Reset() { now = 0; frameCount = 0; timeScale = 1; frameDelta = 0; inFixed = false; }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static void LoadLevel(string name) { Host.RequestLevel(name); }
        public static void Quit() { Host.QuitRequested = true; }
    }

    public static class Resources
    {
        /// <summary>A Texture2D from Resources/&lt;path&gt;.png beside the binaries, or null.</summary>
        public static Object Load(string path)
        {
            // Only PNG files in a Resources folder beside the binaries are found, and the texture
            // gets just the width and height from the PNG header, no pixels; Unity loads any asset
            // type with its content.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(file)) return null;
            byte[] header = new byte[24];
            using (FileStream s = File.OpenRead(file)) s.ReadExactly(header, 0, 24);
            int w = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
            int h = header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23];
            return new Texture2D(w, h) { name = Path.GetFileName(path) };
        }
    }

    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FileName))
                    foreach (string line in File.ReadAllLines(FileName))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length < 3) continue;
                        string v = string.Join("\t", p.Skip(2));
                        values[p[0]] = p[1] == "int" ? int.Parse(v, CultureInfo.InvariantCulture)
                            : p[1] == "float" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return values;
            }
        }
        static void Set(string key, object value)
        {
            Values[key] = value;
            // Every Set rewrites PlayerPrefs.txt in the working directory at once; Unity keeps
            // values in platform storage and writes them on Save or quit.
            File.WriteAllLines(FileName, Values.Select(kv =>
                kv.Key + "\t" + (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return Values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { return Values.TryGetValue(key, out object v) && v is float f ? f : 0; }
        public static string GetString(string key) { return Values.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); File.Delete(FileName); }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static bool fullScreen;
        public static bool lockCursor;
        public static Resolution[] resolutions
        {
            get { return new[] { new Resolution { width = 1024, height = 768 }, new Resolution { width = 1280, height = 720 } }; }
        }
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width; Screen.height = height; fullScreen = fullscreen;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, BackQuote = 96,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pendingDown = new HashSet<KeyCode>(), pendingUp = new HashSet<KeyCode>(), pendingPress = new HashSet<KeyCode>(), releaseNext = new HashSet<KeyCode>();
        static Vector2 mouseDelta, pendingMouse;
        internal static readonly Dictionary<string, KeyCode> buttons = new Dictionary<string, KeyCode>();

        /// <summary>Unity key names ("e", "escape", "left shift", "mouse 0") and KeyCode names.</summary>
        public static KeyCode ParseKey(string name)
        {
            string n = name.Trim().Replace(" ", "");
            if (n == "`") return KeyCode.BackQuote;
            if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
            if (n.Equals("enter", StringComparison.OrdinalIgnoreCase)) return KeyCode.Return;
            // An unknown name gives KeyCode.None, so GetKey and GetKeyDown answer false where
            // Unity throws an ArgumentException.
            return Enum.TryParse(n, true, out KeyCode k) ? k : KeyCode.None;
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKey(string name) { return GetKey(ParseKey(name)); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyDown(string name) { return GetKeyDown(ParseKey(name)); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetButton(string buttonName) { return buttons.TryGetValue(buttonName, out KeyCode k) && GetKey(k); }
        /// <summary>"Mouse X" and "Mouse Y" give this frame's mouse movement at the Input Manager's sensitivity 0.1.</summary>
        public static float GetAxis(string axisName)
        {
            // Any other axis gives 0 here; Unity reads it from the Input Manager.
            if (axisName == "Mouse X") return mouseDelta.x * 0.1f;
            if (axisName == "Mouse Y") return mouseDelta.y * 0.1f;
            return 0;
        }

        /// <summary>Down for the next frame only.</summary>
        public static void Press(KeyCode key) { pendingPress.Add(key); }
        public static void Hold(KeyCode key) { pendingDown.Add(key); }
        public static void Release(KeyCode key) { pendingUp.Add(key); }
        public static void MoveMouse(float dx, float dy) { pendingMouse = new Vector2(pendingMouse.x + dx, pendingMouse.y + dy); }

        internal static void BeginFrame()
        {
            down.Clear();
            foreach (KeyCode k in releaseNext.Concat(pendingUp)) held.Remove(k);
            releaseNext.Clear(); pendingUp.Clear();
            foreach (KeyCode k in pendingDown) { if (held.Add(k)) down.Add(k); }
            foreach (KeyCode k in pendingPress) { held.Add(k); down.Add(k); releaseNext.Add(k); }
            pendingDown.Clear(); pendingPress.Clear();
            mouseDelta = pendingMouse; pendingMouse = Vector2.zero;
        }
        internal static void Reset()
        {
            foreach (var s in new[] { held, down, pendingDown, pendingUp, pendingPress, releaseNext }) s.Clear();
            mouseDelta = pendingMouse = Vector2.zero;
        }
    }
}
