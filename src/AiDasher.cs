/*
 * Drives a melee enemy that chases the object tagged Player with a nav mesh agent and blows itself
 * up on contact. Update steers the agent and plays a beep that speeds up as the gap closes. It
 * screams once and, inside attack range, calls Attack, which detonates with the "other" killer.
 * ApplyDamage and ApplyDamage2 lower hitPoints and call Detonate at zero or below; a "Player"
 * killer pays full credits and experience and leaves a posed corpse copy, while any other killer
 * pays 1/2.5 of them and spawns an explosion. Start must run first, since it caches the player
 * components that Detonate reads.
 */
using UnityEngine;

public class AiDasher : MonoBehaviour
{

 public GameObject Target;
 public GameObject Player;
 public float attackRange = 2;
 public bool spawner;
 public float Speed = 3;
 public AudioClip dieSound;
 public AudioClip beepSound;
 public AudioClip screamSound;
 public GameObject bloodSplatter;
 public GameObject specialPrize;
 public Transform deadReplacementExplosion;
 public GameObject deadReplacement;
 private float distancePlayer;
 public float hitPoints = 150f;
 private float headShotForce;
 private bool headshotted;
 public int xpReward;
 public int creditReward;
 public string headLocation;
 public GameObject damageShieldParticle;
 private Vector3 previousPosition;
 /// <summary>
 /// Hit time truncated to whole seconds; Update compares against it to pick the post-hit agent
 /// speed.
 /// </summary>
 private int lastHit;
 private float curSpeed;
 private float randomScale;
 private bool attackReady = true;
 private bool detonated;
 private bool screaming;
 /// <summary>
 /// Seconds between beeps: 1 until the first Update, then derived from distance each frame.
 /// </summary>
 private float playAudioTimer = 1;
 private float timeToPlay = 5000;
 private InventorySystem playerInventory;
 private AchievementStats playerAchievementStats;
 
 public virtual void Start ()
 {
	// Per-enemy size between 0.85 and 1.0; spawners grow to it, others start at it, and the corpse
	// copy reuses it.
	randomScale = Random.Range(0.85f, 1.0f);
	Target =  GameObject.FindWithTag ("Player");
	Player = GameObject.FindWithTag ("Player");
	playerInventory = Player.GetComponent("InventorySystem") as InventorySystem;
	playerAchievementStats = Player.GetComponent("AchievementStats")as AchievementStats;
	if(damageShieldParticle){	
		damageShieldParticle.SetActive(false);
	}
	if(spawner){
		transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
	}else{
		transform.localScale = new Vector3(randomScale, randomScale, randomScale);		
	}
	// With playAudioTimer still 1, this rounds the spawn time up to the next whole second, e.g.
	// spawning at 3.2 s schedules the first beep at 4 s.
	timeToPlay = Mathf.Ceil(((Time.time)/playAudioTimer));

}

