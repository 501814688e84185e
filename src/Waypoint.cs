/*
 * Draws a 32×32 marker icon over this object's screen position. It shows only while the game is
 * unpaused, the object is in front of the main camera, and the object is more than 15 but less
 * than 50 units from the player.
 */
using UnityEngine;

[System.Serializable]
public class Waypoint : MonoBehaviour
{
	public Texture wayPoint;
	private GameObject player;

	public void Start ()
	{
		if(GameObject.FindWithTag("Player"))
			player = GameObject.FindWithTag("Player");
	}

	public void OnGUI ()
	{
		if(!Camera.main)
			return;
		
		var cam = Camera.main;
		var targetPos = cam.WorldToScreenPoint(transform.position);

		// if we are paused, don't run
		if (Time.timeScale <= 0)
			return;

		if(Vector3.Distance(player.transform.position, transform.position) <= 15)
			return;

		if(Vector3.Distance(player.transform.position, transform.position) >= 50)
			return;

		// An angle of 90° or more means the object is behind the camera, where its screen
		// projection would be meaningless.
		if(Vector3.Angle(transform.position - cam.transform.position, cam.transform.forward) >= 90)
			return;

		// Screen y is flipped because screen points start at the bottom-left while GUI rectangles
		// start at the top-left. Subtracting 16 centres the icon.
		GUI.DrawTexture(new Rect(targetPos.x - 16, Screen.height - targetPos.y - 16, 32, 32), wayPoint);
	}
}
