using UnityEngine;

public enum gunTypes { semiAutomatic, automatic, Hands }
/// <summary>
/// This class is more like just plain variables to store what the gun can do
/// </summary>
public class WeaponSettings : MonoBehaviour {
	
	public gunTypes gunType = gunTypes.semiAutomatic;
	
	public float GunInnacuracyHip; //Normal innaceuracy of the gun, the lower the number, the more innacurate the gun shots will be
	public float GunInnacuracyAim; //Innacuracy of the gun when scoped in. There is no point making this lower than the hip innacuracy
	
	public int zoomDistance = 40; //Default amount for the camera on the Y axis to zoom in. Zooming in increases accuracy and decreases camera FOV
	public float zoomSpeed = 3.0f; //Speed for the the zooming
	public float zoomSpeedMultiplier = 3.0f;
	public bool zoomInstantly; //Do we want the zoom to be instant
	public bool sniperScope; //Enable the scope overlay for specific weapons such as sniper rifles
	
	public bool aiming; //Checks if we are aiming or not. Used to toggle between hip and aim inaccuracy
	public Texture2D crosshairTexture; //Our crosshair texture for chaning at runtime
	public GUITexture crosshair;
	public Color crosshairColour;
	public Color crosshairEnemyColour;
	
	public float guiSize = 64;
	public float speed = 5;
	public float maxguiSize = 64;
	public float minguiSize = 32;
	private float GunInnacuracy = 0.02f;
	
	private string animName;
	private GameObject playerWeapons;
	private Camera cam; //Effects this last the camera
	private int normalFOV = 70; //THe normal FOV of the camera (player)
	private float fisheyeX;
	private float fisheyeY;
	private Fisheye _fisheye;
	private bool updatedAim = false;
	
	public virtual void Start () {
		playerWeapons = GameObject.FindWithTag("playerWeapons");
		crosshair = playerWeapons.GetComponent<PlayerWeapons>().crossHairGUI;
		// animName is only set when a Guns component exists.
		if(GetComponent("Guns")) animName = GetComponent<Guns>().animName;
		
		crosshairColour = crosshair.color;
		cam = Camera.main; //Sets the cam variable to the main camera
		
		// A saved normalFOV replaces the default of 70.
		if (PlayerPrefs.HasKey("normalFOV"))
			normalFOV = PlayerPrefs.GetInt ("normalFOV");
		//Sets the normalFOV from the saved settings
		
		_fisheye = (Fisheye)Camera.main.GetComponent(typeof(Fisheye));
		// The original strengths are kept so leaving the sniper scope can put them back.
		fisheyeX = _fisheye.strengthX;
		fisheyeY = _fisheye.strengthY;
		//Grabs the Fisheye script from the camera and stores its strengths
	}
	
