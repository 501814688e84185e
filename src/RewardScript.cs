/*
 * Shows a centred achievement image that shrinks, then fades out and destroys itself. Start's
 * timed waits drive the phases by setting state, and Update resizes, recentres and applies
 * currentAlpha every frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RewardScript : MonoBehaviour{
	public int state;
	public float showAchievementTime = 1.0f;
	private float currentAlpha = 1.0f;
    private GUITexture guitex;
     private int guiSize = 256;
     bool fading;
     		
	public virtual IEnumerator Start(){
      guitex = (GUITexture)GetComponent(typeof(GUITexture));
      Rect inset = guitex.pixelInset;
      inset.width = guiSize;
      inset.height = guiSize;
      inset.x = Screen.width/2 - guiSize/2;
      inset.y = Screen.height - 170;
      guitex.pixelInset = inset;
      
      yield return new WaitForSeconds (showAchievementTime);
      state = 1;
      // The object lives three times showAchievementTime after the fade begins, so a 0.7-second
      // fade finishes first with the default of 1.
      yield return new WaitForSeconds (showAchievementTime * 3);
      Destroy(gameObject);
	}
	
	public virtual void  Update (){
      // Shrinks at 256 pixels per second until below 128; for example, at 0.0167 seconds per frame
      // 256 becomes 251 after truncation.
      if (state == 0)
       {if (guiSize >= 128)
        guiSize = (int)(guiSize - 128 * Time.deltaTime * 2);
       }
      else 
      StartCoroutine(FadeOut(0.7f));
      
      
      Rect inset = guitex.pixelInset;
      inset.width = guiSize;
      inset.height = guiSize;
      inset.x = Screen.width/2 - guiSize/2;
      inset.y = Screen.height - 170;
      guitex.pixelInset = inset;
      
      
      Color col = guitex.color;
      col.a = currentAlpha;
      guitex.color = col;
	}
	
	public virtual IEnumerator  FadeOut ( float duration  ){
		if (!fading)
       {fading = true;
		// With 0.7 seconds, t rises about 1.43 per second, taking alpha from 1 down to 0 or
		// slightly below.
		float increment = 1/duration; 
		float t = 0.0f;
		while (t < 1) {
			t += increment * Time.deltaTime;
			currentAlpha = 1 - t; 
			yield return null;
		   }
      }
	}
}
