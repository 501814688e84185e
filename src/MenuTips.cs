using System;
using UnityEngine;

[Serializable]
public class MenuTips : MonoBehaviour
{
    public GUISkin Skin;

    public string version; // version name
	public float offsetX = 10; // tips window offset X
	public float offsetY = 10; // tips window offset y
	public float scrollSpeed = 0.1f; // how fast the tips should change over time

	// Tips
	public string tip1;
	public string tip2;
	public string tip3;
	public string tip4;
	public string tip5;
	public string tip6;
	
	public bool tips = true;

    // executed on start
    public virtual void Start(){
        // The pause menu can load this scene with timescale 0, so play speed is restored here.
        Time.timeScale = 1;
    }

    public virtual void OnGUI(){
		GUI.color = Color.grey;
		GUI.Label(new Rect(15, Screen.height - 25, 600, 25),"All Rights Reserved - Example Studio - 2013");
		GUI.Label(new Rect(10, 10, 150, 25), "Version - " + version);
		
		GUI.skin = Skin;
        // The tip board is drawn only on screens wider than 1000 pixels.
        if (Screen.width > 1000 && tips)
			GUI.Window(0, new Rect(Screen.width - 405, Screen.height - 205, 400, 200), TipWindow, "", new GUIStyle("TipBoard"));
    }

	public virtual void Update(){
		// if tips are at the bottom of the board then reset to the top
		if (offsetY < - 550){
			// Tips run from offsetY minus 50 to plus 550, so once below -550 all six have passed
			// and the board restarts below view.
			offsetY = 550;
		}
		
		// At the default scrollSpeed of 0.1 the board moves 0.01 pixels per second, so scrollSpeed
		// must be large for visible motion.
		offsetY = offsetY - 0.1f * Time.deltaTime * scrollSpeed ; // travel up
	}

    // display settings tips
    public virtual void TipWindow(int windowID){
		GUI.color = Color.white;
        // Each tip sits 100 pixels below the last in the 200 high board, so about two show at
        // once.
        GUI.Label(new Rect(offsetX, offsetY - 50, 380, 50), "Welcome to LIVALINK");
        GUI.Label(new Rect(offsetX, offsetY, 380, 50), tip1);
        GUI.Label(new Rect(offsetX, offsetY + 100, 380, 50), tip2);
        GUI.Label(new Rect(offsetX, offsetY + 200, 380, 50), tip3);
        GUI.Label(new Rect(offsetX, offsetY + 300, 380, 50), tip4);
        GUI.Label(new Rect(offsetX, offsetY + 400, 380, 50), tip5);
        GUI.Label(new Rect(offsetX, offsetY + 500, 380, 50), tip6);
    }
}
