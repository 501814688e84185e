/// <summary>
/// Drives a first-person player on a CharacterController: each Update reads cInput axes, chooses
/// walking, sprinting, sliding or jumping while grounded, applies gravity and optional air control
/// while airborne, carries the player along a platform recorded by OnControllerColliderHit, then
/// calls Move and keeps whether that move touched ground. LateUpdate regenerates health and sprint
/// energy and resizes the health bar. ApplyDamage and ApplyDamage2 lower hitPoints, shake the
/// camera and play rate-limited pain sounds; below zero they either spend a teleport charge on
/// Spawn or run Die, which after four seconds respawns and restores weapons or ends the game. Start
/// must run first, since it caches the controller, second audio source and weapon objects the other
/// methods use.
/// </summary>
[System.Serializable]
[UnityEngine.RequireComponent(typeof(PlayerAttributes))]
[UnityEngine.RequireComponent(typeof(UnityEngine.CharacterController))]
[UnityEngine.RequireComponent(typeof(InventorySystem))]
[UnityEngine.RequireComponent(typeof(MouseLook))]
[UnityEngine.RequireComponent(typeof(AchievementStats))]
[UnityEngine.RequireComponent(typeof(FadeInOut))]
[UnityEngine.RequireComponent(typeof(UnityEngine.AudioSource))]
public class Player : UnityEngine.MonoBehaviour {
    public AchievementManagerScript achievementManagerScript;
    public UnityEngine.GameObject gameManager;
    public UnityEngine.Transform[] spawnPoints;
    public UnityEngine.GameObject PlayerWeapons;
    /// <summary>
    /// Held as object and cast to PlayerAttributes each time Update checks the sprint conditions.
    /// </summary>
    public object playerAttributes;
    public float superJumpHeight = 15;
    public float jumpHeight = 8;
    /// <summary>
    /// With defaults, walking speed is normalSpeed - 1 = 4.5, sprint ramps up past maxSpeed, and
    /// aiming slows down to just below crouchSpeed.
    /// </summary>
    private float normalSpeed = 5.5f;
    private float maxSpeed = 7;
    private float crouchSpeed = 3;
    private UnityEngine.AudioSource secondaryAudioSource;
    public UnityEngine.AudioClip[] walkSoundsDirt;
    public UnityEngine.AudioClip[] walkSoundsConcrete;
    public UnityEngine.AudioClip superJumpSound;
    public UnityEngine.AudioClip painLittle;
    public UnityEngine.AudioClip painBig;
    public UnityEngine.AudioClip die;
    public UnityEngine.AudioClip spawn;
    public UnityEngine.GUITexture energyGUI;
    /// <summary>
    /// Spawn consumes one charge whenever at least one is held; a damage call that drops hitPoints
    /// below zero respawns at full health instead of dying while a charge remains.
    /// </summary>
    private int teleportCharges = 0;

    /// <summary>
    /// Dropping strictly below zero triggers death or a teleport respawn; exactly zero survives and
    /// can regenerate.
    /// </summary>
    internal float hitPoints = 100;
    internal float maximumHitPoints = 100;
    /// <summary>
    /// Sprint stamina: drains 8 per second while sprinting and refills at energyRegenerateSpeed, so
    /// with 25 max a full sprint lasts about 3.1 s and a full refill takes about 6.25 s.
    /// </summary>
    private float playerEnergy = 25;
    private float maxPlayerEnergy = 25;
    private float energyRegenerateSpeed = 4;
    private float healthLeft = 100;
    /// <summary>
    /// Seconds PlayStepSounds waits after each footstep: 0.25 sprinting, 0.4 walking, 0.8 while
    /// aiming.
    /// </summary>
    private float audioStepLength = 0.4f;
    private float pushPower = 2;
    private float airTime;
    /// <summary>
    /// Time.time truncated to whole seconds; RegenerateHealth waits until more than 4 s past this
    /// value.
    /// </summary>
    private int lastHit = 10;

