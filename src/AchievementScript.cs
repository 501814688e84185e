/*
 * Slides an achievement banner in from its off-screen start to x = 0, holds it, then slides it
 * back out and destroys it. Start's coroutine sets the timing: after showAchievementTime seconds,
 * state turns 1 to reverse the motion, and after the same time again the object is removed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AchievementScript : MonoBehaviour {
	public int state = 0;
	public float scrollSpeed = 600;
	public float showAchievementTime = 5;
	public float edgeMargin;
	
	private float targetX;
	private float outOfScreenX;
	private GUITexture guitex;
		
	IEnumerator Start () {
		guitex = GetComponent(typeof(GUITexture)) as GUITexture;
		outOfScreenX = guitex.pixelInset.x;
		targetX = 0;
		
		yield return new WaitForSeconds(showAchievementTime);
		state = 1;
        
        yield return new WaitForSeconds(showAchievementTime);        
        Destroy(this.gameObject);
	}
	
	void Update () {
		if (state == 0) {
			// At 600 pixels per second, a banner starting at x = -356 reaches 0 in about 0.6
			// seconds.
			float newX = Mathf.MoveTowards(guitex.pixelInset.x, targetX, scrollSpeed * Time.deltaTime);
			Rect r = guitex.pixelInset;
			r.x = newX;
			guitex.pixelInset = r;
		}
		else {
			float newX = Mathf.MoveTowards(guitex.pixelInset.x, outOfScreenX, scrollSpeed * Time.deltaTime);
			Rect r = guitex.pixelInset;
			r.x = newX;
			guitex.pixelInset = r;
		}
	}
}
