/*
 * Throws grenades on the Grenade binding and draws the grenade count on screen. It sits with
 * PlayerWeapons on one object, and Explosion reads grenadePower, grenadeDamage and grenadeRadius
 * from here through that object's playerWeapons tag.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class PlayerSpecials : MonoBehaviour
{
	public GUISkin Skin;
	public Rigidbody grenade;
	public Rigidbody standardGrenade;
	public Rigidbody stickyGrenade;
	public int grenades = 2;
	public int maxGrenades = 2;
	public GameObject player;
	public AudioClip throwSound;
	public Transform grenadeSpawn;
	public float throwSpeed = 10;
	public bool allowGrenades = true;
	private bool throwing;
	internal float grenadePower = 500;
	internal float grenadeDamage = 1000;
	internal float grenadeRadius = 5;
	private float lastGrenadeThrowTime = 0.0f;

	public void Start()
	{
		audio.volume = 0.4f;
	}

	public void OnGUI()
	{
		GUI.skin = Skin;
		// if we are paused, don't run
		if (Time.timeScale <= 0)
			return;

		if (Camera.main)
		{
			// Shows carried over maximum grenades, for example "2/2", in the lower left of the
			// screen.
			GUI.Label(new Rect(30, Screen.height-100, 180, 25), grenades.ToString() + "/" + maxGrenades.ToString());

			if(cInput.GetKey("Grenade") && grenades == 0)
			{
				GUI.color = Color.red;
				GUI.Label(new Rect(Screen.width/2+30, Screen.height/2+35, 100, 20), "Grenades Empty", new GUIStyle("LabelCenter"));
			}
		}
	}

	public void Update()
	{
		// if we are paused, don't run
		if (Time.timeScale <= 0)
			return;

		// A throw needs grenades left and an equipped weapon. If that weapon has Guns, it also
		// must not be reloading. The Time.time − 1 check allows at most one throw per second.
		if(allowGrenades && cInput.GetKeyDown("Grenade") && grenades > 0 && GetComponent<PlayerWeapons>().gunEquipped)
		{
			if(GetComponent<PlayerWeapons>().gunEquipped.GetComponent<Guns>())
			{
				if(GetComponent<PlayerWeapons>().gunEquipped.GetComponent<Guns>().isReloading == false)
				{		
					if(Time.time - 1 > lastGrenadeThrowTime)
						StartCoroutine(Grenade());
				}
			}
			else
			{
				if(Time.time - 1 > lastGrenadeThrowTime)
					StartCoroutine(Grenade());
			}
		}
	}

	public IEnumerator Grenade()
	{
		// Subtracting deltaTime backdates the throw by one frame, so the one-second cooldown in
		// Update ends a frame sooner.
		lastGrenadeThrowTime = Time.time - Time.deltaTime;

		// The throwing flag drops any second coroutine started during the 0.2 s wind-up, so one
		// press spends at most one grenade.
		if(throwing == false)
		{
			throwing = true;
			audio.PlayOneShot(throwSound);
			if(GetComponent<PlayerWeapons>().gunEquipped.GetComponent<Guns>())
				GetComponent<PlayerWeapons>().gunEquipped.GetComponent<Guns>().weaponChild.animation.CrossFade("ThrowGrenade", 0.2f);
			
			yield return new WaitForSeconds(0.2f);
			var playerSpeed = player.GetComponent<Player>().speed;
			Rigidbody throwGrenade = (Rigidbody) Instantiate(grenade, grenadeSpawn.position, transform.rotation);
			// Throw velocity is along local forward and scales with the player's speed. With
			// throwSpeed 10, a player speed of 5 gives 10 units/s, and a speed of 0 throws with no
			// velocity.
			throwGrenade.velocity = transform.TransformDirection(new Vector3(0, 0, throwSpeed * (playerSpeed / 5)));
			// Without this, the grenade could collide with the thrower as it spawns.
			Physics.IgnoreCollision(throwGrenade.collider, player.collider);
			grenades--;
			throwing = false;
		}
	}
}
