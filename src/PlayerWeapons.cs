/*
 * Manages the carried weapons, firing, melee and switching, and spawns floating damage numbers.
 * Start adds the start weapon, and every later AddWeapon goes through the SelectWeapon coroutine.
 * That coroutine uses gunSwitchEnable and allowShootPrivate to block switching and shooting while
 * a weapon swap plays. BobbingCamera reads aiming, and PlayerSpecials reads gunEquipped.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class PlayerWeapons : MonoBehaviour
{
	public GameObject guitext;
	public GUITexture crossHairGUI;
	public string currentGun;
	public Transform gunEquipped;
	public GameObject startWeapon;
	public GameObject meleeParticle;
	public AudioClip switchSound;
	public int currentWeaponSelected;
	private int weaponCarryAmount = 2;
	private GameObject player;
	private string animName;
	private int currentWeapon = 0;
	private bool allowShoot = true;
	private bool allowShootPrivate = true;
	private float meleeDamage = 400;
	public UnityScript.Lang.Array weapons = new UnityScript.Lang.Array();
	internal bool aiming = false;
	internal bool aimingIntense = false;
	/// <summary>
	/// True while a switch is under way, or when set through setEnableWeaponSwitch, and it blocks
	/// the Switch Weapon binding.
	/// </summary>
	private bool gunSwitchEnable = false;

	public void Start()
	{
		AddWeapon(startWeapon);
	}

	/// <summary>
	/// Reads the weapon bindings while time runs and shooting is allowed: Shoot fires the equipped
	/// gun (held for automatic guns, pressed for semi-automatic ones), Melee melees and, when no
	/// switch is under way, Switch Weapon selects the next carried weapon.
	/// </summary>
	public void Update()
	{
		if(!gunEquipped || !gunEquipped.GetComponent<Guns>())
			return;
		Guns gun = gunEquipped.GetComponent<Guns>();
		// Aiming is copied before the pause and shoot checks, so it stays current even while
		// firing is blocked.
		aiming = gunEquipped.GetComponent<WeaponSettings>().aiming;
		if(Time.timeScale <= 0 || !allowShoot || !allowShootPrivate)
			return;
		gunTypes gunType = gunEquipped.GetComponent<WeaponSettings>().gunType;
		if((gunType == gunTypes.automatic && cInput.GetKey("Shoot")) || (gunType == gunTypes.semiAutomatic && cInput.GetKeyDown("Shoot")))
			gun.Fire();
		if(cInput.GetKeyDown("Melee"))
			gun.Melee();
		if(cInput.GetKeyDown("Switch Weapon") && weapons.length > 1 && !gunSwitchEnable)
			StartCoroutine(SelectWeapon((currentWeaponSelected + 1) % weapons.length));
	}

	public void AddWeapon(GameObject weapon)
	{
		// When the carry limit of 2 is reached, the selected weapon is destroyed before the new
		// one is added.
		if(weapons.length == weaponCarryAmount)
			RemoveWeapon();
		var _gun = Instantiate(weapon, transform.position, transform.rotation) as GameObject;
		// The new weapon is parented to this object so it follows the player. It is then selected
		// as the last entry in the list.
		_gun.transform.parent = transform;
		_gun.GetComponent<WeaponSettings>().crosshair = crossHairGUI;
		weapons.Add(_gun);
		StartCoroutine(SelectWeapon(weapons.length-1));
	}

	public void RemoveWeapon()
	{
		if(currentWeapon >= 0 && currentWeapon < weapons.length)
		{
			Object.Destroy(weapons[currentWeaponSelected] as Object);
			weapons.RemoveAt(currentWeaponSelected);
		}
	}

	/// <summary>
	/// The swap runs on a timeline: 0.1 s, then a sound and the current gun's equip clip played
	/// backwards from its end at half speed; 0.2 s, then the swap and the forward equip clip; 0.2 s
	/// until shooting is allowed; 0.7 s until switching is allowed. That makes about 1.2 s in all.
	/// </summary>
	public IEnumerator SelectWeapon(int index)
	{
		gunSwitchEnable = true;
		allowShootPrivate = false;
		yield return new WaitForSeconds(0.1f);
		audio.PlayOneShot(switchSound, 0.25f);
		
		GameObject weaponChild = null;
		if(gunEquipped && gunEquipped.GetComponent<Guns>())
		{
			weaponChild = gunEquipped.GetComponent<Guns>().weaponChild;
			animName = gunEquipped.GetComponent<Guns>().animName;
			weaponChild.animation[animName + "Equip"].time = weaponChild.animation[animName + "Equip"].length;
			weaponChild.animation[animName + "Equip"].speed = -0.5f;
			weaponChild.animation.CrossFade(animName + "Equip", 0.1f);
		}
		
		yield return new WaitForSeconds(0.2f);
		// Only the chosen index stays active, and every other carried weapon is deactivated.
		for(var i=0; i<weapons.length; i++)
		{
			if(i == index)
			{
				currentWeaponSelected = i;
				((GameObject)weapons[i]).gameObject.SetActive(true);
				currentGun = ((GameObject)weapons[i]).GetComponent<WeaponSettings>().gunType.ToString();
				gunEquipped = ((GameObject)weapons[i]).transform;
			}
			else
			{
				((GameObject)weapons[i]).gameObject.SetActive(false);
			}
		}

		if(gunEquipped && gunEquipped.GetComponent<Guns>())
		{
			weaponChild = gunEquipped.GetComponent<Guns>().weaponChild;
			// Clearing isReloading lets the newly equipped gun fire and throw grenades again right
			// away.
			gunEquipped.GetComponent<Guns>().isReloading = false;
			animName = gunEquipped.GetComponent<Guns>().animName;
			weaponChild.animation[animName + "Equip"].time = 0.0f;
			weaponChild.animation[animName + "Equip"].speed = 0.5f;
			weaponChild.animation.CrossFade(animName + "Equip", 0.1f);
		}
		yield return new WaitForSeconds(0.2f);
		allowShootPrivate = true;
		yield return new WaitForSeconds(0.7f);
		gunSwitchEnable = false;
	}

	public void displayDamage(float dmg, Vector3 pos)
	{
		// The number comes from the object pool at the hit position and shows the damage as a
		// whole number.
		var damageTaken = ObjectPoolManager.CreatePooled(guitext, pos, Quaternion.identity) as GameObject;
		((TextMesh)damageTaken.gameObject.GetComponent(typeof(TextMesh))).text = UnityScript.Lang.UnityBuiltins.parseInt(dmg).ToString();
	}

	public void setEnableWeaponSwitch(bool gunSwitchEnabled)
	{
		gunSwitchEnable = gunSwitchEnabled;
	}
}
