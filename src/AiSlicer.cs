/*
 * Drives a melee enemy that chases the object tagged Player with a nav mesh agent, turns to face
 * it when near and strikes on a cooldown. Update and the Attack coroutine share attackReady:
 * Update clears it and starts Attack, which deals damage and knockback, waits attackRate seconds
 * and sets it again. ApplyDamage enrages the enemy, reveals it if invisible and slows it briefly
 * through lastHit, while ApplyDamage2 mainly subtracts points. Both call Detonate once hitPoints
 * reach zero, and Detonate pays full or reduced rewards by killer and leaves a posed corpse copy.
 * Optional modes add an electric aura and invisibility.
 */
using System.Collections;
using UnityEngine;

public class AiSlicer : MonoBehaviour
{

	public AIState aiState;
 public GameObject Target;
 public GameObject Player;
 public float damage = 10;
 public float knockBackStrength = 1;
 public float attackRange = 2;
 public float attackRate = 1;
 public bool spawner;
 public float Speed = 3;
 public GameObject bloodSplatter;
 public GameObject specialPrize;
 public GameObject deadReplacement;
 public AudioClip dieSound;
 public AudioClip hitSound;
 public AudioClip attackSound;
 private float distancePlayer;
 /// <summary>
 /// A percent chance compared in Start against an integer roll of 0 to 99, so only 0, 1 and 2 pass:
 /// a 3% chance to sprint at speed 6.
 /// </summary>
 private float sprintChance = 2.5f;
 public float hitPoints = 150f;
 private float headShotForce;
 private bool attackReady = true;
 private bool headshotted;
 public int xpReward;
 public int creditReward;
 public Transform guitext;
 public string headLocation;
 public GameObject damageShieldParticle;
 public GameObject AgroParticle;
 private Vector3 previousPosition;
 /// <summary>
 /// Time of the last ApplyDamage hit; Update keeps the agent slow shortly after it.
 /// </summary>
 private float lastHit;
 private float curSpeed;
 private float randomScale;
 public bool isElectricute;
 public ParticleEmitter electricuteParticle;
 public AudioClip electricuteSound;
 public bool isInvisible;
 public GameObject rig;
 public Material visibleMaterial;
 
 public virtual void Start ()
 {
	randomScale = Random.Range(0.85f, 1.0f);
	Target =  GameObject.FindWithTag ("Player");
	Player = GameObject.FindWithTag ("Player");
	// Each enemy gets its own cooldown, e.g. a rate of 1 becomes anything from 1 to 1.5 s.
	attackRate = Random.Range(attackRate, attackRate*1.5f);
	float sprintCalc = Random.Range(0, 100);
	if(sprintCalc < sprintChance){
		Speed = 6;
	}
	if(damageShieldParticle){	
		damageShieldParticle.SetActive(false);
	}
	// Spawners start at one tenth size, and Update grows them to randomScale.
	if(spawner){
		transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
	}else{
		transform.localScale = new Vector3(randomScale, randomScale, randomScale);		
	}
}

