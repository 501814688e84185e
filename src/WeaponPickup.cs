using UnityEngine;

/// <summary>
/// A weapon lying in the map. Within 4 units Interact hands it to the player's weapons and removes
/// the pickup.
/// </summary>
[System.Serializable]
public class WeaponPickup : MonoBehaviour
{
	private GameObject Player;
	public GUISkin Skin;
	public GameObject weapon;

	public virtual void Awake()
	{
		Player = GameObject.FindWithTag("Player");
	}

	public virtual void OnGUI()
	{
		GUI.skin = Skin;
		if (Vector3.Distance(Player.transform.position, transform.position) < 4 && Time.timeScale > 0) {
			GUI.Label(new Rect(Screen.width / 2 - 60, Screen.height / 2 - 10, 175, 20), "[E] " + weapon.name);
			if (cInput.GetKeyDown("Interact")) {
				GameObject.FindWithTag("playerWeapons").GetComponent<PlayerWeapons>().AddWeapon(weapon);
				Destroy(gameObject);
			}
		}
	}
}