    /// <summary>
    /// Refreshed on every Electricuted call; LateUpdate ends the effect once more than 1 s has
    /// passed since the last one.
    /// </summary>
    private int lastElectricuted = 10;
    /// <summary>
    /// Time before which no new pain sound plays.
    /// </summary>
    private float gotHitTimer = -1;
    /// <summary>
    /// Surface tag from the latest downward ray in PlayStepSounds; chooses between the dirt and
    /// concrete clip sets.
    /// </summary>
    private string Ground = "Snow";
    public bool allowRespawn;


    public bool moveable = true;
    private bool Jumped;
    internal bool Sprinting;
    private bool Crouching;
    private bool dieing;
    /// <summary>
    /// Shake amplitude in quaternion units, halved each cycle by decreasePercentage; at shakeSpeed
    /// 40 one sine cycle lasts 2π/40 ≈ 0.157 s, and numberOfShakes gives the count of cycles.
    /// </summary>
    private float startingShakeDistance = 0.05f;
    private float decreasePercentage = 0.5f;
    private float shakeSpeed = 40;
    private int numberOfShakes = 1;
    /// <summary>
    /// Camera rotation x component captured by the first of any overlapping CameraShake coroutines.
    /// </summary>
    private float originalPosition;
    /// <summary>
    /// Count of CameraShake coroutines in progress.
    /// </summary>
    private int shakesRunning;
    // If true, diagonal speed will be limited to the speed on the x-z axes.
    private bool limitDiagonalSpeed = true;
    // If checked, toggles run by pressing Sprint once. If not, hold to toggle run.
    private bool toggleRun;
    // The Y position is recorded when a fall starts. When the difference from fall start level and transform.position.y exceeds this threshold, apply damage
    private float fallingDamageThreshold = 5;
    // If checked, player will slide down when standing on object which has too steep angle (see slideLimit).
    private bool slideWhenOverSlopeLimit = true;
    // If checked and the player is on an object tagged "Slide", he will slide down it regardless of the slope limit.
    private bool slideOnTaggedObjects;
    public float slideSpeed = 5;
    // If checked, the player can change direction while in the air.
    public bool airControl;
    // This stops the character from sliding down when he's on a small hill. Increase the value for more control.
    public float antiBumpFactor = .75f;
    /// <summary>
    /// Units per second squared taken from moveDirection.y on each airborne frame.
    /// </summary>
    public float gravity = 20;
    // How many times the player can jump per button press.
    public int antiBunnyHopFactor = 1;
    public UnityEngine.AudioClip fallDamage;
    /// <summary>
    /// Persists between frames so airborne frames keep horizontal velocity and gravity accumulates.
    /// </summary>
    private UnityEngine.Vector3 moveDirection = UnityEngine.Vector3.zero;
    /// <summary>
    /// From CollisionFlags.Below of the last Move; the next Update branches on it.
    /// </summary>
    internal bool grounded;
    private UnityEngine.CharacterController controller;
    private UnityEngine.Transform myTransform;
    internal float speed;
    public bool canMove = true;
    /// <summary>
    /// Shared by the slope raycasts in Update; the Slide tag check reads its collider.
    /// </summary>
    private UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();
    /// <summary>
    /// Height recorded on the first airborne frame; landing compares against it for fall damage.
    /// </summary>
    private float fallStartLevel;
    private bool falling;
    private float slideLimit;
    private float rayDistance;
    private UnityEngine.Vector3 contactPoint;
    private bool playerControl;
    /// <summary>
    /// Counts frames with Jump released; a jump needs it to reach antiBunnyHopFactor and resets it,
    /// so with the default of 1 holding Jump gives a single jump per press.
    /// </summary>
    private int jumpTimer;
    public float walkSpeed = 5.5f;
    public float runSpeed = 7;
    public float jumpSpeed = 8;
    private float fallDistance;
    /// <summary>
    /// Set by OnControllerColliderHit during Move and cleared before each Move, so after Move it is
    /// non-null only if that move landed on a surface.
    /// </summary>
    private UnityEngine.Transform activePlatform;
    /// <summary>
    /// Player position in world and platform-local space plus matching rotations, saved after Move
    /// so the next frame can apply how far the platform moved and turned.
    /// </summary>
    private UnityEngine.Vector3 activeGlobalPlatformPoint;
    private UnityEngine.Vector3 activeLocalPlatformPoint;
    private UnityEngine.Quaternion activeGlobalPlatformRotation;
    private UnityEngine.Quaternion activeLocalPlatformRotation;
    private float sprintTime;
    /// <summary>
    /// Bit 0 only, so the slope raycasts hit only layer 0.
    /// </summary>
    private int layerMask = 1;
    private bool dead;
    public int runFOV = 80;
    public int normalFOV = 70;