 public virtual void Update ()
 {

	if( hitPoints < 0){	
		return;
		}
 

		// Speed above 4 means a sprinter or an enemy already hit, since ApplyDamage sets it to 6;
		// the particle marks that state.
		if(Speed > 4){
			AgroParticle.SetActive(true);
		}else{
			AgroParticle.SetActive(false);	
		}
		
		if(Target){
			float distance = Vector3.Distance(Target.transform.position, transform.position);
			// Turning starts at 2.5 times the attack range, e.g. 5 units with the default range of
			// 2, before an attack can fire.
			if(distance < attackRange*2.5f){
				RotateTowardsYOnly(Target.transform.position);
			}


			// Inside 8 units the target is told every frame, the particles emit and the looping
			// clip starts if it is not already playing; outside, only the emission stops.
			if(isElectricute){
				if(distance < 8){	
					Target.SendMessage("Electricuted", SendMessageOptions.DontRequireReceiver);
					electricuteParticle.emit = true;
					audio.clip = electricuteSound;
					audio.loop = true;
					if(!audio.isPlaying){
							audio.Play();
					}				
				}else{
					electricuteParticle.emit = false;				
				}
			}

			// Waiting out a pending path keeps both the chase and the attack from acting until the
			// agent has a path.
			if(!(GetComponent (typeof(NavMeshAgent)) as NavMeshAgent).pathPending){
				if (distance < attackRange) {
					if (attackReady) {
						attackReady = false;
						// attackReady stays false until the coroutine's wait ends, so attacks are
						// at least attackRate seconds apart.
						StartCoroutine(Attack ());
						if(animation["Attack"]){
							animation.CrossFade("Attack", 0.1f);
						}
					}
				} else {
				(GetComponent (typeof(NavMeshAgent)) as NavMeshAgent).stoppingDistance = 1;
				(GetComponent (typeof(NavMeshAgent)) as NavMeshAgent).destination = Target.transform.position;
				}
			}
		}
 	// Measured speed from frame displacement, e.g. 0.05 units over a 1/60 s frame is 3 units/s,
 	// sent to SetSpeed on this object's components.
 	curSpeed = (transform.position - previousPosition).magnitude / Time.deltaTime;
 	previousPosition = transform.position;
 	SendMessage("SetSpeed", curSpeed);
 if(spawner){
   			// Growth adds randomScale per second on each axis, so going from 0.1 to 0.9 takes
   			// about 0.89 s; the last step can pass the target slightly.
   			if(transform.localScale.y < randomScale){
				transform.localScale+=new Vector3(randomScale, randomScale, randomScale)*Time.deltaTime;
			}
	}
	
	// The enemy is slowed for 0.45 s after a hit.
	if(Time.time - lastHit > 0.45f){
		(GetComponent (typeof(NavMeshAgent)) as NavMeshAgent).speed = Speed;
	}else{
		(GetComponent (typeof(NavMeshAgent)) as NavMeshAgent).speed = 2;
	}
 }

