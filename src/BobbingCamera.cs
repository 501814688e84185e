/*
 * Raises and lowers the camera's local height around midpoint along a sine wave while movement
 * input is held. The speed and size of the bob come from the player's sprint, grounded and aiming
 * state. Start has to find the objects tagged Player and playerWeapons before Update runs. Sprint
 * and grounded state are read at the end of each frame, so they shape the next frame's bob.
 */
using UnityEngine;

[System.Serializable]
public class BobbingCamera : MonoBehaviour
{
	private float timer = 0.0f;
	private GameObject player;
	private CharacterController controller;
	private PlayerWeapons playerWeapons;
	private Player playerScript;
	/// <summary>
	/// These two are working values that Update overwrites every frame from the running or walking
	/// pairs below, so their start values only affect the first moving frame.
	/// </summary>
	private float bobbingSpeed = 0.24f;
	private float bobbingAmount = 0.002f;
	private float bobbingSpeedRunning = 28.0f;
	private float bobbingAmountRunning = 0.07f;
	private float bobbingSpeedWalking = 16.0f;
	private float bobbingAmountWalking = 0.05f;
	public float midpoint = 2.0f;
	private bool sprinting = false;
	private bool grounded = false;
	private bool enableSprintBob = true;

	public void Start ()
	{
		player = GameObject.FindWithTag("Player");
		controller = player.GetComponent<CharacterController>();
		playerWeapons = GameObject.FindWithTag("playerWeapons").GetComponent<PlayerWeapons>();
		playerScript = player.GetComponent<Player>();
	}

	public void Update ()
	{
		if(player == null)
			return;

		float waveslice = 0.0f;
		var horizontal = cInput.GetAxis("Horizontal");
		var vertical = cInput.GetAxis("Vertical");
		
		// Releasing all input resets the phase, so the next step samples sin(0) = 0 and the camera
		// sits at midpoint.
		if(Mathf.Abs(horizontal) == 0 && Mathf.Abs(vertical) == 0)
			timer = 0.0f;
		else
		{
			waveslice = Mathf.Sin(timer);
			// The phase advances after it is sampled, so waveslice uses last frame's phase. At
			// walking speed, 16 rad/s, one bob takes about 2π/16 ≈ 0.39 s, and wrapping at 2π
			// keeps the timer small.
			timer = timer + bobbingSpeed * Time.deltaTime;
			if (timer > Mathf.PI * 2.0f)
				timer = timer - (Mathf.PI * 2.0f);
		}

		if(enableSprintBob)
		{
			if(grounded)
			{
				if(sprinting)
				{
					bobbingSpeed = bobbingSpeedRunning;
					bobbingAmount = bobbingAmountRunning;
				}
				else
				{
					if(playerWeapons.aiming)
					{
						// Aiming on the ground slows and softens the walk bob: 16/1.7 ≈ 9.4 rad/s
						// and 0.05/1.7 ≈ 0.029 units.
						bobbingSpeed = bobbingSpeedWalking / 1.7f;
						bobbingAmount =	bobbingAmountWalking / 1.7f;
					}
					else
					{
						bobbingSpeed = bobbingSpeedWalking;
						bobbingAmount = bobbingAmountWalking;
					}
				}
			}
			else
			{
				bobbingSpeed = bobbingSpeedWalking;
				bobbingAmount = bobbingAmountWalking;
			}
		}
		else
		{
			bobbingSpeed = bobbingSpeedWalking;
			bobbingAmount = bobbingAmountWalking;
		}
		
		if(cInput.GetKeyDown("Jump") && waveslice != 0)
		{			
			var translateChange = waveslice * 0.01f;
			var totalAxes = Mathf.Abs(horizontal) + Mathf.Abs(vertical);
			totalAxes = Mathf.Clamp (totalAxes, 0.0f, 1.0f);
			translateChange = totalAxes * translateChange;
			var translateFinal = midpoint + translateChange;
			transform.localPosition = new Vector3(transform.localPosition.x, translateFinal, transform.localPosition.z);
		}

		// The camera bobs only while the game is unpaused and the controller actually moves faster
		// than 1 unit/s. Pressing into a wall holds the camera at midpoint.
		if(waveslice != 0 && Time.timeScale > 0 && controller.velocity.magnitude > 1)
		{
			var translateChange = waveslice * bobbingAmount;
			// The input strength is capped at 1, so diagonal input bobs no higher than straight
			// input. For example, walking with full forward and side input gives 2, clamped to 1,
			// and sin = 1 then puts the camera at 2.0 + 0.05 = 2.05.
			var totalAxes = Mathf.Abs(horizontal) + Mathf.Abs(vertical);
			totalAxes = Mathf.Clamp (totalAxes, 0.0f, 1.0f);
			translateChange = totalAxes * translateChange;
			var translateFinal = midpoint + translateChange;
			transform.localPosition = new Vector3(transform.localPosition.x, translateFinal, transform.localPosition.z);
		}
		else
		{
			var translateFinal = midpoint;
			transform.localPosition = new Vector3(transform.localPosition.x, translateFinal, transform.localPosition.z);
		}

		// These are read after positioning, so the state chosen above always lags one frame.
		sprinting = playerScript.Sprinting;
		grounded = playerScript.grounded;
	}
}
