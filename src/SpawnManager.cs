/*
 * Runs wave-based enemy spawning for a survival mode: the Start coroutine loops forever, waiting
 * out a break of nextWaveTime seconds after each wave and then calling Spawn at spawnTime
 * intervals. Spawned enemies are parented under this object, so Update derives the remaining count
 * from the child count and, once every enemy of the wave's quota is spawned and gone, runs
 * nextWave. nextWave scales the quota, health, sprint chance and spawn interval and adds special
 * enemy types at set waves, which RandSpawn then draws from. OnGUI shows the break countdown and
 * red markers over the last enemies of a wave.
 */
using System.Collections;
using System.Collections.Generic;

public class SpawnManager : UnityEngine.MonoBehaviour{
	/// <summary>
	/// Tracks the final spawns of the current wave so OnGUI can mark them; cleared when the wave
	/// ends.
	/// </summary>
	private List<UnityEngine.Transform> lastEnemies = new System.Collections.Generic.List<UnityEngine.Transform>();
	public AchievementManagerScript achievementManagerScript;
	public UnityEngine.GUISkin Skin;
	public UnityEngine.Texture wayPoint;
	public UnityEngine.GameObject[] spawnLocations;
	public int totalSpawns;
	public UnityEngine.GameObject[] enemyToSpawn;
	public UnityEngine.GameObject enemyWave5;
	public UnityEngine.GameObject enemyWave8;
	public UnityEngine.GameObject enemyWave12;
	public UnityEngine.GameObject enemyWave15;
	public UnityEngine.Transform guitext;
	public UnityEngine.Transform guitextCurrent;
	public int spawnRange = 1;
	public float maxEnemiesOnScreen = 14;
	public UnityEngine.AudioClip spawnSound;
	public UnityEngine.AudioClip waveClearSound;
	private float enemyToSpawnHealth = 150;
	private UnityEngine.GameObject player;
	private float spawnTime = 2.0f;
	private int wave = 1;
	private float timeTillNextRound;
	private int maxEnemyCount = 3;
	private int enemySpawnedCount;
	private int enemysLeft;
	private bool ready = true;
	private object GameManager;
	private float nextWaveTime = 10;
	private  float sprintChance = 2.5f;
	private float difficulty = 2;
	private float seconds = 10.0f;
	private bool increasedAudio = false;
	private int enemyWaypointcounter = 1;
	private int spawnMin = 44;
	private int spawnMax = 100;
	