 public virtual void Update ()
 {
	float enemyDistance = Vector3.Distance(Target.transform.position, transform.position);

	// The beep interval scales with distance: 20 units gives 0.5 s, while 2 units (0.05) clamps up
	// to 0.1 s and 40 or more clamps down to 0.8 s.
	playAudioTimer = Mathf.Clamp((enemyDistance/40), 0.1f, 0.8f);
	// Adding the interval to the scheduled time rather than to Time.time keeps beeps on a fixed
	// grid; if several intervals were missed, one beep plays per frame until it catches up.
	if(!(Time.time < timeToPlay)){
		audio.PlayOneShot(beepSound);
		timeToPlay +=playAudioTimer;
	}


		if(Target){
			// The screaming flag makes this play once per enemy, the first time it comes within 7
			// units.
			if(enemyDistance < 7 && !screaming){
				screaming = true;
				audio.PlayOneShot(screamSound, 2f);
			}
			// A larger stopping distance inside attack range holds the agent back; attackReady is
			// not set back here, so Attack runs once, and it destroys the enemy.
			if (enemyDistance < attackRange) {
			(GetComponent (typeof(NavMeshAgent)) as NavMeshAgent).stoppingDistance = 3;
				if (attackReady) {
					attackReady = false;
					Attack ();
				}
			} else {
			(GetComponent (typeof(NavMeshAgent)) as NavMeshAgent).stoppingDistance = 1;
			(GetComponent (typeof(NavMeshAgent)) as NavMeshAgent).destination = Target.transform.position;
			}
		}
 	// Speed is frame displacement over frame time, e.g. 0.05 units in a 1/60 s frame gives 3
 	// units/s, passed to SetSpeed on this object's components.
 	curSpeed = (transform.position - previousPosition).magnitude / Time.deltaTime;
 	previousPosition = transform.position;
 	SendMessage("SetSpeed", curSpeed);
 // Spawners start at 0.1 and grow by randomScale per second on each axis until y reaches
 // randomScale, so growing from 0.1 to 0.9 takes about 0.89 s.
 if(spawner){
   			if(transform.localScale.y < randomScale){
				transform.localScale+=new Vector3(randomScale, randomScale, randomScale)*Time.deltaTime;
			}
	}
	// Because lastHit is whole seconds, a hit at 5.7 s stores 5, and the hit speed of 4 lasts only
	// until 6 s.
	if(Time.time - lastHit > 1){
		(GetComponent (typeof(NavMeshAgent)) as NavMeshAgent).speed = Speed;
	}else{
		(GetComponent (typeof(NavMeshAgent)) as NavMeshAgent).speed = 4;
	}	
 }

 public virtual void Attack ()
 {
	// Contact detonation counts as a non-player kill, so it pays the reduced reward and spawns the
	// explosion.
	Detonate("other");
 }

