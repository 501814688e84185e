/*
 * Tracks achievement unlocks and counter-based icon rewards for the player, shows each one as an
 * on-screen GUITexture, and keeps unlocks in PlayerPrefs. Start finds the player, the game manager
 * and the inventory, then restores the saved kill total, the unlock flags and the achievement
 * credits. Each A-method checks its flag, adds achievement credits, spawns a sliding banner
 * through unlockAchievement, saves, and plays the trophy sound. The counter methods instead add to
 * the inventory's credits and spawn a fixed-size icon through unlockIcon. Update polls the kill
 * total to trigger two of the achievements.
 */
using UnityEngine;

[System.Serializable]
public class AchievementManagerScript : MonoBehaviour {

	public InventorySystem inventory;
	public GameManager gameManager;
	public GameObject player;

	/// <summary>
	/// Within this class the four counters only go up, and each switch matches an exact count, so
	/// each tier fires once as its counter reaches it; for example the fifth reload does nothing
	/// and the tenth pays 200 credits. totalKills is only loaded in Start and read in Update here.
	/// </summary>
	public int multiKillCount;
	public int MeleeCount;
	public int reloadCount;
	public int HeadshotCount;
	public int totalKills;

	/// <summary>
	/// One unlocked flag per achievement. LoadAchievements restores it and the matching A-method
	/// sets it, so each award is granted at most once, both within a run and across runs.
	/// </summary>
	bool Prosper;
	bool Relentless;
	bool Legendary;
	bool Mystery;
	bool Moneyman;
	bool Livalink;
	bool Backstage;
	bool Lonewolf;
	bool Riltking;
	bool Gardener;
	bool Marathon;
	bool Hothead;
	bool Thenoob;

	/// <summary>
	/// Running total of credits from achievements, kept apart from inventory.playerCredits and
	/// written to PlayerPrefs on every save.
	/// </summary>
	float achievementCredits;
	/// <summary>
	/// Declared as object, so it holds a boxed float, and every use casts it back with (float)
	/// before arithmetic.
	/// </summary>
	public object edgeMargin;

	public	AudioClip TrophySound;

	void Start () {
		// The margin is 5% of screen width, e.g. 50 pixels on a 1000-pixel-wide screen.
		// unlockAchievement recomputes it so the current screen size is used.
		edgeMargin = Screen.width * 0.05f;

		player = GameObject.FindWithTag("Player");
		gameManager = (GameManager)GameObject.Find("_GameManager").GetComponent(typeof(GameManager));
		inventory = (InventorySystem)player.GetComponent(typeof(InventorySystem));

		// PlayerPrefs.GetFloat returns 0 for a missing key, so the zero check leaves the field at
		// its default when nothing was saved. The stored float is truncated to int.
		if(PlayerPrefs.GetFloat("TotalKills") != 0)
			totalKills = (int) PlayerPrefs.GetFloat("TotalKills");

		// Flags must be loaded before any award call, or an already unlocked achievement would pay
		// its credits and show its banner again.
		LoadAchievements();
		if(PlayerPrefs.GetFloat("achievementCredits") != 0)
			achievementCredits = PlayerPrefs.GetFloat("achievementCredits");
	}

	void Update ()
	{
		// Only exact totals match. The unlocked flag stops the award from repeating on every frame
		// the total stays at 1000 or 10000.
		switch (totalKills) {
		case 1000:
			ALonewolf ();
			break;	
		case 10000:
			ARiltking ();
			break;		
		}
	}

