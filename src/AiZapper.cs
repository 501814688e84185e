using UnityEngine;
using System.Collections;

//make sure that when you add the script to the object that it has a nav mesh
[System.Serializable]
[RequireComponent (typeof (NavMeshAgent))]
[RequireComponent (typeof (AIAnimation))]
[RequireComponent (typeof (AudioSource))]
[RequireComponent (typeof (CapsuleCollider))]
public class AiZapper : MonoBehaviour {
	
	/// <summary>
	/// The object every distance, sight and aim check runs against. When left empty in the
	/// inspector, Start fills it with the object tagged "Player"; StateLogic reads Target.position
	/// with no null check.
	/// </summary>
	public Transform Target;	//variable to hold the transform of our target
	/// <summary>
	/// Origin of both sight rays in CanSeeTarget. Its forward axis is the centre of the 70 degree
	/// view cone.
	/// </summary>
	public Transform seeingView; //where the raycast starts that should see the enemy
	public bool patrolBase = true; //if patrol from origin
	
	private GameObject Player; //var to hold the player
	private Vector3 baseLocation;
	
	/// <summary>
	/// Current sight range used by the field-of-view raycast. It switches between canSeeRangeMin
	/// (18) when calm and canSeeRangeMax (26) once the target has been seen, so a spotted player
	/// has to get 8 units further away to break line of sight.
	/// </summary>
	private float canSeeRange = 18; //var to hold the max distance away that we can see our target
	private float canSeeRangeMax = 26; //max distance the enemy can see you when seeing you
	private float canSeeRangeMin = 18; //at max distance the enemy can see you when not seeing you
	
	public float inacuracy = 0.01f;
	
	//attack
	public float damage = 10;
	public float attackRate = 0.25f;
	public float attackDistance = 3.0f;
	public Transform shootPos;
	public GameObject projectile;
	public GameObject bulletEmitter;
	public AudioClip attackSound;
	
	//health
	public int hitPoints = 1000; //current hitpoints
	public int maximumHitPoints = 1000;
	public int xpReward;
	public int creditReward;
	public GameObject damageShieldParticle;
	
	//death
	public Transform deadReplacement;
	public GameObject bloodSplatter;
	public Transform specialPrize;
	public AudioClip dieSound;
	public string headLocation;
	private float headShotForce;
	private bool headshotted;
	
	private Vector3 TargetLastPosition;
	private bool alerted;
	private float randomScale;
	
	/// <summary>
	/// Whole seconds from (int)Time.time, so timing checks against these fields are only accurate
	/// to about a second.
	/// </summary>
	private int lastPatrolTime;
	private int lastHit;
	private int lastSawTime;
	
	//var to see when to check if we should change destinations
	public float wanderRadius  = 10.0f; //variable for how big a radius to use to look for a random point to wander to
	public float wanderPauseMin = 2.0f; //variable to hold the minimum randomly selected time out of wanderPause to wait
	public float wanderPauseMax = 6.0f; //variable to hold that maximum to wait while wandering
	private Vector3 randomMovement; //hold random movement position
	private Vector3 previousPosition; //see if we are moving
	private bool pausing; //a break at a destination is under way
	private int lastDodge = 2;
	//hold other enemies
	public GameObject[] alertPartners;
	/// <summary>
	/// Die is set only in Die(); StateMachine has no case for it, so after death the loop just
	/// yields each frame.
	/// </summary>
	public enum aiState {
		Patrol,		//The enemy goes from one point to another random points aimlessly
		Seek,		//The enemy goes straight from his position to the target position
		RandomMovement,
		Attack,		//The enemy goes to the attacking points and then wait there and face the target
		Die
	};
	//choose default state
	public aiState state;
	
	//run the state logic every 0.05 of a second
	public virtual void Main () {
		// StateLogic repeats every 0.05 seconds from the first frame, separately from the
		// per-frame StateMachine coroutine.
		InvokeRepeating("StateLogic", 0, 0.05f);
	}
	