    public virtual void Start() {
        lastHit = (int) UnityEngine.Time.time;
        StartCoroutine(PlayStepSounds());
        playerAttributes = GetComponent("PlayerAttributes");
        // Index 1 requires at least two AudioSource components; pain, death and spawn sounds use
        // it while footsteps use the first.
        secondaryAudioSource = (UnityEngine.AudioSource) GetComponents(typeof(UnityEngine.AudioSource))[1];
        // Throws if no object named _AchievementManager exists.
        achievementManagerScript = (AchievementManagerScript) UnityEngine.GameObject.Find("_AchievementManager").GetComponent(typeof(AchievementManagerScript));
        controller = (UnityEngine.CharacterController) GetComponent(typeof(UnityEngine.CharacterController));
        myTransform = transform;
        speed = walkSpeed;
        // Reaches just past the capsule bottom; height 2 and radius 0.5 give 1.5 from the centre.
        rayDistance = controller.height * .5f + controller.radius;
        slideLimit = 35;
        // Starting at the threshold lets the first jump happen at once.
        jumpTimer = antiBunnyHopFactor;
        if (UnityEngine.GameObject.FindWithTag("playerWeapons")) this.PlayerWeapons = UnityEngine.GameObject.FindWithTag("playerWeapons");
        if (UnityEngine.GameObject.Find("_GameManager")) gameManager = UnityEngine.GameObject.Find("_GameManager");
        // Needs secondaryAudioSource and a non-empty spawnPoints, so it must stay after the
        // lookups above.
        Spawn();
        UnityEngine.Physics.IgnoreLayerCollision(2, 11, true);
        UnityEngine.Physics.IgnoreLayerCollision(10, 11, true);
        UnityEngine.Physics.IgnoreLayerCollision(12, 11, true);
        // A saved FOV overrides the default, and the sprint FOV is kept 10 degrees above it.
        if (UnityEngine.Camera.main && UnityEngine.PlayerPrefs.HasKey("normalFOV")) {
            normalFOV = UnityEngine.PlayerPrefs.GetInt("normalFOV");
            runFOV = normalFOV + 10;
            UnityEngine.Camera.main.fieldOfView = normalFOV;
        }
    }

