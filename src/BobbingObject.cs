/*
 * Moves the object up and down on a sine wave around a fixed local height, advancing the phase
 * every frame and leaving the position untouched while the game is paused.
 */
using UnityEngine;

[System.Serializable]
public class BobbingObject : MonoBehaviour
{
	private float timer = 0.0f;
	public float bobbingSpeed = 0.24f;
	public float bobbingAmount = 0.002f;
	public float midpoint = 2.0f;

	public void Update ()
	{
		var waveslice = Mathf.Sin(timer);
		timer = timer + bobbingSpeed * Time.deltaTime;
		// Wrapping at 2π keeps the phase within one period.
		if (timer > Mathf.PI * 2.0f)
			timer = timer - (Mathf.PI * 2.0f);
		
		if(waveslice != 0 && Time.timeScale > 0)
		{
			var translateChange = waveslice * bobbingAmount;
			var translateFinal = midpoint + translateChange;
			transform.localPosition = new Vector3(transform.localPosition.x, translateFinal, transform.localPosition.z);
		}
	}
}
