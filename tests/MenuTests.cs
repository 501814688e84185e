/*
 * Drives the menu scenes with simulated key presses, clicks and time from the GameTest base, then
 * checks the loaded level, stored PlayerPrefs and what the last GUI pass drew. Each test loads a
 * scene with Load and steps frames or seconds through Host so the menu code runs. Only after that
 * does it read Drawn or GUI.LastPass, so a check made before stepping a frame sees the previous
 * pass. PlayerPrefs values written before Load stand in as saved progress that the menus read.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void IntroMovieEndsInTheMainMenuOrIsSkipped()
    {
        Load("Intro");
        // After 3.5 seconds the intro is still loaded, and one second later it has switched. The
        // automatic change must therefore fall between 3.5 and 4.5 seconds, so changing the
        // intro's timing means changing both waits.
        Host.Seconds(3.5f);
        Assert.Equal("Intro", Application.loadedLevelName);
        Host.Seconds(1);
        Assert.Equal("MainMenu", Application.loadedLevelName);

        Load("Intro");
        // Space skips at once: the level is checked with no frame or time step after the press.
        Press(KeyCode.Space);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void MissionsSurvivalAndDifficultyLeadToTheMapTiles()
    {
        Load("MainMenu");
        Click("MISSIONS");
        Click("SURVIVAL");
        Click("HARD");
        // HARD stores 4 and NOOB stores 1 in CurrentDifficulty, and both are read back as floats.
        Assert.Equal(4, PlayerPrefs.GetFloat("CurrentDifficulty"));
        Host.Frame();
        Assert.NotNull(Drawn("Space Station"));
        Assert.NotNull(Drawn("CrashWoods"));
        Click("BACK");
        Click("NOOB");
        Assert.Equal(1, PlayerPrefs.GetFloat("CurrentDifficulty"));
        // Holding Escape for three frames must not leave the difficulty screen, since HARD is
        // still drawn. Only fresh presses step back, one screen each, first to SURVIVAL and then
        // to MISSIONS.
        Input.Hold(KeyCode.Escape);
        Host.Frames(3);
        Assert.NotNull(Drawn("HARD"));
        Input.Release(KeyCode.Escape);
        Press(KeyCode.Escape);
        Host.Frame();
        Assert.NotNull(Drawn("SURVIVAL"));
        Press(KeyCode.Escape);
        Host.Frame();
        Assert.NotNull(Drawn("MISSIONS"));
    }

    [Fact]
    public void AchievementsShowUnlockedBrightAndLockedGrey()
    {
        PlayerPrefs.SetFloat("Prosper", 1);
        Load("MainMenu");
        Click("ACHIEVEMENTS");
        Host.Frame();
        Assert.Equal(Color.white, Drawn("Prosper").color);
        Assert.Equal(Color.grey, Drawn("Relentless").color);
        // The pass must contain exactly thirteen Button controls that are 300 pixels wide.
        Assert.Equal(13, GUI.LastPass.Count(c => c.kind == "Button" && c.rect.width == 300));
    }

    [Fact]
    public void HighScoreWindowListsTenRows()
    {
        // Only slot 0 is filled, with an empty name, difficulty 4, 7 waves and a score of 350. The
        // window must still draw rows down to 10:, show difficulty 4 as Hard and draw nineteen --
        // placeholders.
        PlayerPrefs.SetString("0HScoreName", "");
        PlayerPrefs.SetInt("0Difficulty", 4);
        PlayerPrefs.SetInt("0Waves", 7);
        PlayerPrefs.SetInt("0HScore", 350);
        Load("MainMenu");
        Click("HIGHSCORE");
        Host.Frame();
        Assert.NotNull(Drawn("10:"));
        Assert.NotNull(Drawn("Hard"));
        Assert.NotNull(Drawn("350"));
        Assert.Equal(19, GUI.LastPass.Count(c => c.text == "--"));
    }

    [Fact]
    public void SettingsAreSavedOnBackAndResolutionAppliedOnApply()
    {
        Load("MainMenu");
        Click("SETTINGS");
        Host.Frame();
        bool vsync = (bool)Drawn("VSync").value;
        Click("VSync");
        // The second untitled button of the pass is clicked through screen coordinates, 5 pixels
        // inside its corner. APPLY must then give 1280 by 720.
        GUIControl next = GUI.LastPass.Where(c => c.kind == "Button" && c.text == "").ElementAt(1);
        ConsolePlayer.Click((next.rect.x + 5) + " " + (next.rect.y + 5));
        Click("APPLY");
        Assert.Equal(1280, Screen.width);
        Assert.Equal(720, Screen.height);
        Click("BACK");
        // BACK stores the flipped VSync toggle as 1 for on and 0 for off, and it also writes
        // MusicVolume.
        Assert.Equal(vsync ? 0 : 1, PlayerPrefs.GetFloat("toggleVsync"));
        Assert.True(PlayerPrefs.HasKey("MusicVolume"));

        Click("Mute");
        Host.Frame();
        // The Mute result is read after one frame, so the menu audio may change on the following
        // update.
        Assert.True(Get<AudioSource>("MenuAudio").volume <= 0);
    }

    [Fact]
    public void ControlsShowTheBindingsMenuWithoutTheLogo()
    {
        Load("MainMenu");
        Click("CONTROLS");
        Host.Frame();
        Assert.True(cInput.ShowMenu());
        // While the bindings menu is shown the main menu's logo is inactive. Closing it must
        // restore the logo and MISSIONS within two frames.
        Assert.False(GameObject.Find("MainMenu").GetComponent<MainMenu>().logo.activeSelf);
        Assert.Contains(GUI.LastPass, c => c.text == "Shoot: Mouse0, Joy1 Axis 6+");
        Click("Close");
        Host.Frames(2);
        Assert.True(GameObject.Find("MainMenu").GetComponent<MainMenu>().logo.activeSelf);
        Assert.NotNull(Drawn("MISSIONS"));
    }

    [Fact]
    public void CreditsQuitAndDeveloperPage()
    {
        Load("MainMenu");
        Click("CREDITS");
        Host.Frame();
        Assert.Contains(GUI.LastPass, c => c.text.StartsWith("LIVALINK"));
        Click("BACK");
        // Prosper is set after the menu has loaded. The page opened with BackQuote must delete
        // that key through its Delete Save button.
        PlayerPrefs.SetFloat("Prosper", 1);
        Press(KeyCode.BackQuote);
        Click("Delete Save");
        Assert.False(PlayerPrefs.HasKey("Prosper"));
        Click("BACK");
        Host.Frame();
        Click("QUIT");
        Host.Frame();
        // QUIT must raise Host.QuitRequested within one frame.
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void TipsBoardAndVersionShowAndTimeScaleIsRestored()
    {
        Time.timeScale = 0;
        Load("MainMenu");
        // Loading MainMenu must reset a timeScale of 0 back to 1.
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(Drawn("Version - 1.0"));
        Assert.NotNull(Drawn("Headshots deal extra damage."));
        // At 900 pixels wide the tip is no longer drawn. After MISSIONS the tips flag stays false
        // even at 1280.
        Screen.width = 900;
        Host.Frame();
        Assert.Null(Drawn("Headshots deal extra damage."));
        Click("MISSIONS");
        Screen.width = 1280;
        Host.Frame();
        Assert.False(Get<MenuTips>("MenuTips").tips);
    }

    [Fact]
    public void PickingAMapShowsTheLoadingSceneThenTheMap()
    {
        Load("MainMenu");
        Click("MISSIONS");
        Click("SURVIVAL");
        Click("EASY");
        Host.Frame();
        Click("Space Station");
        // At 0.3 seconds the Loading scene is up, holding one WeaponSpawn child. A second later
        // the menu audio has faded, and after about 4.3 seconds the map is loaded, _Loader is gone
        // and a Player-tagged object exists.
        Host.Seconds(0.3f);
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.Equal(1, GameObject.Find("WeaponSpawn").transform.childCount);
        float volume = Get<AudioSource>("MenuAudio").volume;
        Host.Seconds(1);
        Assert.True(Get<AudioSource>("MenuAudio").volume < volume);
        Host.Seconds(3);
        Assert.Equal("Survival_SpaceStation", Application.loadedLevelName);
        Host.Frame();
        Assert.Null(GameObject.Find("_Loader"));
        Assert.NotNull(GameObject.FindWithTag("Player"));
    }
}