	/// <summary>
	/// Reads difficulty from PlayerPrefs, so difficulty 4 gives an 8 / 4 = 2 second spawn interval,
	/// then polls once per frame for the break to end.
	/// </summary>
	public System.Collections.IEnumerator Start() {
		seconds = nextWaveTime;
		if (UnityEngine.GameObject.Find("_GameManager")) {
			GameManager = UnityEngine.GameObject.Find("_GameManager").GetComponent("GameManager");
		}
		achievementManagerScript = ((AchievementManagerScript)(UnityEngine.GameObject.Find("_AchievementManager").GetComponent(typeof(AchievementManagerScript))));
		if (UnityEngine.GameObject.FindWithTag("Player")) {
			player = UnityEngine.GameObject.FindWithTag("Player");
		}
		difficulty = UnityEngine.PlayerPrefs.GetFloat("CurrentDifficulty");
		if (difficulty == 1) {
			spawnTime = 8;
		}
		else {
			spawnTime = (8 / difficulty);
		}
		timeTillNextRound = UnityEngine.Time.time;
		if (difficulty == 1.0) {
			yield return new UnityEngine.WaitForSeconds(0.001f);
			achievementManagerScript.AThenoob();
		}
		while (true) {
			// The break is over once more than nextWaveTime seconds have passed since
			// timeTillNextRound; the sound fade-in runs once per wave because nextWave clears
			// increasedAudio.
			if (!((UnityEngine.Time.time - timeTillNextRound) <= nextWaveTime)) {
				if (!increasedAudio) {
				UnityScript.Lang.UnityRuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.GetProperty(GameManager, "gameObject"), "GetComponent", new object[] {
						"Menu"
					}, typeof(UnityEngine.MonoBehaviour)), "FadeInSound", new object[] {
					}, typeof(UnityEngine.MonoBehaviour));
					increasedAudio = true;
				}
				// Spawn waits _spawnTime even when it spawns nothing, so this loop checks the
				// spawn limits every spawnTime seconds.
				yield return StartCoroutine(Spawn(spawnTime));
			}
			yield return null;
		}
	}
	
	public void OnGUI() {
		UnityEngine.GUI.skin = Skin;
		if (!(UnityEngine.Time.timeScale <= 0)) {
			// Markers appear only near the end of a wave: some tracked enemies exist, at most
			// enemyWaypointcounter remain, and the spawn count has reached the quota minus that
			// counter.
			if (((lastEnemies.Count > 0) && (enemysLeft <= enemyWaypointcounter)) && (enemySpawnedCount >= (maxEnemyCount - enemyWaypointcounter))) {
				var cam = UnityEngine.Camera.main;
				UnityEngine.Transform t;
				UnityEngine.Vector3 screenPos;
				var enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(lastEnemies);
				while (enumerator.MoveNext()) {
					var zombie = enumerator.Current;
					if (!(zombie is UnityEngine.Transform)) {
						zombie = Boo.Lang.Runtime.RuntimeServices.Coerce(zombie, typeof(UnityEngine.Transform));
					}
					t = (UnityEngine.Transform)zombie;
					// Destroyed enemies compare equal to null in Unity and are skipped.
					if (t != null) {
						screenPos = cam.WorldToScreenPoint(t.position);
						UnityScript.Lang.UnityRuntimeServices.Update(enumerator, t);
						// Only enemies within 150 units of the player and less than 90 degrees off
						// the camera's forward direction, so in front of it, get a marker.
						if (!(UnityEngine.Vector3.Distance(t.position, player.transform.position) >= 150)) {
							if (!(UnityEngine.Vector3.Angle((t.position - UnityEngine.Camera.main.transform.position), UnityEngine.Camera.main.transform.forward) >= 90)) {
								UnityEngine.GUI.color = UnityEngine.Color.red;
								// WorldToScreenPoint measures y from the bottom while GUI measures
								// from the top, hence Screen.height minus y; the 32 by 32 icon is
								// centred horizontally just above the enemy.
								UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((screenPos.x - 16), ((UnityEngine.Screen.height - screenPos.y) - 32), 32, 32), wayPoint);
								UnityEngine.GUI.Label(new UnityEngine.Rect((screenPos.x - 4), ((UnityEngine.Screen.height - screenPos.y) - 27), 32, 32), string.Empty);
							}
						}
					}
				}
			}
		}
		if ((UnityEngine.Time.time - timeTillNextRound) <= nextWaveTime) {
			UnityEngine.GUI.color = UnityEngine.Color.white;
			// Since nextWaveTime minus itself is zero, the label shows only while 0 <= elapsed <
			// nextWaveTime and the countdown is not negative.
			if (!((UnityEngine.Time.timeScale <= 0) || ((seconds < 0) || (((UnityEngine.Time.time - timeTillNextRound) < (nextWaveTime - nextWaveTime)) || ((UnityEngine.Time.time - timeTillNextRound) >= nextWaveTime))))) {
				UnityEngine.GUI.Label(new UnityEngine.Rect((UnityEngine.Screen.width / 2 - 100), 50, 200, 30), Boo.Lang.Runtime.RuntimeServices.op_Addition("Incoming Wave... ", UnityEngine.Mathf.Round(seconds).ToString()), new UnityEngine.GUIStyle("LabelCenter"));
			}
		}
	}
	
	public void Update() {
		// Assumes every child beyond totalSpawns is a live enemy.
		enemysLeft = (transform.childCount - totalSpawns);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(GameManager, "survivalWaves", wave);
		// This stays true for the frame during which nextWave yields; the ready flag makes those
		// extra calls return without doing anything, and the reset of enemySpawnedCount afterwards
		// ends the condition.
		if ((enemysLeft == 0) && (enemySpawnedCount == maxEnemyCount)) {
			lastEnemies.Clear();
			StartCoroutine_Auto(nextWave());
		}
		// The wave banner starts at font size 100 and shrinks by 50 per second until it is no
		// longer above 25.
		if (guitextCurrent && ((UnityEngine.GUIText)guitextCurrent.GetComponent(typeof(UnityEngine.GUIText))).fontSize > 25) {
			((UnityEngine.GUIText)guitextCurrent.GetComponent(typeof(UnityEngine.GUIText))).fontSize = (int)(((UnityEngine.GUIText)guitextCurrent.GetComponent(typeof(UnityEngine.GUIText))).fontSize - ((25 * UnityEngine.Time.deltaTime) * 2));
		}
		if (!((UnityEngine.Time.time - timeTillNextRound) <= nextWaveTime)) {
			// During spawning the countdown is held at the full break length; during a break it
			// falls by the frame time.
			seconds = nextWaveTime;
		} else {
			if (!((UnityEngine.Time.time - timeTillNextRound) < (nextWaveTime - nextWaveTime))) {
				seconds -=  (UnityEngine.Time.deltaTime);
			}
		}
		// These achievement calls repeat every frame while the wave number matches.
		if (wave == 10) {
			achievementManagerScript.AProsper();
		}
		if (wave == 20) {
			achievementManagerScript.ARelentless();
		}
		if ((wave == 20) && (difficulty >= 4)) {
			achievementManagerScript.ALegendary();
		}
		
	}
	
	public void DisplayWave() {
		UnityEngine.Transform clone;
		// A GUIText position is in viewport units, so this places the banner near the screen
		// centre.
		clone = ((UnityEngine.Transform)(UnityEngine.Object.Instantiate(guitext, new UnityEngine.Vector3(0.5099999f, 0.6594343f, 0), transform.rotation)));
		guitextCurrent = clone;
		((UnityEngine.GUIText)clone.GetComponent(typeof(UnityEngine.GUIText))).fontSize = 100;
		((UnityEngine.GUIText)clone.GetComponent(typeof(UnityEngine.GUIText))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Wave ", (object)wave), " Cleared");
		StartCoroutine_Auto(Fade.use.Alpha(((UnityEngine.GUIText)clone.GetComponent(typeof(UnityEngine.GUIText))).material, 1f, -2f, 5f));
	}
	
	public System.Collections.IEnumerator nextWave() {
		// ready blocks re-entry while this coroutine waits a frame.
		if (ready) {
			ready = false;
			UnityScript.Lang.UnityRuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.GetProperty(GameManager, "gameObject"), "GetComponent", new object[] {
						"Menu"
					}, typeof(UnityEngine.MonoBehaviour)), "_FadeSound", new object[] {
				}, typeof(UnityEngine.MonoBehaviour));
			increasedAudio = false;
			DisplayWave();
			if (waveClearSound) {
				audio.PlayOneShot(waveClearSound);
			}
			timeTillNextRound = UnityEngine.Time.time;
			yield return null;
			ready = true;
			// The break grows by one second per wave until it reaches 30.
			if (!(nextWaveTime >= 30)) {
				nextWaveTime++;
			}
			if (((wave > 17) && !(maxEnemiesOnScreen >= 24))) {
				maxEnemiesOnScreen += 1;
			}
			enemySpawnedCount = 0;
			wave++;
			// Each special enemy is appended once, when the wave is reached, and raises how many
			// final spawns get markers.
			if (((wave == 5) && enemyWave5)) {
				AddEnemy(enemyWave5);
				enemyWaypointcounter = 2;
			}
			if (((wave == 8) && enemyWave8)) {
				AddEnemy(enemyWave8);
				enemyWaypointcounter = 3;
			}
			if (((wave == 12) && enemyWave12)) {
				AddEnemy(enemyWave12);
				enemyWaypointcounter = 4;
			}
			if (((wave == 15) && enemyWave15)) {
				AddEnemy(enemyWave15);
				enemyWaypointcounter = 5;
			}
			// Worked values: wave 2 has health 250 and quota round(0.3368 + 3.908) = 4; wave 10
			// has 1050 and round(8.42 + 19.54) = 28; wave 11 has 1155 and round(10.1882 + 2.1494 +
			// 22.05) = 34.
			if (wave > 10) {
				enemyToSpawnHealth = (enemyToSpawnHealth * 1.1f);
				maxEnemyCount = (int)UnityEngine.Mathf.Round(((0.0842f * UnityEngine.Mathf.Pow(wave, 2)) + (0.1954f * wave)) + 22.05f);
			} else {
				enemyToSpawnHealth =(enemyToSpawnHealth+ 100);
				maxEnemyCount = (int)UnityEngine.Mathf.Round(((0.0842f * UnityEngine.Mathf.Pow(wave, 2)) + ((0.1954f * wave) * 10)));
			}
			if (!(sprintChance >= 50)) {
				sprintChance += 2.5f;
			}
			// spawnTime / (spawnTime * 16) is always 1/16, so the interval drops by 0.0625 per
			// wave and is set back to 2 once it falls below 2.
			if (!(spawnTime >= 2.0f)) {
				spawnTime = 2;
			} else {
				spawnTime -=  (spawnTime / (spawnTime * 16));
			}
		}
	}
	
	public System.Collections.IEnumerator Spawn(float _spawnTime) {
		UnityEngine.GameObject Enemy = null;
		var spawnLocation = spawnLocations[UnityEngine.Random.Range(0, spawnLocations.Length)];
		// Spawns only while the enemies present stay under the on-screen cap and the wave quota,
		// and the quota is not yet used up.
		if (((enemysLeft < maxEnemiesOnScreen) && (enemySpawnedCount < maxEnemyCount)) && (enemysLeft < maxEnemyCount)) {
			enemySpawnedCount++;
			if (!(enemyToSpawn == null)) {
				Enemy = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(RandSpawn(), spawnLocation.transform.position, UnityEngine.Quaternion.identity);
			}
			Enemy.transform.parent = transform;
			if (Enemy.GetComponent("AiSlicer")) {
				// Each AI type gets the wave's health scaled by its own divisor; at health 1050 a
				// slicer gets about 778 and a dasher about 457.
				Boo.Lang.Runtime.RuntimeServices.SetProperty(Enemy.GetComponent("AiSlicer"), "hitPoints", enemyToSpawnHealth / 1.35f);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(Enemy.GetComponent("AiSlicer"), "sprintChance", sprintChance);
			}
			if (Enemy.GetComponent("AiZapper_Attack")) {
				Boo.Lang.Runtime.RuntimeServices.SetProperty(Enemy.GetComponent("AiZapper_Attack"), "hitPoints", enemyToSpawnHealth);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(Enemy.GetComponent("AiZapper_Attack"), "maximumHitPoints", enemyToSpawnHealth);
			}
			if (Enemy.GetComponent("AiDasher")) {
				 Boo.Lang.Runtime.RuntimeServices.SetProperty(Enemy.GetComponent("AiDasher"), "hitPoints", enemyToSpawnHealth / 2.3f);
			}
			// enemySpawnedCount is already incremented, so with a quota of 28 and a counter of 1
			// the 27th and 28th spawns are tracked.
			if ((enemySpawnedCount >= (maxEnemyCount - enemyWaypointcounter)) && (enemysLeft < (maxEnemyCount - enemyWaypointcounter))) {
				lastEnemies.Add(Enemy.transform);
			}
			 audio.PlayOneShot(spawnSound);
		}
		yield return new UnityEngine.WaitForSeconds(_spawnTime);
	}
	
	/// <summary>
	/// The thresholds lower spawnMin once the matching wave is reached and are never raised again,
	/// so the lower bands stay open in later waves.
	/// </summary>
	public UnityEngine.GameObject RandSpawn() {
		if (((wave == 5) && enemyWave5)) {
			spawnMax =85;
			spawnMin =31;
		}
		if (((wave == 8) && enemyWave8)) {
			spawnMin = 21;
		}
		if (((wave == 12) && enemyWave12)) {
			spawnMin= 11;
		}
		if (((wave == 15) && enemyWave15)) {
			spawnMin=1;
		}
		// Random.Range with ints excludes the maximum, so the first waves draw from 44 to 99, and
		// only the 44-and-up band can be reached.
		int chance = UnityEngine.Random.Range(spawnMin, spawnMax);
		UnityEngine.GameObject Enemy = null;
		// Lower bands pick higher indices, which holds only if enough enemies have been appended
		// to enemyToSpawn.
		if (chance <= 10) {
			Enemy = enemyToSpawn[5];
		} else {
			if (((chance >= 11) && (chance <= 20))) {
				Enemy = enemyToSpawn[4];
			} else {
				if (((chance >= 21) && (chance <= 30))) {
					if (UnityEngine.Random.Range(0, 2) == 0) {
						Enemy = enemyToSpawn[3];
					} else {
						Enemy = enemyToSpawn[0];
					}
				} else {
					if (((chance >= 31) && (chance <= 43))) {
						Enemy = enemyToSpawn[2];
					} else {
						if (chance>= 44) {
							// In the top band, index 1 is chosen one time in three and index 0
							// otherwise.
							if (UnityEngine.Random.Range(0, 3) == 0) {
								Enemy = enemyToSpawn[1];
							} else {
								Enemy = enemyToSpawn[0];
							}
						}
					}
				}
			}
		}
		return Enemy;
	}
	
	/// <summary>
	/// Replaces the array with a copy that is one longer, with the new enemy at the end, so the
	/// existing indices used by RandSpawn keep their meaning.
	/// </summary>
	public void AddEnemy(UnityEngine.GameObject enemy) {
		var tempSpawns = enemyToSpawn;
		enemyToSpawn = new UnityEngine.GameObject[tempSpawns.Length +1];
		for (var i = 0; i < tempSpawns.Length; ++i) {
			enemyToSpawn[i] =tempSpawns[i];
		}
		enemyToSpawn[(enemyToSpawn.Length - 1)] = enemy;
	}
	
	/// <summary>
	/// Grows spawnLocations the same way, so Spawn can choose the new point on its next call.
	/// </summary>
	public void AddSpawnPoint(UnityEngine.GameObject sp) {
		var tempSpawns = spawnLocations;
		spawnLocations = new UnityEngine.GameObject[tempSpawns.Length +1];
		for (var i = 0; i < tempSpawns.Length; ++i) {
			spawnLocations[i] =tempSpawns[i];
		}
		spawnLocations[(spawnLocations.Length - 1)] = sp;
	}
	
	/// <summary>
	/// Draws an icon at each spawn location in the editor scene view.
	/// </summary>
	public void OnDrawGizmos() {
		var i = 0;
		while (i < spawnLocations.Length) {
			UnityEngine.Gizmos.DrawIcon(spawnLocations[i].transform.position, "SpawnPoint.png", true);
			++i;
		}
	}
}
