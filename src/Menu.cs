using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Menu : MonoBehaviour
{
    public GUISkin Skin;

    public GameObject[] musicSource; // reference list of object with the background music

    public GameObject realtimeLights;

    private float musicAudioValue = 0.4f; // music volume

    private float SoundFxVolume = 0.6f; // sound effect volume

    // Settings
    private float normalFOV = 70; // normal field of view
    private bool MenuWindow = false; // is the menu window enable?
    private bool QuitWindow = false; // is the quit window enable?
    private bool ControlsWindow = false; // is the controls window enable?
    private bool OptionsWindow = false; // is the options window enable?
    private bool MerchantWindow = false; // is the merchant window enable?
    private bool gameOverWindow = false; // is the game over window enable?
    private bool AchievementsWindow = false; // is the achievements window enable?
    private GameObject player;
    private GameObject playerWeapons;
    private float SensitivityX = 10; // sensitivity of mouse x axis
    private float SensitivityY = 2; // sensitivity of mouse y axis
    private bool toggleVsync = false; // vsync
    private bool toggleAntiAliasing = false; // anti-aliasing
    private bool highResTextures = false; // anisotrophic textures
    private bool toggleMotionBlur = false; // motion blur
    private bool toggleVignetting = false; // vignette post effect
    private bool toggleRealtimeLighting = false; // realtime lighting
    private bool toggleMouseInvert = false; // mouse inversion (PC)
    private bool toggleLensFlare = false; // lens flare
    private bool aimAssist = false; // aim assist
    private float achievementCredits = 0; // achievement credits player has
    private float pauseTime = 1; // pause clock timer
    public bool LockCursor = true; // lock the mouse inside the viewport and hide visible cursor

    private float fadeTime = 4; // how long does it take to fade music

    private UpgradeMachine upgradeMachine;

    // Achievements Scroll Window
    private Vector2 scrollViewVector = Vector2.zero;
    private float windowX = 500; //windowx size
    private float windowY = 700; // window y size
    private string[] achievements = new string[] {"Prosper", "Relentless", "Legendary", "Mystery","Moneyman", "Livalink","Backstage", "Lonewolf","Riltking", "Gardener","Marathon", "Hothead", "Thenoob"}; // achievements

    public virtual void Start(){ // executed when game starts
        // required items
        player = GameObject.FindWithTag("Player");
        if (player)
            playerWeapons = GameObject.FindWithTag("playerWeapons");
        // Start requires an object tagged UpgradeMachine; Update reads its doWindow every frame,
        // so a scene without one fails there.
        upgradeMachine = GameObject.FindWithTag("UpgradeMachine").GetComponent("UpgradeMachine") as UpgradeMachine;

        // load gfx settings
        windowX = 400;
        // The achievements window is 100 pixels shorter than the screen but never under 400 high;
        // a 900 pixel screen gives 800.
        if (Screen.height > 400)
            windowY = Screen.height - 100;
        else
            windowY = 400;

        // Settings must load before SetVisuals applies them, and before Update starts clamping
        // music volume to musicAudioValue.
        LoadData();

        achievementCredits = PlayerPrefs.GetFloat("achievementCredits");

        // updates gfx visuals
        SetVisuals();    
    }

    public virtual void Update(){ // executed every frame
        // if no camera, do not do below code at all
        if (!Camera.main)
            return;

        // Increment to allow for an pause time inbetween pauses
        if (pauseTime < 2)    
            pauseTime = pauseTime + 0.05f;    

        // Pause Window      
        if (!MenuWindow){ // if menu is not open
            // open it if player presses escape
            if (cInput.GetKeyDown("Pause") && !gameOverWindow && pauseTime >= 1){
                // Opening sets pauseTime to 0 so the same key press cannot close the menu again;
                // Update raises it by 0.05 per frame, so about 20 frames must pass before
                // pauseTime reaches 1 and Pause is read again.
                MenuWindow = true;
                // Every window that hands control back to the pause menu resets this timer for the
                // same reason; without it one press would flick the menu open and shut.
                pauseTime = 0;
            }
        }

        // Player is in the menu so update gfx
        if (MenuWindow) SetVisuals();


        // Volume is only lowered here, never raised, so a fade-in coroutine can climb from zero
        // without being reset each frame.
        if (musicSource != null){ // if there is a music source
            foreach (GameObject it in musicSource) // loop in each audio source
                if (it.GetComponent<AudioSource>().volume > musicAudioValue)
                    it.GetComponent<AudioSource>().volume = musicAudioValue; // set volume to given value
        }

        // The listener volume is the master volume; music sources ignore it because LoadData sets
        // ignoreListenerVolume on them.
        AudioListener.volume = SoundFxVolume; // update sound effect volume

        // if player is using the merchant window
        MerchantWindow = upgradeMachine.doWindow;

        // if any menus are open then set the time scale to zero to stop game
        if (QuitWindow || MenuWindow || ControlsWindow || OptionsWindow || gameOverWindow || MerchantWindow || AchievementsWindow){
            // A timescale of zero halts physics and deltaTime driven motion, but OnGUI keeps
            // running, so the windows still respond.
            Time.timeScale = 0; // set timescale to zero stopping game
            // The merchant window freezes time but leaves audio running; every other window also
            // pauses the listener.
            if (!MerchantWindow)
                AudioListener.pause = true; // pause audio too because it does not truely stop
        }
        else {
            Time.timeScale = 1; // set timescale to one to resume game
            AudioListener.pause = false; // resume audio too
        }

        // if game is not paused then lock cursor etc
        if (Time.timeScale > 0){
            // With time running, the merchant window still needs a free cursor and blur, so it is
            // handled apart from normal play.
            if (!MerchantWindow){
                (Camera.main.GetComponent("BlurEffect") as Behaviour).enabled = false; // stop performing camera blur effect
                // When LockCursor is false the cursor is left as it was, not unlocked here.
                if (LockCursor) // if user wants to have cursor locked
                    Screen.lockCursor = true; // then lock cursor
            }
            else {
                (Camera.main.GetComponent("BlurEffect") as Behaviour).enabled = true; // use blur effect when player uses the merchant
                Screen.lockCursor = false;// stop cursor being locked so user can use the merchant window
            }
        }
        else { // if the game is paused
            (Camera.main.GetComponent("BlurEffect") as Behaviour).enabled = true; // ensure blur effect is being applied to the main camera
            Screen.lockCursor = false; // let the user move their mouse outside of the window
        }
    }



    /// <summary>
    /// Called every frame while the pause menu is open, so setting changes show live. It needs a
    /// main camera carrying MouseLook, CameraMBlurScript, Vignetting and glareFxCheapSM20, and a
    /// player carrying MouseLook.
    /// </summary>
    public virtual void SetVisuals(){ // called when visuals are changed
        // update gfx
        realtimeLights.SetActive(toggleRealtimeLighting);
        (Camera.main.GetComponent("MouseLook") as MouseLook).toggleMouseInvert = toggleMouseInvert;
        (Camera.main.GetComponent("CameraMBlurScript") as CameraMBlurScript).enabled = toggleMotionBlur;
        (Camera.main.GetComponent("Vignetting") as Vignetting).enabled = toggleVignetting;
        (Camera.main.GetComponent("MouseLook") as MouseLook).sensitivityYMax = SensitivityY;
        (Camera.main.GetComponent("glareFxCheapSM20") as glareFxCheapSM20).enabled = toggleLensFlare;
        (player.GetComponent("MouseLook") as MouseLook).sensitivityXMax = SensitivityX;

        // see what gfx player wants and apply it
        if (toggleVsync)
            QualitySettings.vSyncCount = 1;
        else
            QualitySettings.vSyncCount = 0;

        // Anti-aliasing is either off or 2x samples; no other level is offered.
        if (toggleAntiAliasing)
            QualitySettings.antiAliasing = 2;
        else
            QualitySettings.antiAliasing = 0;

        // Off still means Enable, which leaves anisotropic filtering to each texture's own
        // setting; on forces it for all textures.
        if (highResTextures)
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
        else
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
    }

    // function for displaying the achievement credits for the player
    // this is called the function below to create a window
    public virtual void  AchievementWindow  ( int windowID  ){
        // Achievement names double as PlayerPrefs keys and as texture names under
        // Resources/Achievements, so renaming one entry breaks both lookups.
        GUI.skin = Skin;

        // Back disables the window and enables the previous window
        if (GUI.Button(new Rect(windowX / 2 - 150, windowY - 26, 297, 25), "BACK",  new GUIStyle("MenuButton"))){
            AchievementsWindow = false;
            MenuWindow = true;
        }



        // Beginning of the scroll view
        scrollViewVector = GUI.BeginScrollView (new Rect (0,25, windowX, windowY - 50), scrollViewVector, new Rect (0, 0, 0, 2250));



        // Go through the number of achievements in the window by their array size
        for (int i = 0; i < achievements.Length; i++){
            // if player does not have achievement then make it look disabled (e.g. grey outline)
            if (PlayerPrefs.GetFloat(achievements[i]) == 0)
                GUI.color = Color.grey;
            else
                GUI.color = Color.white;

            // display button with achivement picture on it
            if (GUI.Button(new Rect(50, 15 + 170*i, 300, 150), Resources.Load("Achievements/" + achievements[i]) as Texture))
            {

            }
        }


        // End the scroll view
        GUI.EndScrollView ();
    }

    /// <summary>
    /// Unity may call OnGUI several times per frame, and window flags change here as well as in
    /// Update, so the order of the blocks below matters.
    /// </summary>
    public virtual void OnGUI(){
        GUI.skin = Skin;

        // Pause Menu Display
        if (MenuWindow){
            // if user presses escape key, disable the pause menu window
            if (cInput.GetKeyDown("Pause") && !gameOverWindow && pauseTime >= 1)
            {
                // This close path also resets pauseTime, so Update cannot reopen the menu from the
                // same press.
                MenuWindow = false;
                pauseTime = 0;
            }

            // Background for the menu
            GUI.Box(new Rect(Screen.width/2 - 150, Screen.height/2 - 200, 300, 400), "PAUSED");
			
			// Resume Button
			if (GUI.Button(new Rect(Screen.width/2 - 146, Screen.height/2 - 140, 291, 30), "Resume", new GUIStyle("MenuButton")))
				MenuWindow = false;
			
			// Achievements Button
			if (GUI.Button(new Rect(Screen.width/2 - 146, Screen.height/2 - 100, 291, 30), "Achievements", new GUIStyle("MenuButton"))){
                // Credits are re-read on opening so the title shows any credits earned since
                // Start.
                achievementCredits = PlayerPrefs.GetFloat("achievementCredits");
				AchievementsWindow = true;
			}
			
			// Controls Button
			if (GUI.Button(new Rect(Screen.width/2 - 146, Screen.height/2 - 60, 291, 30), "Controls", new GUIStyle("MenuButton"))){
				ControlsWindow = true;
				MenuWindow = false;
                // Key rebinding is drawn by cInput itself; this window only watches for it to
                // close.
                cInput.ShowMenu(true);
			}
			
			// Settings Button
			if (GUI.Button(new Rect(Screen.width/2 - 146, Screen.height/2 - 20, 291, 30), "Settings", new GUIStyle("MenuButton")))
				OptionsWindow = true;
			
			// Quit Button
			if (GUI.Button(new Rect(Screen.width/2 - 146, Screen.height/2 + 140, 291, 30), "Quit", new GUIStyle("MenuButton")))
				QuitWindow = true;
        }

        // achievements window opened
        if (AchievementsWindow){
            // disable other menu windows
            MenuWindow = false;

            // Create the window
            GUI.Window(7, new Rect(Screen.width / 2 - windowX / 2, 50, windowX, windowY), AchievementWindow, "Achievements  " + achievementCredits.ToString() + "/1000c");

            // if user presses pause, disable this window and
            // re-enable the other menu window
            if (cInput.GetKey("Pause")){
                AchievementsWindow = false;
                pauseTime = 0;
                MenuWindow = true;
            }
        }

        if (ControlsWindow){
			// if any input key is pressed, exit this window and re-enable the pause menu
			if (cInput.GetKey("Pause") || !cInput.ShowMenu()){
                cInput.ShowMenu(false);
				ControlsWindow = false;	
                pauseTime = 0;
				MenuWindow = true;
			}
        }

        // Options Window
		if (OptionsWindow){
			// Clearing MenuWindow every frame keeps the pause menu hidden while options are open,
			// since both share the same screen area.
			MenuWindow = false;
			
			/// Settings Window
			GUI.Box(new Rect(Screen.width/2 -150, Screen.height/2 -200, 300, 425), "Options");
			if (GUI.Button(new Rect(Screen.width/2 - 146, Screen.height/2 -140, 291, 30), "Back", new GUIStyle("MenuButton"))){
				OptionsWindow = false;				
				MenuWindow = true;
                // Settings are only written on leaving the window, so quitting from inside options
                // does not save changes.
                SaveData();
			}
			
			// Sensitivity X Title
			GUI.Label(new Rect(Screen.width/2 - 50, Screen.height/2 - 100, 150, 30), "Sensitivity");
			
			// Sensitivity X Label
			GUI.Label(new Rect(Screen.width/2 - 90, Screen.height/2 - 95, 5, 30), "X");

			/// Sensitivity X
			SensitivityX = GUI.HorizontalScrollbar(new Rect(Screen.width/2 - 65, Screen.height/2 - 80, 130, 15), SensitivityX,0, 1.5f, 15);
			
			// Sensitivity Y Label
			GUI.Label(new Rect(Screen.width/2 - 90, Screen.height/2 - 75, 5, 30), "Y");
			
			/// Sensitivity Y
			SensitivityY = GUI.HorizontalScrollbar(new Rect(Screen.width/2 - 65, Screen.height/2 - 60, 130, 15), SensitivityY,0, 0.5f, 6);

            // Toggle Aim Assist
            aimAssist = GUI.Toggle(new Rect(Screen.width / 2 - 40, Screen.height / 2 - 40, 125, 20), aimAssist, "Aim Assist");


			// Master Volume Label
			GUI.Label(new Rect(Screen.width/2 - 75, Screen.height/2 - 20, 150, 30), "Master Volume", new GUIStyle("UpgradeCosts"));
			
			// Music Volume Label
			GUI.Label(new Rect(Screen.width/2 - 65, Screen.height/2 + 20, 130, 30), "Music Volume", new GUIStyle("UpgradeCosts"));
			
			/// Master Volume
			SoundFxVolume = GUI.HorizontalScrollbar(new Rect(Screen.width/2 - 65, Screen.height/2, 130, 15), SoundFxVolume,0, 0, 1);
			
			/// Music Volume
			musicAudioValue = GUI.HorizontalScrollbar(new Rect(Screen.width/2 - 65, Screen.height/2 + 40, 130, 15), musicAudioValue,0, 0, 1);

			// Toggle VSync
			toggleVsync = GUI.Toggle(new Rect(Screen.width/2 - 125, Screen.height/2 + 70, 70, 20), toggleVsync, "VSync");
			
			// Toggle Anti-Aliasing
			toggleAntiAliasing = GUI.Toggle(new Rect(Screen.width/2 + 15, Screen.height/2 + 70, 120, 20), toggleAntiAliasing, "Anti-Aliasing");
			
			// Toggle Motion Blur
			toggleMotionBlur = GUI.Toggle(new Rect(Screen.width/2 - 125, Screen.height/2 + 100, 80, 20), toggleMotionBlur, "MotionBlur");
			
			// Toggle Vignette
			toggleVignetting = GUI.Toggle(new Rect(Screen.width/2 + 15, Screen.height/2 + 100, 80, 20), toggleVignetting, "Vignetting");
			
			// Toggle Realtime Lights
			toggleRealtimeLighting = GUI.Toggle(new Rect(Screen.width/2 - 125, Screen.height/2 + 130, 123, 20), toggleRealtimeLighting, "Realtime Lighting");
			
			// Toggle High Res Textures
			highResTextures = GUI.Toggle(new Rect(Screen.width/2 + 15, Screen.height/2 + 130, 123, 20), highResTextures, "Aniso Textures");
			
			// Toggle Lensflare
			toggleLensFlare = GUI.Toggle(new Rect(Screen.width/2 - 125, Screen.height/2 + 160, 100, 20), toggleLensFlare, "Lense Flare");
			
			// Toggle Mouve Invert
			toggleMouseInvert = GUI.Toggle(new Rect(Screen.width/2 + 15, Screen.height/2 + 160, 100, 20), toggleMouseInvert, "Invert Mouse");

			// FOV Label		
			GUI.Label(new Rect(Screen.width/2 - 140, Screen.height/2 + 197, 70, 30), "FOV: " + normalFOV.ToString(), new GUIStyle("UpgradeCosts"));
			
			// FOV
			normalFOV = Mathf.RoundToInt(GUI.HorizontalScrollbar(new Rect(Screen.width/2 - 65, Screen.height/2 + 197, 130, 15), normalFOV,0, 55, 105));
            // The scrollbar range is 55 to 105 with a thumb size of 0, rounded to whole degrees;
            // running FOV is always 10 more, so 70 gives 80.
            if (Camera.main)
			    Camera.main.fieldOfView = normalFOV;
            if (Camera.main)
                (Camera.main.GetComponent(typeof(MouseLook)) as MouseLook).aimAssist = aimAssist; // set aim asssit on camera
            if (player)
                (player.GetComponent(typeof(MouseLook)) as MouseLook).aimAssist = aimAssist; // set aim assist on player

            // set normal FOV for player
            player.GetComponent<Player>().normalFOV = (int)normalFOV;
            // use FOV boundries to set running FOV
            player.GetComponent<Player>().runFOV = (int)normalFOV + 10;

			// if the user presses the pause/escape button, exit options menu and
			// re-enable the pause window
			if (cInput.GetKey("Pause")){
				OptionsWindow = false;
                pauseTime = 0;
				MenuWindow = true;
                SaveData();
			}
		}

		// Quit confirmation window
		if (QuitWindow){
			MenuWindow = false;
			
			// Quit window background
			GUI.Box(new Rect(Screen.width/2 - 150, Screen.height/2 - 200, 300, 150), "");
			
			GUI.Label(new Rect(Screen.width/2 - 69, Screen.height/2 - 170, 150, 30), "Are You Sure?", new GUIStyle("UpgradeCosts"));
			
			/// Button which takes user to the main menu
			if (GUI.Button(new Rect(Screen.width/2 - 146, Screen.height/2 - 140, 291, 30), "Yes", new GUIStyle("MenuButton"))){
                // Destroying the difficulty holder before loading the main menu stops it carrying
                // into the next game.
                if (GameObject.Find("_Difficulty")) // destroy any difficulty datastorage gameobjects
                    Destroy(GameObject.Find("_Difficulty"));
				// Timescale stays at 0 through the load; MenuTips.Start sets it back to 1 in the
				// main menu.
				Application.LoadLevel("MainMenu"); // load main menu level
			}
			
			/// return to pause menu
			if (GUI.Button(new Rect(Screen.width/2 - 146, Screen.height/2 - 100, 291, 30), "No", new GUIStyle("MenuButton"))){
				QuitWindow = false;
                pauseTime = 0;
				MenuWindow = true;
			}
			
			// if user pressed pause button, then exit the quit window and return to pause menu
			if (cInput.GetKey("Pause")){
				QuitWindow = false;
                pauseTime = 0;
				MenuWindow = true;
			}
		}
    }       

    // save player settings to disk
    public virtual void SaveData(){
        // FOV is stored as an int and read back with GetInt, so the key type must stay int on both
        // sides.
        PlayerPrefs.SetInt("normalFOV", (int)normalFOV);
        player.BroadcastMessage("UpdateFOV", normalFOV, SendMessageOptions.DontRequireReceiver); // update player FOV for game saving

        PlayerPrefs.SetFloat("SensitivityX", SensitivityX);
        PlayerPrefs.SetFloat("SensitivityY", SensitivityY);
        // Booleans are stored as floats 1 or 0, and LoadData compares them with 1, so any other
        // stored value reads as off.
        if (aimAssist)
            PlayerPrefs.SetFloat("aimAssist", 1);
        else
            PlayerPrefs.SetFloat("aimAssist", 0);
        PlayerPrefs.SetFloat("MasterVolume", SoundFxVolume);
        PlayerPrefs.SetFloat("MusicVolume", musicAudioValue);

        if (toggleRealtimeLighting)
            PlayerPrefs.SetFloat("toggleRealtimeLighting", 1);
        else
            PlayerPrefs.SetFloat("toggleRealtimeLighting", 0);

        if (toggleMouseInvert)
            PlayerPrefs.SetFloat("toggleMouseInvert", 1);
        else
            PlayerPrefs.SetFloat("toggleMouseInvert", 0);

        if (toggleMotionBlur)
            PlayerPrefs.SetFloat("toggleMotionBlur", 1);
        else
            PlayerPrefs.SetFloat("toggleMotionBlur", 0);

        if (toggleVignetting)
            PlayerPrefs.SetFloat("toggleVignetting", 1);
        else
            PlayerPrefs.SetFloat("toggleVignetting", 0);

        if (toggleVsync)
            PlayerPrefs.SetFloat("toggleVsync", 1);
        else
            PlayerPrefs.SetFloat("toggleVsync", 0);

        if (toggleAntiAliasing)
            PlayerPrefs.SetFloat("toggleAntiAliasing", 1);
        else
            PlayerPrefs.SetFloat("toggleAntiAliasing", 0);

        if (highResTextures)
            PlayerPrefs.SetFloat("highResTextures", 1);
        else
            PlayerPrefs.SetFloat("highResTextures", 0);

        if (toggleLensFlare)
            PlayerPrefs.SetFloat("toggleLensFlare", 1);
        else
            PlayerPrefs.SetFloat("toggleLensFlare", 0);
    }

    // load player settings from disk
    public virtual void LoadData(){
        // if the save has sensitivity values then load them
        if (PlayerPrefs.HasKey("SensitivityX") && PlayerPrefs.HasKey("SensitivityY")){
            // Saved sensitivities are used only when both exceed 0.1; otherwise the field defaults
            // stay (10 and 2), while missing keys give 8 and 3.
            if (PlayerPrefs.GetFloat("SensitivityX") > 0.1f && PlayerPrefs.GetFloat("SensitivityY") > 0.1f) {// sensitivity above zero
                SensitivityX = PlayerPrefs.GetFloat("SensitivityX");
			    SensitivityY = PlayerPrefs.GetFloat("SensitivityY");
            }
        }
        else{ // if there is no save data on disk then set default sensitivity values
            SensitivityX = 8;
            SensitivityY = 3;
        }

        // load FOV settings from disk
        if (PlayerPrefs.HasKey("normalFOV"))
            normalFOV = PlayerPrefs.GetInt("normalFOV");

        // load aim assist setting from disk
        if (PlayerPrefs.HasKey("aimAssist"))
            aimAssist = PlayerPrefs.GetFloat("aimAssist") == 1;

        // load sound volume settings from disk
        if (PlayerPrefs.HasKey("MasterVolume"))
            SoundFxVolume = PlayerPrefs.GetFloat("MasterVolume");

        // With no saved music volume, the last source's own inspector volume becomes the setting.
        if (PlayerPrefs.HasKey("MusicVolume"))
            musicAudioValue = PlayerPrefs.GetFloat("MusicVolume");
        else { // default each music source to the musicAudioValue
            foreach (GameObject it in musicSource) // foreach music source...
                musicAudioValue = it.GetComponent<AudioSource>().volume;
        }

        foreach (GameObject it in musicSource){ // foreach music source...
			it.GetComponent<AudioSource>().volume = musicAudioValue; // set volume to given value
			// Ignoring listener volume keeps music off the master slider and lets it play on while
			// the listener is paused.
			it.audio.ignoreListenerVolume = true; // stop music from being gone when game is paused
			// Music is stopped here; FadeInSound is expected to start it again.
			it.audio.Stop(); // stop music from playing, slight issue with overlap plays
		}


        // load graphical settings from disk
        int quality = QualitySettings.GetQualityLevel();

        // A saved choice always wins; without one, the default depends on the current quality
        // level index.
        if (PlayerPrefs.HasKey("toggleRealtimeLighting")){
            if (PlayerPrefs.GetFloat("toggleRealtimeLighting") == 1)
                toggleRealtimeLighting = true;
            else
                toggleRealtimeLighting = false;
        }
        else if (quality == 3 || quality == 4) // for 'Fantastic' and 'Good'
            toggleRealtimeLighting = true;


        // Mouse invert has no quality default: with no key GetFloat returns 0, so it is off.
        if (PlayerPrefs.GetFloat("toggleMouseInvert") == 1)
            toggleMouseInvert = true;
        else
            toggleMouseInvert = false;

        if (PlayerPrefs.HasKey("toggleMotionBlur")){
            if (PlayerPrefs.GetFloat("toggleMotionBlur") == 1)
                toggleMotionBlur = true;
            else
                toggleMotionBlur = false;
        }
        else if (quality == 3 || quality == 4) // default to true for 'Fantastic' and 'Good'
            toggleMotionBlur = true;


        if (PlayerPrefs.HasKey("toggleVignetting")){
            if (PlayerPrefs.GetFloat("toggleVignetting") == 1)
                toggleVignetting = true;
            else
                toggleVignetting = false;
        }
        else {
            // Quality levels not listed keep the field's default of false.
            switch(quality){
                case 2: // 'Simple'
                case 3: // 'Fantastic'
                case 4: // 'Good'
                    toggleVignetting = true;
                    break;
            }
        }


        if (PlayerPrefs.HasKey("toggleVsync")){
            if (PlayerPrefs.GetFloat("toggleVsync") == 1)
                toggleVsync = true;
            else
                toggleVsync = false;
        }
        else if (quality == 4) // for 'Good'
            toggleVsync = true;


        if (PlayerPrefs.HasKey("toggleAntiAliasing")){
            if (PlayerPrefs.GetFloat("toggleAntiAliasing") == 1)
                toggleAntiAliasing = true;
            else
                toggleAntiAliasing = false;
        }
        else if (quality == 4) // for 'Good'
            toggleAntiAliasing = true;

        if (PlayerPrefs.HasKey("highResTextures")){
            if (PlayerPrefs.GetFloat("highResTextures") == 1)
                highResTextures = true;
            else
                highResTextures = false;
        }
        else if (quality == 4)
            highResTextures = true;

        if (PlayerPrefs.HasKey("toggleLensFlare")){
            if (PlayerPrefs.GetFloat("toggleLensFlare") == 1)
                toggleLensFlare = true;
            else
                toggleLensFlare = false;
        }
        else if (quality == 3 || quality == 4)
            toggleLensFlare = true;
    }

    // fades out current music to silence
    public virtual void  FadeSound(){
        // A fadeTime of zero would divide by zero in _FadeSound, so it drops volume at once
        // instead.
        if (fadeTime == 0){ // imediately stop music
            foreach (GameObject it in musicSource)
                it.GetComponent<AudioSource>().volume = 0;			
        }
        else // fade over a period of time
            StartCoroutine(_FadeSound());		
    }

    // function that fades the sound out to zero
    public virtual IEnumerator _FadeSound(){
        // The value falls by one per second of unscaled frame time and the volume is that over
        // fadeTime, so from 0.4 with fadeTime 4 the volume starts near 0.1 and reaches zero after
        // about 0.4 seconds.
        float _music = musicAudioValue;

        // ferefore each frame
        while (_music > 0){
            // Waiting first makes each step use the elapsed time of a finished frame.
            yield return null;
            // decrement value
            _music = _music - Time.deltaTime;
            // for each music object
            foreach (GameObject it in musicSource)
                it.GetComponent<AudioSource>().volume = _music / fadeTime; // set volume
        }

        yield return null;
    }

    // function that fades the music in
    public virtual IEnumerator FadeInSound(){
        // Stopping before playing restarts each track from its start.
        foreach (GameObject it in musicSource){ // for each music source in array
            it.audio.Stop(); // restart that music
            it.audio.Play(); // play music
        }

        float _music = 0; // music value starts at 0 volume
        // for each frame..
        while (_music < musicAudioValue){
            yield return null; // pause

            // increment volume if not equal to music audio
            if (_music < musicAudioValue)
                _music = _music + Time.deltaTime;

            // for each music source in array
            foreach (GameObject it in musicSource){
                // Only sources still below the target are raised, so a source already at the
                // target is not touched.
                if (it.GetComponent<AudioSource>().volume < musicAudioValue) // set volume
                    it.GetComponent<AudioSource>().volume = _music;
            }
        }

        yield return null;
    }
}