	/// <summary>
	/// Wider FOVs zoom faster, for example 75 gives 1.4. A FOV of 120 or more leaves the multiplier
	/// unchanged.
	/// </summary>
	public virtual void UpdateFOV(int fov)
	{
		normalFOV = fov;
		
		if (normalFOV < 10)
			zoomSpeedMultiplier = 1.0f;
		else if (normalFOV < 60)
			zoomSpeedMultiplier = 1.0f;
		else if (normalFOV < 70)
			zoomSpeedMultiplier = 1.1f;
		
		else if (normalFOV < 80)
			zoomSpeedMultiplier = 1.4f;
		
		else if (normalFOV < 90)
			zoomSpeedMultiplier = 1.7f;
		
		else if (normalFOV < 100)
			zoomSpeedMultiplier = 2.5f;
		
		else if (normalFOV < 120)
			zoomSpeedMultiplier = 3.0f;
		
	}
	
	
	
	
	public virtual void Update () { //the zooming update stuff is all in one part because its a bit confusing if i split it into multiples
		if (!cam) //If the cam doesnt exist
			return; //Return out
		
		// While paused, zooming freezes, but the crosshair raycast and resize below still run.
		if (!(Time.timeScale <= 0)) { //IF theres no pause
			if (cam)
			{ //And our cam is true
				if (cInput.GetKey("Aim") && !(GetComponent<Guns>() && GetComponent<Guns>().isReloading)) { //If the user has pressed the aim key
					// The +1 margin stops zooming once the FOV is within one degree of
					// zoomDistance.
					if (cam.fieldOfView >= zoomDistance + 1) { //If our camera FOV is bigger than our zoom distance
						if(zoomInstantly) //Bypass zooming, instantly go to our zoom distance
							cam.fieldOfView = zoomDistance;
						else //Zoom to the zoom distance
							cam.fieldOfView -= zoomDistance * Time.deltaTime * (zoomSpeed * zoomSpeedMultiplier);
						// One step can overshoot, for example 40 × 3 × 1.4 = 168 degrees per
						// second, so the FOV is held between zoomDistance and normalFOV.
						cam.fieldOfView = Mathf.Clamp(cam.fieldOfView, zoomDistance, normalFOV);
						aiming = true; //We are aiming
						// updatedAim makes the one-off aim changes run once per aim instead of
						// every frame.
						if (!updatedAim) { //We havent updated
							if (sniperScope) { //If we are using the sniper scope
								playerWeapons.GetComponent<PlayerWeapons>().aimingIntense = true; //Tell the playerweapons script we are doing sniper stuff
								if (_fisheye)
								{
									_fisheye.strengthX = 0.2f;
									_fisheye.strengthY = 0.2f;
								}
							}
							if (GetComponent<Guns>())
								GetComponent<Guns>().weaponChild.animation[animName + "Walk"].speed = GetComponent<Guns>().animWalkSpeed/2; //Change the walking animation speed for the gun to make it feel smoother
							GunInnacuracy = GunInnacuracyAim;
							//Change the accuracy
							updatedAim = true; //We have done this
						}
						// The size only shrinks down to about maxguiSize - 5. The clamp further
						// down keeps it within minguiSize and maxguiSize.
						if (guiSize > maxguiSize - 5) { //If our gui size is bigger than our maxgui size minus 5
							guiSize -= (maxguiSize - 5) * Time.deltaTime * (zoomSpeed * zoomSpeedMultiplier);
						}
					}
				} else { //Else
					if (cam.fieldOfView <= normalFOV) {//If our fov is less than our normal fov
						cam.fieldOfView += normalFOV * Time.deltaTime * (zoomSpeed * zoomSpeedMultiplier);
						cam.fieldOfView = Mathf.Clamp(cam.fieldOfView, zoomDistance, normalFOV);
						aiming = false; //We arent aiming
						if (updatedAim) { //We have changed
							playerWeapons.GetComponent<PlayerWeapons>().aimingIntense = false; //Set the sniper stuff back off
							
							// The fisheye is only restored for sniperScope weapons, the same case
							// that changed it.
							if (sniperScope && _fisheye)
							{
								_fisheye.strengthX = fisheyeX;
								_fisheye.strengthY = fisheyeY;
							}
							
							if (GetComponent<Guns>())
								GetComponent<Guns>().weaponChild.animation[animName + "Walk"].speed = GetComponent<Guns>().animWalkSpeed;
							//Put the walking animation back to its nromal speed
							GunInnacuracy = GunInnacuracyHip;
							//Bring the accuracy back to the hip accuracy stat
							updatedAim = false; //We have reset
						}
						if (guiSize < maxguiSize)
							guiSize += maxguiSize * Time.deltaTime * (zoomSpeed * zoomSpeedMultiplier);
						
					}
				}
			}
		}
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		RaycastHit hit = new RaycastHit();
		// Only colliders on layer 12 are tested.
		int layerMask = 1 << 12;
		// The ray starts at the camera but uses this object's forward direction, reaching 100
		// units.
		if (Physics.Raycast(cam.transform.position, forward,out hit, 100, layerMask)) { //If our raycast hits something to do with an enemy, turn it red
			if(hit.collider.transform.CompareTag("Enemy") || hit.collider.transform.CompareTag("HeadShot") || hit.collider.transform.CompareTag("EnemyBodypart"))
				crosshair.color = crosshairEnemyColour;
			else
				crosshair.color = crosshairColour;
		} else {
			crosshair.color = crosshairColour;
		}
		guiSize = Mathf.Clamp(guiSize, minguiSize, maxguiSize);
		crosshair.texture = crosshairTexture;
		Rect inset = crosshair.pixelInset;
		inset.width = guiSize;
		inset.height = guiSize;
		// Negative half offsets centre the crosshair on the GUITexture position.
		inset.x = -guiSize/2;
		inset.y = -guiSize/2;
		crosshair.pixelInset = inset;
		
	}
}