	//run when object is initialized
	public virtual IEnumerator Start () {
		//pick random scale numbers for affect on the boss
		randomScale = Random.Range(0.85f, 1);
		
		//setup player
		Player = GameObject.FindWithTag("Player");
		
		//if we want to patrol from base, save where we started from
		if (patrolBase) baseLocation = transform.position;
		
		// The same randomScale is later applied to the dead body, so the corpse matches the living
		// enemy's size.
		transform.localScale = new Vector3(randomScale, randomScale, randomScale);
		//setup our enemy target to be the player we found and save our transform into var
		if (Target == null && Player != null) Target = Player.transform;
		
		//fire the first random destination
		ChooseNextDestination();
		
		//start state machine
		yield return StartCoroutine(StateMachine());
	}
	
	//run every 0.05 of a second, eh eg. you wanted to create a action based game that was more like quake in style where every 0.05 of a second things in the gameworld would update instead of the frame rate like most games then you would change number .02f
	public virtual void StateLogic () {
		//update players moving speed for the animations
		Vector3 currentVelocity = transform.position - previousPosition;
		// This gives units per second from the distance moved since the last tick, 0.05 s ago. It
		// is sent to the animation component as a playback speed.
		float currentSpeed = currentVelocity.magnitude / 0.05f;
		previousPosition = transform.position;
		
		//check distance
		float distance = Vector3.Distance(Target.position, transform.position);
		
		//update sendmessage to player to tell it how fast its animation should go
		SendMessage("SetSpeed", currentSpeed);
		
		//update that it should rotate towards the player only during patrol
		if (state == aiState.Patrol) GetComponent<NavMeshAgent>().updateRotation = true;
		else GetComponent<NavMeshAgent>().updateRotation = false;
		
		// Every object tagged "Enemy" is collected, including this one, so an alert also reaches
		// the sender itself.
		alertPartners = GameObject.FindGameObjectsWithTag("Enemy");
		
		//if we see the player run fire code in CanSeeTarget
		if (CanSeeTarget() || alerted) { //if we see or alert
			//send message to anyone else in the crowd
			foreach(GameObject alertPartner in alertPartners) {
				// DontRequireReceiver keeps tagged objects without an Alert method from raising
				// errors.
				alertPartner.SendMessage("Alert", SendMessageOptions.DontRequireReceiver);
			}
			
			//copy that targets last position
			TargetLastPosition = Target.transform.position;
			
			//rotate offensively
			RotateTowardsYOnly(TargetLastPosition);
			//check rotation and change animation
			if (Vector3.Angle((transform.position - randomMovement), transform.forward) < 120-60) {
				//use the custom animation component we made to play a different animation at the player
				GetComponent<AIAnimation>().animationWalk = "Walk"; //walk back if not facing player
			} else {
				GetComponent<AIAnimation>().animationWalk = "Strafe"; //strafe if moving player
			}
			
			//if we can attack and if we are close enough then atack
			if (CanSeeTarget() && distance <= attackDistance) state = aiState.Attack;
			//otherwise get closer
			else state = aiState.Seek;
			
			//choose random movement while engaged
			StartCoroutine(RandomMovement());
		}
		
		//reduce harm
		if (Time.time - lastSawTime >= 60) {
			// This runs after the engaged branch in the same tick, so the reset wins over any
			// state chosen above.
			alerted = false;
			canSeeRange = canSeeRangeMin;
		
			state = aiState.Patrol; //back to patrol
		}
		
		//regenerate health
		if (Time.time - lastHit > 5 && hitPoints < maximumHitPoints) {
			damageShieldParticle.SetActive(true);
			// Each 0.05 s tick adds a third of maximumHitPoints per second, rounded up to whole hit
			// points, so full health from near zero takes about three seconds.
			RegenerateHealth();
		}
		else damageShieldParticle.SetActive(false);
	}
	
