/*
 * Drives the game world through simulated seconds, single frames, key presses and GUI clicks, then
 * checks the results in PlayerPrefs, in component state and in the last drawn GUI pass. It covers
 * achievements, kill streaks, reward payouts, the pause and keyboard menus, the merchant, the HUD
 * and animated scenery. Each test starts from Map(), and time moves only through Host.Seconds and
 * Host.Frame, so every timing assertion is measured from those calls.
 */
using System.Linq;
using UnityEngine;
using UnityScript.Lang;
using Xunit;

public class WorldTests : GameTest
{
    [Fact]
    public void AnAchievementUnlocksOnceSavesCreditsAndSlidesIn()
    {
        Map();
        // The unlock is called twice so the test can check that the repeat neither raises the
        // stored flag, adds credits again nor plays the trophy sound a second time.
        Achievements.AProsper();
        Achievements.AProsper();
        Assert.Equal(1, PlayerPrefs.GetFloat("Prosper"));
        Assert.Equal(30, PlayerPrefs.GetFloat("achievementCredits"));
        GUITexture notice = GameObject.Find("Achievement Object").GetComponent<GUITexture>();
        Assert.Equal("Prosper", notice.texture.name);
        // The notice starts at an x inset of -356 and must reach 0 within one simulated second. It
        // must then be destroyed by eleven seconds, and Assert.False works on it because Unity's
        // bool conversion is false for a destroyed object.
        Assert.Equal(-356, notice.pixelInset.x);
        Host.Seconds(1);
        Assert.Equal(0, notice.pixelInset.x);
        Host.Seconds(10);
        Assert.False(notice);
        // Counting log lines, rather than only checking that one exists, makes a duplicate trophy
        // sound fail the test.
        Assert.Equal(1, log.ToString().Split('\n').Count(l => l.StartsWith("sound Trophy")));
    }

    [Fact]
    public void QuickKillsMakeMultiKillsAndKillTotalsAreKept()
    {
        Map();
        AchievementStats stats = Player.GetComponent<AchievementStats>();
        // Four kills one second apart must all join one streak, giving a count of 4 and 200
        // credits. The next kill comes 3.5 seconds after the fourth and must start the count again
        // at 1.
        for (int i = 0; i < 4; i++) { stats.addKill("Player"); Host.Seconds(1); }
        Assert.Equal(4, Achievements.multiKillCount);
        Assert.Equal(200, Player.GetComponent<InventorySystem>().playerCredits);
        Assert.Equal("MultiKill4", GameObject.Find("Reward Object").GetComponent<GUITexture>().texture.name);
        Host.Seconds(2.5f);
        stats.addKill("Player");
        Assert.Equal(1, Achievements.multiKillCount);
        Assert.Equal(5, PlayerPrefs.GetFloat("TotalKills"));
        // The map is loaded again, and the kill total must still equal the five saved under
        // TotalKills.
        Map();
        Assert.Equal(5, Achievements.totalKills);
    }

