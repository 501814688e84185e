/*
 * Runs one player firearm. Each frame, Update reads the weapon's inaccuracy and the player's
 * sprint and ground state from other scripts by property name, picks the idle, walk or sprint
 * animation, and updates the HUD colour and ammo text. Fire paces shots by fireRate and starts one
 * FireOneShot coroutine per shot. Each shot raycasts, spawns pooled tracer and bullet visuals,
 * waits for the bullet's travel time, then applies impact effects and damage by collider tag.
 * LateUpdate plays the muzzle flash and sound only in a frame that fired. Reload moves reserve
 * ammo into the clip, Melee hits the nearest enemy, and Start must run first to resolve the
 * player, camera and weapon-holder objects the other methods use.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;

/// <summary>
/// Update reads the WeaponSettings component by name and the code uses the AudioSource throughout,
/// so both are forced onto the object.
/// </summary>
[RequireComponent(typeof(WeaponSettings))]
[RequireComponent(typeof(AudioSource))]
[System.Serializable]
public class Guns : MonoBehaviour {

	public bool multiShot = false;
	public GUISkin Skin;
	public GameObject bulletLaserRenderer1;
	GameObject playerCam;
	GameObject player;
	GameObject playerWeapons;
	public GameObject weaponChild;
	public GameObject ammoCounter;
	public GameObject bulletPrefab;
	public Transform BulletSpawn;
	public Renderer muzzleFlash;
	private string EmitSparksTag = "Untagged";
	private string EmitDirtTag = "Dirt";
	private string EmitSnowTag = "Snow";
	private string EmitBloodTag = "Enemy";
	public GameObject SparkEmitter;
	public GameObject DirtEmitter;
	public GameObject SnowEmitter;
	public GameObject BloodEmitter;
	public float reloadVolume = 1f;
	public AudioClip soundReload;
	public AudioClip soundShoot;
	public AudioClip meleeSound;
	public AudioClip meleeMissSound;
	public AudioClip bulletHitFlesh;
	public AudioClip[] bulletHitMetalSounds;
	public float ammoPrice = 1500f;
	public float multiShotFireRate;
	public float range = 100.0f;
	public float force = 10f;
	public float headShotForce = 400f;
	public float recoil = 1.0f;
	public float fireRate = 0.05f;
	public float damage = 5.0f;
	public float headShotMultiplier = 0f;
	/// <summary>
	/// Pellets per shot; Start resets this to 1 when multiShot is false.
	/// </summary>
	public int multiShots = 7;
	public int ammo = 300;
	public int maxAmmo = 600;
	/// <summary>
	/// Clip size; OnGUI and Update treat a clip below a third of this (40/3 = 13 by integer
	/// division) as low.
	/// </summary>
	public int bulletsPerClip = 40;
	public float reloadTime = 0.5f;
	public int bulletSpeed = 80;
	public Color uniqueColour = Color.white;
	public Color muzzleColour;
	public float shakeDistance = 0.003f;
	/// <summary>
	/// Prefix joined with suffixes such as "Shoot" or "Reload" to name the clips on weaponChild's
	/// Animation, e.g. "Pistol_Shoot".
	/// </summary>
	public string animName = "Pistol_";
	private string animNameWalk = "Walk";
	private string animNameMelee = "Melee";
	private string animNameShoot = "Shoot";
	private string animNameReload = "Reload";
	private string animNameSprint = "Sprint";
	public float animShootSpeed = 1f;
	public float animWalkSpeed = 1f;
	public float animReloadSpeed = 1f;
	public float animSprintSpeed = 1f;
	public float animJumpSpeed = 1f;
	
	//private variables
	public bool isReloading = false;
	private bool sprinting = false;
	private int maxBulletsAmount = 600;
	private int maxAmmoAmount = 600;
	private float inaccuracy = 0.2f;
	private int bulletsLeft;
	private float nextFireTime;
	private Color guiColor = Color.white;
	private object  shootFlash;
	private object  playerAttributes;
	
	/// <summary>
	/// Seconds between melee hits; Fire also waits on nextMeleeTime, so shooting is blocked briefly
	/// after a melee.
	/// </summary>
	private float meleeRate = 0.7f;
	private float nextMeleeTime;
	//frame of the last shot, used to show the muzzle flash
	private int m_LastFrameShot = -1;
	
	/// <summary>
	/// Layer mask passed to every raycast in FireOneShot.
	/// </summary>
	int layerMask = 4113;
	private float startPitch = 1;
	private GameObject closestEnemy;

	public virtual void  Start (){
		playerCam = Camera.main.gameObject;
		maxBulletsAmount = bulletsPerClip;
		maxAmmoAmount = maxAmmo;

		muzzleFlash.enabled = false;
		
		player = GameObject.FindWithTag("Player");
		playerWeapons = GameObject.FindWithTag("playerWeapons");
		shootFlash = GetComponent("FadeInOut");
		playerAttributes = player.GetComponent("PlayerAttributes");
		// Fixed local angles for the spawn point; FireOneShot later rotates it with LookAt on
		// every shot.
		BulletSpawn.transform.localEulerAngles = new Vector3(359,354,0);
		bulletsLeft = bulletsPerClip;
		audio.priority = 25;
		audio.clip = soundShoot;
		startPitch = audio.pitch;
		//Animations
		weaponChild.animation.wrapMode = WrapMode.Loop;
		// One-shot clips are set to play once so they stop instead of looping like the base walk
		// and idle clips.
		weaponChild.animation[animName + animNameShoot].wrapMode = WrapMode.Once;
		weaponChild.animation[animName + animNameMelee].wrapMode = WrapMode.Once;
		weaponChild.animation[animName + "Reload"].wrapMode = WrapMode.Once;
		weaponChild.animation[animName + "Equip"].wrapMode = WrapMode.Once;
		weaponChild.animation["ThrowGrenade"].wrapMode = WrapMode.Once;
		
		// Higher layers take precedence in legacy Animation: shooting (1) plays over movement (0),
		// reload, melee and grenade (2) over shooting, and equip (3) over all.
		weaponChild.animation[animName + animNameShoot].layer = 1;
		weaponChild.animation["ThrowGrenade"].layer = 2;
		weaponChild.animation[animName + "Reload"].layer = 2;
		weaponChild.animation[animName + animNameMelee].layer = 2;
		weaponChild.animation[animName + "Equip"].layer = 3;
		
		weaponChild.animation[animName + animNameWalk].speed = animWalkSpeed;
		weaponChild.animation[animName + animNameShoot].speed = animShootSpeed;
		weaponChild.animation[animName + animNameSprint].speed = animSprintSpeed;

		// Single-shot weapons fire exactly one ray per shot, whatever multiShots was set to.
		if(!multiShot){
			multiShots = 1;
		}
		audio.priority =1;
	}
	
	public virtual void  Awake (){
		// Runs in Awake, before Start hides the renderer, so the tint is set before the first
		// flash is shown.
		muzzleFlash.renderer.material.SetColor ("_TintColor", muzzleColour);
	}
	
	public virtual void  OnGUI (){
		GUI.skin = Skin;
		// Nothing is drawn while the game is paused (time scale 0).
		if(Time.timeScale <=0) return;
		
		if(playerCam){
			GUI.Label (new Rect(5, 35, 200, 200), "DMG: " + damage.ToString());
			GUI.color = guiColor;
			GUI.Label (new Rect(10, Screen.height - 35, 200, 200), bulletsLeft.ToString() + "/", new GUIStyle("Ammo"));
			GUI.Label (new Rect(60, Screen.height - 30, 200, 200), ammo.ToString());
			// Only one warning shows, in priority order: empty, then low clip, then low reserve
			// (below maxAmmo/5, e.g. 600/5 = 120).
			if(bulletsLeft==0 && ammo==0 && !isReloading){
				GUI.color = Color.red;
				GUI.Label(new Rect(Screen.width/2 + 30, Screen.height/2 + 20,75 ,20), "Ammo Empty", new GUIStyle("LabelCenter"));
			}else if(bulletsLeft < bulletsPerClip/3 && !isReloading){
				GUI.color = Color.red;
				GUI.Label(new Rect(Screen.width/2 + 10, Screen.height/2 + 20,75 ,20), "   Reload", new GUIStyle("LabelCenter"));
			}else if(ammo < maxAmmo/5 && !isReloading){
				GUI.color = Color.red;
				GUI.Label(new Rect(Screen.width/2 + 30, Screen.height/2 + 20,75 ,20), "Low Ammo", new GUIStyle("LabelCenter"));
			}
		}
	}
	
	public virtual void  Update (){
		CharacterController cc = (CharacterController) player.GetComponent(typeof(CharacterController));
		// Writes the colour onto the prefab's own component, so bullets created from it afterwards
		// carry it.
		if(bulletPrefab)bulletPrefab.GetComponent<SimpleBullet>().uniqueColour = uniqueColour;
				
		//Retrieve gunInaccuracy from WeaponSettings script
		inaccuracy = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(GetComponent("WeaponSettings"), "GunInnacuracy"));
		//Retrieve sprinting from Player script
		sprinting = RuntimeServices.UnboxBoolean(UnityRuntimeServices.GetProperty(player.GetComponent("Player"), "Sprinting"));
		var grounded = UnityRuntimeServices.GetProperty(player.GetComponent("Player"), "grounded");
		float airTime = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(player.GetComponent("Player"), "airTime"));

		if(cInput.GetKeyDown("Reload")){
			// Manual reload is allowed only on the ground, not while sprinting, and not during a
			// reload already in progress.
			if(RuntimeServices.ToBool(grounded) && !sprinting && !isReloading) StartCoroutine(Reload());
		}
		
		if(sprinting){
			// The sprint clip only starts within 0.3 s of leaving the ground, so a long jump keeps
			// the previous clip.
			if (airTime < 0.3f) {
				if(!string.IsNullOrEmpty(animNameSprint) && !isReloading) weaponChild.animation.CrossFade(animName + animNameSprint, 0.2f);
			}
		}else{
			//applies idle/walk animations
			if(airTime <= 1.8f){
				// Idle is chosen when there is no movement input or the controller moves slower
				// than 1 unit/s; otherwise walk. Both are skipped while reloading so the reload
				// clip is not cut off.
				if(Mathf.Abs(cInput.GetAxis("Horizontal"))== 0 && Mathf.Abs(cInput.GetAxis("Vertical"))== 0 || cc.velocity.magnitude <1 ) {
					if(!isReloading) if(weaponChild.animation[animName + "Idle"] != null) weaponChild.animation.CrossFade(animName + "Idle", 0.2f);
					}
				else{
					if(!isReloading && weaponChild.animation[animName + animNameWalk] != null) weaponChild.animation.CrossFade(animName + animNameWalk, 0.2f);
					}
			}
		}

		if(bulletsLeft < bulletsPerClip/3 ||ammo <maxAmmo/5) guiColor = Color.red;
		else guiColor = Color.white;	
		
		if(ammoCounter)((TextMesh)ammoCounter.GetComponent(typeof(TextMesh))).text = bulletsLeft.ToString();
	}
	
	public virtual void  LateUpdate (){
		//muzzle flash
		if(muzzleFlash){
			//show muzzleflash only if shot happened
			if(m_LastFrameShot == Time.frameCount){
				// Pitch varies randomly between startPitch and startPitch + 0.1 so repeated shots
				// do not sound identical.
				audio.pitch = startPitch + 0.1f * UnityEngine.Random.value;
				audio.Play();
				// A random roll around the barrel axis makes each flash look different.
				muzzleFlash. transform. localRotation = Quaternion. AngleAxis (UnityEngine.Random.Range (0, 360), Vector3.forward);
				muzzleFlash.enabled = true;
			}else{
				muzzleFlash.enabled = false;
			}
		}
	}
		
	public virtual void  Fire (){
		//If the clip is empty and there is ammo left, reload
		if(bulletsLeft==0 && ammo>0  && !isReloading ) StartCoroutine(Reload());
		//if no ammo left, switch to other weapon if possible
		if(bulletsLeft==0 && ammo==0 && playerWeapons.transform.childCount>1 && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(playerWeapons.GetComponent("PlayerWeapons"), "gunSwitchEnable"), false)){
			if(RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(playerWeapons.GetComponent("PlayerWeapons"), "currentWeaponSelected"))==0) UnityRuntimeServices.Invoke(playerWeapons.GetComponent("PlayerWeapons"), "SelectWeapon", new object[]{ RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(playerWeapons.GetComponent("PlayerWeapons"), "currentWeaponSelected"))+1 }, typeof(MonoBehaviour));
			else UnityRuntimeServices.Invoke(playerWeapons.GetComponent("PlayerWeapons"), "SelectWeapon", new object[]{ RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(playerWeapons.GetComponent("PlayerWeapons"), "currentWeaponSelected"))-1 }, typeof(MonoBehaviour));
		}
					
		// This is equivalent to Time.time > nextMeleeTime + 0.1, so shooting resumes about 0.8 s
		// after a melee starts.
		if(Time.time - meleeRate > nextMeleeTime - .6f){
			if(!isReloading && !sprinting){
				// After a pause the schedule restarts one frame back, so exactly one shot fires
				// now. Example: time 10, nextFireTime 9.9, deltaTime 0.016 gives 9.984; one shot
				// fires and the next time becomes 10.034.
				if(Time.time - fireRate > nextFireTime) nextFireTime = Time.time - Time.deltaTime;
				// If a frame lasts longer than fireRate, several shots start in the same frame to
				// keep the rate; the loop also stops as soon as the clip is empty.
				while(nextFireTime < Time.time && (bulletsLeft!=0)){
					StartCoroutine(FireOneShot());
					nextFireTime += fireRate;
				}
			}
		}
	}
	
	public virtual IEnumerator FireOneShot (){
		if(!string.IsNullOrEmpty(animNameShoot)){
			// PlayNow starts a fresh copy of the shoot clip, so rapid shots each restart the
			// recoil animation.
			var mixState = weaponChild.animation.CrossFadeQueued(animName + animNameShoot, 0.05f, QueueMode.PlayNow);
			mixState.speed = animShootSpeed;
		}
		
		// Calls fadeIn on the FadeInOut component fetched in Start.
		UnityRuntimeServices.Invoke(shootFlash, "fadeIn", new object[0], typeof(MonoBehaviour));
		//Less shake when aiming
		if(RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(playerWeapons.GetComponent("PlayerWeapons"), "aiming"))) StartCoroutine (CameraShake(shakeDistance/2));
		else StartCoroutine (CameraShake(shakeDistance));
		// Recoil is applied by lowering MouseLook's vertical angle by recoil degrees per shot.
		RuntimeServices.SetProperty(playerCam.GetComponent("MouseLook"), "rotationY",
		                            RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(playerCam.GetComponent("MouseLook"), "rotationY")) - recoil);
		bulletsLeft--;
		// LateUpdate compares this with the frame count to decide whether to show the flash.
		m_LastFrameShot = Time.frameCount;
		// An empty clip starts a reload right after the last round; Reload itself checks that
		// reserve ammo remains.
		if(bulletsLeft == 0)  StartCoroutine(Reload());
		
		for(int i = 0; i<multiShots; i++){
			//Add inaccuracy to transform direction
			var forward  = Vector3.Slerp(transform.TransformDirection(Vector3.forward), UnityEngine.Random.onUnitSphere, inaccuracy);
			
			//What do we hit?
			var hit = new RaycastHit();
			
			var bulletRotation = Quaternion.Euler(UnityEngine.Random.Range(-(inaccuracy*100), (inaccuracy*100)), UnityEngine.Random.Range(-(inaccuracy*100), (inaccuracy*100)), 0);
			
			if (Physics.Raycast(transform.position, forward, out hit, range, layerMask)){ 
				// The push is applied along the ray direction at the exact impact point, so
				// off-centre hits also spin the body.
				if(hit.rigidbody)hit.rigidbody.AddForceAtPosition(force * forward, hit.point);
				
				// Calculate the rotation of the decal: Up vector should match the hit normal:
				var hitPoint = hit.point;
				var surfaceRot = Quaternion.FromToRotation(Vector3.up, hit.normal);
				
				if(bulletLaserRenderer1){
					GameObject laserLine = ObjectPoolManager.CreatePooled(bulletLaserRenderer1,BulletSpawn.transform.position,BulletSpawn.transform.rotation) as GameObject;
					((LineRenderer)laserLine.GetComponent(typeof(LineRenderer))).SetPosition(0, BulletSpawn.transform.position);
					((LineRenderer)laserLine.GetComponent(typeof(LineRenderer))).SetPosition(1, hit.point + (hit.normal * 0.001f));
				}
				
				// Aims the visual bullet at the hit so its flight ends where the ray landed.
				BulletSpawn.transform.LookAt(hitPoint);
				if(bulletPrefab){
					GameObject bullet = ObjectPoolManager.CreatePooled(bulletPrefab,BulletSpawn.position,BulletSpawn.rotation) as GameObject;
					bullet.GetComponent<SimpleBullet>().speed = bulletSpeed;
					// Lifetime is travel time: a 40-unit hit at speed 80 lasts 0.5 s.
					bullet.GetComponent<SimpleBullet>().lifeTime = hit.distance / bullet.GetComponent<SimpleBullet>().speed;
					//Delay the impact until the bullet arrives, or by the multishot rate
					if(multiShot)yield return new WaitForSeconds(multiShotFireRate);
					else yield return new WaitForSeconds(bullet.GetComponent<SimpleBullet>().lifeTime);
				}
					
				//Apply the effects (impacts and damage) based on tags
				if(hit.collider){
					if(hit.collider.transform.CompareTag(EmitDirtTag))Instantiate(DirtEmitter, hit.point + (hit.normal * 0.001f), surfaceRot);
					if(hit.collider.transform.CompareTag(EmitSnowTag))Instantiate(SnowEmitter, hit.point + (hit.normal * 0.001f), surfaceRot);
					if(hit.collider.transform.CompareTag(EmitBloodTag) || hit.collider.transform.CompareTag("HeadShot") || hit.collider.transform.CompareTag("Enemy") || hit.collider.transform.CompareTag("EnemyBodypart")){
						Instantiate(BloodEmitter, hit.point + (hit.normal * 0.001f), surfaceRot);
						// The flesh sound plays only for single shots, so a multi-pellet spread
						// does not stack it.
						if(multiShots == 1)playerCam.audio.PlayOneShot(bulletHitFlesh, 0.6f);
					}
					// With EmitSparksTag "Untagged", colliders without a tag also produce sparks.
					if(hit.collider.transform.CompareTag(EmitSparksTag) || hit.collider.transform.CompareTag("Concrete") || hit.collider.transform.CompareTag("ApplyDamage")){
						GameObject hitParticle = Instantiate(SparkEmitter, hit.point + (hit.normal * 0.001f), surfaceRot) as GameObject;
						if(hitParticle.audio && bulletHitMetalSounds.Length>0)
							hitParticle.audio.PlayOneShot(bulletHitMetalSounds[UnityEngine.Random.Range(0, bulletHitMetalSounds.Length)]);

					}

					// Damage is rolled once per pellet between damage and 20% more, e.g. 5 to 6.
					var damageAmount = UnityEngine.Random.Range(damage, damage*1.2f);
					if(hit.collider.transform.CompareTag("Enemy") || hit.collider.transform.CompareTag("EnemyBodypart")){
					    hit.collider.SendMessageUpwards("ApplyDamage", damageAmount, SendMessageOptions.DontRequireReceiver);
					    hit.collider.SendMessageUpwards("Alert", SendMessageOptions.DontRequireReceiver);	
					};
					// Just apply the damage to an object with ApplyDamage script
					if(hit.collider.transform.CompareTag("ApplyDamage")){
						hit.collider.SendMessageUpwards("ApplyDamage", damageAmount, SendMessageOptions.DontRequireReceiver);
						hit.collider.SendMessageUpwards("Alert", SendMessageOptions.DontRequireReceiver);	
					};
					
					//Headshot
					if(hit.collider.transform.CompareTag("HeadShot")){
						// Headshots scale the rolled amount and send it as SendDamage rather than
						// ApplyDamage.
						damageAmount *= headShotMultiplier;
						hit.collider.SendMessageUpwards("SendDamage", damageAmount, SendMessageOptions.DontRequireReceiver);
						if(hit.collider.GetComponent("Headshot")) UnityRuntimeServices.Invoke(hit.collider.GetComponent("Headshot"), "headShotForce", new System.Object[]{ headShotForce }, typeof(MonoBehaviour));  
						hit.collider.SendMessageUpwards("Alert", SendMessageOptions.DontRequireReceiver);
					}

					// Shows the amount on screen for enemy hits; for headshots this is the
					// multiplied value.
					if( hit.collider.transform.CompareTag("Enemy") || hit.collider.transform.CompareTag("HeadShot") || hit.collider.transform.CompareTag("EnemyBodypart") ) ((PlayerWeapons)playerWeapons.GetComponent(typeof(PlayerWeapons))).displayDamage(damageAmount, hit.point);
				}
			}else{//Null hit
				if(bulletPrefab){
					// On a miss the bullet and tracer run 200 units along the camera's forward
					// direction.
					BulletSpawn.transform.LookAt(BulletSpawn.position + (playerCam.transform.forward * 200));
					GameObject bullet = ObjectPoolManager.CreatePooled(bulletPrefab,BulletSpawn.position,BulletSpawn.rotation) as GameObject;
					bullet.GetComponent<SimpleBullet>().lifeTime = 5; //Time it for 5 seconds
				}
				if(bulletLaserRenderer1){
					GameObject laserLine = ObjectPoolManager.CreatePooled(bulletLaserRenderer1,BulletSpawn.transform.position,BulletSpawn.transform.rotation) as GameObject;
					((LineRenderer)laserLine.GetComponent(typeof(LineRenderer))).SetPosition(0, BulletSpawn.transform.position);
					((LineRenderer)laserLine.GetComponent(typeof(LineRenderer))).SetPosition(1, BulletSpawn.transform.position + (playerCam.transform.forward * 200));
				}
			}
		}

		yield return null;
	}
	
	/// <summary>
	/// Fills the clip without taking anything from the reserve.
	/// </summary>
	public virtual void  RefillBullets (){
		bulletsLeft = bulletsPerClip;
	}
	
	public virtual IEnumerator  Reload (){
		if(ammo >= 1 && bulletsLeft<bulletsPerClip){
			
			// The first 0.2 s wait is part of reloadTime; the second wait covers the rest, so a
			// full reload takes reloadTime seconds.
			yield return new WaitForSeconds(0.2f);
			
			// isReloading keeps overlapping Reload coroutines (manual key, empty clip, Fire) from
			// moving ammo more than once.
			if(!isReloading && ammo > 0){
				isReloading = true;
				
				// Count reloads of an empty clip
				if(bulletsLeft == 0) UnityRuntimeServices.Invoke(player.GetComponent("AchievementStats"), "addScore", new System.Object[]{ "Reloads" }, typeof(MonoBehaviour));  

				if(bulletsLeft < bulletsPerClip){
					audio.pitch = startPitch;
					audio.PlayOneShot(soundReload, reloadVolume);
					if( !string.IsNullOrEmpty(animNameReload) ){
						weaponChild.animation[animName + animNameReload].speed = animReloadSpeed;
						weaponChild.animation.CrossFade(animName + animNameReload, 0.2f);
					}
					yield return new WaitForSeconds(reloadTime-0.2f);
					// MeleeOneShot clears isReloading, so a melee during the wait cancels the
					// reload without moving any ammo.
					if(!isReloading) yield break;
					
					// Moves only what the clip lacks. With a 40-round clip, 10 loaded and 100 in
					// reserve: reserve becomes 70, clip 40. With 20 in reserve: clip becomes 30,
					// reserve 0.
					if(ammo > bulletsPerClip-bulletsLeft){
						ammo -= (bulletsPerClip-bulletsLeft);
						bulletsLeft += (bulletsPerClip-bulletsLeft);
					}else{
						bulletsLeft += ammo;
						ammo = 0;
					}
					isReloading = false;
				}
			}
		}
	}
	
	public virtual void  Melee (){
		// Same pacing as Fire, but at most one hit per call.
		if(Time.time - meleeRate > nextMeleeTime) nextMeleeTime = Time.time - Time.deltaTime;
		if(nextMeleeTime < Time.time){
			MeleeOneShot();
			nextMeleeTime += meleeRate;
		}
	}

	public virtual void  MeleeOneShot (){
		var forward = transform.TransformDirection(Vector3.forward);
		var hit = new RaycastHit();
		//Melee attack animation
		if(!string.IsNullOrEmpty(animNameMelee)) weaponChild.animation.CrossFade(animName + animNameMelee, 0.13f);
		
		var meleeDamage = UnityRuntimeServices.GetProperty(playerWeapons.GetComponent("PlayerWeapons"), "meleeDamage");
		StartCoroutine (CameraShake(0.02f));
		// Meleeing cancels any reload in progress (see Reload).
		isReloading = false;
		// The result is read through the closestEnemy field that FindClosestEnemy sets, not
		// through its return value.
		FindClosestEnemy();
		if(closestEnemy){
			// A hit needs the enemy within 1.7 units of the player and within 50 degrees of where
			// the camera looks; otherwise the miss sound plays.
			if(Vector3.Distance(closestEnemy.transform.position, player.transform.position) < 1.7f){
				if(Vector3.Angle(closestEnemy.transform.position-playerCam.transform.position, playerCam.transform.forward)<50 ){
					closestEnemy.SendMessageUpwards("ApplyDamage", meleeDamage, SendMessageOptions.DontRequireReceiver);
					UnityRuntimeServices.Invoke(player.GetComponent("AchievementStats"), "addScore", new System.Object[]{ "Melees" }, typeof(MonoBehaviour));  
					playerWeapons.audio.PlayOneShot(meleeSound, 2);
					Instantiate((UnityEngine.Object)UnityRuntimeServices.GetProperty(playerWeapons.GetComponent("PlayerWeapons"), "meleeParticle"), closestEnemy.transform.position, player.transform.rotation);
				}else playerWeapons.audio.PlayOneShot(meleeMissSound, 2);
			}else playerWeapons.audio.PlayOneShot(meleeMissSound, 2);
		}else playerWeapons.audio.PlayOneShot(meleeMissSound, 2);
	}
	
	//gets closest enemy
	public virtual GameObject FindClosestEnemy (){
		GameObject[] gos = null;
		if(GameObject.FindGameObjectsWithTag("Enemy") !=null) gos = GameObject.FindGameObjectsWithTag("Enemy");
		else return null;
		
		GameObject closest = null;
		float distance  = Mathf.Infinity;
		Vector3 position = transform.position;
		foreach(GameObject go in gos){
			Vector3 diff = go.transform.position - position;
			// Squared distance gives the same ordering without a square root.
			float curDistance = diff.sqrMagnitude;
			if(curDistance < distance){
				closest = go;
				closestEnemy = go;
				distance = curDistance;
			}
		}		
		return closest;
	}
	
	public float decreasePercentage = 0.5f;
	public float shakeSpeed = 35f;
	public int  numberOfShakes = 1;
	public virtual IEnumerator CameraShake (float _shakeDistance){
		if(!playerCam)yield break;
	
		var hitTime = Time.time;
		// The shake swings around 0, and the camera's local rotation y is set back to 0 when the
		// shake ends.
		var originalPosition = 0.0f;
		
		for(var shake = numberOfShakes; shake != 0; ){	
			// With shakeSpeed 35, one sine cycle (timer past 2π) takes about 0.18 s.
			var timer = (Time.time - hitTime)*shakeSpeed;
			var tempRotation = playerCam.transform.localRotation;
			tempRotation.y = originalPosition + Mathf.Sin(timer)*_shakeDistance;
			playerCam.transform.localRotation = tempRotation;
			
			// Each finished cycle restarts the timer, halves the amplitude at the default 0.5, and
			// counts down; numberOfShakes 0 skips the loop.
			if(timer > Mathf.PI*2){
				hitTime = Time.time;
				_shakeDistance *= decreasePercentage;
				shake--;
				}
			yield return null;
		}	
		var restRotation = playerCam.transform.localRotation;
		restRotation.y = originalPosition;
		playerCam.transform.localRotation = restRotation;
	}
}
