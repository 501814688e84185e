// The scenes of the game, built in code from its scripts with placeholder clips, textures and
// skins (Unity's scene files are not part of this project). Each holds what its scripts need.
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds each scene's objects and components in code and fills the public fields their scripts
/// read; Register is the entry point, and every other method is a builder it reaches through
/// Host.RegisterScene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Register ties all three level names to the same Survival builder, so the maps get one layout
    /// and differ only where a script checks the level name, as the player's respawn flag does.
    /// </summary>
    public static readonly string[] Maps = { "Survival_Southfrost Station", "Survival_SpaceStation", "Jungle" };
    /// <summary>
    /// One skin object shared by every GUI script built here, in every scene and on every rebuild.
    /// </summary>
    static readonly GUISkin skin = new GUISkin { name = "GameSkin" };

    /// <summary>Project settings and the scenes, as the Unity project would hold them.</summary>
    public static void Register()
    {
        // Layers 8 to 13 get names here, but the builders below set layers by number (Player 11,
        // Weapon 9, Enemy 12), so renumbering a layer means changing those lines too.
        Host.SetLayerName(8, "HUD");
        Host.SetLayerName(9, "Weapon");
        Host.SetLayerName(10, "Projectile");
        Host.SetLayerName(11, "Player");
        Host.SetLayerName(12, "Enemy");
        Host.SetLayerName(13, "PlayerBarrier");
        // Q is defined as the "Melee" button, so scripts can ask for it by that name rather than
        // by key.
        Host.DefineButton("Melee", KeyCode.Q);
        // Each scene name is paired with the static method that builds it; the method is passed as
        // a delegate, not called here.
        Host.RegisterScene("Intro", Intro);
        Host.RegisterScene("MainMenu", MainMenu);
        Host.RegisterScene("Loading", Loading);
        foreach (string map in Maps) Host.RegisterScene(map, Survival);
    }

    // ---- placeholder assets and small builders ----
    static AudioClip Clip(string name, float seconds = 0.5f) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false, false); }
    static Texture2D Tex(string name, int w = 64, int h = 64) { return new Texture2D(w, h) { name = name }; }
    /// <summary>
    /// Parents first and then sets localPosition, so x, y and z are offsets from the parent, or
    /// world coordinates when there is none; setting the position before the parent would keep the
    /// world spot instead.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }
    /// <summary>
    /// Guns, bullets, enemies, effects and corpses are created here and passed through Host.Prefab;
    /// everything laid out in the scene uses Obj.
    /// </summary>
    static GameObject Prefab(string name) { return Host.Prefab(new GameObject(name)); }
    /// <summary>
    /// Adds one Animation and one clip per name, each registered under its own name, so a clip is
    /// found by exactly the string given.
    /// </summary>
    static Animation Clips(GameObject go, params string[] names)
    {
        Animation a = go.AddComponent<Animation>();
        foreach (string n in names) a.AddClip(new AnimationClip(n, 1), n);
        return a;
    }
    /// <summary>
    /// Adds an AudioSource; called with the object alone, it has no clip and does not loop, which
    /// is how most objects below get theirs.
    /// </summary>
    static AudioSource Source(GameObject go, AudioClip clip = null, bool loop = false)
    {
        AudioSource s = go.AddComponent<AudioSource>();
        s.clip = clip; s.loop = loop;
        return s;
    }
    /// <summary>
    /// The blank texture takes the object's name, and pixelInset is x, y, width, height in pixels,
    /// so Gui("HPBar", 20, 300, 488, 16) spans x 20 to 508 and y 300 to 316.
    /// </summary>
    static GUITexture Gui(string name, float x = 0, float y = 0, float w = 64, float h = 64)
    {
        GUITexture t = Obj(name).AddComponent<GUITexture>();
        t.texture = Tex(name);
        t.pixelInset = new Rect(x, y, w, h);
        return t;
    }
    /// <summary>
    /// Every particle effect is a prefab holding a ParticleEmitter and an empty AudioSource.
    /// </summary>
    static GameObject Emitter(string name)
    {
        GameObject go = Prefab(name);
        go.AddComponent<ParticleEmitter>();
        Source(go);
        return go;
    }

    // ---- scenes ----
    static void Intro()
    {
        // The intro scene is a single object: a GUITexture showing the movie, plus the IntroMovie
        // script.
        GUITexture movie = Obj("IntroMovie").AddComponent<GUITexture>();
        movie.texture = new MovieTexture("IntroMovie", 5);
        movie.gameObject.AddComponent<IntroMovie>();
    }

    static void MainMenu()
    {
        // The _Loader object carries the Loading script, and the menu music sits on a child of it.
        GameObject loader = Obj("_Loader");
        // Clip makes 44100 Hz mono clips, so 120 seconds gives 5,292,000 samples; this one loops
        // and starts on awake.
        AudioSource music = Source(Obj("MenuAudio", loader.transform), Clip("MenuMusic", 120), true);
        music.playOnAwake = true;
        // The same music object goes to Loading here and to MainMenu as audioSoundtrack below, so
        // both scripts refer to one source.
        loader.AddComponent<Loading>().MenuAudio = music.gameObject;

        // The tip window is built before MainMenu because MainMenu.TipWindow takes this component.
        MenuTips tips = Obj("MenuTips").AddComponent<MenuTips>();
        tips.Skin = skin;
        tips.version = "1.0";
        tips.scrollSpeed = 200;
        tips.tip1 = "Headshots deal extra damage.";
        tips.tip2 = "Sprinting drains energy.";
        tips.tip3 = "Buy ammo from the merchant.";
        tips.tip4 = "Grenades push enemies away.";
        tips.tip5 = "Dashers explode when they reach you.";
        tips.tip6 = "Health comes back after 4 seconds.";

        GameObject menu = Obj("MainMenu");
        Source(menu);
        MainMenu m = menu.AddComponent<MainMenu>();
        m.guiSkin = skin;
        m.ControllerSkin = new GUISkin { name = "ControllerSkin" };
        m.logo = Obj("Logo");
        m.logo.AddComponent<GUITexture>().texture = Tex("Logo", 512, 128);
        m.clickAudio = Clip("Click", 0.1f);
        m.audioSoundtrack = music.gameObject;
        // Preview textures for the three maps, in the order of Maps.
        m.levelSouthfrost = Tex("SouthFrost Station", 256, 128);
        m.levelSpaceStation = Tex("Space Station", 256, 128);
        m.levelJungle = Tex("CrashWoods", 256, 128);
        m.fadeOutTexture = Tex("Fade");
        m.TipWindow = tips;

        // Each scene that needs InputSetup builds its own; Survival adds another.
        Obj("InputSetup").AddComponent<InputSetup>();
    }

    static void Loading()
    {
        // The loading page gets a weapon spawn point 2 units ahead of it (z = 2, relative to the
        // page) and three weapon model prefabs.
        LoadingPage page = Obj("LoadingPage").AddComponent<LoadingPage>();
        page.weaponSpawn = Obj("WeaponSpawn", page.transform, 0, 0, 2).transform;
        page.weaponArray = new[] { Prefab("Rifle Model"), Prefab("Shotgun Model"), Prefab("Pistol Model") };
    }

    /// <summary>
    /// All three maps use this scene: a floor, the player with camera and weapons, the managers,
    /// the enemy spawner and its wave enemies, the merchant and HUD, then the props from Scenery.
    /// </summary>
    static void Survival()
    {
        // A 1-unit-high box centred at y = -0.5 spans -1 to 0, so the floor's top is at y = 0, and
        // the player, placed at y = 1, starts above it.
        GameObject floor = Obj("Floor", null, 0, -0.5f, 0);
        floor.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);

        // the player, its camera and weapons
        GameObject player = Obj("Player", null, 0, 1, 0);
        // Tag "Player", on layer 11, the layer Register named "Player".
        player.tag = "Player";
        player.layer = 11;
        // The player gets two AudioSources, both without a clip.
        Source(player);
        Source(player);
        player.AddComponent<CharacterController>();
        player.AddComponent<PlayerAttributes>().sprinting = true;
        Player p = player.AddComponent<Player>();
        // Read while the scene is built: respawn is allowed only when the loaded level is named
        // exactly "Jungle", so the two Survival maps get false.
        p.allowRespawn = Application.loadedLevelName == "Jungle";
        // The first spawn point is where the player starts; the second is 2 to the right and 2
        // back.
        p.spawnPoints = new[] { Obj("SpawnPoint1", null, 0, 1, 0).transform, Obj("SpawnPoint2", null, 2, 1, -2).transform };
        p.walkSoundsDirt = new[] { Clip("StepDirt1", 0.3f), Clip("StepDirt2", 0.3f) };
        p.walkSoundsConcrete = new[] { Clip("StepConcrete1", 0.3f), Clip("StepConcrete2", 0.3f) };
        p.painLittle = Clip("PainLittle");
        p.painBig = Clip("PainBig");
        p.die = Clip("Die");
        p.spawn = Clip("Spawn");
        p.fallDamage = Clip("FallDamage");
        // No MouseLook or FadeInOut is added to the player in this method, so GetComponent must
        // find them already present; the body takes the mouse's X axis and the camera below takes
        // Y.
        player.GetComponent<MouseLook>().Axis = Axes.MouseX;
        player.GetComponent<FadeInOut>().fadeTexture = Tex("SpawnFade");
        // The HP bar is 488 by 16 pixels at (20, 300), and this same GUITexture is what the player
        // receives as energyGUI.
        GUITexture hp = Gui("HPBar", 20, 300, 488, 16);
        hp.gameObject.AddComponent<HUDbehaviour>().guiType = GUItype.HPbar;
        p.energyGUI = hp;

        // The camera is a child 0.8 above the player's origin, the same 0.8 given to BobbingCamera
        // as its midpoint.
        GameObject cam = Obj("Main Camera", player.transform, 0, 0.8f, 0);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().fieldOfView = 70;
        cam.AddComponent<MouseLook>().Axis = Axes.MouseY;
        cam.AddComponent<BobbingCamera>().midpoint = 0.8f;
        cam.AddComponent<FadeInOut>().fadeTexture = Tex("HitFlash");
        Source(cam);
        cam.AddComponent<Fisheye>();
        // The grayscale and blur effects are added switched off.
        cam.AddComponent<GrayscaleEffect>().enabled = false;
        cam.AddComponent<BlurEffect>().enabled = false;
        cam.AddComponent<CameraMBlurScript>();
        cam.AddComponent<Vignetting>();
        cam.AddComponent<glareFxCheapSM20>();

        // As a child of the camera, the weapon rig moves and turns with the view.
        GameObject weapons = Obj("Weapons", cam.transform);
        weapons.tag = "playerWeapons";
        PlayerWeapons pw = weapons.AddComponent<PlayerWeapons>();
        // A 64 by 64 inset starting at (-32, -32) is centred on the object's position.
        pw.crossHairGUI = Gui("Crosshair", -32, -32);
        pw.guitext = Prefab("DamageText");
        pw.guitext.AddComponent<TextMesh>();
        pw.meleeParticle = Emitter("MeleeHit");
        pw.switchSound = Clip("Switch");
        // Gun() with no arguments gives an automatic Rifle, and every call makes new prefabs, so
        // this rifle is separate from the one offered as a pickup in Scenery.
        pw.startWeapon = Gun();
        PlayerSpecials specials = weapons.AddComponent<PlayerSpecials>();
        specials.Skin = skin;
        specials.player = player;
        specials.throwSound = Clip("Throw");
        // Grenades start 0.3 to the right of the camera and 0.5 ahead of it.
        specials.grenadeSpawn = Obj("GrenadeSpawn", cam.transform, 0.3f, 0, 0.5f).transform;
        GameObject grenade = Prefab("Grenade");
        grenade.AddComponent<SphereCollider>().radius = 0.1f;
        // The same Rigidbody is both the current grenade and the standard one.
        specials.grenade = specials.standardGrenade = grenade.AddComponent<Rigidbody>();
        // Each Explosion() call makes its own prefab, so marking this one as a grenade explosion
        // leaves the Dasher's and the easter egg's at their defaults.
        Transform blast = Explosion();
        blast.GetComponent<Explosion>().grenadeExplosion = true;
        grenade.AddComponent<Grenade>().explosion = blast;
        weapons.AddComponent<FadeInOut>().fadeTexture = Tex("ElectricOverlay");

        // managers
        GameObject manager = Obj("_GameManager");
        // GameManager and Menu share one object; the menu gets a list holding one looping
        // 180-second music source, and a light object.
        manager.AddComponent<GameManager>();
        Menu menu = manager.AddComponent<Menu>();
        menu.Skin = skin;
        menu.musicSource = new[] { Source(Obj("Music"), Clip("BattleMusic", 180), true).gameObject };
        menu.realtimeLights = Obj("RealtimeLights");
        menu.realtimeLights.AddComponent<Light>();
        Obj("InGameMenu").AddComponent<InGameMenu>().Skin = skin;
        GameObject achievements = Obj("_AchievementManager");
        Source(achievements);
        achievements.AddComponent<AchievementManagerScript>().TrophySound = Clip("Trophy");

        GameObject spawner = Obj("SpawnManager");
        Source(spawner);
        SpawnManager sm = spawner.AddComponent<SpawnManager>();
        sm.Skin = skin;
        sm.wayPoint = Tex("EnemyMarker", 32, 32);
        // Three spawn points under the spawner, one 20 ahead and two 15 ahead and 15 to each side;
        // totalSpawns matches that count.
        sm.spawnLocations = new[] { Obj("EnemySpawn1", spawner.transform, 0, 0, 20), Obj("EnemySpawn2", spawner.transform, -15, 0, 15), Obj("EnemySpawn3", spawner.transform, 15, 0, 15) };
        sm.totalSpawns = 3;
        // Slicers and Dashers fill the regular list, and the fields for waves 5, 8, 12 and 15 each
        // take one prefab.
        sm.enemyToSpawn = new[] { Slicer(), Dasher() };
        sm.enemyWave5 = Tank();
        sm.enemyWave8 = Zapper();
        sm.enemyWave12 = ZapperAttack();
        // The wave-15 enemy is another Slicer, set both electric and invisible; only the rig's
        // sharedMaterial becomes "Cloaked", while visibleMaterial keeps the SlicerSkin material
        // set in Slicer().
        AiSlicer wave15 = (sm.enemyWave15 = Slicer()).GetComponent<AiSlicer>();
        wave15.isElectricute = wave15.isInvisible = true;
        wave15.rig.renderer.sharedMaterial = new Material("Cloaked");
        // The wave text prefab gets a GUIText, and the spawner receives its transform rather than
        // the object.
        GameObject waveText = Prefab("WaveText");
        waveText.AddComponent<GUIText>();
        sm.guitext = waveText.transform;
        sm.spawnSound = Clip("EnemySpawn");
        sm.waveClearSound = Clip("WaveCleared");

        // the merchant, HUD and intro window
        GameObject merchant = Obj("Merchant", null, 8, 0, 8);
        // The collider centre is raised 1 unit above the merchant's origin, which stands on the
        // floor at y = 0.
        merchant.tag = "UpgradeMachine";
        merchant.AddComponent<BoxCollider>().center = new Vector3(0, 1, 0);
        merchant.AddComponent<UpgradeMachine>().Skin = skin;
        HUD hud = Obj("HUD").AddComponent<HUD>();
        hud.BottomLeft = Tex("HUDBottomLeft"); hud.BottomRight = Tex("HUDBottomRight");
        hud.TopLeft = Tex("HUDTopLeft"); hud.TopRight = Tex("HUDTopRight");
        // The frame and the three bars each get a HUDbehaviour whose guiType tells them apart; the
        // EXP, progress and energy bars share the same 300 by 8 inset at (20, 0).
        Gui("HUDFrame").gameObject.AddComponent<HUDbehaviour>().guiType = GUItype.Hud;
        Gui("EXPBar", 20, 0, 300, 8).gameObject.AddComponent<HUDbehaviour>().guiType = GUItype.EXPbar;
        Gui("ProgressBar", 20, 0, 300, 8).gameObject.AddComponent<HUDbehaviour>().guiType = GUItype.progressBar;
        Gui("EnergyBar", 20, 0, 300, 8).gameObject.AddComponent<HUDbehaviour>().guiType = GUItype.energyBar;
        GameObject info = Obj("InfoGui");
        Source(info);
        InfoGui infoGui = info.AddComponent<InfoGui>();
        infoGui.Skin = skin;
        infoGui.clickSound = Clip("Click", 0.1f);
        Obj("InputSetup").AddComponent<InputSetup>();
        // Heartbeat and breathing loop on their own objects, and each script is handed the player
        // object.
        Source(Obj("HeartbeatAudio"), Clip("Heartbeat", 1), true).gameObject.AddComponent<HeartbeatAudio>().player = player;
        Source(Obj("BreathingAudio"), Clip("Breathing", 2), true).gameObject.AddComponent<BreathingAudio>().player = player;

        Scenery(player);
    }

    /// <summary>
    /// Props, lights, pickups and the easter egg for every map; positions are world coordinates
    /// unless a parent is passed.
    /// </summary>
    static void Scenery(GameObject player)
    {
        // A waypoint 30 units ahead of the origin at height 1, with a 32 by 32 marker texture.
        Obj("Waypoint", null, 0, 1, 30).AddComponent<Waypoint>().wayPoint = Tex("Waypoint", 32, 32);
        GameObject travel = Obj("TravelPad", null, -8, 0, 8);
        LoadLevel load = travel.AddComponent<LoadLevel>();
        load.Skin = skin;
        // The target must match the "MainMenu" name registered in Register.
        load.level = "MainMenu";
        GameObject flash = Obj("FadingLight", null, 0, 5, 0);
        flash.AddComponent<Light>().intensity = 2;
        FadeLight fade = flash.AddComponent<FadeLight>();
        // The light starts at intensity 2, with delay 1 and fade time 4.
        fade.delay = 1; fade.fadeTime = 4;
        Obj("FlickerLight", null, 5, 4, 5).AddComponent<Light>().gameObject.AddComponent<LightFlicker>();
        // Three screens stacked at x = 10 at heights 2, 3 and 4, each with its own material for
        // the UV script on it; the sign's offset of 0.5 is half the texture in U.
        GameObject screen = Obj("Screen", null, 10, 2, 0);
        screen.AddComponent<MeshRenderer>().sharedMaterial = new Material("ScreenMaterial");
        screen.AddComponent<UVScroller>();
        GameObject sign = Obj("ShiftedSign", null, 10, 3, 0);
        sign.AddComponent<MeshRenderer>().sharedMaterial = new Material("SignMaterial");
        sign.AddComponent<ShiftUV>().offsetVector = new Vector2(0.5f, 0);
        GameObject broken = Obj("BrokenScreen", null, 10, 4, 0);
        broken.AddComponent<MeshRenderer>().sharedMaterial = new Material("BrokenMaterial");
        broken.AddComponent<BrokenScreen>();
        // The crate's box collider is 3 wide, 1 high and 3 deep, and it bobs about a midpoint of
        // 2.5 with an amount of 3.
        GameObject crate = Obj("BobbingCrate", null, -5, 2, 5);
        crate.AddComponent<BoxCollider>().size = new Vector3(3, 1, 3);
        BobbingObject bob = crate.AddComponent<BobbingObject>();
        bob.midpoint = 2.5f; bob.bobbingAmount = 3;
        // A sphere of radius 2 centred at y = -1 rises 1 unit above the floor.
        Obj("Mound", null, -20, -1, 0).AddComponent<SphereCollider>().radius = 2;
        GameObject rumble = Obj("Rumble");
        Source(rumble);
        rumble.AddComponent<RandomCameraShake>().sound = Clip("Rumble", 2);
        // Gravity is off, so the body stays at height 10 unless a force moves it.
        GameObject body = Obj("DriftingBody", null, 0, 10, 40);
        body.AddComponent<Rigidbody>().useGravity = false;
        body.AddComponent<SpaceObjectForce>();
        // Cube primitives are 1 unit, so a y scale of 3 makes 3-unit posts, and centred at y = 1.5
        // they stand from 0 to 3; the two posts are 60 apart along x, at z = -30.
        GameObject post1 = GameObject.CreatePrimitive(PrimitiveType.Cube), post2 = GameObject.CreatePrimitive(PrimitiveType.Cube);
        post1.name = "FencePost1"; post2.name = "FencePost2";
        post1.transform.position = new Vector3(-30, 1.5f, -30); post2.transform.position = new Vector3(30, 1.5f, -30);
        post1.transform.localScale = post2.transform.localScale = new Vector3(0.2f, 3, 0.2f);
        // Only the first post points to a next one; the second has none.
        post1.AddComponent<Boundaries>().go_next_fence_post = post2;
        post2.AddComponent<Boundaries>();
        AlphaPing ping = Gui("ObjectiveMarker").gameObject.AddComponent<AlphaPing>();
        // The marker's two colours are white at 0.2 alpha and opaque white.
        ping.color = new Color(1, 1, 1, 0.2f); ping.color2 = Color.white;
        Source(Obj("Radio", null, 3, 1, 3), Clip("RadioChatter", 10), true).gameObject.AddComponent<IgnoreListenerVolume>();
        GameObject egg = Obj("EasterEgg");
        EasterEgg_NordaVan nordavan = egg.AddComponent<EasterEgg_NordaVan>();
        // The van is 20 units behind the egg object, which sits at the origin.
        nordavan.nordavan = Obj("NordaVan", egg.transform, 0, 0, -20);
        nordavan.explosion = Explosion().gameObject;
        // Four cards at the listed points, all tied to the same easter egg.
        foreach (Vector3 at in new[] { new Vector3(20, 0, 0), new Vector3(-12, 0, -12), new Vector3(12, 0, -12), new Vector3(0, 0, -16) })
        {
            NordaVanCard card = Obj("Card", null, at.x, at.y, at.z).AddComponent<NordaVanCard>();
            card.Skin = skin;
            card.easterEgg = nordavan;
        }
        // The sniper is a semi-automatic Gun whose scope, zoom 20 and damage 150 replace what Gun
        // sets (damage 20).
        GameObject sniper = Gun("Sniper", gunTypes.semiAutomatic);
        sniper.GetComponent<WeaponSettings>().sniperScope = true;
        sniper.GetComponent<WeaponSettings>().zoomDistance = 20;
        sniper.GetComponent<Guns>().damage = 150;
        // Pickups at x = -6 and x = 6, z = -6, named after their guns: "SniperPickup" and
        // "RiflePickup".
        foreach (var (weapon, x) in new[] { (sniper, -6f), (Gun(), 6f) })
        {
            WeaponPickup pickup = Obj(weapon.name + "Pickup", null, x, 0, -6).AddComponent<WeaponPickup>();
            pickup.Skin = skin;
            pickup.weapon = weapon;
        }
    }

    // ---- prefabs ----
    static GameObject Gun(string name = "Rifle", gunTypes type = gunTypes.automatic)
    {
        GameObject gun = Prefab(name);
        // Layer 9 is the one Register named "Weapon".
        gun.layer = 9;
        Source(gun);
        WeaponSettings ws = gun.AddComponent<WeaponSettings>();
        ws.gunType = type;
        // The aimed inaccuracy, 0.005, is a quarter of the hip value, 0.02.
        ws.GunInnacuracyHip = 0.02f; ws.GunInnacuracyAim = 0.005f;
        ws.crosshairTexture = Tex("Crosshair", 64, 64);
        ws.crosshairEnemyColour = Color.red;
        Guns g = gun.AddComponent<Guns>();
        g.Skin = skin;
        // animName is the gun's name plus an underscore, the same prefix the clip names below get.
        g.animName = name + "_";
        g.weaponChild = Obj(name + "Model", gun.transform);
        // For Rifle this adds Rifle_Shoot, Rifle_Melee, Rifle_Reload, Rifle_Equip, Rifle_Walk,
        // Rifle_Sprint and Rifle_Idle, plus an unprefixed ThrowGrenade: eight clips on the model
        // child.
        Clips(g.weaponChild, new[] { "Shoot", "Melee", "Reload", "Equip", "Walk", "Sprint", "Idle" }.Select(c => name + "_" + c).Append("ThrowGrenade").ToArray());
        // The bullet spawn is 0.8 ahead of the gun, and the muzzle flash 0.9 ahead.
        g.BulletSpawn = Obj("BulletSpawn", gun.transform, 0, 0, 0.8f).transform;
        GameObject flash = Obj("MuzzleFlash", gun.transform, 0, 0, 0.9f);
        g.muzzleFlash = flash.AddComponent<MeshRenderer>();
        g.muzzleFlash.sharedMaterial = new Material("MuzzleFlash");
        g.muzzleColour = new Color(1, 0.8f, 0.4f, 1);
        // Each gun gets its own bullet prefab, 0.5 long along z and 0.05 across, with pooling
        // turned on.
        GameObject bullet = Prefab("Bullet");
        SimpleBullet sb = bullet.AddComponent<SimpleBullet>();
        sb.usePoolingSystem = true;
        bullet.transform.localScale = new Vector3(0.05f, 0.05f, 0.5f);
        g.bulletPrefab = bullet;
        GameObject laser = Prefab("LaserLine");
        laser.AddComponent<LineRenderer>();
        LineRend line = laser.AddComponent<LineRend>();
        line.c1 = Color.white; line.c2 = new Color(1, 1, 1, 0.5f);
        g.bulletLaserRenderer1 = laser;
        // One particle prefab for each hit surface.
        g.SparkEmitter = Emitter("Sparks");
        g.DirtEmitter = Emitter("Dirt");
        g.SnowEmitter = Emitter("Snow");
        g.BloodEmitter = Emitter("Blood");
        g.soundShoot = Clip(name + "Shot", 0.2f);
        // Every gun uses the RifleReload clip, whose 1.5-second length equals reloadTime.
        g.soundReload = Clip("RifleReload", 1.5f);
        g.meleeSound = Clip("MeleeHit");
        g.meleeMissSound = Clip("MeleeMiss");
        g.bulletHitFlesh = Clip("BulletFlesh");
        g.bulletHitMetalSounds = new[] { Clip("Ricochet1"), Clip("Ricochet2") };
        g.fireRate = 0.1f; g.damage = 20; g.headShotMultiplier = 2;
        // 120 starting rounds with 30 to a clip is four full clips, half the cap of 240.
        g.ammo = 120; g.maxAmmo = 240; g.bulletsPerClip = 30; g.reloadTime = 1.5f;
        g.ammoPrice = 500;
        // A FadeInOut with no fade texture set.
        gun.AddComponent<FadeInOut>();
        return gun;
    }

    /// <summary>An enemy body: tag Enemy on layer 12, capsule, agent, animations, sounds and a Headshot head.</summary>
    static GameObject Enemy(string name, params string[] clips)
    {
        // Every enemy prefab is tagged Enemy and placed on layer 12, the layer Register named
        // "Enemy".
        GameObject e = Prefab(name);
        e.tag = "Enemy";
        e.layer = 12;
        CapsuleCollider body = e.AddComponent<CapsuleCollider>();
        body.center = new Vector3(0, 0.95f, 0);
        e.AddComponent<NavMeshAgent>();
        // With no clip names the seven defaults are used; the Zapper kinds pass their own list,
        // which has no Run or Walk2 but still has Walk, the clip AIAnimation is given as its walk
        // animation.
        Clips(e, clips.Length > 0 ? clips : new[] { "Walk", "Walk2", "Run", "Idle", "Attack", "Take Damage", "Take Damage2" });
        e.AddComponent<AIAnimation>().animationWalk = "Walk";
        Source(e);
        // The head sits 2.2 above the origin as a 0.2-radius sphere tagged HeadShot, on the same
        // layer 12 as the body.
        GameObject head = Obj("Head", e.transform, 0, 2.2f, 0);
        head.tag = "HeadShot";
        head.layer = 12;
        head.AddComponent<SphereCollider>().radius = 0.2f;
        head.AddComponent<Headshot>();
        // An empty Shield child; every AI builder looks it up with Find("Shield"), so renaming it
        // makes Find return null and the following .gameObject throw.
        Obj("Shield", e.transform);
        return e;
    }
    /// <summary>
    /// A corpse holds only a head child at the same 2.2 height, carrying a Rigidbody.
    /// </summary>
    static GameObject Corpse(string name)
    {
        GameObject c = Prefab(name);
        Obj("Head", c.transform, 0, 2.2f, 0).AddComponent<Rigidbody>();
        return c;
    }

    /// <summary>
    /// XP and credit rewards rise with the enemy: 10/25 Slicer, 15/30 Dasher, 40/100 Tank, 60/150
    /// Zapper, 80/200 Zapper_Attack; every headLocation names the "Head" child made in Enemy.
    /// </summary>
    static GameObject Slicer()
    {
        GameObject e = Enemy("Slicer");
        AiSlicer ai = e.AddComponent<AiSlicer>();
        ai.damage = 10; ai.xpReward = 10; ai.creditReward = 25; ai.headLocation = "Head";
        ai.damageShieldParticle = e.transform.Find("Shield").gameObject;
        ai.AgroParticle = Obj("Agro", e.transform);
        ai.bloodSplatter = Prefab("BloodSplat");
        ai.specialPrize = Prefab("Prize");
        ai.deadReplacement = Corpse("SlicerCorpse");
        ai.dieSound = Clip("SlicerDie"); ai.hitSound = Clip("SlicerHit"); ai.attackSound = Clip("SlicerAttack");
        // The electric emitter sits 1 unit up on the body and starts with emit off.
        GameObject sparks = Obj("Electric", e.transform, 0, 1, 0);
        ai.electricuteParticle = sparks.AddComponent<ParticleEmitter>();
        ai.electricuteParticle.emit = false;
        ai.electricuteSound = Clip("Electric", 2);
        ai.rig = Obj("Rig", e.transform);
        // The rig's renderer and visibleMaterial share one Material object, the one the wave-15
        // variant replaces in sharedMaterial.
        ai.rig.AddComponent<MeshRenderer>().sharedMaterial = ai.visibleMaterial = new Material("SlicerSkin");
        return e;
    }

    static GameObject Dasher()
    {
        GameObject e = Enemy("Dasher");
        AiDasher ai = e.AddComponent<AiDasher>();
        ai.xpReward = 15; ai.creditReward = 30; ai.headLocation = "Head";
        ai.damageShieldParticle = e.transform.Find("Shield").gameObject;
        ai.bloodSplatter = Prefab("BloodSplat");
        ai.deadReplacement = Corpse("DasherCorpse");
        // The Dasher gets its own Explosion prefab, separate from the grenade's.
        ai.deadReplacementExplosion = Explosion();
        ai.dieSound = Clip("DasherDie"); ai.beepSound = Clip("Beep", 0.1f); ai.screamSound = Clip("Scream");
        return e;
    }

    static GameObject Tank()
    {
        GameObject e = Enemy("Tank");
        AiTank ai = e.AddComponent<AiTank>();
        ai.xpReward = 40; ai.creditReward = 100; ai.attackRange = 12; ai.headLocation = "Head";
        // The turret is 1.5 up, and the shoot point is its child 1 ahead, so the muzzle turns with
        // the turret.
        ai.turret = Obj("Turret", e.transform, 0, 1.5f, 0).transform;
        ai.shootPos = Obj("ShootPos", ai.turret, 0, 0, 1).transform;
        ai.projectile = Prefab("TankShell");
        // Tank shells fly at speed 40, zap bolts at 70.
        ai.projectile.AddComponent<SimpleBullet>().speed = 40;
        ai.SparkEmitter = Emitter("TankSparks");
        ai.BloodEmitter = Emitter("PlayerBlood");
        ai.bloodSplatter = Prefab("OilSplat");
        ai.damageShieldParticle = e.transform.Find("Shield").gameObject;
        // Tank and Zapper take the corpse's Transform, while Slicer, Dasher and Zapper_Attack take
        // the GameObject.
        ai.deadReplacement = Corpse("TankWreck").transform;
        ai.attackSound = Clip("TankShot"); ai.dieSound = Clip("TankDie");
        return e;
    }

    static GameObject Zapper()
    {
        GameObject e = Enemy("Zapper", "Walk", "Strafe", "StrafeL", "Idle", "Attack", "Aim", "Take Damage", "Take Damage2");
        AiZapper ai = e.AddComponent<AiZapper>();
        ai.xpReward = 60; ai.creditReward = 150; ai.headLocation = "Head";
        // The eyes are 1.7 up and 0.3 ahead; the shoot point is 0.3 right, 1.2 up and 0.5 ahead.
        ai.seeingView = Obj("Eyes", e.transform, 0, 1.7f, 0.3f).transform;
        ai.shootPos = Obj("ShootPos", e.transform, 0.3f, 1.2f, 0.5f).transform;
        ai.projectile = Prefab("ZapBolt");
        ai.projectile.AddComponent<SimpleBullet>().speed = 70;
        ai.bulletEmitter = Emitter("ZapImpact");
        ai.damageShieldParticle = e.transform.Find("Shield").gameObject;
        ai.deadReplacement = Corpse("ZapperCorpse").transform;
        ai.attackSound = Clip("Zap"); ai.dieSound = Clip("ZapperDie");
        return e;
    }

    static GameObject ZapperAttack()
    {
        // Built like Zapper, with its own projectile and impact prefabs, plus an attack distance
        // of 15.
        GameObject e = Enemy("Zapper_Attack", "Walk", "Strafe", "StrafeL", "Idle", "Attack", "Aim", "Take Damage", "Take Damage2");
        AiZapper_Attack ai = e.AddComponent<AiZapper_Attack>();
        ai.xpReward = 80; ai.creditReward = 200; ai.headLocation = "Head"; ai.attackDistance = 15;
        ai.seeingView = Obj("Eyes", e.transform, 0, 1.7f, 0.3f).transform;
        ai.shootPos = Obj("ShootPos", e.transform, 0.3f, 1.2f, 0.5f).transform;
        ai.projectile = Prefab("ZapBolt");
        ai.projectile.AddComponent<SimpleBullet>().speed = 70;
        ai.bulletEmitter = Emitter("ZapImpact");
        ai.damageShieldParticle = e.transform.Find("Shield").gameObject;
        ai.deadReplacement = Corpse("ZapperAttackCorpse");
        ai.attackSound = Clip("Zap"); ai.dieSound = Clip("ZapperDie");
        return e;
    }

    static Transform Explosion()
    {
        // Each call makes a new explosion prefab with a particle emitter and explosion damage 100,
        // returned as its Transform.
        GameObject x = Prefab("Explosion");
        x.AddComponent<ParticleEmitter>();
        x.AddComponent<Explosion>().explosionDamage = 100;
        return x.transform;
    }
}
