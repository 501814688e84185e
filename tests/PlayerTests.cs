/*
 * Exercises the player on a map set up by Map: input bindings read through cInput, walking,
 * jumping, sprint energy, mouse look, camera bob, damage, regeneration and death with and without
 * a respawn. Tests hold or press keys and step simulated time through Host. They read and force
 * private fields by name through Field and Set, so renaming those fields breaks them. Many
 * assertions pin tuned values, such as the 70 and 40 degree views and the 100 hit points.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void BindingsDriveActionsAndAxes()
    {
        Map();
        // One frame after D is held, Horizontal reads 1 and the Right action is down. After
        // release the axis is 0 on the next frame.
        Input.Hold(KeyCode.D);
        Host.Frame();
        Assert.Equal(1, cInput.GetAxis("Horizontal"));
        Assert.True(cInput.GetKey("Right"));
        Input.Release(KeyCode.D);
        // Mouse deltas reach the look axes at one tenth: -10 gives -1, 5 gives 0.5 and -30 gives
        // -3.
        Input.MoveMouse(-10, 5);
        Host.Frame();
        Assert.Equal(0, cInput.GetAxis("Horizontal"));
        Assert.Equal(-1, cInput.GetAxis("Look Horizontal"));
        Assert.Equal(0.5f, cInput.GetAxis("Look Vertical"), 3);
        Input.MoveMouse(-30, 0);
        Host.Frame();
        Assert.Equal(-3, cInput.GetAxis("Look Horizontal"), 3);
        Input.Press(KeyCode.R);
        Host.Frame();
        // Reload is read on the frame that follows the press.
        Assert.True(cInput.GetKey("Reload"));
    }

    [Fact]
    public void WalkingJumpingAndFalling()
    {
        Map();
        Vector3 start = Player.transform.position;
        Input.Hold(KeyCode.W);
        Host.Seconds(1);
        Input.Release(KeyCode.W);
        Host.Frame();
        Vector3 walked = Player.transform.position - start;
        // One second of walking on flat ground must cover between 3 and 6 units and keep the
        // height to two decimals.
        Assert.True(walked.magnitude > 3 && walked.magnitude < 6, "walked " + walked);
        Assert.Equal(start.y, Player.transform.position.y, 2);

        Input.Hold(KeyCode.Space);
        Host.Seconds(0.2f);
        // Within 0.2 seconds of pressing Space the player is more than half a unit up, and by 1.7
        // seconds it is grounded. It is still grounded half a second later with Space held, so a
        // new jump needs a new press.
        Assert.True(Player.transform.position.y > start.y + 0.5f);
        Host.Seconds(1.5f);
        Assert.True(PlayerScript.grounded);
        Host.Seconds(0.5f);
        Assert.True(PlayerScript.grounded, "holding Space does not jump again");
        Input.Release(KeyCode.Space);

        // A drop from height 12 must cost hit points and play FallDamage within three seconds.
        Player.transform.position = new Vector3(0, 12, 0);
        Host.Seconds(3);
        Assert.True(PlayerScript.hitPoints < 100);
        Assert.True(Played("FallDamage"));
    }

    [Fact]
    public void SprintingDrainsEnergyAndWidensTheView()
    {
        Map();
        Input.Hold(KeyCode.W);
        Input.Hold(KeyCode.LeftShift);
        Host.Seconds(0.5f);
        // Half a second of W with LeftShift sets Sprinting, widens the view past 75 and drains
        // playerEnergy below 25. After 4.5 seconds in all the energy is out and sprinting stops
        // even with Shift held. A second after release the view is back to within half a degree of
        // 70.
        Assert.True(PlayerScript.Sprinting);
        Assert.True(Camera.main.fieldOfView > 75);
        Assert.True((float)Field(PlayerScript, "playerEnergy") < 25);
        Host.Seconds(4);
        Assert.False(PlayerScript.Sprinting, "energy ran out");
        Input.Release(KeyCode.LeftShift);
        Host.Seconds(1);
        Assert.True(Camera.main.fieldOfView <= 70.5f);
    }

    [Fact]
    public void SteepSlopesSlideAndMovingPlatformsCarry()
    {
        Map();
        // At x -18.8 the slope must push the player past -18.7 within 0.1 seconds. At x -20 the
        // player must hold its x to two decimals for 0.3 seconds, and both spots depend on the
        // map's geometry.
        Player.transform.position = new Vector3(-18.8f, 2, 0);
        Host.Seconds(0.1f);
        Assert.True(Player.transform.position.x > -18.7f, "slid off at " + Player.transform.position);
        Player.transform.position = new Vector3(-20, 2.05f, 0);
        Host.Seconds(0.3f);
        Assert.Equal(-20, Player.transform.position.x, 2);

        BobbingObject crate = Get<BobbingObject>("BobbingCrate");
        // The crate's bobbingSpeed and timer are forced to fixed values so its motion starts from
        // a known point. Walking onto it for 0.6 seconds and riding for 2.3 seconds must lift the
        // player above y 6.5 without fall damage. Walking off afterwards must then cause fall
        // damage.
        Set(crate, "bobbingSpeed", 1f);
        Set(crate, "timer", 4.71f);
        Player.transform.position = new Vector3(-5, 1, 2);
        Input.Hold(KeyCode.W);
        Host.Seconds(0.6f);
        Input.Release(KeyCode.W);
        Host.Seconds(2.3f);
        Assert.True(Player.transform.position.y > 6.5f, "carried up to " + Player.transform.position);
        Assert.False(Played("FallDamage"));
        Input.Hold(KeyCode.W);
        Host.Seconds(1.5f);
        Assert.True(Played("FallDamage"));
    }

    [Fact]
    public void MouseTurnsThePlayerAndPitchesTheCamera()
    {
        Map();
        float yaw = Player.transform.eulerAngles.y;
        Input.MoveMouse(100, 0);
        Host.Seconds(0.5f);
        // A 100-unit mouse move turns the yaw by ten times sensitivityXMax, which matches the
        // one-tenth axis scaling.
        Assert.Equal(yaw + 10 * Player.GetComponent<MouseLook>().sensitivityXMax, Player.transform.eulerAngles.y, 0);
        Input.MoveMouse(0, 100);
        Host.Seconds(0.5f);
        Assert.Equal(360 - 20, Camera.main.transform.localEulerAngles.x, 0); // 10 - 10 * 3
        // Inverting the camera reverses the same move, so the pitch rises by 30 degrees from -20
        // (340) to 10.
        Camera.main.GetComponent<MouseLook>().toggleMouseInvert = true;
        Input.MoveMouse(0, 100);
        Host.Seconds(0.5f);
        Assert.Equal(10, Camera.main.transform.localEulerAngles.x, 0);
    }

    [Fact]
    public void AimingAndAimAssistSlowTheLook()
    {
        Map();
        MouseLook look = Player.GetComponent<MouseLook>();
        // Aiming divides sensitivityX by 2.5, and an enemy 8 units ahead divides it by 3. With
        // neither, it returns to sensitivityXMax on the next frame.
        Weapons.aiming = true;
        Host.Frame();
        Assert.Equal(look.sensitivityXMax / 2.5f, look.sensitivityX, 3);
        Weapons.aiming = false;
        Host.Frame();
        Assert.Equal(look.sensitivityXMax, look.sensitivityX, 3);
        Slicer(8);
        Host.Frame();
        Assert.Equal(look.sensitivityXMax / 3, look.sensitivityX, 3);
    }

    [Fact]
    public void WalkingBobsTheCamera()
    {
        Map();
        Input.Hold(KeyCode.W);
        // low and high start beyond any camera height, so the first sample replaces both. Sixty
        // walking frames must span more than 0.05, and half a second after stopping the camera
        // rests at 0.8.
        float low = 10, high = -10;
        for (int i = 0; i < 60; i++)
        {
            Host.Frame();
            float y = Camera.main.transform.localPosition.y;
            low = System.Math.Min(low, y); high = System.Math.Max(high, y);
        }
        Assert.True(high - low > 0.05f, "bob " + (high - low));
        Input.Release(KeyCode.W);
        Host.Seconds(0.5f);
        Assert.Equal(0.8f, Camera.main.transform.localPosition.y, 3);
    }

    [Fact]
    public void DamageHurtsShakesFlashesAndRegenerates()
    {
        Map();
        // ApplyDamage subtracts at once, so 30 leaves 70 and plays PainBig. The hit flash and the
        // shortened energy bar show on the next GUI pass.
        PlayerScript.ApplyDamage(30);
        Assert.Equal(70, PlayerScript.hitPoints);
        Assert.True(Played("PainBig"));
        Host.Frame();
        Assert.Contains(GUI.LastPass, c => c.text == "HitFlash");
        Assert.True(PlayerScript.energyGUI.pixelInset.width < 488 * 0.75f);
        // Regeneration is delayed: health is still 70 after 2 seconds and back to 100 by 7
        // seconds.
        Host.Seconds(2);
        Assert.Equal(70, PlayerScript.hitPoints);
        Host.Seconds(5);
        Assert.Equal(100, PlayerScript.hitPoints);

        // At 20 hit points the heartbeat passes 0.1 volume within 2 seconds. Electricuted then
        // draws ElectricOverlay for less than three seconds.
        PlayerScript.ApplyDamage(80);
        Host.Seconds(2);
        Assert.True(Get<AudioSource>("HeartbeatAudio").volume > 0.1f);
        PlayerScript.Electricuted();
        Host.Frame();
        Assert.Contains(GUI.LastPass, c => c.text == "ElectricOverlay");
        Host.Seconds(3);
        Assert.DoesNotContain(GUI.LastPass, c => c.text == "ElectricOverlay");

        // a stored teleport charge takes a lethal hit and respawns the player at full health
        Set(PlayerScript, "teleportCharges", 2);
        // With two charges set, one lethal call to ApplyDamage and one to ApplyDamage2 each leave
        // 100 hit points.
        PlayerScript.ApplyDamage(1000);
        Assert.Equal(100, PlayerScript.hitPoints);
        PlayerScript.ApplyDamage2(2000);
        Assert.Equal(100, PlayerScript.hitPoints);
    }

    [Fact]
    public void BreathingFollowsSprinting()
    {
        Map();
        Input.Hold(KeyCode.W);
        Input.Hold(KeyCode.LeftShift);
        // Breathing volume is above 0.4 after 1.5 seconds of sprinting and below 0.05 six seconds
        // after Shift is released.
        Host.Seconds(1.5f);
        Assert.True(Get<AudioSource>("BreathingAudio").volume > 0.4f);
        Input.Release(KeyCode.LeftShift);
        Host.Seconds(6);
        Assert.True(Get<AudioSource>("BreathingAudio").volume < 0.05f);
    }

    [Fact]
    public void DeathWithRespawnRefillsAndAwardsLivalink()
    {
        Map();
        Host.Seconds(1);
        Transform first = Weapons.gunEquipped;
        // Picking up the rifle selects slot 1, and its reserve and the grenades are then emptied.
        // That lets the respawn checks prove a refill to maxAmmo and to two grenades.
        PickUp("Rifle");
        Assert.Equal(1, Weapons.currentWeaponSelected);
        Guns carried = Gun;
        carried.ammo = 0;
        GameObject.FindWithTag("playerWeapons").GetComponent<PlayerSpecials>().grenades = 0;
        // 101 damage kills the player, and grayscale is on by the next frame. By 4.5 seconds the
        // player has 100 hit points, the Livalink key is 1, the ammo is refilled and grayscale is
        // off.
        PlayerScript.ApplyDamage(101);
        Host.Frame();
        Assert.True(Camera.main.GetComponent<GrayscaleEffect>().enabled);
        Host.Seconds(4.5f);
        Assert.Equal(100, PlayerScript.hitPoints);
        Assert.Equal(1, PlayerPrefs.GetFloat("Livalink"));
        Assert.Equal(carried.maxAmmo, carried.ammo);
        Assert.Equal(2, Weapons.GetComponent<PlayerSpecials>().grenades);
        Assert.False(Camera.main.GetComponent<GrayscaleEffect>().enabled);
        // One second later slot 0 and the first weapon are active again, and the respawned player
        // can walk.
        Host.Seconds(1);
        Assert.Equal(0, Weapons.currentWeaponSelected);
        Assert.Same(first, Weapons.gunEquipped);
        Assert.True(first.gameObject.activeInHierarchy, "the first weapon is selected again");
        Vector3 spawned = Player.transform.position;
        Input.Hold(KeyCode.W);
        Host.Seconds(0.5f);
        Assert.True(Vector3.Distance(spawned, Player.transform.position) > 1, "the respawned player walks");
    }

    [Fact]
    public void DeathWithoutRespawnWritesTheHighScoreAndReturnsToTheMenu()
    {
        // Difficulty 3 shows as Medium in the high score window. About 4.5 seconds after death the
        // game is back in MainMenu, with slot 0 holding the experience, kills, difficulty and wave
        // 1.
        Map(3, "Survival_SpaceStation");
        Player.GetComponent<AchievementStats>().Experiance = 420;
        Player.GetComponent<AchievementStats>().kills = 12;
        PlayerScript.ApplyDamage(101);
        Host.Seconds(4.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(420, PlayerPrefs.GetInt("0HScore"));
        Assert.Equal(12, PlayerPrefs.GetInt("0Kills"));
        Assert.Equal(3, PlayerPrefs.GetInt("0Difficulty"));
        Assert.Equal(1, PlayerPrefs.GetInt("0Waves"));
        Host.Seconds(1);
        Click("HIGHSCORE");
        Host.Frame();
        Assert.NotNull(Drawn("420"));
        Assert.NotNull(Drawn("Medium"));
    }

    [Fact]
    public void GameOverKeepsTheHighScoresInOrderAndDropsTheLowest()
    {
        // Slots 0 to 9 hold scores 1000 down to 100 with waves 10 down to 1. A game over at 450
        // must land in slot 6 with wave 1, shift 400 and its 4 waves to slot 7, and drop the 100.
        for (int i = 0; i < 10; i++)
        {
            PlayerPrefs.SetString(i + "HScoreName", "");
            PlayerPrefs.SetInt(i + "Waves", 10 - i);
            PlayerPrefs.SetInt(i + "HScore", 1000 - i * 100);
        }
        Map();
        Player.GetComponent<AchievementStats>().Experiance = 450;
        Get<GameManager>("_GameManager").GameOver();
        Host.Frame();
        int[] scores = Enumerable.Range(0, 10).Select(i => PlayerPrefs.GetInt(i + "HScore")).ToArray();
        Assert.Equal(new[] { 1000, 900, 800, 700, 600, 500, 450, 400, 300, 200 }, scores);
        Assert.Equal(1, PlayerPrefs.GetInt("6Waves"));
        Assert.Equal(4, PlayerPrefs.GetInt("7Waves"));
    }
}
