/*
 * Shows a travel prompt while the object tagged Player is within 4 units and time isn't paused,
 * and loads the scene named in level when E is pressed.
 */
using System;
using UnityEngine;
using Object = System.Object;

[Serializable]
public class LoadLevel : MonoBehaviour
{
	private GameObject Player;
	public GUISkin Skin;
	public string level;
	
	public virtual void Awake()
	{
		Player = GameObject.FindWithTag("Player");
	}
	public virtual void OnGUI()
	{
		GUI.skin = Skin;
		if (Vector3.Distance(Player.transform.position, transform.position) < 4 && Time.timeScale > 0) {
			GUI.Label(new Rect(Screen.width / 2 - 60, Screen.height / 2 - 10, 175, 20), "[E] Travel");
			if (Input.GetKeyDown("e")) {Travel();}
		}
	}
	public void Travel()
	{
		Application.LoadLevel(level);
	}
}