    public virtual void Update() {
        float inputX = cInput.GetAxis("Horizontal");
        float inputY = cInput.GetAxis("Vertical");
        // 0.7071 ≈ 1/√2, so full diagonal input (1, 1) scales to length 1 instead of about 1.41.
        float moveDamping = inputX != 0 && inputY != 0 && limitDiagonalSpeed ? .7071f : 1;
        // A dead player gets no input and canMove stays false until Die restores it.
        if (dead) {
            inputY = 0;
            inputX = 0;
            canMove = false;
        }
        if (grounded) {
            bool sliding = false;
            // Straight down from the centre; if that misses, as at a ledge edge, the fallback
            // casts from 1 unit above the last contact point with unlimited range.
            if (UnityEngine.Physics.Raycast(myTransform.position, -UnityEngine.Vector3.up, out hit, rayDistance, layerMask)) {
                if (UnityEngine.Vector3.Angle(hit.normal, UnityEngine.Vector3.up) > slideLimit) sliding = true;
            } else {
                UnityEngine.Physics.Raycast(contactPoint + UnityEngine.Vector3.up, -UnityEngine.Vector3.up, out hit, UnityEngine.Mathf.Infinity, layerMask);
                if (UnityEngine.Vector3.Angle(hit.normal, UnityEngine.Vector3.up) > slideLimit) sliding = true;
            }
            if (falling) {
                falling = false;
                // Landing 8 units below fallStartLevel exceeds the threshold of 5, so
                // FallingDamageAlert(8) deals round(16) = 16 damage.
                if (myTransform.position.y < fallStartLevel - fallingDamageThreshold) FallingDamageAlert(fallStartLevel - myTransform.position.y);
            }
            if (canMove && !toggleRun) {
                // Sprint needs speed over 2, no jump flag, energy left, the PlayerAttributes
                // sprinting flag, Sprint held, forward input with no strafe, no crouch and no
                // aiming.
                if (!(controller.velocity.magnitude <= 2) && !Jumped && !(playerEnergy <= 0) && ((PlayerAttributes) playerAttributes).sprinting && cInput.GetKey("Sprint") && !(cInput.GetAxis("Vertical") <= 0) && cInput.GetAxis("Horizontal") == 0 && !Crouching && !this.PlayerWeapons.GetComponent<PlayerWeapons>().aiming) {
                    playerEnergy -= 1 * UnityEngine.Time.deltaTime * 8;
                    playerEnergy = UnityEngine.Mathf.Clamp(playerEnergy, 0, maxPlayerEnergy);
                    sprintTime += 1 * UnityEngine.Time.deltaTime;
                    // Adds 1 per frame until speed exceeds maxSpeed; from 4.5 it goes 5.5, 6.5,
                    // 7.5 and stops at 7.5.
                    if (!(speed > maxSpeed)) speed += 1;
                    // Widens FOV by runFOV × 1.4 per second (112 at 80) until it reaches runFOV;
                    // the last step can overshoot.
                    if (UnityEngine.Camera.main && !(UnityEngine.Camera.main.fieldOfView >= runFOV)) UnityEngine.Camera.main.fieldOfView = UnityEngine.Camera.main.fieldOfView + runFOV * UnityEngine.Time.deltaTime * 1.4f;
                    audioStepLength = 0.25f;
                    Sprinting = true;
                }
                else {
                    Sprinting = false;
                    sprintTime = 0;
                    // While aiming, speed drops by 1 per frame while it is at least crouchSpeed:
                    // 4.5, 3.5, 2.5, then stays.
                    if (this.PlayerWeapons.GetComponent<PlayerWeapons>().aiming) {
                        if (!(speed < crouchSpeed)) {
                            speed--;
                            audioStepLength = 0.8f;
                        }
                    }
                    else {
                        speed = normalSpeed - 1;
                        audioStepLength = 0.4f;
                    }
                    // Narrows FOV back at normalFOV × 1.4 per second.
                    if (UnityEngine.Camera.main && !(UnityEngine.Camera.main.fieldOfView <= normalFOV)) UnityEngine.Camera.main.fieldOfView = UnityEngine.Camera.main.fieldOfView - normalFOV * UnityEngine.Time.deltaTime * 1.4f;
                }
            }
            // If sliding (and it's allowed), or if we're on an object tagged "Slide", get a vector pointing down the slope we're on
            if (sliding && slideWhenOverSlopeLimit || slideOnTaggedObjects && hit.collider.transform.CompareTag("Slide")) {
                UnityEngine.Vector3 hitNormal = hit.normal;
                // Negating the normal's y gives a vector with a downhill part; OrthoNormalize
                // makes it unit length and perpendicular to the normal, so it runs along the
                // slope.
                moveDirection = new UnityEngine.Vector3(hitNormal.x, -hitNormal.y, hitNormal.z);
                UnityEngine.Vector3.OrthoNormalize(ref hitNormal, ref moveDirection);
                moveDirection *= slideSpeed;
                // Clearing playerControl stops air control after leaving a slide until a normal
                // grounded frame sets it again.
                playerControl = false;
            }
            else if (canMove) {
                // The small downward y keeps the controller pressed into the ground over bumps;
                // after the speed multiply it becomes 0.75 × speed.
                moveDirection = new UnityEngine.Vector3(inputX * moveDamping, -antiBumpFactor, inputY * moveDamping);
                moveDirection = myTransform.TransformDirection(moveDirection) * speed;
                playerControl = true;
            }
            if (canMove) {
                if (!cInput.GetKey("Jump")) {
                    jumpTimer++;
                }
                else if (jumpTimer >= antiBunnyHopFactor) {
                    // Overwrites the downward push with the jump velocity; gravity then reduces it
                    // each airborne frame.
                    moveDirection.y = jumpSpeed;
                    jumpTimer = 0;
                }
            }
        }
        else {
            fallDistance = fallStartLevel - myTransform.position.y;
            // A jump records its takeoff height, so landing back at that level causes no fall
            // damage.
            if (!falling) {
                falling = true;
                fallStartLevel = myTransform.position.y;
            }
            if (canMove && airControl && playerControl) {
                moveDirection.x = inputX * speed * moveDamping;
                moveDirection.z = inputY * speed * moveDamping;
                moveDirection = myTransform.TransformDirection(moveDirection);
            }
            // At 20, half a second airborne lowers y velocity by 10.
            moveDirection.y -= gravity * UnityEngine.Time.deltaTime;
        }
        // Moving platform support
        if (activePlatform != null && grounded) {
            UnityEngine.Vector3 newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
            transform.position = newGlobalPlatformPoint - activeGlobalPlatformPoint + transform.position;
            // Support moving platform rotation
            UnityEngine.Quaternion newGlobalPlatformRotation = activePlatform.rotation * activeLocalPlatformRotation;
            UnityEngine.Quaternion rotationDiff = newGlobalPlatformRotation * UnityEngine.Quaternion.Inverse(activeGlobalPlatformRotation);
            //rotate around y only
            rotationDiff = UnityEngine.Quaternion.FromToRotation(rotationDiff * transform.up, transform.up) * rotationDiff;
            transform.rotation = rotationDiff * transform.rotation;
        }
        activePlatform = null;
        // While dead, the velocity is replaced each frame by a fixed downward step, so it does not
        // accumulate.
        if (dead) {
            moveDirection = UnityEngine.Vector3.zero;
            moveDirection.y -= gravity * UnityEngine.Time.deltaTime * speed;
        }

        // Move takes a displacement, so velocity is scaled by deltaTime; OnControllerColliderHit
        // runs inside this call.
        grounded = (controller.Move(moveDirection * UnityEngine.Time.deltaTime) & UnityEngine.CollisionFlags.Below) != 0;
        // Save platform point and rotation for the next frame.
        if (activePlatform != null) {
            activeGlobalPlatformPoint = transform.position;
            activeLocalPlatformPoint = activePlatform.InverseTransformPoint(transform.position);
            activeGlobalPlatformRotation = transform.rotation;
            activeLocalPlatformRotation = UnityEngine.Quaternion.Inverse(activePlatform.rotation) * transform.rotation;
        }
        // sprintTime resets whenever the sprint conditions fail, so this needs ten unbroken
        // seconds of sprinting and then fires every frame.
        if (!(sprintTime < 10)) achievementManagerScript.AMarathon();
    }