    [Fact]
    public void RewardIconsPayAtTheirCounts()
    {
        Map();
        AchievementStats stats = Player.GetComponent<AchievementStats>();
        // Ten each of reloads, melees and headshots must pay 500 credits in total, and Massacre
        // adds 1000 more.
        for (int i = 0; i < 10; i++) stats.addScore("Reloads");
        for (int i = 0; i < 10; i++) stats.addScore("Melees");
        for (int i = 0; i < 10; i++) stats.addScore("Headshots");
        Assert.Equal(500, Player.GetComponent<InventorySystem>().playerCredits);
        Achievements.Massacre();
        Assert.Equal(1500, Player.GetComponent<InventorySystem>().playerCredits);
        // FindGameObjectsWithTag is used because GameObject.Find returns only one object, and four
        // reward icons must be on screen at the same time.
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "Reward Object"));
        Host.Seconds(5);
        Assert.Null(GameObject.Find("Reward Object"));
    }

    [Fact]
    public void TenSecondsOfSprintIsAMarathon()
    {
        Map();
        // Energy is raised to 1000 so sprinting can't run out. Marathon must still be 0 at 9
        // seconds and 1 by 10.5, which brackets the ten-second threshold.
        Set(PlayerScript, "maxPlayerEnergy", 1000f);
        Set(PlayerScript, "playerEnergy", 1000f);
        Input.Hold(KeyCode.W);
        Input.Hold(KeyCode.LeftShift);
        Host.Seconds(9);
        Assert.Equal(0, PlayerPrefs.GetFloat("Marathon"));
        Host.Seconds(1.5f);
        Assert.Equal(1, PlayerPrefs.GetFloat("Marathon"));
    }

    [Fact]
    public void FourCardsRevealTheFigureWhichExplodesLater()
    {
        Map();
        GameObject figure = Get<EasterEgg_NordaVan>("EasterEgg").nordavan;
        Assert.False(figure.activeSelf);
        // Three cards must leave the figure hidden. The fourth must reveal it, remove every Card
        // object and store Backstage, and a frame is run before each check.
        for (int i = 0; i < 3; i++) Use("Card");
        Host.Frame();
        Assert.False(figure.activeSelf);
        Use("Card");
        Host.Frame();
        Assert.True(figure.activeSelf);
        Assert.Null(GameObject.Find("Card"));
        Assert.Equal(1, PlayerPrefs.GetFloat("Backstage"));
        // Thirty-one seconds after the reveal, the figure must be destroyed and an Explosion clone
        // must exist.
        Host.Seconds(31);
        Assert.False(figure);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
    }

    [Fact]
    public void PauseMenuStopsTimeAndResumes()
    {
        Map();
        // Pausing must set timeScale to 0, pause audio, enable the blur and unlock the cursor, and
        // Resume must restore time and cursor lock.
        Press(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);
        Assert.True(Camera.main.GetComponent<BlurEffect>().enabled);
        Assert.False(Screen.lockCursor);
        Click("Resume");
        Host.Frame();
        Assert.Equal(1, Time.timeScale);
        Assert.True(Screen.lockCursor);
        Host.Seconds(1);
        Press(KeyCode.Escape);
        Click("Achievements");
        Host.Frame();
        Assert.Contains(GUI.LastPass, c => c.text == "Achievements  0/1000c");
        Click("BACK");
        Host.Frame();
        Click("Controls");
        Host.Frame();
        Assert.True(cInput.ShowMenu());
        Click("Close");
        // The test waits two frames after closing Controls before expecting the pause menu's Quit
        // button again.
        Host.Frames(2);
        Assert.NotNull(Drawn("Quit"));
        Click("Quit");
        // Quit alone doesn't leave the level; only the Yes confirmation loads MainMenu.
        Click("Yes");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void PauseSettingsAreAppliedAndSavedOnBack()
    {
        // aimAssist is saved before the map loads, so the settings page must show the stored
        // value.
        PlayerPrefs.SetFloat("aimAssist", 1);
        Map();
        Press(KeyCode.Escape);
        Click("Settings");
        Host.Frame();
        bool blur = (bool)Drawn("MotionBlur").value;
        Click("MotionBlur");
        Assert.True((bool)Drawn("Aim Assist").value);
        // The last scrollbar drawn is taken as the field-of-view slider. A click one pixel inside
        // its right edge must set the camera to 105 and the run FOV to 115.
        GUIControl fov = GUI.LastPass.Last(c => c.kind == "Scrollbar");
        ConsolePlayer.Click((fov.rect.x + fov.rect.width - 1) + " " + (fov.rect.y + 5));
        Assert.Equal(105, Camera.main.fieldOfView, 0);
        Assert.Equal(115, PlayerScript.runFOV);
        // Back must save normalFOV, the opposite of the drawn motion blur value, and aimAssist,
        // and it must apply each of them to the camera's components.
        Click("Back");
        Host.Frame();
        Assert.Equal(105, PlayerPrefs.GetInt("normalFOV"));
        Assert.Equal(blur ? 0 : 1, PlayerPrefs.GetFloat("toggleMotionBlur"));
        Assert.Equal(!blur, Camera.main.GetComponent<CameraMBlurScript>().enabled);
        Assert.Equal(1, PlayerPrefs.GetFloat("aimAssist"));
        Assert.True(Camera.main.GetComponent<MouseLook>().aimAssist);
        Assert.True(PlayerPrefs.HasKey("SensitivityX"));
    }

    [Fact]
    public void KeyboardMenuWrapsAroundAndReturnPicksAnEntry()
    {
        Map();
        InGameMenu menu = Get<InGameMenu>("InGameMenu");
        // Moving down from index 4 wraps to 0, while moving left from 2 leaves the selection at 2.
        Assert.Equal(0, menu.menuSelection(menu.menuOptions, 4, "down"));
        Assert.Equal(2, menu.menuSelection(menu.menuOptions, 2, "left"));
        // From the starting selection, one step down and Return opens Controls. Another step down
        // opens the page with Vignetting, and three steps up from there followed by Return quits
        // to MainMenu.
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Host.Frame();
        Assert.True(cInput.ShowMenu());
        Host.Frame();
        Assert.True(cInput.ShowMenu(), "the bindings menu stays up while Controls is open");
        Click("Back");
        Host.Frame();
        Assert.False(cInput.ShowMenu());
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Host.Frame();
        Assert.NotNull(Drawn("Vignetting (Image Effect)"));
        Click("Back");
        Host.Frame();
        Assert.NotNull(Drawn("About"));
        Press(KeyCode.UpArrow);
        Press(KeyCode.UpArrow);
        Press(KeyCode.UpArrow);
        Press(KeyCode.Return);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void MerchantSellsAmmoForCreditsAndPausesTheGame()
    {
        Map();
        Host.Seconds(1);
        // At this position the merchant prompt is drawn, but pressing E while paused must not open
        // its window.
        Player.transform.position = new Vector3(8, 1, 6);
        Host.Frame();
        Assert.NotNull(Drawn("[E] Upgrades"));
        Press(KeyCode.Escape);
        Press(KeyCode.E);
        Assert.False(Get<UpgradeMachine>("Merchant").doWindow, "no window over the pause menu");
        Click("Resume");
        Press(KeyCode.E);
        Host.Frame();
        // Unlike the pause menu, the shop stops time but leaves audio playing.
        Assert.Equal(0, Time.timeScale);
        Assert.False(AudioListener.pause);
        InventorySystem inventory = Player.GetComponent<InventorySystem>();
        inventory.playerCredits = 300;
        Gun.ammo = 10;
        // With 300 credits the purchase does nothing. With 700 it costs exactly 500 and fills the
        // gun to maxAmmo.
        Click("Buy Ammo");
        Assert.Equal(10, Gun.ammo);
        inventory.playerCredits = 700;
        Click("Buy Ammo");
        Assert.Equal(200, inventory.playerCredits);
        Assert.Equal(Gun.maxAmmo, Gun.ammo);
        Click("Close");
        Host.Frame();
        Assert.Equal(1, Time.timeScale);
        // Once the player is moved away from the merchant, E must no longer open the shop window.
        Player.transform.position = new Vector3(0, 1, 0);
        Press(KeyCode.E);
        Assert.False(Get<UpgradeMachine>("Merchant").doWindow);
    }

    [Fact]
    public void HudLaysOutCornersBarsAndMarkersAndHidesWhenPaused()
    {
        Map();
        Assert.NotNull(Drawn("HUDTopLeft"));
        Assert.Equal(new Rect(-640, -363, 1280, 720).ToString(), Get<GUITexture>("HUDFrame").pixelInset.ToString());
        Assert.Equal(318, Get<GUITexture>("HPBar").pixelInset.y);
        Assert.Contains(GUI.LastPass, c => c.text == "Waypoint");
        Color ping = Get<GUITexture>("ObjectiveMarker").color;
        Host.Seconds(0.5f);
        // The objective marker's colour must change within half a second.
        Assert.NotEqual(ping, Get<GUITexture>("ObjectiveMarker").color);
        Press(KeyCode.Escape);
        Host.Frame();
        // Pausing must disable the HUD frame and stop the top-left HUD from drawing.
        Assert.False(Get<GUITexture>("HUDFrame").enabled);
        Assert.Null(Drawn("HUDTopLeft"));
        Click("Resume");

        // At this spot the travel prompt must appear, and E must load MainMenu.
        Player.transform.position = new Vector3(-8, 1, 7);
        Host.Frame();
        Assert.NotNull(Drawn("[E] Travel"));
        Press(KeyCode.E);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void SceneryMovesFadesFlickersAndBuildsFences()
    {
        Map();
        Host.Seconds(1.8f);
        // The light must be at intensity 2 at one second and fall by 0.5 per second after that,
        // while the screen texture scrolls by 0.1 per second. The precision arguments round both
        // sides before comparing.
        Assert.Equal(2 - 0.5f * (Time.time - 1), Get<Light>("FadingLight").intensity, 1);
        Assert.Equal(Time.time * 0.1f, Get<MeshRenderer>("Screen").material.mainTextureOffset.y, 3);
        Assert.Equal(0.5f, Get<MeshRenderer>("ShiftedSign").material.mainTextureOffset.x);
        float broken = BrokenScreen.brokenMaterial.mainTextureOffset.x;
        Host.Frame();
        Assert.True(BrokenScreen.brokenMaterial.mainTextureOffset.x > broken);
        Assert.NotEqual(2, Get<Transform>("BobbingCrate").localPosition.y);
        Assert.True(Get<Rigidbody>("DriftingBody").velocity.z > 0);
        Assert.True(Get<AudioSource>("Radio").ignoreListenerVolume);
        GameObject wall = GameObject.Find("wall_piece");
        Assert.Equal(13, wall.layer);
        Assert.Equal(60, wall.transform.localScale.z, 1);
        // The wall piece must be on layer 13 and stretched to 60 along z, and the fence post must
        // have no MeshRenderer.
        Assert.Null(GameObject.Find("FencePost1").GetComponent<MeshRenderer>());
        bool on = Get<Light>("FlickerLight").enabled;
        int changes = 0;
        // The flicker light's on and off switches are counted over 30 frames, and more than two
        // are required, so a single toggle isn't enough.
        for (int i = 0; i < 30; i++) { Host.Frame(); if (Get<Light>("FlickerLight").enabled != on) { changes++; on = !on; } }
        Assert.True(changes > 2);
        // MouseLook is disabled so that only the test sets the camera's rotation. After 21 seconds
        // the rumble must have played and the camera's yaw must be back at 30 degrees.
        Camera.main.GetComponent<MouseLook>().enabled = false;
        Camera.main.transform.localRotation = Quaternion.Euler(0, 30, 0);
        Host.Seconds(21);
        Assert.True(Played("Rumble"));
        Assert.Equal(Quaternion.Euler(0, 30, 0).y, Camera.main.transform.localRotation.y, 4);
    }
}