	//set which states need to be called and how often
	public virtual IEnumerator StateMachine () {
		// Patrol and RandomMovement are started as new coroutines every frame without waiting (a
		// break at a destination is taken by one of them only), while Attack is waited on, so only
		// one shot is fired at a time and the next frame's state is read after the attack delay.
		while(true) {
			
			switch(state) { //what state am I choosing to go to
				
				//go to the patrol state when the script switches to the patrol state via the StateLogic function
				case aiState.Patrol: StartCoroutine(Patrol());
					break;
				//go to the attack state when the script switches to the attack state via the StateLogic function
				case aiState.Seek: Seek();
					break;
				//go to the random move state when the script switches to the attack state via the StateLogic function
				case aiState.RandomMovement: StartCoroutine(RandomMovement());
					break;
				//go to the attack state when the script switches to the attack state via the StateLogic function
				case aiState.Attack: yield return StartCoroutine(Attack());
					break;
			}
						
			yield return null;
		}
	}
	
	public virtual IEnumerator Patrol() {
		//send to the nav mesh the new destination to go to
		GetComponent<NavMeshAgent>().destination = randomMovement;
		// A point within 1 unit counts as reached. Random.insideUnitSphere also offsets y, so a
		// point above or below the NavMesh may never get within 1 unit and is replaced by the
		// timeout branch instead.
		if ((randomMovement - transform.position).magnitude < 1) {
			//at destination I can have a break for 2 to 6 seconds, if you want the enemy to keep moving delete these 2 lines
			if (pausing) yield break;
			pausing = true;
			yield return new WaitForSeconds(Random.Range(wanderPauseMin,wanderPauseMax));
			pausing = false;
			ChooseNextDestination();
		}
		//if we have been wanting for between max wander pause time find a destination
		else if (Time.time - lastPatrolTime > wanderPauseMax) ChooseNextDestination();
	}
	
	/// <summary>
	/// The new point lies up to wanderRadius away in any direction, including vertically, around
	/// the spawn point or the current position.
	/// </summary>
	public virtual void ChooseNextDestination() {
		//hold the time the last destination was changed
		lastPatrolTime = (int)Time.time;
		
		//if boss patrols from base then we base off of the spawner location
		if (patrolBase) randomMovement = (Random.insideUnitSphere * wanderRadius) + baseLocation;
		//wander off the current location
		else randomMovement = (Random.insideUnitSphere * wanderRadius) + transform.position;
	}
	
	//wrap up with attack when a patrol finishes
	public virtual void Seek() {
		// Seek only turns to face the last known position; movement comes from the RandomMovement
		// coroutine that StateLogic starts while engaged.
		RotateTowardsYOnly(TargetLastPosition);
	}
	
	/// <summary>
	/// This is the engaged version of Patrol, with shorter waits: 0.5 to 2 seconds at a point and a
	/// 2.1 second timeout.
	/// </summary>
	public virtual IEnumerator RandomMovement() {
		//send to the nav mesh the new location to go to
		//only move if your alive
		if (hitPoints > 0) {
			GetComponent<NavMeshAgent>().destination = randomMovement;
			if ((randomMovement - transform.position).magnitude < 1) {
				//at destination I can have a break for 0.5 to 2 seconds, if you want the enemy to keep moving delete these 2 lines
				if (pausing) yield break;
				pausing = true;
				yield return new WaitForSeconds(Random.Range(0.5f,2));
				pausing = false;
				ChooseNextDestination();
			}
			//if we have been wanting for between max wander pause time find a destination
			else if (Time.time - lastPatrolTime > 2.1f) ChooseNextDestination();
		}
	}
	
