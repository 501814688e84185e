/*
 * Enemy AI that hunts a target, which defaults to the object tagged "Player". It chases the target
 * with a NavMeshAgent, strafes around random nearby points, fires at the target, regenerates
 * health and, when killed, pays out rewards and leaves a posed replacement. Start sets a random
 * size, the target and a first wander point, then runs StateMachine, which acts on `state` once
 * per frame. StateLogic chooses `state` from sight and distance and expects to run every 0.05 s,
 * as Main schedules it. `lastHit` is shared by several methods: it blocks attacks for 2 s after a
 * hit and regeneration for 5 s.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AIAnimation))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(NavMeshAgent))]
public class AiZapper_Attack : MonoBehaviour
{
    public Transform Target;
    public Transform seeingView;
    private GameObject Player;
    public float canSeeRange = 20;
    public float inacuracy = 0.01f;
    public float damage = 10;
    public float attackRate = 0.25f;
    public float attackDistance = 3f;
    public Transform shootPos;
    public GameObject projectile;
    public GameObject bulletEmitter;
    public AudioClip attackSound;
    /// <summary>
    /// Goes down through ApplyDamage and ApplyDamage2 and up through RegenerateHealth; at 0 or
    /// below, both damage methods ignore further hits.
    /// </summary>
    public int hitPoints = 1000;
    public int maximumHitPoints = 1000;
    public int xpReward = 0;
    public int creditReward = 0;
    public GameObject damageShieldParticle;
    public GameObject deadReplacement;
    public GameObject bloodSplatter;
    public GameObject specialPrize;
    public AudioClip dieSound;
    public string headLocation = "";
    private float headShotForce = 0.0f;
    private bool headshotted = false;
    /// <summary>
    /// Uniform scale between 0.85 and 1, set in Start and reused so the dead replacement matches
    /// the living body's size.
    /// </summary>
    private float randomScale = 0;
    /// <summary>
    /// Whole seconds, truncated from Time.time by ChooseNextDestination.
    /// </summary>
    private int lastPatrolTime = 0;
    /// <summary>
    /// Time of the last hit, truncated to whole seconds; compared against 2 s for attacking and 5 s
    /// for regeneration.
    /// </summary>
    private int lastHit = 0;
    private int lastDodge = 2;
    public float wanderRadius = 10f;
    public float wanderPauseMin = 2f;
    public float wanderPauseMax = 6f;
    /// <summary>
    /// Current wander point, shared by ChooseNextDestination, RandomMovement and the strafe choice
    /// in StateLogic.
    /// </summary>
    private Vector3 randomMovement;
    private Vector3 previousPosition;
    public aiZapperState state;
    public virtual IEnumerator Start()
    {
        randomScale = UnityEngine.Random.Range(0.85f, 1f);
        Player = GameObject.FindWithTag("Player");
        transform.localScale = new Vector3(randomScale, randomScale, randomScale);
        if (Target == null && Player != null)
            Target = Player.transform;
        ChooseNextDestination();
        yield return StartCoroutine(StateMachine());
    }

    public virtual void StateLogic()
    {
        // Speed is measured from how far the transform moved since the previous call, 0.05 s ago,
        // and passed on to any SetSpeed receivers.
        Vector3 moved = (transform.position - previousPosition);
        float speed = (moved.magnitude / 0.05f);
        previousPosition = transform.position;
        float dist = Vector3.Distance(Target.position, transform.position);

        SendMessage("SetSpeed", speed);

        // The agent turns the body only while seeking; in every other state RotateTowardsYOnly
        // keeps the enemy facing the target.
        if (state == aiZapperState.Seek)
            GetComponent<NavMeshAgent>().updateRotation = true;
        else
            GetComponent<NavMeshAgent>().updateRotation = false;

        // If the target is within sight and the enemy is not shooting then we want to check if the enemy is aiming toward the target
        if (CanSeeTarget())
        {
            RotateTowardsYOnly(Target.transform.position);

            // Decide if we want to strafe left or right
            Vector3 localDestination = transform.InverseTransformPoint(randomMovement);
            // Within 30° of straight ahead the normal walk plays; otherwise the sign of the
            // point's local x picks a side. Example: a point directly to the left is 90° off with
            // negative x, giving "StrafeL".
            if (!(Vector3.Angle(randomMovement - transform.position, transform.forward) <= 30))
            {
                if (localDestination.x < 0)
                {
                    GetComponent<AIAnimation>().animationWalk = "StrafeL";
                }
                else if (localDestination.x > 0)
                {
                    GetComponent<AIAnimation>().animationWalk = "Strafe";
                }
                else 
                {
                    GetComponent<AIAnimation>().animationWalk = "Walk";
                }
            }
            else
            {
                GetComponent<AIAnimation>().animationWalk = "Walk";
            }

            // If the target is still within sight after that check then we want to do the random movement and shoot at the target
            if (CanSeeTarget())
            {
                RotateTowardsYOnly(Target.transform.position);

                if (dist > attackDistance)
                {
                    state = aiZapperState.Seek;
                }
                else
                {
                    // Within attack range, attacking waits until more than 2 s after the last hit;
                    // until then the current state is kept.
                    if (Time.time - lastHit > 2)
                        state = aiZapperState.Attack;
                }

                // A new RandomMovement coroutine is started on every visible tick, so the agent
                // keeps heading for the wander point while fighting.
                StartCoroutine(RandomMovement());
            }
        }
        else
        {            
            state = aiZapperState.Seek;

            // Out of sight but within attack range, the enemy still turns toward the target.
            if (dist <= attackDistance)
            {
                RotateTowardsYOnly(Target.transform.position);
            }
        }
        
        // If the enemy hasn't been hit for 5 seconds and is hurt, regenerate a third of its health per second
        if (Time.time - lastHit > 5 && hitPoints < maximumHitPoints)
        {
            // damageShieldParticle is used on every tick, so it must be assigned.
            damageShieldParticle.SetActive(true);

            RegenerateHealth();            
        }
        else
        {
            damageShieldParticle.SetActive(false);
        }

        if (animation["Aim"])
            animation.CrossFade("Aim");
    }

    /// <summary>
    /// Loops for the object's lifetime, acting on one state per frame. Seek and RandomMovement
    /// return at once. Attack is awaited, including its cooldown, which spaces out the shots. Die
    /// does nothing, which stops all behaviour until the object is destroyed.
    /// </summary>
    public virtual IEnumerator StateMachine()
    {
        while (true)
        {
            switch (state)
            {
                case aiZapperState.Seek:
                    Seek();
                    break;

                case aiZapperState.RandomMovement:
                    StartCoroutine(RandomMovement());
                    break;

                case aiZapperState.Attack:
                    yield return StartCoroutine(Attack());
                    break;

                case aiZapperState.Die:

                    break;
            }
            yield return null;
        }
    }

    //--------------------------//
    //       Seek               //
    //--------------------------//
    public virtual void Seek()
    {
        GetComponent<AIAnimation>().animationWalk = "Walk";
        // Set again every frame while seeking, so the agent follows a moving target.
        GetComponent<NavMeshAgent>().destination = Target.transform.position;
    }

    //--------------------------//
    //    Random Movement       //
    //--------------------------//
    public virtual void ChooseNextDestination()
    {
        lastPatrolTime = (int)Time.time;
        // A random point within wanderRadius of the current position; the height is then replaced
        // with one unit above the enemy.
        randomMovement = UnityEngine.Random.insideUnitSphere * wanderRadius + transform.position;
        randomMovement.y = transform.position.y + 1;
    }

    /// <summary>
    /// Runs only while alive. Within 1 unit of the point it pauses 0.5–2 s and picks a new one;
    /// otherwise it picks a new one once enough time has passed.
    /// </summary>
    public virtual IEnumerator RandomMovement()
    {
        if (hitPoints > 0)
        {
            GetComponent<NavMeshAgent>().destination = randomMovement;

            if ((randomMovement - transform.position).magnitude < 1)
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2f));
                ChooseNextDestination();
            }
            else
            {
                // Because lastPatrolTime is truncated, the real wait is shorter. Example: a point
                // chosen at 5.9 s stores 5, so a new point comes after 7.1 s, only 1.2 s later.
                if (Time.time - lastPatrolTime > 2.1f)
                    ChooseNextDestination();
            }
        }
    }

    public virtual IEnumerator Attack()
    {
        Quaternion rotation = new Quaternion();

        /* Our direction will be forward, we will use inaccuracy as the range for our slerp. Slerp is a vector interpolator.
             * For inaccuracy being 0 the vector will look directly forward. For inaccuracy being 1 it will look in any location and everywhere within
             * one unit from the target.
             * */
        shootPos.LookAt(Target.transform.position);
        // Blends toward a random direction by inacuracy; at 0.01 the shot is 1% of the way from
        // straight at the target toward a random direction.
        Vector3 direction = Vector3.Slerp(shootPos.TransformDirection(Vector3.forward), UnityEngine.Random.onUnitSphere, inacuracy);

        RaycastHit hit = new RaycastHit();
        // The pooled projectile only shows the shot, flying along shootPos's rotation. Whether it
        // hits is decided by the raycast below.
        GameObject bullet = ObjectPoolManager.CreatePooled(projectile, shootPos.position, shootPos.rotation) as GameObject;

        audio.PlayOneShot(attackSound);

        if (animation["Attack"])
            animation.CrossFade("Attack", 0.1f);

        // Reaches 35 units. Damage is dealt only beyond 5 units, so hits closer than that deal
        // none.
        if (Physics.Raycast(shootPos.position, direction, out hit, 35))
        {
            rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);

            if (hit.distance > 5)
            {
                // Reduce the bullet's lifetime based on where it would have hit
                if (bullet.GetComponent<SimpleBullet>().lifeTime != 0)
                {
                    // Lifetime becomes travel time to the hit point. Example: 20 units at speed
                    // 100 gives 0.2 s, and the wait below delays the damage by that long so it
                    // lands when the bullet would arrive.
                    bullet.GetComponent<SimpleBullet>().lifeTime = hit.distance / bullet.GetComponent<SimpleBullet>().speed;
                    yield return new WaitForSeconds(bullet.GetComponent<SimpleBullet>().lifeTime);
                }

                //deales damage to the target
                if (hit.collider && hit.collider.transform == Target)
                    hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            // Give the bullet a fixed lifetime when nothing was hit
            if (bullet.GetComponent<SimpleBullet>().lifeTime != 0)
                bullet.GetComponent<SimpleBullet>().lifeTime = 4;
        }

        //this instatiates the bullet emitter object at the point the bullet hits
        if (hit.collider)
            ObjectPoolManager.CreatePooled(bulletEmitter, hit.point + hit.normal * 0.001f, rotation);

        // Cooldown is random between attackRate and twice that, e.g. 0.25–0.5 s for the default.
        yield return new WaitForSeconds(UnityEngine.Random.Range(attackRate, attackRate * 2));
    }

    public virtual void ApplyDamage(float damage)
    {
        if (hitPoints <= 0)
            return;

        lastHit = (int)Time.time;

        // Being hit sends the enemy toward its wander point.
        StartCoroutine(RandomMovement());

        hitPoints = (int)(hitPoints - damage);

        // Uses the remaining hit points and integer division. Example: 1000 hit points and 400
        // damage leave 600; since 400 > 200, blood is spawned. 10 damage leaves 990; since 10 is
        // not more than 330, no blood.
        if (damage > hitPoints / 3)
        {
            RaycastHit hit = new RaycastHit();

            // Raycasts only against layers 0 and 4 (Default and Water).
            int layermask = (1 << 4) | (1 << 0);

            if (bloodSplatter)
            {
                if (Physics.Raycast(transform.position, Vector3.down, out hit, 4, layermask))
                {
                    float randomSplatterScale = UnityEngine.Random.Range(0.7f, 1.4f);
                    // Skips character colliders so the splatter lands only on the ground beneath.
                    if (!(hit.collider.transform.CompareTag("Player") || hit.collider.transform.CompareTag("Enemy") || hit.collider.transform.CompareTag("HeadShot")))
                    {
                        Quaternion rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);

                        var go = ObjectPoolManager.CreatePooled(bloodSplatter, hit.point + hit.normal * 0.03f, rotation) as GameObject;

                        go.transform.eulerAngles = new Vector3(go.transform.eulerAngles.x, UnityEngine.Random.Range(0, 360), go.transform.eulerAngles.z);
                        go.transform.localScale = new Vector3(randomSplatterScale, randomSplatterScale, randomSplatterScale);
                    }
                }
            }
        }

        // Even chance of each reaction; the second plays only if the "Take Damage2" clip exists.
        if (UnityEngine.Random.Range(0, 100) < 50)
            animation.CrossFade("Take Damage", 0.15f);
        else if (animation["Take Damage2"])
            animation.CrossFade("Take Damage2", 0.15f);

        // Damage through this method is credited to the player and pays full rewards.
        if (hitPoints <= 0)
            Die("Player");
    }

    /// <summary>
    /// A silent damage path with no blood, animation or wander. A kill through it pays reduced
    /// rewards.
    /// </summary>
    public virtual void ApplyDamage2(float damage)
    {
        if (hitPoints <= 0)
            return;

        lastHit = (int)Time.time;
        hitPoints = (int)(hitPoints - damage);

        if (hitPoints <= 0)
            Die("Other");
    }

    public virtual void RegenerateHealth()
    {
        if (Time.time - lastHit > 5)
        {
            // Called every 0.05 s: a third of maximumHitPoints per second, rounded up to whole hit
            // points. Example: 1000 adds 17 per call.
            hitPoints = hitPoints + Mathf.CeilToInt(maximumHitPoints / 3f * 0.05f);
            // Clamping stops the last step from going past maximumHitPoints.
            hitPoints = Mathf.Clamp(hitPoints, 0, maximumHitPoints);
        }
    }

    public virtual void Die(string killer)
    {
        // An integer from 0 to 99; the special prize below requires 0, a 1% chance.
        var randSpecial = UnityEngine.Random.Range(0, 100);

        RaycastHit hit = new RaycastHit();
        int layermask = (1 << 4) | (1 << 0);

        // The Die state makes StateMachine do nothing from now on.
        state = aiZapperState.Die;

        if (bloodSplatter)
        {
            if (Physics.Raycast(transform.position, Vector3.down, out hit, 4, layermask))
            {
                float randomSplatterScale = UnityEngine.Random.Range(0.7f, 1.4f);

                if (!(hit.collider.transform.CompareTag("Player") || hit.collider.transform.CompareTag("Enemy") || hit.collider.transform.CompareTag("HeadShot")))
                {
                    Quaternion rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);

                    var go = ObjectPoolManager.CreatePooled(bloodSplatter, hit.point + hit.normal * 0.05f, rotation) as GameObject;

                    go.transform.eulerAngles = new Vector3(go.transform.eulerAngles.x, UnityEngine.Random.Range(0, 360), go.transform.eulerAngles.z);
                    go.transform.localScale = new Vector3(randomSplatterScale, randomSplatterScale, randomSplatterScale);
                }
            }
        }

        if (killer == "Player")
        {
            Player.GetComponent<InventorySystem>().playerCredits += creditReward;
            Player.GetComponent<AchievementStats>().Experiance += xpReward;
            Player.GetComponent<AchievementStats>().addKill("Player");

            if (specialPrize && randSpecial < 1)
            {
                var go = ObjectPoolManager.CreatePooled(specialPrize, transform.position, transform.rotation) as GameObject;
                CopyTransformsRecurse(transform, go.transform);
            }
        }

        if (killer == "Other")
        {
            // Rewards for other kills are divided by 2.5; for example, 10 becomes 4.
            Player.GetComponent<InventorySystem>().playerCredits += creditReward / 2.5f;
            Player.GetComponent<AchievementStats>().Experiance += xpReward / 2.5f;
            Player.GetComponent<AchievementStats>().addKill("Other");
        }

        // Destroy is carried out after the current frame, so the code below can still read this
        // transform.
        Destroy(gameObject);

        Transform head = null;

        if (dieSound)
            AudioSource.PlayClipAtPoint(dieSound, transform.position);

        if (deadReplacement)
        {
            var go = ObjectPoolManager.CreatePooled(deadReplacement, transform.position, Quaternion.identity) as GameObject;
            go.transform.localScale = new Vector3(randomScale, randomScale, randomScale);

            // The head is pushed only if headLocation names a child of the replacement, the player
            // made the kill, and headshotted is set.
            if (!string.IsNullOrEmpty(headLocation) && killer == "Player" && go.transform.Find(headLocation))
            {
                head = go.transform.Find(headLocation);
                Vector3 dir = head.transform.position - Player.transform.position;

                if (headshotted)
                    head.GetComponent<Rigidbody>().AddForceAtPosition(dir * UnityEngine.Random.Range(headShotForce, headShotForce * 2), transform.position);
            }

            // Poses the replacement's bones to match the living body's current pose.
            CopyTransformsRecurse(transform, go.transform);
        }
    }

    /// <summary>
    /// Requires all three: the target is within 70° of seeingView's forward, a ray within
    /// canSeeRange hits something, and what it hits is the Target itself.
    /// </summary>
    public virtual bool CanSeeTarget()
    {
        float dist = Vector3.Distance(transform.position, Target.transform.position);
        RaycastHit hit = new RaycastHit();

        Vector3 direction;

        // For the player, sight is aimed at the main camera rather than the player object's
        // position.
        if (Target.transform.tag == "Player") direction = Camera.main.transform.position - seeingView.transform.position;
        else direction = Target.transform.position - seeingView.transform.position;

        return (!(Vector3.Angle(direction, seeingView.transform.forward) >= 70) &&
            Physics.Raycast(seeingView.transform.position, direction, out hit, canSeeRange) &&
            hit.transform == Target);
    }

    public virtual void RotateTowardsYOnly(Vector3 targetPos)
    {
        // Flattening the height limits the turn to yaw.
        targetPos.y = transform.position.y;

        Quaternion rotation = Quaternion.LookRotation(targetPos - transform.position);

        // Eases toward the target direction instead of snapping; the step grows with
        // Time.deltaTime.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 8);

        if (animation["Aim"])
            animation.CrossFade("Aim");
    }

    /// <summary>
    /// Walks the destination's hierarchy and matches each child by name among the source's direct
    /// children; unmatched children and their subtrees keep their pose.
    /// </summary>
    public virtual void CopyTransformsRecurse(Transform src, Transform dst)
    {
        dst.position = src.position;
        dst.rotation = src.rotation;

        foreach (Transform child in dst)
        {
            var curSrc = src.Find(child.name);

            if (curSrc)
                CopyTransformsRecurse(curSrc, child);
        }
    }

    public virtual void Main()
    {
        // Call StateLogic every 0.05 seconds, starting now (0.0f)
        InvokeRepeating("StateLogic", 0.0f, 0.05f);
    }
}