    public virtual void FixedUpdate() {
        // Only with toggleRun; each Sprint press swaps speed between walkSpeed and runSpeed.
        if (toggleRun && grounded && cInput.GetKeyDown("Sprint") && canMove) speed = speed != walkSpeed ? walkSpeed : runSpeed;
    }

    public virtual void LateUpdate() {
        healthLeft = maximumHitPoints - hitPoints;
        if (!(hitPoints >= maximumHitPoints)) RegenerateHealth();
        // Once more than a second passes since the last Electricuted call, the effect started
        // there fades back.
        if (!(UnityEngine.Time.time - lastElectricuted <= 1) && Electrocuted) {
            this.PlayerWeapons.GetComponent<FadeInOut>().fadeIn();
            Electrocuted = false;
        }
        //Regenerate sprinting
        if (!cInput.GetKey("Sprint") && !Sprinting && !Crouching && !(playerEnergy >= maxPlayerEnergy)) {
            playerEnergy += energyRegenerateSpeed * UnityEngine.Time.deltaTime;
            playerEnergy = UnityEngine.Mathf.Clamp(playerEnergy, 0, maxPlayerEnergy);
        }
        // Bar width tracks hitPoints: 50 of 100 gives xMax = xMin + 244, and the clamp keeps it
        // between xMin and xMin + 488 even when hitPoints is negative.
        float healthFraction = UnityEngine.Mathf.Clamp01(hitPoints / maximumHitPoints);
        float fillPatchX = energyGUI.pixelInset.xMin + 488 * healthFraction;
        UnityEngine.Rect inset = energyGUI.pixelInset;
        inset.xMax = fillPatchX;
        energyGUI.pixelInset = inset;
    }