	//attack state
	public virtual IEnumerator Attack() {
		//add inacuracy to bullets since right now the shoot point is on the hip
		Quaternion rotation = new Quaternion();
		// Turn towards our target
		shootPos.LookAt(Target.transform.position);
		
		//var to see who is in front of the bullet so we can early bail
		Vector3 direction=Vector3.Slerp(shootPos.TransformDirection(Vector3.forward),Random.onUnitSphere,inacuracy);
		
		//hold the inacuracy
		RaycastHit hit=new RaycastHit();
		
		//instentiate the bullet
        GameObject bullet=Instantiate(projectile, shootPos.position,shootPos.rotation) as GameObject;		
		
		//attack sound
		audio.PlayOneShot(attackSound);
		
		//play attack animation if we have one
		if(animation["Attack"]) {
			animation.CrossFade("Attack", 0.1f);
		}
		
		//check to see if we property hit anything
		if (Physics.Raycast(shootPos.position,direction, out hit,35.0f,~(1<<12))) { //12 see through
			// Compute the rotation the bullet hole will have matching the hit surface normal.
			// This rotation is also used for the impact effect below, which only a hit spawns.
			rotation=Quaternion.FromToRotation(Vector3.up, hit.normal);
			//easier way to position bullets for things that move since we find distance and then we find where we hit the object to explode the bullet where it hit
			if (bullet.GetComponent<SimpleBullet>().lifeTime != 0){ //if we have a lifeTime
				// The bullet's lifetime is set to the travel time to the hit, so it expires at the
				// impact point. For example, a distance of 14 at speed 70 gives 0.2 seconds. The
				// damage below is delayed by the same amount, and a speed of 0 would give an
				// infinite lifetime.
				bullet.GetComponent<SimpleBullet>().lifeTime = hit.distance/bullet.GetComponent<SimpleBullet>().speed; //change the lifetime to the distance over speed to get where its suppose to explode
				yield return new WaitForSeconds(bullet.GetComponent<SimpleBullet>().lifeTime); //wait for it to explode via script
			}
			
			//deal damage the old fasion way since we aren't using a persistent creature anymore for non-npc specific conversation/dialog
			if(hit.collider.transform == Target) hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
			
		} else { //in case we miss explode whatever it has (lifetime)
			// A miss keeps a nonzero lifetime, but a fixed 4 seconds replaces the prefab value; a
			// lifetime of 0 is left alone.
			if (bullet.GetComponent<SimpleBullet>().lifeTime != 0) bullet.GetComponent<SimpleBullet>().lifeTime = 4; //explode at default lifetime
		}
		
		//spawn in bullet emitter so there a flash
		if (hit.collider) Instantiate (bulletEmitter, hit.point+(hit.normal*0.001f), rotation);//update rotation to make it look like the bullets hit from the left at right direction
		
		//wait for attackRate to come around again
		yield return new WaitForSeconds(Random.Range(attackRate, attackRate*2));
	}

	//apply damage to zombie from either from bullets, liquide, or falling damage
	public virtual void ApplyDamage(float damage) {
		//if we are alive
		if (hitPoints > 0) {
			//update when we were last hit to regenerate health or hide sheild/ partilce effect
			lastHit = (int)Time.time;
		
			alerted = true; //aggro
			lastSawTime = (int)Time.time;
			hitPoints = (int)(hitPoints - damage); //apply damage
			
			// hitPoints has already been reduced, and hitPoints/3 is integer division. For
			// example, 1000 hit points and 300 damage leave 700, 700/3 = 233, and 300 > 233, so
			// the big hit reaction plays.
			if (damage > hitPoints/3 && animation["Take Damage"]) { //only do big effects when we take a large hit that 33% of the bossAI
				//fire off blood splatter code when hit so we don't have to deal with the messy animation events
				RaycastHit checkForTheGround=new RaycastHit();
				
				//layer to use
				int Layer = (1 << 0) | (1 << 4); //water and ground
				
				//if we have a blood particle
				if (bloodSplatter && Physics.Raycast(transform.position, Vector3.down, out checkForTheGround,4,Layer)) { //and its sorta close to the ground do blood
			
					//scale bloodsplatter
					float randomBloodScale = Random.Range(0.7f, 1.4f);
					
					//update blood location off contact points
					if (!checkForTheGround.collider.transform.CompareTag("Player") && !checkForTheGround.collider.transform.CompareTag("Enemy") && !checkForTheGround.collider.transform.CompareTag("HeadShot")) {
						//find out how to rotate the texture since it was hit at some angle
						Quaternion rotation = Quaternion.FromToRotation(Vector3.up, checkForTheGround.normal);
						
						//hold the current bloodsplatter
						GameObject loadedBlood = Instantiate(bloodSplatter, checkForTheGround.point + (checkForTheGround.normal*0.03f), rotation) as GameObject;
						
						//spin the texture of the blood around y
						int randomAngle = Random.Range(0,360);
						// eulerAngles returns a copy, so the value is read, changed and written
						// back rather than setting .y in place.
						Vector3 eulerRot = loadedBlood.transform.eulerAngles;
						eulerRot.y = randomAngle;
						loadedBlood.transform.eulerAngles = eulerRot;
						
						//make the blood small or large
						loadedBlood.transform.localScale = new Vector3(randomBloodScale, randomBloodScale, randomBloodScale);
					}
				}
				
				//do a random reaction to taking damage so its slightly more random
				if (Random.Range(0,100) < 50) {
					// This branch only requires "Take Damage" to exist, which the outer check
					// guarantees; the alternative clip is checked separately.
					animation.CrossFade("Take Damage", 0.15f); //pain animation on get hit
				} else if (animation["Take Damage2"]) { //alternative to TakeDamage
					animation.CrossFade("Take Damage2", 0.15f); //pain animation on get hit
				}
			}
			
			// Any death through ApplyDamage is credited to the player; ApplyDamage2 deaths are
			// credited as "Other".
			if (hitPoints <= 0) Die("Player");
		}
	}