 public virtual IEnumerator Attack ()
 {	
	Target.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver); 
	// The direction runs from the target toward this enemy and is scaled by knockBackStrength
	// before it is sent.
	Vector3 dir = (transform.position-Target.transform.position).normalized;
	Target.SendMessage("KnockBack", dir*knockBackStrength, SendMessageOptions.DontRequireReceiver);
	audio.PlayOneShot(attackSound);
	// The wait is the cooldown; Update cannot start another attack until this resumes.
	yield return new WaitForSeconds (attackRate);
	attackReady = true;

 }

 public virtual void ApplyDamage (float damage)
 {
 
 	if(hitPoints <= 0){	
		return;
	}
	
	// Any hit enrages the enemy for good, which also turns on AgroParticle in Update.
	Speed = 6;

	lastHit = Time.time;

	if(isInvisible){
		// Swapping to the visible material reveals an invisible enemy on its first hit.
		rig.renderer.material = visibleMaterial;
	}

	if(damageShieldParticle && !damageShieldParticle.activeSelf){
		damageShieldParticle.SetActive(true);

	}

	hitPoints -= damage;
	
	// The threshold uses the points left after the hit: from 150, a 40 hit leaves 110 (threshold
	// 36.7) and reacts, while a 30 hit leaving 120 (threshold 40) does not.
	if(damage > (hitPoints/3)){
		if(animation["Take Damage"]){			
			RaycastHit hit;		
			int mask = 17;
			// Integer Range returns 1 to 3, so the hit sound plays on about one big hit in three.
			if(hitSound && Random.Range(1, 4)==1){
				AudioSource.PlayClipAtPoint(hitSound, transform.position);
			}
						
			if(bloodSplatter) {
				// Places a decal from a straight-down ray of 4 units that skips the Player, Enemy
				// and HeadShot tags; it is lifted 0.03 along the surface normal and given a random
				// yaw and a 0.7 to 1.4 scale.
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
		}		
	}
		
	// Unlike the splatter, the reaction animation plays on every hit, split evenly when the second
	// clip exists.
	if(Random.Range(0, 100) < 50){
		animation.CrossFade("Take Damage");
	}else if(animation["Take Damage2"]){
		animation.CrossFade("Take Damage2", 0.15f);
	}
	
	(GetComponent (typeof(NavMeshAgent)) as NavMeshAgent).speed = 2;
	if(hitPoints <= 0){
		Detonate("Player");
	}
 }
 
 /// <summary>
 /// A points-only damage path: apart from revealing an invisible enemy, it has no enrage, slow or
 /// animation, and a kill counts as "other".
 /// </summary>
 public virtual void ApplyDamage2 (float damage)
 {
	if(hitPoints <= 0){	
		return;
	}
	
	hitPoints -= damage;
	
	if(isInvisible){
		rig.renderer.material = visibleMaterial;
	}
	
	if(hitPoints <= 0){
		Detonate("other");
	}	
 }
 
 public virtual void Detonate (string killer)
 {

	// Rolled before branching; with values 0 to 99, chance < 1 gives a 1% prize chance.
	int chance = Random.Range(0, 100);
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
		
		
	// Components are looked up on each use; the reduced branch adds 1/2.5 of each reward, e.g. a
	// credit reward of 10 adds 4, and records the kill as Other.
	if(killer == "Player"){
		(Player.GetComponent("InventorySystem") as InventorySystem).playerCredits+=creditReward;				
		(Player.GetComponent("AchievementStats") as AchievementStats).Experiance += xpReward;
		(Player.GetComponent("AchievementStats") as AchievementStats).addKill("Player");

		if(specialPrize && chance < 1){
			GameObject orb = ObjectPoolManager.CreatePooled(specialPrize, transform.position, transform.rotation) as GameObject;		
			CopyTransformsRecurse(this.transform, orb.transform);
		}
	
	}else{
		(Player.GetComponent("InventorySystem") as InventorySystem).playerCredits = (int)((Player.GetComponent("InventorySystem") as InventorySystem).playerCredits + creditReward/2.5f);				
		(Player.GetComponent("AchievementStats") as AchievementStats).Experiance += xpReward/2.5f;
		(Player.GetComponent("AchievementStats") as AchievementStats).addKill("Other");
	}
		// Destroy takes effect at the end of the frame, so the death sound and corpse code below
		// still run and read this transform.
		Destroy (this.gameObject);
	Transform head = null;
	if(dieSound) AudioSource.PlayClipAtPoint (dieSound, transform.position);
	if(deadReplacement){
		GameObject replaceThis = ObjectPoolManager.CreatePooled(deadReplacement, transform.position, transform.rotation) as GameObject;
		replaceThis.transform.localScale = new Vector3(randomScale, randomScale, randomScale);
		// The head impulse needs a player kill and a child named headLocation on the corpse copy,
		// and it fires only when headshotted is set.
		if(!string.IsNullOrEmpty(headLocation) && killer == "Player" && replaceThis.transform.Find(headLocation)){		
			head = replaceThis.transform.Find(headLocation);
			Vector3 dir = head.transform.position - Player.transform.position;
			if(headshotted){
				head.rigidbody.AddForceAtPosition(dir * Random.Range(headShotForce, headShotForce*2), transform.position);
			}
		}
		// Copies this enemy's pose onto the corpse so it starts where the enemy fell.
		CopyTransformsRecurse(this.transform, replaceThis.transform);
	}

 }

 /// <summary>
 /// Matches children by name one level at a time; dst children with no same-named src child keep
 /// their pose, as do their subtrees.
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
 
 public virtual void RotateTowardsYOnly (Vector3 targetPos)
 {
    // Flattening the height limits the rotation to yaw, so the enemy never tilts up or down toward
    // the target.
    targetPos.y = transform.position.y;
    // Rotate towards the target
    Quaternion rotation = Quaternion.LookRotation(targetPos - transform.position);
    // Slerp moves a fraction of deltaTime*8 of the way each frame, about 0.13 at 60 frames per
    // second, so the enemy eases into facing the target.
    transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 8);
 }

}