    /// <summary>
    /// Returns at once when hitPoints is already negative, so a dying player takes no further
    /// damage or shakes.
    /// </summary>
    public virtual void ApplyDamage(float damage) {
        if (!(hitPoints >= 0)) return;
        lastHit = (int) UnityEngine.Time.time;
        hitPoints -= damage;
        StartCoroutine(CameraShake());
        // Pain sounds need both clips and an expired cooldown; the heavy clip plays below 20%
        // health or for damage over 20, and the next sound waits 2 to 3 clip lengths.
        if (!(UnityEngine.Time.time <= gotHitTimer) && painBig && painLittle) {
            if (hitPoints < maximumHitPoints * 0.2f || damage > 20) {
                if (painBig)
                    secondaryAudioSource.PlayOneShot(painBig);
                gotHitTimer = UnityEngine.Time.time + UnityEngine.Random.Range(painBig.length * 2, painBig.length * 3);
            }
            else {
                if (painLittle)
                    secondaryAudioSource.PlayOneShot(painLittle);
                gotHitTimer = UnityEngine.Time.time + UnityEngine.Random.Range(painLittle.length * 2, painLittle.length * 3);
            }
        }
        if (hitPoints >= 0) return;
        // A stored teleport charge is spent on an instant respawn at full health in place of the
        // death sequence.
        if (teleportCharges >= 1) { hitPoints = maximumHitPoints; Spawn(); }
        else StartCoroutine(Die(false));
    }

    /// <summary>
    /// Called by the controller during Move for each contact.
    /// </summary>
    public virtual void OnControllerColliderHit(UnityEngine.ControllerColliderHit hit) {
        contactPoint = hit.point;
        // Platform support
        if (hit.moveDirection.y < -0.9f) {
            if (hit.normal.y > 0.5f) activePlatform = hit.collider.transform;
        }
    }

    public virtual void FallingDamageAlert(float fallDistance) {
        // Delivered by SendMessage to every component on this GameObject with an ApplyDamage
        // method; a 7.3 fall gives round(14.6) = 15 damage.
        SendMessage("ApplyDamage", UnityEngine.Mathf.Round(fallDistance * 2));
        audio.PlayOneShot(fallDamage);
    }

    public virtual void ApplyDamage2(float damage) {
        // Ignored below 25 health and applies a tenth of the damage, while the heavy pain check
        // uses the full amount; from 25, only damage above 250 drops hitPoints below zero.
        if (!(hitPoints >= 25)) return;
        lastHit = (int) UnityEngine.Time.time;
        hitPoints -= damage / 10;
        StartCoroutine(CameraShake());
        if (!(UnityEngine.Time.time <= gotHitTimer) && painBig && painLittle) {
            if (hitPoints < maximumHitPoints * 0.2f || damage > 20) {
                if (painBig)
                    secondaryAudioSource.PlayOneShot(painBig);
                gotHitTimer = UnityEngine.Time.time + UnityEngine.Random.Range(painBig.length * 2, painBig.length * 3);
            }
            else {
                if (painLittle)
                    secondaryAudioSource.PlayOneShot(painLittle);
                gotHitTimer = UnityEngine.Time.time + UnityEngine.Random.Range(painLittle.length * 2, painLittle.length * 3);
            }
        }
        if (hitPoints >= 0) return;
        if (teleportCharges >= 1) { hitPoints = maximumHitPoints; Spawn(); }
        else StartCoroutine(Die(false));
    }

    /// <summary>
    /// Repeated calls only refresh the timestamp; the first starts the lasting fade and LateUpdate
    /// ends it.
    /// </summary>
    public virtual void Electricuted() {
        lastElectricuted = (int) UnityEngine.Time.time;
        if (Electrocuted) return;
        Electrocuted = true;
        this.PlayerWeapons.GetComponent<FadeInOut>().fadeInAndStay();
    }

    private bool Electrocuted;
    public virtual System.Collections.IEnumerator KnockBack(UnityEngine.Vector3 direction) {
        yield break;
    }