	//apply damage to zombie from either from bullets, liquide, or falling damage
	public virtual void ApplyDamage2(float damage) {
		//if we are alive
		if (hitPoints > 0) {
			alerted = true; //aggro
			lastSawTime = (int)Time.time;
			hitPoints = (int)(hitPoints - damage); //apply damage
			
			if (hitPoints <= 0) Die("Other");
		}
	}

	//code to have the zombie health regenerate
	public virtual void RegenerateHealth() {
		//wait a few seconds after getting hit to regenerate health
		//regenerate health when the player doesn't hit the zombie so after popping out of cover we can put down a barrage of smg fire or assault rife fire, use rocket launchers, etc to deal with zombies
		if(Time.time - lastHit > 5) { //5 = 5 seconds
			
			//add to hitpoints
			hitPoints += Mathf.CeilToInt(maximumHitPoints/3f*0.05f);
			//make sure we are never above or below
			hitPoints = (int)Mathf.Clamp(hitPoints, 0, maximumHitPoints);
		}
	}

	//called when the enemy dies: leaves blood, hands out rewards, removes the enemy and spawns the dead body
	public virtual void Die (string killer) {
		//random gib night time
		int gibRandom = Random.Range(0, 100);
		
		//change states in state machine to prevent weirdness from shooting up once you die
		state = aiState.Die;
			
		//Blood Splatter layer to use
		RaycastHit checkForTheGround=new RaycastHit();
		//layer to use
		int layer = (1 << 0) | (1 << 4);
		
		//if we have a blood particle
		if (bloodSplatter && Physics.Raycast(transform.position, Vector3.down, out checkForTheGround,4,layer)) { //and its sorta close to the ground do blood
			//scale bloodsplatter
			float randomBloodScale = Random.Range(0.7f, 1.4f);
			
			//update blood location off contact points
			if (!checkForTheGround.collider.transform.CompareTag("Player") && !checkForTheGround.collider.transform.CompareTag("Enemy") && !checkForTheGround.collider.transform.CompareTag("HeadShot")) {
				//find out how to rotate the texture since it was hit at some angle
				Quaternion bloodRotation = Quaternion.FromToRotation(Vector3.up, checkForTheGround.normal);
				
				//hold the current bloodsplatter
				GameObject loadedBlood = Instantiate(bloodSplatter, checkForTheGround.point + (checkForTheGround.normal*0.05f), bloodRotation) as GameObject;
						
						//spin the texture of the blood around y
						int randomAngle = Random.Range(0,360);
						Vector3 eulerRot = loadedBlood.transform.eulerAngles;
						eulerRot.y = randomAngle;
						loadedBlood.transform.eulerAngles = eulerRot;
						
						//make the blood small or large
						loadedBlood.transform.localScale = new Vector3(randomBloodScale, randomBloodScale, randomBloodScale);
			}
		}
		
		//send message to the player that he or she has killed the target
		if(killer == "Player") {
			//give credits
			Player.GetComponent<InventorySystem>().playerCredits += creditReward;
			// Player is dereferenced with no null check, so every rewarded kill needs a "Player"
			// object with InventorySystem and AchievementStats.
			Player.GetComponent<AchievementStats>().Experiance += xpReward;
			
			//tell which class died
			Player.GetComponent<AchievementStats>().addKill("Player");
		
			//drop item
			if (specialPrize && gibRandom < 1) { //random spawning for really rare items with a small chance
				//get the dropped item
				Transform loadedPrize = Instantiate (specialPrize, transform.position, transform.rotation) as Transform;
				
				//fix the transform
				CopyTransformsRecurse(transform, loadedPrize);
			}
		}
		
		//send message to the player that he or she has killed the target
		if(killer == "PlayerStealth") {
			//give credits
			Player.GetComponent<InventorySystem>().playerCredits += creditReward*2;
			// A stealth melee kill pays double credits and experience.
			Player.GetComponent<AchievementStats>().Experiance += xpReward*2;
			
			//tell which class died
			Player.GetComponent<AchievementStats>().addKill("Player");
		}
		
		//send message to the player that he or she has killed the target
		if(killer == "Other") {
			//give credits
			Player.GetComponent<InventorySystem>().playerCredits += creditReward/2.5f;//credit for killing other
			// The fields it is added to take these rewards as floats. For example, xpReward 10
			// gives 4.
			Player.GetComponent<AchievementStats>().Experiance += xpReward/2.5f;
			
			//tell which class died
			Player.GetComponent<AchievementStats>().addKill("Other");
		}
		
		//get rid of the folder we have setup up
		Destroy(gameObject);
		
		//Replace the player object with a non-mobile dead body
		Transform item=null;
		
		//play dying sound
		if(dieSound) AudioSource.PlayClipAtPoint(dieSound, transform.position);
		
		// Destroy takes effect at the end of the frame, so transform is still readable here for
		// placing the body and the prize.
		if(deadReplacement) {
			
				//spawn in the dead replacement object
				item = Instantiate(deadReplacement, transform.position, transform.rotation) as Transform;

				//set as random scahe
				item.localScale = new Vector3(randomScale, randomScale, randomScale);

				//do a headshot if we have been hit with a headshot, else just explode the object and forget about this, think i will allow exploding headshots, doesn't matter though, just a visual thing
				if (!string.IsNullOrEmpty(headLocation) && killer == "Player") {
					//try to find the head position
					if (item.Find(headLocation)) {
						//find our target and fire at it
						Transform explodeTarget = item.Find(headLocation);
						
						//find the dir from the hit
						Vector3 hitHereBro = explodeTarget.position - Player.transform.position;
						
						//do a headshot if we have been hit by a sniper round
						if (headshotted == true) {
							//explosion on collider
							explodeTarget.rigidbody.AddForceAtPosition(hitHereBro*(Random.Range(headShotForce, headShotForce*2)), transform.position);
						}
					}
				}
			
			//copy position and rotation of original object so to minimize exploit where item is floating around freely
			CopyTransformsRecurse(transform, item);
		}
	}
	
