// Stand-in for the Unity 4 player (not Unity's code): a text console in place of screen, keyboard
// and mouse. It reads commands from standard input and runs frames between them.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class ConsolePlayer
    {
        public const string Help =
            "commands: wait S | press KEY | hold KEY | release KEY | mouse DX DY | click LABEL | click X Y | screen | inspect NAME | quit";

        public static void Run(string firstScene, TextReader input)
        {
            if (!Host.LoadScene(firstScene)) return;
            string line;
            while (!Host.QuitRequested && (line = input.ReadLine()) != null)
            {
                string[] p = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length == 0 || p[0].StartsWith("#")) continue;
                string arg = p.Length > 1 ? p[1].Trim() : "";
                switch (p[0].ToLowerInvariant())
                {
                    case "wait": Host.Seconds(Number(arg)); break;
                    case "press": Key(arg, Input.Press); Host.Frame(); break;
                    case "hold": Key(arg, Input.Hold); break;
                    case "release": Key(arg, Input.Release); break;
                    case "mouse":
                        string[] d = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        Input.MoveMouse(Number(d[0]), d.Length > 1 ? Number(d[1]) : 0);
                        Host.Frame();
                        break;
                    case "click": Click(arg); break;
                    case "screen": Screen(); break;
                    case "inspect": Inspect(arg); break;
                    case "quit": return;
                    default: Host.Log.WriteLine(Help); break;
                }
            }
        }

        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
        static void Key(string name, Action<KeyCode> act)
        {
            KeyCode k = Input.ParseKey(name);
            if (k == KeyCode.None) Host.Log.WriteLine("unknown key " + name);
            else act(k);
        }

        /// <summary>Clicks a control of the last pass by its label or texture name, or a screen point.</summary>
        public static bool Click(string target)
        {
            string[] xy = target.Split(' ');
            if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
                GUI.Click(new Vector2(x, y));
            else
            {
                GUIControl c = GUI.LastPass.FirstOrDefault(k => (k.kind == "Button" || k.kind == "Toggle") && k.text.Trim().Equals(target, StringComparison.OrdinalIgnoreCase));
                if (c == null) { Host.Log.WriteLine("no control \"" + target + "\" on screen"); return false; }
                GUI.Click(new Vector2(c.rect.x + c.rect.width / 2, c.rect.y + c.rect.height / 2));
            }
            Host.Frame();
            return true;
        }

        static void Screen()
        {
            TextWriter o = Host.Log;
            foreach (GUIControl c in GUI.LastPass) o.WriteLine(c);
            foreach (GUITexture t in Host.Live<GUITexture>().Where(t => t.enabled))
                o.WriteLine("GUITexture " + t.name + " " + (t.texture ? t.texture.name : "") + " at " + t.pixelInset + " colour " + t.color);
            foreach (GUIText t in Host.Live<GUIText>().Where(t => t.enabled))
                o.WriteLine("GUIText " + t.name + " \"" + t.text + "\" size " + t.fontSize + " alpha " + t.material.color.a.ToString("0.##"));
            foreach (TextMesh t in Host.Live<TextMesh>()) o.WriteLine("TextMesh " + t.name + " \"" + t.text + "\"");
        }

        static void Inspect(string name)
        {
            GameObject g = Host.SceneObjects().FirstOrDefault(x => x.name == name);
            TextWriter o = Host.Log;
            if (g == null) { o.WriteLine("no object " + name); return; }
            o.WriteLine(g.name + " active " + g.activeInHierarchy + " tag " + g.tag + " layer " + g.layer + " position " + g.transform.position + " rotation " + g.transform.eulerAngles);
            foreach (Component c in g.components)
            {
                o.WriteLine("  " + c.GetType().Name);
                foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (m.DeclaringType == typeof(Component) || m.DeclaringType == typeof(Object)) continue;
                    object v;
                    if (m is FieldInfo f) v = f.GetValue(c);
                    else if (m is PropertyInfo p && p.GetIndexParameters().Length == 0 && p.DeclaringType.Assembly == typeof(Object).Assembly
                        && m.DeclaringType != typeof(MonoBehaviour)) { try { v = p.GetValue(c); } catch { continue; } }
                    else continue;
                    if (v is Array a) v = "[" + string.Join(", ", a.Cast<object>()) + "]";
                    o.WriteLine("    " + m.Name + " = " + v);
                }
            }
        }
    }
}
