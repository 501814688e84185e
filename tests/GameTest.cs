using System.IO;
using System.Linq;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine, empty PlayerPrefs and the example's scenes.</summary>
public abstract class GameTest
{
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Host.Reset();
        Host.Log = log;
        PlayerPrefs.DeleteAll();
        QualitySettings.qualityLevel = 3;
        Scenes.Register();
    }

    protected static void Load(string scene) { Assert.True(Host.LoadScene(scene)); Host.Seconds(1); }
    /// <summary>A survival map (Jungle respawns the player) with the player at its first spawn point, facing the enemy spawns
    /// (the camera keeps the game's starting pitch of 10 degrees down).</summary>
    protected static void Map(float difficulty = 2, string map = "Jungle")
    {
        PlayerPrefs.SetFloat("CurrentDifficulty", difficulty);
        Load(map);
        Player.transform.position = new Vector3(0, 1, 0);
        Set(Player.GetComponent<MouseLook>(), "rotationX", 0f);
        Host.Seconds(0.2f);
    }
    protected static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    protected static object Field(object o, string name) { return UnityRuntimeServices.GetProperty(o, name); }
    protected static void Set(object o, string name, object value) { RuntimeServices.SetProperty(o, name, value); }
    protected static void Click(string label) { Assert.True(ConsolePlayer.Click(label)); }
    protected static GUIControl Drawn(string text) { return GUI.LastPass.FirstOrDefault(c => c.text == text); }
    protected static void Press(KeyCode key) { Input.Press(key); Host.Frame(); }
    protected bool Played(string clip) { return log.ToString().Contains("sound " + clip + " "); }

    protected static GameObject Player { get { return GameObject.FindWithTag("Player"); } }
    protected static Player PlayerScript { get { return Player.GetComponent<Player>(); } }
    protected static PlayerWeapons Weapons { get { return GameObject.FindWithTag("playerWeapons").GetComponent<PlayerWeapons>(); } }
    protected static Guns Gun { get { return Weapons.gunEquipped.GetComponent<Guns>(); } }
    protected static SpawnManager Spawner { get { return Get<SpawnManager>("SpawnManager"); } }
    protected static AchievementManagerScript Achievements { get { return Get<AchievementManagerScript>("_AchievementManager"); } }

    /// <summary>An enemy from the spawn manager's prefabs, placed in front of the player.</summary>
    protected static GameObject Enemy(GameObject prefab, float z, float x = 0)
    {
        var e = (GameObject)Object.Instantiate(prefab, new Vector3(x, 0, z), Quaternion.identity);
        Host.Frame();
        return e;
    }
    protected static GameObject Slicer(float z, float x = 0) { return Enemy(Spawner.enemyToSpawn[0], z, x); }
    /// <summary>Steps beside an object of the map and presses E (Interact).</summary>
    protected static void Use(string name)
    {
        Player.transform.position = GameObject.Find(name).transform.position + new Vector3(0, 1, 1);
        Press(KeyCode.E);
    }
    protected static void PickUp(string weapon) { Use(weapon + "Pickup"); Host.Seconds(1.5f); }
}
