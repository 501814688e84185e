/*
 * An enemy tank finds the object tagged Player, chases it on a NavMeshAgent and shoots it with
 * hitscan shots that are timed to match a visible projectile. When it is hit it flees briefly,
 * plays effects, and on death pays rewards and leaves a replacement prefab. Start sets its scale
 * and launches Charge, a coroutine that runs once per frame and starts Attack coroutines. The
 * attackReady flag ensures only one Attack runs at a time, and Attack sets it back after a
 * cooldown. ApplyDamage stamps lastHit, and LateUpdate and Charge read it to pause movement and
 * delay shots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class AiTank : MonoBehaviour
{
	/// <summary>
	/// Start sets both Target and Player to the same Player-tagged object. Target drives aiming and
	/// chasing, and Player is used for rewards in Detonate.
	/// </summary>
	public GameObject Target;
	public Transform turret;
	private GameObject Player;
	public float damage = 10;
	public float attackRange = 2;
	public float attackRate = 1;
	public bool spawner;
	public float Speed = 3;
	public Transform shootPos;
	public GameObject projectile;
	public GameObject SparkEmitter;
	public GameObject BloodEmitter;
	public GameObject bloodSplatter;
	public Transform specialPrize;
	public Transform deadReplacement;
	public AudioClip dieSound;
	public AudioClip attackSound;
	public float hitPoints = 150.0F;
	public int xpReward;
	public int creditReward;
	public Transform guitext;
	public string headLocation;
	public GameObject damageShieldParticle;
	private float distancePlayer;
	private float headShotForce;
	/// <summary>
	/// Cleared by Charge before it starts Attack, and set again only at the end of Attack, so shots
	/// never overlap.
	/// </summary>
	private bool attackReady = true;
	private bool headshotted;
	private Vector3 previousPosition;
	/// <summary>
	/// Time of the last ApplyDamage. Its initial value of 0 means the first seconds of play count
	/// as just after a hit.
	/// </summary>
	private float lastHit;
	private float curSpeed;
	private float randomScale;
	private Vector3 randomMovement;
	public float inacuracy = 0.01F;
	public void Start()
	{
		// Chosen between 0.85 and 1. It is the final size, the growth target for spawners and the
		// scale of the dead body.
		randomScale = UnityEngine.Random.Range(0.85F, 1);
		Target = GameObject.FindWithTag("Player");
		Player = GameObject.FindWithTag("Player");
		// The rate is randomised once per tank. For example, 1 becomes somewhere in 1 to 1.5, and
		// Attack then waits between that value and twice it.
		attackRate = UnityEngine.Random.Range(attackRate, attackRate * 1.5F);
		if (damageShieldParticle)
			damageShieldParticle.SetActive(false);
		// Spawners start tiny and grow in LateUpdate.
		if (spawner)
			transform.localScale = new Vector3(0.1F, 0.1F, 0.1F);
		else
			transform.localScale = new Vector3(randomScale, randomScale, randomScale);
		// This setting is global to the physics scene, not to this object.
		Physics.IgnoreLayerCollision(10, 11, true);
		StartCoroutine_Auto(Charge());
	}
	public void LateUpdate()
	{
		// Speed is measured from the frame-to-frame position change. On the first frame
		// previousPosition is still zero, so the result is the distance from the origin divided by
		// deltaTime.
		Vector3 vel = (transform.position - previousPosition);
		curSpeed = (vel.magnitude / Time.deltaTime);
		previousPosition = transform.position;
		SendMessage("SetSpeed", curSpeed);
		// Each frame adds randomScale × deltaTime per axis until y reaches randomScale. For
		// example, growing from 0.1 to 0.9 takes about 0.9 s, and the last frame can overshoot.
		if (spawner)
			if (!(transform.localScale.y >= randomScale))
				transform.localScale = transform.localScale + new Vector3(randomScale, randomScale, randomScale) * Time.deltaTime;
		// For 0.25 s after a hit the agent is stopped. After that, speed is reset to Speed every
		// frame, which overrides the 2 set in ApplyDamage.
		if (!((Time.time - lastHit) <= 0.25F))
		{
			((NavMeshAgent)GetComponent(typeof(NavMeshAgent))).speed = Speed;
		}
		else
		{
			((NavMeshAgent)GetComponent(typeof(NavMeshAgent))).Stop();
		}
		if (Target)
			RotateTowardsYOnly(Target.transform.position);
	}
	public IEnumerator Charge()
	{
		for (;;)
		{
			// Each frame has three cases: the player is seen, the player is unseen (chase), or
			// there is no target (wander).
			if (Target)
				if (CanSeePlayer())
				{
					RotateTowardsYOnly(Target.transform.position);
					// Inside attackRange the tank stops 3 units short and fires only if more than
					// 1 s has passed since the last hit.
					if (!(UnityEngine.Vector3.Distance(Target.transform.position, transform.position) >= attackRange))
					{
						((NavMeshAgent)GetComponent(typeof(NavMeshAgent))).stoppingDistance = 3;
						if (GetComponent(typeof(NavMeshAgent)) && attackReady && !((Time.time - lastHit) <= 1))
						{
							attackReady = false;
							StartCoroutine_Auto(Attack());
						}
					}
					else
					{
						// Out of range, the chase is paused for 2 s after a hit.
						if (!((Time.time - lastHit) <= 2))
						{
							((NavMeshAgent)GetComponent(typeof(NavMeshAgent))).stoppingDistance = 1;
							((NavMeshAgent)GetComponent(typeof(NavMeshAgent))).destination = Target.transform.position;
						}
						// A long-range shot needs a distance under 34 and a last hit between 2 and
						// 5 s ago. For example, a hit at t=10 allows such shots only from t=12 to
						// t=15.
						if (!(UnityEngine.Vector3.Distance(Target.transform.position, transform.position) >= 34) && !((Time.time - 5) >= lastHit)
						&& attackReady && !((Time.time - lastHit) <= 2))
						{
							attackReady = false;
							StartCoroutine_Auto(Attack());
						}
					}
				}
				else
				{
					((NavMeshAgent)GetComponent(typeof(NavMeshAgent))).stoppingDistance = 1;
					((NavMeshAgent)GetComponent(typeof(NavMeshAgent))).destination = Target.transform.position;
				}
			else
			{
				// The wander point lies within 10 units of the world origin, not of the tank, and
				// is re-picked every frame.
				randomMovement = UnityEngine.Random.insideUnitSphere * 10;
				((NavMeshAgent)GetComponent(typeof(NavMeshAgent))).destination = randomMovement;
			}
			// Yields one frame per loop iteration.
			yield return null;
		}
	}
	public bool CanSeePlayer()
	{
		RaycastHit hit = default(RaycastHit);
		Vector3 direction = Target.transform.position - transform.position;
		// Vector3.Angle returns 0–180, so the angle test passes for every direction except exactly
		// behind. Sight in practice means the 35-unit ray's first hit is tagged Player.
		if (UnityEngine.Vector3.Angle(direction, transform.forward) < 180 && Physics.Raycast(transform.position, direction, out hit, 35) && hit.transform.tag == "Player")
		{
			Debug.DrawLine(transform.position, hit.point);
			return true;
		}
		else
		{
			return false;
		}
	}
	public IEnumerator Attack()
	{
		shootPos.LookAt(Target.transform.position);
		// Slerp moves the aim a fraction inacuracy of the way toward a random direction, so 0.01
		// gives a 1% deviation.
		Vector3 direction = UnityEngine.Vector3.Slerp(shootPos.TransformDirection(UnityEngine.Vector3.forward), UnityEngine.Random.onUnitSphere, inacuracy);
		RaycastHit hit = default(RaycastHit);
		// The projectile is spawned along shootPos.rotation whether or not the ray hits, and it
		// does not follow the deviated direction.
		GameObject bullet = (GameObject)Instantiate(projectile, shootPos.position, shootPos.rotation);
		if (Physics.Raycast(shootPos.position, direction, out hit, 50))
		{
			Quaternion surfaceRotation = Quaternion.FromToRotation(UnityEngine.Vector3.up, hit.normal);
			// lifeTime = hit distance / bullet speed, so the bullet expires at the impact point.
			// For example, 20 units at speed 40 gives 0.5 s.
			RuntimeServices.SetProperty(bullet.GetComponent("SimpleBullet"), "lifeTime", RuntimeServices.InvokeBinaryOperator("op_Division", hit.distance, UnityRuntimeServices.GetProperty(bullet.GetComponent("SimpleBullet"), "speed")));
			audio.PlayOneShot(attackSound);
			if (animation["Attack"])
				animation.CrossFade("Attack", 0.1F);
			if (bullet)
				yield return new WaitForSeconds(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(bullet.GetComponent("SimpleBullet"), "lifeTime")));
			if (hit.collider.transform.CompareTag("Player"))
			{
				Instantiate(BloodEmitter, hit.point + hit.normal * 0.001F, surfaceRotation);
				hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			// On a miss the bullet simply lives 3 s.
			RuntimeServices.SetProperty(bullet.GetComponent("SimpleBullet"), "lifeTime", 3);
		}
		// After a cooldown, attackReady lets Charge start the next Attack.
		yield return new WaitForSeconds(UnityEngine.Random.Range(attackRate, attackRate * 2));
		attackReady = true;
	}
	public void ApplyDamage(float damage)
	{
		// The guard stops hits after death from calling Detonate again, because Destroy only takes
		// effect after the frame ends.
		if (!(hitPoints > 0))
			return;
		// The 0.25, 1, 2 and 5 second windows count from the moment the hit landed.
		lastHit = Time.time;
		if (damageShieldParticle && damageShieldParticle.activeSelf == false)
			damageShieldParticle.SetActive(true);
		// The tank flees to a random point within 10 units of its own position.
		randomMovement = UnityEngine.Random.insideUnitSphere * 10 + transform.position;
		((NavMeshAgent)GetComponent(typeof(NavMeshAgent))).destination = randomMovement;
		hitPoints = hitPoints - damage;
		// The reaction plays only when the hit exceeds a third of the remaining HP. With 150 HP, a
		// 40 hit leaves 110 and 40 > 36.7, so it reacts. A 30 hit leaves 120 and 30 ≤ 40, so it
		// does not.
		if (!(damage <= (hitPoints / 3)))
			if (animation["Take Damage"])
			{
				RaycastHit hit = new RaycastHit();
				int layerMask = 17;
				if (bloodSplatter)
				{
					// The ray casts 4 units down for ground. Surfaces tagged Player, Tower, Enemy
					// or HeadShot get no splatter.
					if (Physics.Raycast(transform.position, UnityEngine.Vector3.down, out hit, 4, layerMask))
					{
						float scale = UnityEngine.Random.Range(0.7F, 1.4F);
						if (!hit.collider.transform.CompareTag("Player") && !hit.collider.transform.CompareTag("Tower") && !hit.collider.transform.CompareTag("Enemy") && !hit.collider.transform.CompareTag("HeadShot"))
						{
							Quaternion surfaceRotation = Quaternion.FromToRotation(UnityEngine.Vector3.up, hit.normal);
							// The decal is lifted slightly along the normal and given a random yaw
							// and a scale of 0.7–1.4.
							GameObject splat = (GameObject)Instantiate(bloodSplatter, hit.point + hit.normal * 0.03F, surfaceRotation);
							int rotation = UnityEngine.Random.Range(0, 360);
							Vector3 eulerAngles = splat.transform.eulerAngles;
							eulerAngles.y = rotation;
							splat.transform.eulerAngles = eulerAngles;
							splat.transform.localScale = new Vector3(scale, scale, scale);
						}
					}
				}
				// It is a 50/50 choice between the clips. The second plays only if it exists, and
				// otherwise nothing plays.
				if (UnityEngine.Random.Range(0, 100) < 50)
					animation.CrossFade("Take Damage", 0.15F);
				else
					if (animation["Take Damage2"])
						animation.CrossFade("Take Damage2", 0.15F);
			}
		((NavMeshAgent)GetComponent(typeof(NavMeshAgent))).speed = 2;
		if (!(hitPoints > 0))
			Detonate("Player");
	}
	/// <summary>
	/// This damage path subtracts HP only, with no lastHit, fleeing or effects, and a kill is
	/// credited as "other".
	/// </summary>
	public void ApplyDamage2(float damage)
	{
		if (!(hitPoints > 0))
			return;
		hitPoints = hitPoints - damage;
		if (!(hitPoints > 0))
			Detonate("other");
	}
	public void Detonate(string killer)
	{
		// The integer Range excludes 100, so the value is 0–99 and the test against 1 gives a 1%
		// prize chance.
		int randomprize = UnityEngine.Random.Range(0, 100);
		RaycastHit hit = new RaycastHit();
		int layerMask = 17;
		if (bloodSplatter)
		{
			if (Physics.Raycast(transform.position, UnityEngine.Vector3.down, out hit, 4, layerMask))
			{
				float scale = UnityEngine.Random.Range(0.7F, 1.4F);
				if (!hit.collider.transform.CompareTag("Player") && !hit.collider.transform.CompareTag("Tower") && !hit.collider.transform.CompareTag("Enemy") && !hit.collider.transform.CompareTag("HeadShot"))
				{
					Quaternion surfaceRotation = Quaternion.FromToRotation(UnityEngine.Vector3.up, hit.normal);
					GameObject splat = (GameObject)Instantiate(bloodSplatter, hit.point + hit.normal * 0.05F, surfaceRotation);
					int rotation = UnityEngine.Random.Range(0, 360);
					Vector3 eulerAngles = splat.transform.eulerAngles;
					eulerAngles.y = rotation;
					splat.transform.eulerAngles = eulerAngles;
					splat.transform.localScale = new Vector3(scale, scale, scale);
				}
			}
		}
		if (killer == "Player")
		{
			// Rewards are read and written by name on the Player's components, so Player must have
			// been found in Start.
			RuntimeServices.SetProperty(Player.GetComponent("InventorySystem"), "playerCredits", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(Player.GetComponent("InventorySystem"), "playerCredits"), creditReward));
			RuntimeServices.SetProperty(Player.GetComponent("AchievementStats"), "Experiance", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(Player.GetComponent("AchievementStats"), "Experiance"), xpReward));
			UnityRuntimeServices.Invoke(Player.GetComponent("AchievementStats"), "addKill", new object[] { "Player" }, typeof(MonoBehaviour));
			if (specialPrize && randomprize < 1)
			{
				Transform brokentankprize = (Transform)Instantiate(specialPrize, transform.position, transform.rotation);
				CopyTransformsRecurse(transform, brokentankprize);
			}
		}
		else
		{
			// Kills by other sources pay a fixed 15 credits and 5 experience.
			RuntimeServices.SetProperty(Player.GetComponent("InventorySystem"), "playerCredits", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(Player.GetComponent("InventorySystem"), "playerCredits"), 15));
			RuntimeServices.SetProperty(Player.GetComponent("AchievementStats"), "Experiance", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(Player.GetComponent("AchievementStats"), "Experiance"), 5));
			UnityRuntimeServices.Invoke(Player.GetComponent("AchievementStats"), "addKill", new object[] { "Other" }, typeof(MonoBehaviour));
		}
		// Destroy is deferred, so transform is still readable for the replacement below.
		Destroy(gameObject);
		Transform head = null;
		if (dieSound)
		{
			AudioSource.PlayClipAtPoint(dieSound, transform.position);
		}
		if (deadReplacement)
		{
			Transform deadBody = (Transform)Instantiate(deadReplacement, transform.position, transform.rotation);
			deadBody.localScale = new Vector3(randomScale, randomScale, randomScale);
			// For a player kill, the force pushes the head away from the player with a random
			// magnitude between headShotForce and twice it.
			if (!string.IsNullOrEmpty(headLocation) && killer == "Player" && deadBody.Find(headLocation))
			{
				head = deadBody.Find(headLocation);
				Vector3 headforce = head.transform.position - Player.transform.position;
				if (headshotted)
					head.rigidbody.AddForceAtPosition(headforce * UnityEngine.Random.Range(headShotForce, headShotForce * 2), transform.position);
			}
			// The dead body takes the tank's pose, including the turret's current rotation.
			CopyTransformsRecurse(transform, deadBody);
		}
	}
	public void RotateTowardsYOnly(Vector3 targetPos)
	{
		// The target is flattened to the turret's height so that the turret only turns about Y.
		targetPos.y = turret.position.y;
		turret.LookAt(targetPos);
	}
	public void RotateTowardsYOnly1(Vector3 targetPos1)
	{
		targetPos1.y = turret.transform.position.y;
		turret.LookAt(targetPos1);
	}
	/// <summary>
	/// This copies world position and rotation, then recurses into each dst child that has a
	/// same-named child under src. Unmatched children keep their prefab pose.
	/// </summary>
	public void CopyTransformsRecurse(Transform src, Transform dst)
	{
		dst.position = src.position;
		dst.rotation = src.rotation;
		foreach (Transform child in dst)
		{
			Transform curSrc = src.Find(child.name);
			if (curSrc)
			{
				CopyTransformsRecurse(curSrc, child);
			}
		}
	}
}