    public virtual void RegenerateHealth() {
        // lastHit is truncated to whole seconds, so regeneration starts 3 to 4 s after a hit; at
        // 15 per second, 40 back to 100 takes 4 s.
        if (UnityEngine.Time.time - lastHit <= 4 || dieing) return;
        hitPoints += 1 * UnityEngine.Time.deltaTime * 15;
        hitPoints = UnityEngine.Mathf.Clamp(hitPoints, 0, maximumHitPoints);
    }

    /// <summary>
    /// With deathBarrier it only respawns, with hitPoints unchanged; otherwise the dieing flag lets
    /// a single death sequence run at a time.
    /// </summary>
    public virtual System.Collections.IEnumerator Die(bool deathBarrier) {
        if (deathBarrier) Spawn();
        else if (!dieing) {
            dieing = true;
            secondaryAudioSource.PlayOneShot(die);
            this.PlayerWeapons.GetComponent<PlayerWeapons>().enabled = false;
            UnityEngine.Camera.main.GetComponent<GrayscaleEffect>().enabled = true;
            UnityEngine.GUI.enabled = false;
            ((UnityEngine.CharacterController) GetComponent(typeof(UnityEngine.CharacterController))).height = 0.1f;
            UnityEngine.Vector3 newCenter = ((UnityEngine.CharacterController) GetComponent(typeof(UnityEngine.CharacterController))).center;
            newCenter.y = 0.5f;
            ((UnityEngine.CharacterController) GetComponent(typeof(UnityEngine.CharacterController))).center = newCenter;
            moveable = false;
            canMove = false;
            dead = true;
            this.PlayerWeapons.SetActive(false);
            // During the wait, dead makes Update drop all input and sink the player.
            yield return new UnityEngine.WaitForSeconds(4);
            if (allowRespawn) {
                Spawn();
                achievementManagerScript.ALivalink();
                UnityEngine.GUI.enabled = true;
                UnityEngine.Camera.main.GetComponent<GrayscaleEffect>().enabled = false;
                this.PlayerWeapons.SetActive(true);
                this.PlayerWeapons.GetComponent<PlayerWeapons>().enabled = true;
                StartCoroutine(this.PlayerWeapons.GetComponent<PlayerWeapons>().SelectWeapon(0));
                // Refills the equipped gun's ammo to its maxAmmo and, below, the grenade count to
                // maxGrenades, through runtime property access on the Guns and PlayerSpecials
                // components.
                Boo.Lang.Runtime.RuntimeServices.SetProperty(UnityScript.Lang.UnityRuntimeServices.Invoke(this.PlayerWeapons.GetComponent<PlayerWeapons>().gunEquipped, "GetComponent", new object[]{
                            "Guns"
                        }, typeof(UnityEngine.MonoBehaviour))
                        , "ammo", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.Invoke(this.PlayerWeapons.GetComponent<PlayerWeapons>().gunEquipped, "GetComponent", new object[]{
                                "Guns"
                            }, typeof(UnityEngine.MonoBehaviour))
                            , "maxAmmo"));
                Boo.Lang.Runtime.RuntimeServices.SetProperty(this.PlayerWeapons.GetComponent("PlayerSpecials"), "grenades", UnityScript.Lang.UnityRuntimeServices.GetProperty(this.PlayerWeapons.GetComponent("PlayerSpecials"), "maxGrenades"
                        ));
                ((UnityEngine.CharacterController) GetComponent(typeof(UnityEngine.CharacterController))).height = 2;
                UnityEngine.Vector3 standingCenter = ((UnityEngine.CharacterController) GetComponent(typeof(UnityEngine.CharacterController))).center;
                standingCenter.y = 0;
                ((UnityEngine.CharacterController) GetComponent(typeof(UnityEngine.CharacterController))).center = standingCenter;
                hitPoints = maximumHitPoints;
                playerEnergy = maxPlayerEnergy;
                moveable = true;
                dead = false;
                canMove = true;
                dieing = false;
            }
            else gameManager.GetComponent<GameManager>().GameOver();
        }
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper one, so any spawn point from 0 to Length - 1
    /// can be chosen; an empty array throws.
    /// </summary>
    public virtual void Spawn() {
        UnityEngine.Transform respawn = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)];
        if (teleportCharges >= 1) {
            teleportCharges -= 1;
            // Any respawn, including one after Die or a death barrier, uses up a held charge.
            GetComponent<InventorySystem>().usedTeleportCharge = true;
        }
        GetComponent<FadeInOut>().fadeIn();
        secondaryAudioSource.PlayOneShot(spawn, 0.4f);
        transform.position = respawn.transform.position;
        transform.localRotation = respawn.transform.localRotation;
    }

    /// <summary>
    /// Runs for the object's lifetime from Start; a ray miss keeps the previous Ground, and later
    /// tag checks override earlier ones, with Untagged counting as concrete.
    /// </summary>
    public virtual System.Collections.IEnumerator PlayStepSounds() {
        UnityEngine.CharacterController CharControler = (UnityEngine.CharacterController) GetComponent(typeof(UnityEngine.CharacterController));
        while (true) {
            var hit = new UnityEngine.RaycastHit();
            if (UnityEngine.Physics.Raycast(transform.position, UnityEngine.Vector3.down, out hit, 4)) {
                if (hit.collider.transform.CompareTag("Snow")) Ground = "Snow";
                if (hit.collider.transform.CompareTag("Dirt")) Ground = "Dirt";
                if (hit.collider.transform.CompareTag("Concrete") || hit.collider.transform.CompareTag("Untagged"))
                    Ground = "Concrete";
            }
            // Snow and dirt share the dirt clips; when grounded and moving faster than 1, a random
            // clip plays and the loop waits one step length, otherwise it waits one frame.
            if (Ground == "Snow" || Ground == "Dirt") {
                if (CharControler.isGrounded && CharControler.velocity.magnitude > 1) {
                    GetComponent<UnityEngine.AudioSource>().clip = walkSoundsDirt[UnityEngine.Random.Range(0, walkSoundsDirt.Length)];
                    GetComponent<UnityEngine.AudioSource>().Play();
                    yield return new UnityEngine.WaitForSeconds(audioStepLength);
                }
                else yield return null;
            }
            else if (CharControler.isGrounded && CharControler.velocity.magnitude > 1) {
                GetComponent<UnityEngine.AudioSource>().clip = walkSoundsConcrete[UnityEngine.Random.Range(0, walkSoundsConcrete.Length)];
                GetComponent<UnityEngine.AudioSource>().Play();
                yield return new UnityEngine.WaitForSeconds(audioStepLength);
            }
            else yield return null;
        }
    }

    /// <summary>
    /// Swings the camera's local rotation x component along a sine wave; timer reaches 2π after
    /// about 0.157 s, when amplitude halves and one shake is counted off.
    /// </summary>
    public virtual System.Collections.IEnumerator CameraShake() {
        // Also needs a FadeInOut component on the main camera.
        if (!UnityEngine.Camera.main) yield break;
        UnityEngine.Camera cam = UnityEngine.Camera.main;
        float hitTime = UnityEngine.Time.time;
        int shake = numberOfShakes;
        float shakeDistance = startingShakeDistance;
        // This is the raw quaternion x component, not an Euler angle. It is restored when the
        // shake ends; a shake that starts during another keeps the first one's value.
        if (shakesRunning++ == 0) originalPosition = UnityEngine.Camera.main.transform.localRotation.x;
        ((FadeInOut) cam.GetComponent(typeof(FadeInOut))).fadeIn();
        while (shake != 0) {
            float timer = (UnityEngine.Time.time - hitTime) * shakeSpeed;
            UnityEngine.Quaternion rotation = cam.transform.localRotation;
            rotation.x = originalPosition + UnityEngine.Mathf.Sin(timer) * shakeDistance;
            cam.transform.localRotation = rotation;
            if (timer > 2 * UnityEngine.Mathf.PI) {
                hitTime = UnityEngine.Time.time;
                shakeDistance *= decreasePercentage;
                shake -= 1;
            }
            yield return null;
        }
        // The last finishing shake restores the captured value; earlier ones restore it as well,
        // which is the same value they shared.
        shakesRunning--;
        UnityEngine.Quaternion restRotation = UnityEngine.Camera.main.transform.localRotation;
        restRotation.x = originalPosition;
        UnityEngine.Camera.main.transform.localRotation = restRotation;
    }
}