 public virtual void ApplyDamage (float damage)
 {
 
 	// Once dead, further damage is ignored, so this path reaches Detonate at most once.
 	if(hitPoints <= 0){	
		return;
		}
	
	animation.CrossFade("Take Damage", 0.15f);

	lastHit = (int)Time.time;

	if(damageShieldParticle && !damageShieldParticle.activeSelf){
		damageShieldParticle.SetActive(true);

	}

	hitPoints -= damage;
	
	// Compared with the points left after the hit: from 150, a 40 hit leaves 110 and 40 > 36.7
	// triggers the reaction, while a 30 hit leaving 120 (threshold 40) does not.
	if(damage > (hitPoints/3)){
		if(animation["Take Damage"]){			
			RaycastHit hit;		
			int mask = 17;
		
			if(bloodSplatter) {
				// Casts 4 units straight down and skips hits tagged Player, Enemy or HeadShot; the
				// decal is lifted 0.03 along the normal, given a random yaw of 0 to 359 degrees
				// and scaled 0.7 to 1.4.
				if(Physics.Raycast (this.transform.position, new Vector3(0,-1,0), out hit, 4, mask)) {
					float randomSize = Random.Range(0.7f, 1.4f);
					if(!hit.collider.transform.CompareTag("Player") && !hit.collider.transform.CompareTag("Enemy") && !hit.collider.transform.CompareTag("HeadShot")) {
						Quaternion newRotation = Quaternion.FromToRotation (Vector3.up, hit.normal);
						GameObject splat = ObjectPoolManager.CreatePooled(bloodSplatter, hit.point+hit.normal*0.03f, newRotation) as GameObject;
						int randomrotation = Random.Range(0, 360);
						Vector3 angles = splat.transform.eulerAngles;
 						angles.y = randomrotation;
						splat.transform.eulerAngles = angles;
						splat.transform.localScale = new Vector3(randomSize, randomSize, randomSize);
					}
				}
			}
		
			// An even split between the two reactions; the second plays only if its clip exists.
			if(Random.Range(0, 100) < 50){
				animation.CrossFade("Take Damage", 0.15f);
			}else if(animation["Take Damage2"]){
				animation.CrossFade("Take Damage2", 0.15f);
			}
		}		
	}
	if(hitPoints <= 0){
		Detonate("Player");
	}	

 }
 /// <summary>
 /// A points-only damage path with no animation, shield effect or hit time; a kill here counts as
 /// "other" and pays the reduced reward.
 /// </summary>
 public virtual void ApplyDamage2 (float damage)
 {
 
	if(hitPoints <= 0){
		return;
	}else if(detonated){
		return;
	}
	hitPoints -= damage;
	
	if(hitPoints <= 0){
		Detonate("other");
	}	


 }
 public virtual void Detonate (string killer)
 {

	RaycastHit hit;		
	int mask = 17;
	
	if(bloodSplatter) {	
		if(Physics.Raycast (this.transform.position, new Vector3(0,-1,0), out hit, 4, mask)) {
			float randomSize = Random.Range(0.7f, 1.4f);
			if(!hit.collider.transform.CompareTag("Player") && !hit.collider.transform.CompareTag("Enemy") && !hit.collider.transform.CompareTag("HeadShot")) {
				Quaternion newRotation = Quaternion.FromToRotation (Vector3.up, hit.normal);
				GameObject splat = ObjectPoolManager.CreatePooled(bloodSplatter, hit.point+hit.normal*0.05f, newRotation) as GameObject;
				int randomrotation = Random.Range(0, 360);
				Vector3 angles = splat.transform.eulerAngles;
				angles.y = randomrotation;
				splat.transform.eulerAngles = angles;
				splat.transform.localScale = new Vector3(randomSize, randomSize, randomSize);
			}

		}
	}
	// Any killer string other than exactly "Player" takes the reduced branch.
	if(killer == "Player"){
		
		playerInventory.playerCredits +=creditReward;				
		playerAchievementStats.Experiance += xpReward;
		playerAchievementStats.addKill("Player");
		
		GameObject deadReplacementVersion = null;
		if(deadReplacement){
			deadReplacementVersion = ObjectPoolManager.CreatePooled(deadReplacement, transform.position, transform.rotation) as GameObject;
			deadReplacementVersion.transform.localScale = new Vector3(randomScale, randomScale, randomScale);
			if(!string.IsNullOrEmpty(headLocation)){		
				if(GameObject.Find(headLocation)){
					Transform head = deadReplacementVersion.transform.Find(headLocation);
					Vector3 dir = head.transform.position - Player.transform.position;
					// The head impulse points from the player to the head, scaled by a random
					// factor between headShotForce and twice it.
					if(headshotted){
						head.rigidbody.AddForceAtPosition(dir * Random.Range(headShotForce, headShotForce*2), transform.position);
					}
				}
			}
		}
				
		// Integer Range gives 0 to 29, so the prize drops 1 time in 30.
		if(specialPrize && Random.Range(0,30) < 1){
			GameObject orb = ObjectPoolManager.CreatePooled(specialPrize, transform.position, transform.rotation) as GameObject;		
			CopyTransformsRecurse(this.transform, orb.transform);
		}

	
		if(dieSound) AudioSource.PlayClipAtPoint (dieSound, transform.position);
		if(deadReplacementVersion) CopyTransformsRecurse(this.transform, deadReplacementVersion.transform);

	}else{
		// The reduced reward is a 1/2.5 share added before truncation, e.g. 100 credits with a
		// reward of 7 gives 102.8, stored as 102.
		playerInventory.playerCredits = (int)(playerInventory.playerCredits + creditReward/2.5f);				
		playerAchievementStats.Experiance += xpReward/2.5f;
		
		if(deadReplacementExplosion){
			Instantiate(deadReplacementExplosion, transform.position, transform.rotation);
		}
		
	}
	
	Destroy (this.gameObject);
 }

 /// <summary>
 /// Matches children by name, one level at a time: dst children with no same-named child in src
 /// keep their own pose, and so do their subtrees.
 /// </summary>
 public virtual void CopyTransformsRecurse (Transform src, Transform dst)
 {
		dst.position = src.position;
		dst.rotation = src.rotation;
		foreach (Transform child in dst) {
			Transform curSrc = src.Find(child.name);
			if (curSrc) {
				CopyTransformsRecurse(curSrc, child);
			}
		}  
 }
}
