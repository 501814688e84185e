/*
 * Plays the intro movie on this object's GUITexture and loads MainMenu once it ends, or when
 * Escape, Space or the left mouse button is pressed.
 */
using UnityEngine;

[System.Serializable]
public class IntroMovie : MonoBehaviour {
	
	void Start () {
		((MovieTexture)guiTexture.texture).Play();
	}
	
	void Update () {
		if(!((MovieTexture)guiTexture.texture).isPlaying || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButton(0))
        	Application.LoadLevel("MainMenu");
	}
}