	//Achievements
	public void AProsper(){
		if (Prosper == false) {
			// Credits are added before SaveAchievements so the saved total already includes this
			// award; every A-method below keeps the same order.
			achievementCredits += 30f;
			unlockAchievement("Prosper");
			SaveAchievements("Prosper");

			Prosper = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public void ARelentless(){
		if (Relentless == false) {
			achievementCredits += 75f;
			unlockAchievement("Relentless");
			SaveAchievements("Relentless");

			Relentless = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public void ALegendary(){
		if (Legendary == false) {
			achievementCredits += 150f;
			unlockAchievement("Legendary");
			SaveAchievements("Legendary");

			Legendary = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public void AMystery(){
		if (Mystery == false) {
			achievementCredits += 75f;
			unlockAchievement("Mystery");
			SaveAchievements("Mystery");
			
			Mystery = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public void AMoneyman(){
		if (Moneyman == false) {
			achievementCredits += 100f;
			unlockAchievement("Moneyman");
			SaveAchievements("Moneyman");

			Moneyman = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public void ALivalink(){
		if (Livalink == false) {
			achievementCredits += 75f;
			unlockAchievement("Livalink");
			SaveAchievements("Livalink");
			
			Livalink = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public void ABackstage(){
		if (Backstage == false) {
			achievementCredits += 25f;
			unlockAchievement("Backstage");
			SaveAchievements("Backstage");
			
			Backstage = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public void ALonewolf(){
		if (Lonewolf == false) {
			achievementCredits += 100f;
			unlockAchievement("Lonewolf");
			SaveAchievements("Lonewolf");
			
			Lonewolf = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public void ARiltking(){
		if (Riltking == false) {
			achievementCredits += 200f;
			unlockAchievement("Riltking");
			SaveAchievements("Riltking");

			Riltking = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public void AGardener(){
		if (Gardener == false) {
			achievementCredits += 75f;
			unlockAchievement("Gardener");
			SaveAchievements("Gardener");

			Gardener = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public void AMarathon(){
		if (Marathon == false) {
			achievementCredits += 25f;
			unlockAchievement("Marathon");
			SaveAchievements("Marathon");

			Marathon = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public void AHothead(){
		if (Hothead == false) {
			achievementCredits += 20f;
			unlockAchievement("Hothead");
			SaveAchievements("Hothead");

			Hothead = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public void AThenoob(){
		if (Thenoob == false) {
			achievementCredits += 25f;
			unlockAchievement("Thenoob");
			SaveAchievements("Thenoob");

			Thenoob = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public void SaveAchievements(string Achievement){
		// Writes 1 as the unlocked marker that LoadAchievements compares against, then saves the
		// current credit total.
		PlayerPrefs.SetFloat(Achievement, 1);
		PlayerPrefs.SetFloat("achievementCredits", achievementCredits);
	}

	public void LoadAchievements(){
		// Any value other than exactly 1, including the 0 returned for a missing key, leaves the
		// flag false.
		if (PlayerPrefs.GetFloat("Prosper") == 1)
			Prosper = true;

		if (PlayerPrefs.GetFloat("Relentless") == 1)
			Relentless = true;

		if (PlayerPrefs.GetFloat("Legendary") == 1)
			Legendary = true;

		if (PlayerPrefs.GetFloat("Mystery") == 1)
			Mystery = true;

		if (PlayerPrefs.GetFloat("Moneyman") == 1)
			Moneyman = true;

		if (PlayerPrefs.GetFloat("Livalink") == 1)
			Livalink = true;

		if (PlayerPrefs.GetFloat("Backstage") == 1)
			Backstage = true;

		if (PlayerPrefs.GetFloat("Lonewolf") == 1)
			Lonewolf = true;

		if (PlayerPrefs.GetFloat("Riltking") == 1)
			Riltking = true;

		if (PlayerPrefs.GetFloat("Gardener") == 1)
			Gardener = true;

		if (PlayerPrefs.GetFloat("Marathon") == 1)
			Marathon = true;

		if (PlayerPrefs.GetFloat("Hothead") == 1)
			Hothead = true;

		if (PlayerPrefs.GetFloat("Thenoob") == 1)
			Thenoob = true;
	}
	
	
	//Icons
	public void multiKill(){
		multiKillCount++;
		// Tiers at 4, 6, 8 and 10 multi-kills pay 200, 300, 400 and 500 inventory credits; counts
		// in between or above 10 pay nothing.
		switch (multiKillCount) {
			
			case 4:
				unlockIcon("MultiKill4");
				audio.PlayOneShot(TrophySound);
				inventory.playerCredits = inventory.playerCredits + 200;
				break;
			
			case 6:
				unlockIcon("MultiKill6");
				audio.PlayOneShot(TrophySound);
				inventory.playerCredits = inventory.playerCredits + 300;
				break;
			
			case 8:
				unlockIcon("MultiKill8");
				audio.PlayOneShot(TrophySound);
				inventory.playerCredits = inventory.playerCredits + 400;
				break;
			
			case 10:
				unlockIcon("MultiKill10");
				audio.PlayOneShot(TrophySound);
				inventory.playerCredits = inventory.playerCredits + 500;
				break;			
		}
	}
	
	public void Reloads(){
		reloadCount++;
		switch (reloadCount) {
			case 10:
				unlockIcon("Reload10");
				audio.PlayOneShot(TrophySound);
				inventory.playerCredits = inventory.playerCredits + 200;
				break;
			
			case 30:
				unlockIcon("Reload30");
				audio.PlayOneShot(TrophySound);
				inventory.playerCredits = inventory.playerCredits + 500;
				break;
		}
	}
	
	public void Headshots(){
		HeadshotCount++;
		// Headshot tiers at 10, 25, 50 and 100 pay 200, 400, 700 and 1000 credits.
		switch (HeadshotCount) {
			case 10:
				unlockIcon("Headshot10");
				audio.PlayOneShot(TrophySound);
				inventory.playerCredits = inventory.playerCredits + 200;
				break;
			
			case 25:
				unlockIcon("Headshot25");
				audio.PlayOneShot(TrophySound);
				inventory.playerCredits = inventory.playerCredits + 400;
				break;
			
			case 50:
				unlockIcon("Headshot50");
				audio.PlayOneShot(TrophySound);
				inventory.playerCredits = inventory.playerCredits + 700;
				break;
			
			case 100:
				unlockIcon("Headshot100");
				audio.PlayOneShot(TrophySound);
				inventory.playerCredits = inventory.playerCredits + 1000;
				break;
		}
	}
	
	public void Melees(){
		MeleeCount++;
		switch (MeleeCount) {
			case 10:
				unlockIcon("Melee10");
				audio.PlayOneShot(TrophySound);
				inventory.playerCredits = inventory.playerCredits + 100;
				break;
			
			case 30:
				unlockIcon("Melee30");
				audio.PlayOneShot(TrophySound);
				inventory.playerCredits = inventory.playerCredits + 350;
				break;
		}
	}
	
	/// <summary>
	/// There is no counter or flag here, so every call pays 1000 credits and shows the icon again.
	/// </summary>
	public void Massacre(){
		audio.PlayOneShot(TrophySound);
		inventory.playerCredits = inventory.playerCredits + 1000;
		
		unlockIcon("Massacre");
	}
	

	public void unlockAchievement (string achievementText){
		GameObject achievementObj = new GameObject ("Achievement Object");
		// Position (0,0) anchors the inset at the screen's bottom-left corner. Using Time.time as
		// z gives each newer notice a higher draw order, so it lies over older ones.
		achievementObj.transform.position = new Vector3 (0, 0, Time.time);
		// Zero scale lets the pixelInset alone set the on-screen size in pixels.
		achievementObj.transform.localScale = new Vector3 (0, 0, 0);
		achievementObj.layer = 8;
		
		edgeMargin = Screen.width * 0.05f;

		GUITexture image = achievementObj.AddComponent (typeof(GUITexture)) as GUITexture;
		// The texture is loaded from Resources by the achievement name, so each name passed in
		// needs a matching asset under Achievements.
		Texture achievementTexture = Resources.Load ("Achievements/" + achievementText) as Texture; 			
		image.texture = achievementTexture;
		Rect inset = image.pixelInset;
		inset.width = achievementTexture.width; 
		inset.height = achievementTexture.height; 
		// Starts the banner fully past the left edge: a 256-pixel-wide texture begins at x = -356,
		// which AchievementScript records as its off-screen position.
		inset.x = -achievementTexture.width - 100;             
		// Puts the banner's top a margin below the screen top; for example an 800-high screen, a
		// 64-high texture and a 50 margin give y = 686.
		inset.y = Screen.height - achievementTexture.height - (float) edgeMargin; 
		image.pixelInset = inset;
		
		//Attach the achievement display script to our game object and we are done.
		AchievementScript script = (AchievementScript) achievementObj.AddComponent(typeof(AchievementScript));
		// The display script's field is a float, so the boxed margin is unboxed here.
		script.edgeMargin = (float) edgeMargin;
	}

	public void unlockIcon (string achievementText){
		GameObject achievementObj = new GameObject ("Reward Object");
		achievementObj.transform.position = new Vector3 (0, 0, Time.time);
		achievementObj.transform.localScale = new Vector3 (0, 0, 0);
		achievementObj.layer = 8;
		
		GUITexture image = achievementObj.AddComponent (typeof(GUITexture)) as GUITexture;
		Texture achievementTexture = Resources.Load ("Icons/" + achievementText) as Texture; 
		image.texture = achievementTexture; 
		Rect inset = image.pixelInset;
		// Icons are always drawn at 256 by 256 pixels whatever the texture size, and their inset x
		// and y are not set here.
		inset.width = 256; 
		inset.height = 256; 
		image.pixelInset = inset;
		
		achievementObj.AddComponent(typeof(RewardScript));
	}
}