	//function to see if we can see the target or not
	public virtual bool CanSeeTarget () {
		//hold the target
		RaycastHit hit=new RaycastHit();
		
		//find how close the player is
		float targetDistance = Vector3.Distance(transform.position, Target.transform.position);
		
		//target direction
		Vector3 rayDirection;
		
		//if we are seeing a player then use the cam as our default aim, just to bias towards the player
		if (Target.transform.tag == "Player") rayDirection = Camera.main.transform.position - seeingView.transform.position;
		else rayDirection = Target.transform.position - seeingView.transform.position; // Raycast direction X axis
		
		//raycast from the seeing view of the enemy, since raycasting from the ground sometimes fails to see you
		if (Physics.Raycast(seeingView.transform.position, rayDirection, out hit) && hit.transform == Target) {
			//when close use the closeness and the target's speed to see us
			if (targetDistance <= 4) {
				//at half away from the raycast don't see, but see if we are standing still and use the light sensor
				if ((5-targetDistance+Target.GetComponent<global::Player>().speed * (Target.GetComponent<global::Player>().speed/Target.GetComponent<global::Player>().speed))>10) {
					// For a nonzero speed, speed*(speed/speed) equals speed, so this passes when 5
					// - distance + speed > 10. At distance 2 the target needs a speed above 7. A
					// speed of 0 makes 0/0 NaN, and the comparison is false.
					alerted = true; //aggro
					lastSawTime = (int)Time.time;
					canSeeRange = canSeeRangeMax;
					return true;
				}
			}
			//a player close by who was not spotted above can melee the enemy from hiding
			if (hit.transform == Target) {
				//at a more reasonable distance see if we fail to see them if we make a kick sound (or combat sound) through the wall
				if (targetDistance <= 4 && Time.timeScale > 0 && Input.GetButton("Melee") && alerted == false) Die("PlayerStealth"); //if melee kill hidden player
			}
		}
		
		//check if the target is within the field of view
		if (Vector3.Angle(rayDirection, seeingView.transform.forward) < 70) { // Detect if target is within the field of view
			//at desired face angles aka field of view
			if (Physics.Raycast(seeingView.transform.position, rayDirection, out hit, canSeeRange)) {
								
				//see where the player is standing now
				if (hit.transform == Target) {
					//make target move as if we saw him so don't hid behind a wall
					Debug.DrawLine(seeingView.transform.position, hit.point);
					
					alerted = true; //aggro
					
					//they are in view so record there last position so we can aggress to them if we wish to
					TargetLastPosition = Target.transform.position;
					// Being seen restarts the 60 second calm-down timer used in StateLogic.
					lastSawTime = (int)Time.time;
					
					//detect players at max range while looking at them
					canSeeRange = canSeeRangeMax;
					
					// The extended range takes effect from the next check, widening the 18 unit
					// cone ray to 26.
					return true;
				}
				else return false;
			//only ditch spotted if we can't see player anymore, otherewise we might spot and become confused and stop following the player
			} else return false;
		} else return false; //can't see player because we are 70 degrees or more off from player
	}

