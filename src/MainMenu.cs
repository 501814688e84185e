/*
 * Runs the main menu with Unity's immediate-mode GUI. OnGUI draws whichever screen selectedMenu
 * names, and its buttons move selectedMenu to another screen. Update slides the button rows apart
 * by growing offsetY and applies the music volume or mute to the soundtrack source. Start must run
 * before the first OnGUI because it fills the resolution list, the high-score array and the loader
 * reference. Settings are read from PlayerPrefs in LoadData at start and written back by SaveData
 * when Settings is left. Choosing a level runs loadLevel, which fades the screen out through the
 * overlay drawn at the end of every OnGUI and then calls the loader.
 */
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// The click sounds go through the audio shortcut, which needs an AudioSource on this object, so
/// the attribute makes sure one is present.
/// </summary>
[System.Serializable]
[UnityEngine.RequireComponent(typeof(UnityEngine.AudioSource))]
public class MainMenu : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Holds the choices for the Settings resolution picker, indexed by selectedRes. Start fills it
    /// with the screen's own list and then appends two fixed modes, so an entry can appear twice.
    /// </summary>
    private List<UnityEngine.Resolution> resolutions = new List<UnityEngine.Resolution>();
    public UnityEngine.GUISkin guiSkin;
    public UnityEngine.GUISkin ControllerSkin;
    public UnityEngine.GameObject logo;
    /// <summary>
    /// This is the name of a style in the active skin. Every button builds its GUIStyle from this
    /// name, so the skin set at the top of OnGUI must contain it.
    /// </summary>
    public string guiStyle = "LabelCenter";
    /// <summary>
    /// This is the resting gap in pixels between stacked buttons; offsetY grows toward it.
    /// </summary>
    public float offsetYMax = 50f;
    public UnityEngine.AudioClip clickAudio;
    public UnityEngine.GameObject audioSoundtrack;
    public bool Demo;
    public UnityEngine.Texture levelSouthfrost;
    public UnityEngine.Texture levelSpaceStation;
    public UnityEngine.Texture levelJungle;
    private int selectedRes;
    /// <summary>
    /// Update raises this by 100 per second until it reaches offsetYMax, so the button rows spread
    /// out from one spot. Resetting it to 0 replays the slide; with offsetYMax 50 the slide takes
    /// half a second.
    /// </summary>
    private float offsetY;
    private bool menuAudioMuted;
    /// <summary>
    /// Update overwrites this every frame from musicAudioValue and then applies it to the
    /// soundtrack.
    /// </summary>
    private float audioVolume = 0.75f;
    /// <summary>
    /// This is the "Loading" component found in Start. It is held as object and reached only by the
    /// by-name call in loadLevel.
    /// </summary>
    private object Loader;
    /// <summary>
    /// This is the slider value between 0 and 1. LoadData reads it from "MusicVolume" and SaveData
    /// writes it back.
    /// </summary>
    private float musicAudioValue = 0.4f;
    /// <summary>
    /// The settings toggles below only hold state for the Settings screen and PlayerPrefs. SaveData
    /// stores each one as 1 or 0, and nothing in this class applies them to rendering or input.
    /// </summary>
    private bool toggleVsync;
    private bool toggleAntiAliasing;
    private bool highResTextures;
    private bool toggleMotionBlur;
    private bool toggleVignetting;
    private bool toggleRealtimeLighting;
    private bool toggleMouseInvert;
    private bool toggleLensFlare;
    /// <summary>
    /// Read once in Start and shown only in the Achievements window title.
    /// </summary>
    private float achievementCredits;
    public MenuTips TipWindow;
    private menuWindows selectedMenu = menuWindows.Main;
    /// <summary>
    /// This holds the frame number of the last Escape that EscapePressed accepted. It starts at -1
    /// so it cannot match the first frame.
    /// </summary>
    private int escapeFrame = -1;
    private bool fullscreen;
    /// <summary>
    /// The Survival level strip and the Achievements list both use this scroll position, so
    /// scrolling one carries over to the other.
    /// </summary>
    private UnityEngine.Vector2 scrollViewVector = UnityEngine.Vector2.zero;
    /// <summary>
    /// Update recomputes both window sizes every frame, so these starting values last only until
    /// the first Update.
    /// </summary>
    private float windowX = 500f;
    private float windowY = 700f;
    
    /// <summary>
    /// Each name has two roles. It is the PlayerPrefs key whose nonzero float marks the achievement
    /// unlocked, and it is the texture path under Resources/Achievements. The array order sets each
    /// button's slot at 170 px spacing, so the 13th entry sits at 15 + 170 * 12 = 2055, inside the
    /// 2250 px scroll content.
    /// </summary>
    private string[] achievements = new string[] {
        "Prosper",
        "Relentless",
        "Legendary",
        "Mystery",
        "Moneyman",
        "Livalink",
        "Backstage",
        "Lonewolf",
        "Riltking",
        "Gardener",
        "Marathon",
        "Hothead",
        "Thenoob"
    };
    
    /// <summary>
    /// This texture covers the whole screen at the end of each OnGUI, tinted with the current fade
    /// alpha.
    /// </summary>
    public UnityEngine.Texture2D fadeOutTexture;
    /// <summary>
    /// This is the alpha change per second of deltaTime, applied once on each OnGUI call.
    /// </summary>
    public float fadeSpeed = 0.3f;
    public int drawDepth = -1000;
    /// <summary>
    /// Alpha starts at 1 so the menu opens fully covered, and the fade-in set in Start uncovers it.
    /// </summary>
    private float alpha = 1f;
    /// <summary>
    /// A value of -1 fades the overlay away and 1 fades it in; fadeIn and fadeOut set it.
    /// </summary>
    private int fadeDir = -1;
    /// <summary>
    /// Start creates this with ten null slots. UpdateHScore fills the slots before the Highscore
    /// screen is first shown, and HighscoreWindow reads each slot.
    /// </summary>
    private HighScoreClass[] scoreData;
    
    public virtual void  Start ()
    {
        // An unassigned skin tests false here, so cInput keeps its own skin.
        if (ControllerSkin)
            cInput.cSkin = ControllerSkin;
        
        foreach (var res in UnityEngine.Screen.resolutions)
            resolutions.Add(res);
        
        // The 1280x720 and 1920x1080 modes are added whether or not the display reports them,
        // which makes them the last two picker entries.
        UnityEngine.Resolution hd = new UnityEngine.Resolution();
        hd.width = 1280;
        hd.height = 720;
        resolutions.Add(hd);
        
        UnityEngine.Resolution fullHd = new UnityEngine.Resolution();
        fullHd.width = 1920;
        fullHd.height = 1080;
        resolutions.Add(fullHd);
        
        // The Fullscreen toggle starts from the window's current state, not from a saved value.
        fullscreen = UnityEngine.Screen.fullScreen;
        // The ten slots match the fixed loop bound of 10 in UpdateHScore and HighscoreWindow.
        scoreData = new HighScoreClass[10];
        // LoadData runs before the first OnGUI, so the Settings screen shows saved values from its
        // first draw.
        LoadData();
        
        // The scene must hold an object named "_Loader". If Find returns null, this line throws
        // and the fade-in and credits read below it are skipped.
        Loader = UnityEngine.GameObject.Find("_Loader")
            .GetComponent("Loading");
        
        fadeIn();
        // A missing key reads as 0, so a fresh install shows 0 in the achievements title.
        achievementCredits = UnityEngine.PlayerPrefs.GetFloat("achievementCredits");
    }
    
    public virtual void Update()
    {
        // Volume and pause are reset every frame, so the menu plays sound even if an earlier scene
        // left the listener muted or paused.
        UnityEngine.AudioListener.volume = 1;
        UnityEngine.AudioListener.pause = false;
        audioVolume = musicAudioValue;
        
        // The backquote key jumps to the developer screen from any screen, with no check of the
        // current state.
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.BackQuote))
            selectedMenu = menuWindows.Developer;
        
        // Growth stops once the maximum is reached, and the clamp trims any overshoot. For
        // example, 49.5 plus 100 * 0.016 gives 51.1, which is clamped to 50.
        if (!(offsetY >= offsetYMax))
            offsetY += 1 * UnityEngine.Time.deltaTime * 100;
        
        offsetY = UnityEngine.Mathf.Clamp(offsetY, 0, offsetYMax);
        windowX = 400;
        
        // This sets the Achievements window height. A 1080 px screen gives 980, and a 300 px
        // screen gives 400.
        if (UnityEngine.Screen.height > 400)
            windowY = UnityEngine.Screen.height - 100;
        else
            windowY = 400;
        
        // Mute wins over the slider. audioSoundtrack must carry an AudioSource, because the
        // component is looked up again every frame.
        if (menuAudioMuted)
            ((UnityEngine.AudioSource) audioSoundtrack.GetComponent(typeof(UnityEngine.AudioSource))).volume = 0;
        else
            ((UnityEngine.AudioSource) audioSoundtrack.GetComponent(typeof(UnityEngine.AudioSource))).volume = audioVolume;
    }
    
    // Escape takes one step back per press: OnGUI runs several passes a frame, and the screen that
    // a Back leads to must not take the same press again.
    private bool EscapePressed()
    {
        // GetKeyDown stays true for every OnGUI pass of the frame the key went down. For example,
        // Escape on Difficulty moves to Missions in one pass, and the Missions block in the next
        // pass of that frame sees the same frame number, gets false, and stays on Missions.
        if (!UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape) || escapeFrame == UnityEngine.Time.frameCount)
            return false;
        escapeFrame = UnityEngine.Time.frameCount;
        return true;
    }
    
    /// <summary>
    /// OnGUI runs several times per frame, for layout, repaint and input events. The screen blocks
    /// below are separate ifs rather than an else chain, so a screen picked in one block is drawn
    /// by a later block in the same pass. For example, SURVIVAL sets Difficulty, and the Difficulty
    /// block further down runs right away.
    /// </summary>
    public virtual void OnGUI()
    {
        // The skin has to be set before any control so the style names passed to the GUIStyle
        // constructor resolve against it.
        UnityEngine.GUI.skin = guiSkin;
        UnityEngine.GUI.color = UnityEngine.Color.white;
        
        if (selectedMenu == menuWindows.Main)
        {
            // The main buttons share one 200 px column and stand at center height plus offsetY
            // times their row number. On a 720 px screen with offsetY at 50, MISSIONS is at 360
            // and QUIT is at 660.
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2, 200f, 25f), "MISSIONS", new UnityEngine.GUIStyle(guiStyle)))
            {
                selectedMenu = menuWindows.Missions;
                audio.PlayOneShot(clickAudio, 1.0F);
            }
            
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2 + offsetY, 200f, 25f), "ACHIEVEMENTS", new UnityEngine.GUIStyle(guiStyle)))
            {
                selectedMenu = menuWindows.Achievements;
                audio.PlayOneShot(clickAudio, 1.0F);
            }
            
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2 + offsetY * 2, 200f, 25f), "HIGHSCORE", new UnityEngine.GUIStyle(guiStyle)))
            {
                // The rows are loaded from PlayerPrefs before the state changes, so the window
                // never draws the null slots left by Start.
                UpdateHScore();
                selectedMenu = menuWindows.Highscore;
                audio.PlayOneShot(clickAudio, 1.0F);
            }
            
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2 + offsetY * 3, 200f, 25f), "SETTINGS", new UnityEngine.GUIStyle(guiStyle)))
            {
                selectedMenu = menuWindows.Settings;
                audio.PlayOneShot(clickAudio, 1.0F);
            }
            
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2 + offsetY * 4, 200f, 25f), "CONTROLS", new UnityEngine.GUIStyle(guiStyle)))
            {
                // The Controls screen hides the logo and hands drawing over to cInput's own menu;
                // the Controls block below watches for that menu to close.
                logo.SetActive(false);
                cInput.ShowMenu(true);
                selectedMenu = menuWindows.Controls;
                audio.PlayOneShot(clickAudio, 1.0F);
            }
            
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2 + offsetY * 5, 200f, 25f), "CREDITS", new UnityEngine.GUIStyle(guiStyle)))
            {
                selectedMenu = menuWindows.Credits;
                audio.PlayOneShot(clickAudio, 1.0F);
            }
            
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2 + offsetY * 6, 200f, 25f), "QUIT", new UnityEngine.GUIStyle(guiStyle)))
            {
                selectedMenu = menuWindows.Quit;
                audio.PlayOneShot(clickAudio, 1.0F);
            }
            
            // The tips window shows only while the main screen is up.
            TipWindow.tips = true;
        }
        else
        {
            TipWindow.tips = false;
        }
        
        if (selectedMenu == menuWindows.Missions)
        {
            // Only the three states that chain Missions, Difficulty and Survival use
            // EscapePressed, because Back there leads to a screen that also reacts to Escape.
            if (EscapePressed() || UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2, 200f, 25f), "BACK", new UnityEngine.GUIStyle(guiStyle)))
            {
                selectedMenu = menuWindows.Main;
                audio.PlayOneShot(clickAudio, 1.0F);
            }
            
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2 + offsetY, 200f, 25f), "SURVIVAL", new UnityEngine.GUIStyle(guiStyle)))
            {
                selectedMenu = menuWindows.Difficulty;
                audio.PlayOneShot(clickAudio, 1.0F);
            }
        }
        
        if (selectedMenu == menuWindows.Highscore)
        {
            // This window shares id 7 with the Achievements window. Only one of the two is drawn
            // in a pass, because each depends on a different state.
            UnityEngine.GUI.Window(
                7,
                new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 300, UnityEngine.Screen.height / 2, 600f, 280f),
                (id) => HighscoreWindow(id),
                "Highscore"
            );
        }
        
        if (selectedMenu == menuWindows.Achievements)
        {
            // windowX and windowY come from Update, and the window is centred horizontally 50 px
            // from the top.
            UnityEngine.GUI.Window(
                7,
                new UnityEngine.Rect(UnityEngine.Screen.width / 2 - windowX / 2, 50f, windowX, windowY),
                (id) => AchievementsWindow(id),
                "Achievements  " + achievementCredits + "/1000c"
            );
        }
        
        if (selectedMenu == menuWindows.Controls)
        {
            // The screen returns to main while Escape is held, or once cInput's menu reports
            // closed through the call with no argument. offsetY is reset so the main buttons slide
            // apart again.
            if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.Escape) || !cInput.ShowMenu())
            {
                logo.SetActive(true);
                cInput.ShowMenu(false);
                selectedMenu = menuWindows.Main;
                audio.PlayOneShot(clickAudio, 1.0F);
                offsetY = 0;
            }
        }
        
        if (selectedMenu == menuWindows.Developer)
        {
            // This screen is reached only by the backquote key in Update.
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape) || UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2, 200f, 25f), "BACK", new UnityEngine.GUIStyle(guiStyle)))
            {
                selectedMenu = menuWindows.Main;
                audio.PlayOneShot(clickAudio, 1.0F);
            }
            
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2 + offsetY, 200f, 40f), "Delete Save", new UnityEngine.GUIStyle(guiStyle)))
            {
                audio.PlayOneShot(clickAudio, 1.0F);
                // DeleteAll removes every key, including settings, high scores, achievements and
                // credits. The values already loaded in this object stay unchanged until they are
                // read again.
                UnityEngine.PlayerPrefs.DeleteAll();
            }
        }
        
        if (selectedMenu == menuWindows.Settings)
        {
            // Leaving Settings is the only place SaveData is called. Holding Escape also leaves
            // the screen, and it saves as well.
            if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.Escape) || UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2, 200f, 25f), "BACK", new UnityEngine.GUIStyle(guiStyle)))
            {
                SaveData();
                selectedMenu = menuWindows.Main;
                audio.PlayOneShot(clickAudio, 1.0F);
            }
            
            // The toggle is applied to the screen on every pass, so fullscreen changes right away
            // and does not wait for APPLY.
            fullscreen = UnityEngine.GUI.Toggle(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 70, UnityEngine.Screen.height / 2 + offsetY, 140f, 25f), fullscreen, "Fullscreen", new UnityEngine.GUIStyle(guiStyle));
            UnityEngine.Screen.fullScreen = fullscreen;
            
            // The Back and Next arrows step selectedRes but keep it between 0 and Count - 1. With
            // 12 entries, Next stops at index 11.
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 125, UnityEngine.Screen.height / 2 + offsetY * 2, 25f, 25f), string.Empty, new UnityEngine.GUIStyle("Back")))
            {
                if (selectedRes > 0)
                    selectedRes--;
                
                audio.PlayOneShot(clickAudio, 1.0F);
            }
            
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 + 100, UnityEngine.Screen.height / 2 + offsetY * 2, 25f, 25f), string.Empty, new UnityEngine.GUIStyle("Next")))
            {
                if (selectedRes < resolutions.Count - 1)
                    selectedRes++;
                
                audio.PlayOneShot(clickAudio, 1.0F);
            }
            
            // This button only displays the current choice, and its click result is ignored.
            UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2 + offsetY * 2, 200f, 25f), resolutions[selectedRes].width + "x" + resolutions[selectedRes].height, new UnityEngine.GUIStyle(guiStyle));
            
            // The APPLY button sits 25 px below the resolution row. With offsetY at 50, that row
            // is at center + 100 and APPLY is at center + 125.
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2 + (offsetY * 2 + 25), 200f, 25f), "APPLY", new UnityEngine.GUIStyle(guiStyle)))
            {
                UnityEngine.Screen.SetResolution(resolutions[selectedRes].width, resolutions[selectedRes].height, fullscreen);
                audio.PlayOneShot(clickAudio, 1.0F);
            }
            
            UnityEngine.GUI.Label(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 65, UnityEngine.Screen.height / 2 + 130, 130f, 30f), "Music Volume", new UnityEngine.GUIStyle("UpgradeCosts"));
            // The scrollbar has a thumb size of 0 and a range of 0 to 1. Update pushes the value
            // to the soundtrack on the next frame, so the level can be heard before it is saved.
            musicAudioValue = UnityEngine.GUI.HorizontalScrollbar(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 65, UnityEngine.Screen.height / 2 + 150, 130f, 15f), musicAudioValue, 0.0f, 0.0f, 1.0f);
            // The remaining settings use fixed offsets from the centre rather than offsetY, in two
            // columns at -125 and +15.
            toggleVsync = UnityEngine.GUI.Toggle(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 125, UnityEngine.Screen.height / 2 + 180, 70f, 20f), toggleVsync, "VSync");
            toggleAntiAliasing = UnityEngine.GUI.Toggle(new UnityEngine.Rect(UnityEngine.Screen.width / 2 + 15, UnityEngine.Screen.height / 2 + 180, 120f, 20f), toggleAntiAliasing, "Anti-Aliasing");
            toggleMotionBlur = UnityEngine.GUI.Toggle(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 125, UnityEngine.Screen.height / 2 + 210, 80f, 20f), toggleMotionBlur, "MotionBlur");
            toggleVignetting = UnityEngine.GUI.Toggle(new UnityEngine.Rect(UnityEngine.Screen.width / 2 + 15, UnityEngine.Screen.height / 2 + 210, 80f, 20f), toggleVignetting, "Vignetting");
            toggleRealtimeLighting = UnityEngine.GUI.Toggle(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 125, UnityEngine.Screen.height / 2 + 240, 123f, 20f), toggleRealtimeLighting, "Realtime Lighting");
            highResTextures = UnityEngine.GUI.Toggle(new UnityEngine.Rect(UnityEngine.Screen.width / 2 + 15, UnityEngine.Screen.height / 2 + 240, 123f, 20f), highResTextures, "Aniso Textures");
            toggleLensFlare = UnityEngine.GUI.Toggle(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 125, UnityEngine.Screen.height / 2 + 270, 100f, 20f), toggleLensFlare, "Lense Flare");
            toggleMouseInvert = UnityEngine.GUI.Toggle(new UnityEngine.Rect(UnityEngine.Screen.width / 2 + 15, UnityEngine.Screen.height / 2 + 270, 100f, 20f), toggleMouseInvert, "Invert Mouse");
        }
        
        if (selectedMenu == menuWindows.Credits)
        {
            if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.Escape) || UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2, 200f, 25f), "BACK", new UnityEngine.GUIStyle(guiStyle)))
            {
                selectedMenu = menuWindows.Main;
                audio.PlayOneShot(clickAudio, 1.0F);
            }
            
            // The credits text is placed four button rows down, below the BACK button.
            UnityEngine.GUI.Label(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2 + offsetY * 4, 200f, 25f), "LIVALINK" + "\n\n" + "\n" + "- Created & Designed by -" + "\n" + "Alex Doe" + "\n\n" + "\n" + "- Music Composition by -" + "\n" + "Sam Rivers" + "\n\n" + "\n" + "- Special Tester Thanks -" + "\n" + "The Unity Community" + "\n" + "Chris Vale" + "\n" + "Jordan Lake", new UnityEngine.GUIStyle("LabelCenter"));
        }
        
        if (selectedMenu == menuWindows.Quit)
        {
            // Quit is called on every pass while this state holds. In the editor it has no effect,
            // so the screen then stays empty apart from the mute toggle.
            UnityEngine.Application.Quit();
        }
        
        if (selectedMenu == menuWindows.Survival)
        {
            // BACK here returns to Difficulty, not to the main screen.
            if (EscapePressed() || UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2, 200f, 25f), "BACK", new UnityEngine.GUIStyle(guiStyle)))
            {
                selectedMenu = menuWindows.Difficulty;
                audio.PlayOneShot(clickAudio, 1.0F);
            }
            
            // The visible strip is half the screen height minus 50 px tall. Its width is 896 px,
            // or the screen width minus 100 on narrower screens. The content is 896 px wide, or
            // 900 on screens under 900 px. On an 800 px screen, that gives a 700 px view over 900
            // px of content, so there is 200 px to scroll.
            float ScrollSizeY = UnityEngine.Screen.height / 2 - 50;
            float ScrollWindowX = 896;
            float ScrollPanelX = 896;
            
            if (UnityEngine.Screen.width < ScrollWindowX)
                ScrollWindowX = UnityEngine.Screen.width - 100;
            
            if (UnityEngine.Screen.width < 900)
                ScrollPanelX = 900;
            
            scrollViewVector = UnityEngine.GUI.BeginScrollView(
                new UnityEngine.Rect(UnityEngine.Screen.width / 2 - ScrollWindowX / 2, UnityEngine.Screen.height / 2 + offsetY, ScrollWindowX, ScrollSizeY),
                scrollViewVector,
                new UnityEngine.Rect(0f, 0f, ScrollPanelX, 0f)
            );
            
            // The columns are 320 px apart, and each name sits under its 128 px tall thumbnail.
            UnityEngine.GUI.Label(new UnityEngine.Rect(0f, offsetY + 128, 256, 25), "SouthFrost Station", new UnityEngine.GUIStyle("LabelCenter"));
            UnityEngine.GUI.Label(new UnityEngine.Rect(320, offsetY + 128, 256, 25), "Space Station", new UnityEngine.GUIStyle("LabelCenter"));
            UnityEngine.GUI.Label(new UnityEngine.Rect(640, offsetY + 128, 256, 25), "CrashWoods", new UnityEngine.GUIStyle("LabelCenter"));
            
            // Each thumbnail starts loadLevel with the scene name that the loader receives.
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(0f, offsetY, 256f, 128f), levelSouthfrost))
                StartCoroutine(loadLevel("Survival_Southfrost Station"));
            
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(320, offsetY, 256f, 128f), levelSpaceStation))
                StartCoroutine(loadLevel("Survival_SpaceStation"));
            
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(640f, offsetY, 256f, 128f), levelJungle))
                StartCoroutine(loadLevel("Jungle"));
            
            UnityEngine.GUI.EndScrollView();
        }
        
        if (selectedMenu == menuWindows.Difficulty)
        {
            if (EscapePressed() || UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2, 200f, 25f), "BACK", new UnityEngine.GUIStyle(guiStyle)))
            {
                selectedMenu = menuWindows.Missions;
                audio.PlayOneShot(clickAudio, 1.0F);
            }
            
            // The difficulty is stored as a float from 4 for HARD down to 1 for NOOB under
            // "CurrentDifficulty". It is written before the level picker opens.
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2 + offsetY, 200f, 25f), "HARD", new UnityEngine.GUIStyle(guiStyle)))
            {
                UnityEngine.PlayerPrefs.SetFloat("CurrentDifficulty", 4);
                selectedMenu = menuWindows.Survival;
                audio.PlayOneShot(clickAudio, 1.0F);
            }
            
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2 + offsetY * 2, 200f, 25f), "MEDIUM", new UnityEngine.GUIStyle(guiStyle)))
            {
                UnityEngine.PlayerPrefs.SetFloat("CurrentDifficulty", 3);
                selectedMenu = menuWindows.Survival;
                audio.PlayOneShot(clickAudio, 1.0F);
            }
            
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2 + offsetY * 3, 200f, 25f), "EASY", new UnityEngine.GUIStyle(guiStyle)))
            {
                UnityEngine.PlayerPrefs.SetFloat("CurrentDifficulty", 2);
                selectedMenu = menuWindows.Survival;
                audio.PlayOneShot(clickAudio, 1.0F);
            }
            
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height / 2 + offsetY * 4, 200f, 25f), "NOOB", new UnityEngine.GUIStyle(guiStyle)))
            {
                UnityEngine.PlayerPrefs.SetFloat("CurrentDifficulty", 1);
                selectedMenu = menuWindows.Survival;
                audio.PlayOneShot(clickAudio, 1.0F);
            }
        }
        
        // The Mute toggle is drawn in grey at the top left on every screen.
        UnityEngine.GUI.color = UnityEngine.Color.grey;
        menuAudioMuted = UnityEngine.GUI.Toggle(new UnityEngine.Rect(10, 35, 200f, 25f), menuAudioMuted, "Mute");
        // The step is applied once per OnGUI call, not once per frame. With fadeSpeed at 0.3 and
        // deltaTime at 0.02, each call moves alpha by 0.006, clamped to the 0 to 1 range.
        alpha += fadeDir * fadeSpeed * UnityEngine.Time.deltaTime;
        alpha = UnityEngine.Mathf.Clamp01(alpha);
        // The overlay keeps the grey set for the Mute toggle and replaces only the alpha.
        UnityEngine.Color fadeColor = UnityEngine.GUI.color;
        fadeColor.a = alpha;
        UnityEngine.GUI.color = fadeColor;
        // The negative depth puts this script's GUI in front of other scripts' GUI that have a
        // higher depth.
        UnityEngine.GUI.depth = drawDepth;
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), fadeOutTexture);
    }
    
    /// <summary>
    /// This draws inside the window, so its coordinates are relative to the window, and BACK sits
    /// 26 px above the window's bottom edge.
    /// </summary>
    public virtual void AchievementsWindow(int windowID)
    {
        UnityEngine.GUI.skin = guiSkin;
        
        if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.Escape) || UnityEngine.GUI.Button(new UnityEngine.Rect(windowX / 2 - 150, windowY - 26, 297f, 25f), "BACK", new UnityEngine.GUIStyle(guiStyle)))
        {
            selectedMenu = menuWindows.Main;
            audio.PlayOneShot(clickAudio, 1.0F);
            // offsetY is reset so the main buttons slide apart again on return.
            offsetY = 0;
        }
        
        // The view starts below the 25 px title bar. The content is 2250 px tall and 0 wide, so
        // only vertical scrolling applies.
        scrollViewVector = UnityEngine.GUI.BeginScrollView(
            new UnityEngine.Rect(0f, 25f, windowX, windowY - 50),
            scrollViewVector,
            new UnityEngine.Rect(0f, 0f, 0f, 2250f)
        );
        
        for (int i = 0; i < achievements.Length; i++)
        {
            bool unlocked;
            
            // A missing key reads as 0, so an achievement that was never set shows as locked.
            if (UnityEngine.PlayerPrefs.GetFloat(achievements[i]) != 0)
                unlocked = true;
            else
                unlocked = false;
            
            if (!unlocked)
                UnityEngine.GUI.color = UnityEngine.Color.grey;
            else
                UnityEngine.GUI.color = UnityEngine.Color.white;
            
            // The grey tint marks locked entries. The texture is loaded again on every draw, and
            // clicking a button does nothing.
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(50f, 15 + 170 * i, 300f, 150f), (UnityEngine.Texture) UnityEngine.Resources.Load("Achievements/" + achievements[i])))
            {
            }
        }
        
        UnityEngine.GUI.EndScrollView();
    }
    
    /// <summary>
    /// The short wait lets the click sound and the fade-out start before the loader takes over.
    /// </summary>
    public virtual IEnumerator loadLevel(string level)
    {
        audio.PlayOneShot(clickAudio, 1.0F);
        fadeOut();
        yield return new UnityEngine.WaitForSeconds(0.2f);
        // The method named loadLevel is called by name on the Loader found in Start, with the
        // scene name as its only argument.
        UnityScript.Lang.UnityRuntimeServices.Invoke(Loader, "loadLevel", new object[] {level}, typeof(UnityEngine.MonoBehaviour));
    }
    
    public virtual void fadeIn()
    {
        fadeDir = -1;
    }
    
    public virtual void fadeOut()
    {
        fadeDir = 1;
    }
    
    /// <summary>
    /// Keys are prefixed with the rank index 0 to 9, for example "0HScore" for first place. Missing
    /// keys read as an empty string or 0.
    /// </summary>
    public virtual void UpdateHScore()
    {
        for (int i = 0; i < 10; i++)
            scoreData[i] = new HighScoreClass(
                UnityEngine.PlayerPrefs.GetString(i + "HScoreName"),
                UnityEngine.PlayerPrefs.GetInt(i + "Difficulty"),
                UnityEngine.PlayerPrefs.GetInt(i + "Waves"),
                UnityEngine.PlayerPrefs.GetInt(i + "Kills"),
                UnityEngine.PlayerPrefs.GetInt(i + "HScore")
            );
    }
    
    /// <summary>
    /// Both arguments go through Convert.ToInt32, so strings such as "1280" or boxed floats are
    /// accepted; a float is rounded.
    /// </summary>
    public virtual void SetResolution(object WindowResX, object WindowResY)
    {
        UnityEngine.Screen.SetResolution(System.Convert.ToInt32(WindowResX), System.Convert.ToInt32(WindowResY), fullscreen);
    }
    
    /// <summary>
    /// Row i is drawn at 50 + 20 * i px, so the tenth row lands at 230, just above BACK at 255.
    /// </summary>
    public virtual void HighscoreWindow(int windowID)
    {
        UnityEngine.GUI.skin = guiSkin;
        float lineSpacing = 20;
        float rowHeight = 50;
        
        if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.Escape) || UnityEngine.GUI.Button(new UnityEngine.Rect(150f, 255f, 300f, 25f), "BACK", new UnityEngine.GUIStyle(guiStyle)))
        {
            selectedMenu = menuWindows.Main;
            audio.PlayOneShot(clickAudio, 1.0F);
            lineSpacing = 0;
        }
        
        UnityEngine.GUI.color = UnityEngine.Color.green;
        // The header's spaces line up its words with the label columns at x 30, 200, 300, 380 and
        // 450.
        UnityEngine.GUI.Label(new UnityEngine.Rect(10f, 25, 600, 20), "Player                     Diff          Waves    Kills    Score", new UnityEngine.GUIStyle("UpgradeCosts"));
        UnityEngine.GUI.color = UnityEngine.Color.white;
        
        for (int i = 0; i < 10; i++)
        {
            UnityEngine.GUI.Label(new UnityEngine.Rect(10f, rowHeight + i * lineSpacing, 300, 20), (i + 1).ToString() + ":");
            UnityEngine.GUI.Label(new UnityEngine.Rect(30f, rowHeight + i * lineSpacing, 300, 20), scoreData[i].name);
            UnityEngine.GUI.Label(new UnityEngine.Rect(200f, rowHeight + i * lineSpacing, 300, 20), scoreData[i].difficulty);
            UnityEngine.GUI.Label(new UnityEngine.Rect(300f, rowHeight + i * lineSpacing, 150, 20), scoreData[i].waves.ToString());
            UnityEngine.GUI.Label(new UnityEngine.Rect(380f, rowHeight + i * lineSpacing, 150, 20), scoreData[i].kills.ToString());
            UnityEngine.GUI.Label(new UnityEngine.Rect(450f, rowHeight + i * lineSpacing, 200, 20), scoreData[i].score.ToString());
            
            // Each slot is reloaded from PlayerPrefs right after it is drawn, so a change to the
            // stored scores shows on the next pass.
            scoreData[i] = new HighScoreClass(
                UnityEngine.PlayerPrefs.GetString(i + "HScoreName"),
                UnityEngine.PlayerPrefs.GetInt(i + "Difficulty"),
                UnityEngine.PlayerPrefs.GetInt(i + "Waves"),
                UnityEngine.PlayerPrefs.GetInt(i + "Kills"),
                UnityEngine.PlayerPrefs.GetInt(i + "HScore")
            );
        }
    }
    
    /// <summary>
    /// Each toggle is stored as a float, 1 for on and 0 for off, which LoadData compares against 1.
    /// </summary>
    public virtual void SaveData()
    {
        UnityEngine.PlayerPrefs.SetFloat("MusicVolume", musicAudioValue);
        
        if (toggleRealtimeLighting)
            UnityEngine.PlayerPrefs.SetFloat("toggleRealtimeLighting", 1);
        else
            UnityEngine.PlayerPrefs.SetFloat("toggleRealtimeLighting", 0);
        
        if (toggleMouseInvert)
            UnityEngine.PlayerPrefs.SetFloat("toggleMouseInvert", 1);
        else
            UnityEngine.PlayerPrefs.SetFloat("toggleMouseInvert", 0);
        
        if (toggleMotionBlur)
            UnityEngine.PlayerPrefs.SetFloat("toggleMotionBlur", 1);
        else
            UnityEngine.PlayerPrefs.SetFloat("toggleMotionBlur", 0);
        
        if (toggleVignetting)
            UnityEngine.PlayerPrefs.SetFloat("toggleVignetting", 1);
        else
            UnityEngine.PlayerPrefs.SetFloat("toggleVignetting", 0);
        
        if (toggleVsync)
            UnityEngine.PlayerPrefs.SetFloat("toggleVsync", 1);
        else
            UnityEngine.PlayerPrefs.SetFloat("toggleVsync", 0);
        
        if (toggleAntiAliasing)
            UnityEngine.PlayerPrefs.SetFloat("toggleAntiAliasing", 1);
        else
            UnityEngine.PlayerPrefs.SetFloat("toggleAntiAliasing", 0);
        
        if (highResTextures)
            UnityEngine.PlayerPrefs.SetFloat("highResTextures", 1);
        else
            UnityEngine.PlayerPrefs.SetFloat("highResTextures", 0);
        
        if (toggleLensFlare)
            UnityEngine.PlayerPrefs.SetFloat("toggleLensFlare", 1);
        else
            UnityEngine.PlayerPrefs.SetFloat("toggleLensFlare", 0);
    }
    
    /// <summary>
    /// For each setting, a stored key wins. Without one, the default comes from the active quality
    /// level index and otherwise stays at the field's current value. With no saved keys at quality
    /// level 2, only vignetting comes on; at level 4, every graphics toggle comes on.
    /// </summary>
    public virtual void LoadData()
    {
        if (UnityEngine.PlayerPrefs.HasKey("MusicVolume"))
            musicAudioValue = UnityEngine.PlayerPrefs.GetFloat("MusicVolume");
        
        // This is the index into the project's quality list that is active at load time.
        int presetLevel = UnityEngine.QualitySettings.GetQualityLevel();
        
        if (UnityEngine.PlayerPrefs.HasKey("toggleRealtimeLighting"))
        {
            // Any stored value other than 1 reads as off.
            if (UnityEngine.PlayerPrefs.GetFloat("toggleRealtimeLighting") == 1)
                toggleRealtimeLighting = true;
            else
                toggleRealtimeLighting = false;
        }
        else if (presetLevel == 3 || presetLevel == 4)
        {
            toggleRealtimeLighting = true;
        }
        
        // Mouse invert has no HasKey check, so a missing key reads as 0 and means off at every
        // quality level.
        if (UnityEngine.PlayerPrefs.GetFloat("toggleMouseInvert") == 1)
            toggleMouseInvert = true;
        else
            toggleMouseInvert = false;
        
        if (UnityEngine.PlayerPrefs.HasKey("toggleMotionBlur"))
        {
            if (UnityEngine.PlayerPrefs.GetFloat("toggleMotionBlur") == 1)
                toggleMotionBlur = true;
            else
                toggleMotionBlur = false;
        }
        else if (presetLevel == 3 || presetLevel == 4)
        {
            toggleMotionBlur = true;
        }
        
        if (UnityEngine.PlayerPrefs.HasKey("toggleVignetting"))
        {
            if (UnityEngine.PlayerPrefs.GetFloat("toggleVignetting") == 1)
                toggleVignetting = true;
            else
                toggleVignetting = false;
        }
        else
        {
            // Vignetting is the only setting that also defaults on at quality level 2.
            switch (presetLevel)
            {
                case 2:
                case 3:
                case 4:
                    toggleVignetting = true;
                    break;
            }
        }
        
        if (UnityEngine.PlayerPrefs.HasKey("toggleVsync"))
        {
            if (UnityEngine.PlayerPrefs.GetFloat("toggleVsync") == 1)
                toggleVsync = true;
            else
                toggleVsync = false;
        }
        else if (presetLevel == 4)
        {
            toggleVsync = true;
        }
        
        if (UnityEngine.PlayerPrefs.HasKey("toggleAntiAliasing"))
        {
            if (UnityEngine.PlayerPrefs.GetFloat("toggleAntiAliasing") == 1)
                toggleAntiAliasing = true;
            else
                toggleAntiAliasing = false;
        }
        else if (presetLevel == 4)
        {
            toggleAntiAliasing = true;
        }
        
        if (UnityEngine.PlayerPrefs.HasKey("highResTextures"))
        {
            if (UnityEngine.PlayerPrefs.GetFloat("highResTextures") == 1)
                highResTextures = true;
            else
                highResTextures = false;
        }
        else if (presetLevel == 4)
        {
            highResTextures = true;
        }
        
        if (UnityEngine.PlayerPrefs.HasKey("toggleLensFlare"))
        {
            if (UnityEngine.PlayerPrefs.GetFloat("toggleLensFlare") == 1)
                toggleLensFlare = true;
            else
                toggleLensFlare = false;
        }
        else if (presetLevel == 3 || presetLevel == 4)
        {
            toggleLensFlare = true;
        }
    }
}
