// Stand-in for the cInput input manager asset (not its code): named actions bound to keys, mouse
// directions and axes, read from the engine stand-in's keyboard and mouse, and a plain bindings menu.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class cInput
{
    static readonly Dictionary<string, string[]> keys = new Dictionary<string, string[]>();
    static readonly Dictionary<string, string[]> axes = new Dictionary<string, string[]>();
    static bool menuShown;
    public static GUISkin cSkin;

    public static void SetKey(string action, string primary, string secondary) { keys[action] = new[] { primary, secondary }; }
    public static void SetAxis(string axis, string negative, string positive) { axes[axis] = new[] { negative, positive }; }

    /// <summary>How far an input is pressed: 1 for a held key, the mouse movement for a mouse direction. Joysticks read 0.</summary>
    static float Amount(string input)
    {
        switch (input)
        {
            case "Mouse Left": return Mathf.Max(0, -Input.GetAxis("Mouse X"));
            case "Mouse Right": return Mathf.Max(0, Input.GetAxis("Mouse X"));
            case "Mouse Up": return Mathf.Max(0, Input.GetAxis("Mouse Y"));
            case "Mouse Down": return Mathf.Max(0, -Input.GetAxis("Mouse Y"));
        }
        KeyCode k = Input.ParseKey(input);
        return k != KeyCode.None && Input.GetKey(k) ? 1 : 0;
    }
    static float Action(string action)
    {
        string[] k;
        return keys.TryGetValue(action, out k) ? Mathf.Max(Amount(k[0]), Amount(k[1])) : 0;
    }

    public static bool GetKey(string action) { return Action(action) > 0; }
    public static bool GetKeyDown(string action)
    {
        string[] k;
        return keys.TryGetValue(action, out k) && k.Any(i => Input.ParseKey(i) != KeyCode.None && Input.GetKeyDown(Input.ParseKey(i)));
    }
    public static float GetAxis(string axis)
    {
        string[] a;
        if (!axes.TryGetValue(axis, out a)) return 0;
        return Action(a[1]) - Action(a[0]);
    }

    public static bool ShowMenu() { return menuShown; }
    public static void ShowMenu(bool show)
    {
        menuShown = show;
        if (show && !GameObject.Find("cInput"))
        {
            var go = new GameObject("cInput");
            Object.DontDestroyOnLoad(go);
            go.AddComponent<cInputMenu>();
        }
    }

    /// <summary>Draws the bindings while the menu is shown, with a Close button that hides it.</summary>
    public class cInputMenu : MonoBehaviour
    {
        void OnGUI()
        {
            if (!menuShown) return;
            GUI.skin = cSkin;
            float y = 60;
            foreach (var k in keys)
            {
                GUI.Label(new Rect(Screen.width / 2 - 200, y, 400, 20), k.Key + ": " + k.Value[0] + ", " + k.Value[1]);
                y += 20;
            }
            if (GUI.Button(new Rect(Screen.width / 2 - 50, y + 10, 100, 25), "Close")) menuShown = false;
        }
    }
}
