using System;
using UnityEngine;

/// <summary>
/// The merchant. Within 4 units Interact opens and closes its window, which sells a refill of the
/// equipped gun's ammo at that gun's ammoPrice. Menu pauses the game while doWindow is set.
/// </summary>
[Serializable]
public class UpgradeMachine : MonoBehaviour
{
	public GUISkin Skin;
	public bool doWindow = false;
	private GameObject player;
	private GameObject playerWeapons;

	public virtual void Start()
	{
		player = GameObject.FindWithTag("Player");
		playerWeapons = GameObject.FindWithTag("playerWeapons");
	}

	public virtual void Update()
	{
		// Opens only while time runs, so not over the pause menu; an open window still closes.
		if (IsNear() && cInput.GetKeyDown("Interact") && (doWindow || Time.timeScale > 0))
			doWindow = !doWindow;
	}

	public bool IsNear()
	{
		return Vector3.Distance(player.transform.position, transform.position) < 4;
	}

	public virtual void OnGUI()
	{
		GUI.skin = Skin;
		if (doWindow)
			GUI.Window(8, new Rect(Screen.width / 2 - 150, Screen.height / 2 - 100, 300, 200), UpgradeWindow, "Upgrades");
		else if (IsNear() && Time.timeScale > 0)
			GUI.Label(new Rect(Screen.width / 2 - 60, Screen.height / 2 - 10, 175, 20), "[E] Upgrades");
	}

	public virtual void UpgradeWindow(int windowID)
	{
		InventorySystem inventory = player.GetComponent<InventorySystem>();
		Guns gun = playerWeapons.GetComponent<PlayerWeapons>().gunEquipped.GetComponent<Guns>();
		GUI.Label(new Rect(20, 30, 260, 25), "Credits: " + inventory.playerCredits);
		GUI.Label(new Rect(20, 55, 260, 25), "Ammo: " + gun.ammoPrice + "c");
		// A purchase needs the full price; with fewer credits the button does nothing.
		if (GUI.Button(new Rect(20, 85, 260, 30), "Buy Ammo") && inventory.playerCredits >= gun.ammoPrice)
		{
			inventory.playerCredits -= gun.ammoPrice;
			gun.ammo = gun.maxAmmo;
		}
		if (GUI.Button(new Rect(20, 155, 260, 30), "Close"))
			doWindow = false;
	}
}
