/*
 * Drives the enemy AIs through simulated play and checks what each one does to the player and what
 * it pays out. Every test builds the level with Map, spawns a slicer or a spawner prefab with
 * Slicer or Enemy, moves the clock on with Host.Seconds or Host.Frames, and then asserts on the
 * player's hit points, the sound log, animations and the credits, experience and kill counts kept
 * on the player. Private AI fields are read and written through Field and Set, so several tests
 * force a state such as a hit time, an alert flag or a target before letting time run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    [Fact]
    public void SlicerChasesAttacksAndPaysOnDeath()
    {
        Map();
        GameObject slicer = Slicer(10);
        Host.Seconds(4);
        Assert.True(PlayerScript.hitPoints < 100);
        Assert.True(Played("SlicerAttack"));
        Assert.True(slicer.GetComponent<Animation>().IsPlaying("Attack"));

        slicer.GetComponent<AiSlicer>().ApplyDamage(500);
        // The death and its rewards are checked one frame after the fatal hit, while the corpse
        // and blood splat are checked one frame later still, so the second Host.Frame below is
        // needed before looking for them.
        Host.Frame();
        Assert.False(slicer);
        Assert.Equal(25, Player.GetComponent<InventorySystem>().playerCredits);
        Assert.Equal(10, Player.GetComponent<AchievementStats>().Experiance);
        Assert.Equal(1, Player.GetComponent<AchievementStats>().kills);
        Assert.Equal(1, Achievements.totalKills);
        // The kill count is persisted as a float preference, so a single kill reads back as 1.
        Assert.Equal(1, PlayerPrefs.GetFloat("TotalKills"));
        Assert.True(Played("SlicerDie"));
        Host.Frame();
        Assert.NotNull(GameObject.Find("SlicerCorpse(Clone)"));
        Assert.NotNull(GameObject.Find("BloodSplat(Clone)"));
    }

    [Fact]
    public void HitSlicersTurnFastAndAggressiveAndOtherKillsPayLess()
    {
        Map();
        AiSlicer slicer = Slicer(20).GetComponent<AiSlicer>();
        Assert.False(slicer.AgroParticle.activeSelf);
        // A 10-point hit that leaves the slicer alive is enough to raise its speed to 6 and switch
        // on both the aggro and shield particles.
        slicer.ApplyDamage(10);
        Host.Frame();
        Assert.Equal(6, slicer.Speed);
        Assert.True(slicer.AgroParticle.activeSelf);
        Assert.True(slicer.damageShieldParticle.activeSelf);
        // No frame runs after this kill, so its rewards are credited at once: 10 credits and 4
        // experience, against 25 and 10 for the kill made through ApplyDamage in the test above.
        slicer.ApplyDamage2(1000);
        Assert.Equal(10, Player.GetComponent<InventorySystem>().playerCredits);
        Assert.Equal(4, Player.GetComponent<AchievementStats>().Experiance);
    }

    [Fact]
    public void ElectricSlicersShockAndInvisibleOnesShowWhenHit()
    {
        Map();
        AiSlicer slicer = Enemy(Spawner.enemyWave15, 6).GetComponent<AiSlicer>();
        // Two frames at distance 6 are enough for the wave-15 slicer to start its shock, which
        // sets the player's private Electrocuted flag.
        Host.Frames(2);
        Assert.True(slicer.electricuteParticle.emit);
        Assert.True(slicer.audio.isPlaying);
        Assert.True((bool)Field(PlayerScript, "Electrocuted"));
        Assert.Equal("Cloaked", slicer.rig.renderer.sharedMaterial.name);
        // One point of damage through ApplyDamage2 swaps the Cloaked material for SlicerSkin, and
        // a plain slicer spawned afterwards shows SlicerSkin as well.
        slicer.ApplyDamage2(1);
        Assert.Equal("SlicerSkin", slicer.rig.renderer.sharedMaterial.name);
        Assert.Equal("SlicerSkin", Slicer(20).GetComponent<AiSlicer>().rig.renderer.sharedMaterial.name);
    }

    [Fact]
    public void DasherBeepsFasterScreamsAndDetonatesOnThePlayer()
    {
        Map();
        GameObject dasher = Enemy(Spawner.enemyToSpawn[1], 20);
        Host.Seconds(2);
        // Beeps heard during the first two seconds, while the dasher is still far off; the check
        // at the end needs fewer than 8, so beeping must be slower at range.
        int farBeeps = log.ToString().Split('\n').Count(l => l.StartsWith("sound Beep"));
        Host.Seconds(6);
        Assert.True(Played("Scream"));
        Assert.False(dasher);
        Assert.Equal(12, Player.GetComponent<InventorySystem>().playerCredits);
        Assert.Equal(6, Player.GetComponent<AchievementStats>().Experiance);
        // A detonation pays 12 credits and 6 experience but counts no kill, whereas the shot-down
        // dasher in the next test pays 30 credits and counts one.
        Assert.Equal(0, Player.GetComponent<AchievementStats>().kills);
        Assert.True(PlayerScript.hitPoints < 100, "the blast reaches the player");
        Assert.True(farBeeps < 8);
    }

    [Fact]
    public void DasherShotDownPaysTheFullReward()
    {
        Map();
        GameObject dasher = Enemy(Spawner.enemyToSpawn[1], 20);
        dasher.GetComponent<AiDasher>().ApplyDamage(1000);
        Host.Frame();
        Assert.False(dasher);
        Assert.Equal(30, Player.GetComponent<InventorySystem>().playerCredits);
        Assert.Equal(1, Player.GetComponent<AchievementStats>().kills);
        Host.Frame();
        Assert.NotNull(GameObject.Find("DasherCorpse(Clone)"));
    }

    [Fact]
    public void TankSeesThePlayerShootsAndReturnsFire()
    {
        Map();
        GameObject tank = Enemy(Spawner.enemyWave5, 25);
        Assert.True(tank.GetComponent<AiTank>().CanSeePlayer());
        // a shot is cast along the turned muzzle, even when the muzzle faced away before it
        Set(tank.GetComponent<AiTank>(), "attackReady", false);
        tank.GetComponent<AiTank>().shootPos.localRotation = Quaternion.Euler(0, 180, 0);
        tank.GetComponent<AiTank>().StartCoroutine(tank.GetComponent<AiTank>().Attack());
        Host.Seconds(1);
        Assert.True(PlayerScript.hitPoints < 100, "the turned shot hits");
        Host.Seconds(6);
        Assert.True(Played("TankShot"));
        Assert.True(PlayerScript.hitPoints < 100);
        float z = tank.transform.position.z;
        // Its z must end below 25, the number it was spawned with, which shows that the tank has
        // moved.
        Assert.True(z < 25);
        tank.GetComponent<AiTank>().ApplyDamage(10);
        Host.Frames(5);
        // Five frames after a 10-point hit the agent's velocity must be exactly zero: a tank that
        // has been hit stops moving.
        Assert.Equal(0, tank.GetComponent<NavMeshAgent>().velocity.magnitude);
        tank.GetComponent<AiTank>().ApplyDamage(1000);
        Assert.Equal(100, Player.GetComponent<InventorySystem>().playerCredits);
        Assert.Equal(40, Player.GetComponent<AchievementStats>().Experiance);
    }

    [Fact]
    public void ZapperPatrolsSeesInItsConeAttacksAndAlertsOthers()
    {
        Map();
        GameObject zapper = Enemy(Spawner.enemyWave8, 40);
        AiZapper ai = zapper.GetComponent<AiZapper>();
        Host.Seconds(0.5f);
        Assert.Equal(AiZapper.aiState.Patrol, ai.state);
        // at its patrol point it pauses, then picks one new point
        ai.wanderPauseMin = ai.wanderPauseMax = 3;
        Set(ai, "randomMovement", zapper.transform.position);
        Host.Seconds(3.1f);
        object next = Field(ai, "randomMovement");
        Assert.NotEqual(zapper.transform.position, next);
        Host.Seconds(0.5f);
        Assert.Equal(next, Field(ai, "randomMovement"));
        // a shot that hits nothing leaves no impact
        Transform sky = new GameObject("Sky").transform;
        sky.position = ai.shootPos.position + zapper.transform.forward * 10 + Vector3.up * 100;
        ai.Target = sky;
        ai.StartCoroutine(ai.Attack());
        Assert.Null(GameObject.Find("ZapImpact(Clone)"));
        ai.Target = Player.transform;
        // With the agent disabled, the positions set below stay where the test puts them. Placed
        // at z 10 and turned toward Vector3.back, the zapper must catch the player in its view
        // cone within half a second.
        zapper.GetComponent<NavMeshAgent>().enabled = false;
        zapper.transform.position = new Vector3(0, 0, 10);
        zapper.transform.rotation = Quaternion.LookRotation(Vector3.back);
        Host.Seconds(0.5f);
        Assert.True((bool)Field(ai, "alerted"));
        Assert.Equal(AiZapper.aiState.Seek, ai.state);
        // Moved to 2.5 so that the player is close enough to be zapped.
        zapper.transform.position = new Vector3(0, 0, 2.5f);
        Host.Seconds(1);
        Assert.True(Played("Zap"));
        Assert.True(PlayerScript.hitPoints < 100, "a zap hurts the player");

        GameObject other = Enemy(Spawner.enemyWave8, 40, 20);
        // A last-seen time far in the past means only the Alert message can put this second zapper
        // into Seek.
        Set(other.GetComponent<AiZapper>(), "lastSawTime", -100);
        other.SendMessage("Alert");
        Host.Seconds(6);
        Assert.True((bool)Field(other.GetComponent<AiZapper>(), "alerted"));
        Assert.Equal(AiZapper.aiState.Seek, other.GetComponent<AiZapper>().state);
    }

    [Fact]
    public void ZapperRegeneratesAndFallsToAStealthMelee()
    {
        Map();
        GameObject zapper = Enemy(Spawner.enemyWave8, 3.5f);
        AiZapper ai = zapper.GetComponent<AiZapper>();
        zapper.GetComponent<NavMeshAgent>().enabled = false;
        zapper.transform.rotation = Quaternion.LookRotation(Vector3.forward);
        ai.ApplyDamage2(600);
        Set(ai, "alerted", false);
        // A last hit 10 s in the past lets regeneration start at once: after the 600-point hit,
        // hit points must climb above 400 within half a second.
        Set(ai, "lastHit", -10);
        Host.Seconds(0.5f);
        Assert.True(ai.hitPoints > 400);
        Assert.True(ai.damageShieldParticle.activeSelf);

        Set(ai, "alerted", false);
        // Holding Q next to a zapper that is not alerted has to kill it within 0.2 s and pay 300
        // credits.
        Input.Hold(KeyCode.Q);
        Host.Seconds(0.2f);
        Assert.False(zapper, "a stealth melee kills the zapper");
        Assert.Equal(300, Player.GetComponent<InventorySystem>().playerCredits);
    }

    [Fact]
    public void ZapperAttackSeeksStrafesShootsAndRegenerates()
    {
        Map();
        // held off its own attacks: a shot that hits nothing lives 4 s and leaves no impact; a
        // shot is cast along the turned muzzle
        Set(Spawner.enemyWave12.GetComponent<AiZapper_Attack>(), "lastHit", 1000);
        GameObject zapper = Enemy(Spawner.enemyWave12, 12);
        AiZapper_Attack ai = zapper.GetComponent<AiZapper_Attack>();
        zapper.transform.rotation = Quaternion.LookRotation(Vector3.back);
        Transform sky = new GameObject("Sky").transform;
        sky.position = ai.shootPos.position + zapper.transform.forward * 10 + Vector3.up * 100;
        ai.Target = sky;
        ai.StartCoroutine(ai.Attack());
        Assert.Equal(4, GameObject.Find("ZapBolt(Clone)").GetComponent<SimpleBullet>().lifeTime);
        Assert.Null(GameObject.Find("ZapImpact(Clone)"));
        ai.Target = Player.transform;
        ai.shootPos.localRotation = Quaternion.Euler(0, 180, 0);
        ai.StartCoroutine(ai.Attack());
        Host.Seconds(0.5f);
        Assert.True(PlayerScript.hitPoints < 100, "the turned shot hits");
        // Resetting lastHit to 0 releases the zapper's own attacks for the next 8 s.
        Set(ai, "lastHit", 0);
        Host.Seconds(8);
        Assert.True(Played("Zap"));
        Assert.True(PlayerScript.hitPoints < 100);
        // Whichever way it moved last, its walk animation must be Walk or one of the two strafes.
        Assert.Contains(zapper.GetComponent<AIAnimation>().animationWalk, new[] { "Walk", "Strafe", "StrafeL" });

        ai.ApplyDamage(300);
        // A 300-point hit leaving 700 shows that this zapper started at 1000 hit points; the
        // regeneration checked next must take it back above 700.
        Assert.Equal(700, ai.hitPoints);
        Set(ai, "lastHit", -10);
        Host.Seconds(0.5f);
        Assert.True(ai.hitPoints > 700);
        ai.ApplyDamage(5000);
        Host.Frame();
        Assert.False(zapper);
        Assert.Equal(200, Player.GetComponent<InventorySystem>().playerCredits);
    }
}
