using UnityEngine;

/// <summary>
/// A full-screen overlay flashed over the view. fadeIn shows it at full alpha and lets it fade out
/// at fadeSpeed per second; fadeInAndStay shows it and holds it until the next fadeIn.
/// </summary>
[System.Serializable]
public class FadeInOut : MonoBehaviour
{
	public Texture2D fadeTexture;
	public float fadeSpeed = 1.5f;
	public int drawDepth = -1000;
	private float alpha = 0;
	private bool stay = false;

	public void fadeIn()
	{
		alpha = 1;
		stay = false;
	}

	public void fadeInAndStay()
	{
		alpha = 1;
		stay = true;
	}

	void Update()
	{
		if (!stay)
			alpha = Mathf.Clamp01(alpha - fadeSpeed * Time.deltaTime);
	}

	void OnGUI()
	{
		if (alpha <= 0 || !fadeTexture)
			return;
		Color fadeColor = GUI.color;
		fadeColor.a = alpha;
		GUI.color = fadeColor;
		GUI.depth = drawDepth;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
	}
}