	//Angle of sight this time we only want to do a y rotation so the zombie stays upright
	public virtual void RotateTowardsYOnly(Vector3 targetPos) {
		//lock y axis to not mess up animation, make boss not glitch out if chasing down at the same level as boss
		targetPos.y = transform.position.y;
		// Flattening the target height keeps the rotation around the y axis only. If the target is
		// directly above or below, the look vector is zero.
		Quaternion targetRotation = Quaternion.LookRotation(targetPos - transform.position); //find rotation to target location			
		// A Slerp factor of deltaTime*8 turns a fixed fraction of the remaining angle per call, so
		// the turn eases in rather than snapping.
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 8);	//add to transform	
	}
	
	//fix positions for multiple zombies
	public virtual void CopyTransformsRecurse(Transform src, Transform dst)
	{
	    dst.position = src.position;
	    dst.rotation = src.rotation;
	    // Children are matched by name on the source, and any child without a namesake keeps its
	    // own pose; with duplicate names Find returns only one of them.
	    foreach(Transform child in dst) {
	        Transform curSrc = src.Find(child.name);
	        if (curSrc) CopyTransformsRecurse(curSrc, child);
	   }
	}
	
	//have other zombies attack with you, this has been modified so they generally aggro but don't instantly attack because its less exploitable and cleaner feeling
	public virtual IEnumerator Alert() {
		//random aggro time
		yield return new WaitForSeconds(Random.Range(1, 6));
		
		//aggro
		alerted = true;
		lastSawTime = (int)Time.time;
	}
}
