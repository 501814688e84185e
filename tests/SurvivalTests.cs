/*
 * Checks the survival wave loop on a test map: the countdown, spawning, marking the last enemy,
 * clearing a wave, pacing by difficulty, scaling by wave and the achievements it pays. Enemies die
 * from an ApplyDamage message carrying a huge value. The spawner's private counters and lists are
 * read and forced by name through Field and Set.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SurvivalTests : GameTest
{
    /// <summary>
    /// Kills only enemies whose MonoBehaviours have all started, so anything spawned this frame is
    /// left for a later call.
    /// </summary>
    static void KillStartedEnemies()
    {
        foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy"))
            if (e.GetComponents(typeof(MonoBehaviour)).All(b => ((MonoBehaviour)b).started))
                e.SendMessage("ApplyDamage", 100000f, SendMessageOptions.DontRequireReceiver);
    }

    [Fact]
    public void WavesCountDownSpawnMarkTheLastEnemiesAndClear()
    {
        Map(4);
        Assert.Contains(GUI.LastPass, c => c.text.StartsWith("Incoming Wave... "));
        // At difficulty 4 the first wave starts between 8 and 10 seconds: there is no spawn sound
        // at 8 seconds, and battle music is playing by 10.
        Host.Seconds(8);
        Assert.False(Played("EnemySpawn"));
        Host.Seconds(2);
        Assert.True(Played("BattleMusic"));
        // Polls every quarter second, for up to 15 seconds, until three enemies have spawned.
        // lastEnemies must then track exactly one of them.
        for (int i = 0; i < 60 && (int)Field(Spawner, "enemySpawnedCount") < 3; i++) Host.Seconds(0.25f);
        Assert.Equal(3, (int)Field(Spawner, "enemySpawnedCount"));
        Transform tracked = ((System.Collections.Generic.List<Transform>)Field(Spawner, "lastEnemies")).Single();
        // Killing all the others must leave the tracked enemy alive and drawn with an EnemyMarker.
        foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy").Where(e => e.transform != tracked))
            e.SendMessage("ApplyDamage", 100000f, SendMessageOptions.DontRequireReceiver);
        Host.Frames(2);
        Assert.True(tracked);
        Assert.Contains(GUI.LastPass, c => c.text == "EnemyMarker");
        // Keeps killing started enemies every quarter second, for up to 5 seconds, until
        // survivalWaves leaves 1. Wave 1 Cleared then fades below half alpha within 2 seconds at
        // font size 25, and the next wave allows 4 enemies with 250 health.
        for (int i = 0; i < 20 && Get<GameManager>("_GameManager").survivalWaves == 1; i++) { KillStartedEnemies(); Host.Seconds(0.25f); }
        Assert.Equal(2, Get<GameManager>("_GameManager").survivalWaves);
        Assert.True(Played("WaveCleared"));
        GUIText text = GameObject.Find("WaveText(Clone)").GetComponent<GUIText>();
        Assert.Equal("Wave 1 Cleared", text.text);
        Host.Seconds(2);
        Assert.True(text.material.color.a < 0.5f);
        Assert.Equal(25, text.fontSize);
        Assert.Equal(4, (int)Field(Spawner, "maxEnemyCount"));
        Assert.Equal(250f, Field(Spawner, "enemyToSpawnHealth"));
    }

    [Fact]
    public void DifficultySetsThePaceAndNoobIsAnAchievement()
    {
        // Difficulty 1 spaces spawns 8 seconds apart and unlocks Thenoob, while difficulty 4 uses
        // 2 seconds.
        Map(1);
        Assert.Equal(8f, Field(Spawner, "spawnTime"));
        Assert.Equal(1, PlayerPrefs.GetFloat("Thenoob"));
        Map(4);
        Assert.Equal(2f, Field(Spawner, "spawnTime"));
    }

    [Fact]
    public void LaterWavesBringNewEnemyKindsScaleUpAndPayAchievements()
    {
        Map(4);
        // Forcing wave 4 and running nextWave adds enemyWave5 as a third enemy kind and sets the
        // waypoint counter to 2. The same step from wave 10 raises the cap to 34. Setting wave to
        // 10 and then 20 unlocks Prosper, then Relentless and Legendary, each within a frame.
        Set(Spawner, "wave", 4);
        Spawner.StartCoroutine(Spawner.nextWave());
        Host.Frames(2);
        Assert.Equal(3, Spawner.enemyToSpawn.Length);
        Assert.Same(Spawner.enemyWave5, Spawner.enemyToSpawn[2]);
        Assert.Equal(2, (int)Field(Spawner, "enemyWaypointcounter"));
        Set(Spawner, "wave", 10);
        Spawner.StartCoroutine(Spawner.nextWave());
        Host.Frames(2);
        Assert.Equal(34, (int)Field(Spawner, "maxEnemyCount"));
        Set(Spawner, "wave", 10);
        Host.Frame();
        Assert.Equal(1, PlayerPrefs.GetFloat("Prosper"));
        Set(Spawner, "wave", 20);
        Host.Frame();
        Assert.Equal(1, PlayerPrefs.GetFloat("Relentless"));
        Assert.Equal(1, PlayerPrefs.GetFloat("Legendary"));
    }

    [Fact]
    public void SpawnedEnemiesGetTheWaveHealth()
    {
        Map(4);
        // Spawn(0) creates its enemy before any frame, and the frame applies the health. A slicer
        // must have 200, and a dasher 270 / 2.3, about 117.4.
        Set(Spawner, "enemyToSpawnHealth", 270f);
        Spawner.StartCoroutine(Spawner.Spawn(0));
        GameObject enemy = GameObject.FindGameObjectsWithTag("Enemy").Single();
        Host.Frame();
        if (enemy.GetComponent<AiSlicer>()) Assert.Equal(200, enemy.GetComponent<AiSlicer>().hitPoints, 0);
        else Assert.Equal(270 / 2.3f, enemy.GetComponent<AiDasher>().hitPoints, 1);
    }

    [Fact]
    public void IntroWindowTypesSurviveAndClosesWithInteract()
    {
        Map();
        // The intro text is drawn straight after Map. Pressing E closes it and plays Click.
        Assert.NotNull(Drawn("Survive..."));
        Assert.NotNull(Drawn("[E] Continue"));
        Press(KeyCode.E);
        Host.Frame();
        Assert.Null(Drawn("Survive..."));
        Assert.True(Played("Click"));
    }
}
