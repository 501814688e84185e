using UnityEngine;
using System.Collections;

public class RandomCameraShake : MonoBehaviour {
	
	public float startingShakeDistance = 0.003f;   		// the starting size of the camera shake
	public float decreasePercentage = 0.5f;				// at what rate will the shake decrease
	public float shakeSpeed = 35;					// the speed of the shake
	public int numberOfShakes = 1;				// How many times to shake before stopping 
	public AudioClip sound;
	
	public virtual void Start(){
		StartCoroutine(startShake());
	}
	
	public virtual IEnumerator startShake(){
		// The int overload of Random.Range excludes its maximum, so the delay is a whole number of
		// seconds from 1 to 21.
		yield return (new WaitForSeconds(Random.Range(1,22)));
		StartCoroutine(CameraShake());
	}
	
	public virtual IEnumerator CameraShake(){
		var cam = Camera.main;        // the shaked camera
		
		float hitTime = Time.time;        // when was the camera shake last called
		float originalPosition = cam.transform.localRotation.y;    // the initial position the camera is in
		int shake = numberOfShakes;     // A local instance on how many shakes the camera should make
		float shakeDistance = startingShakeDistance;     // local instance on the shakeDistance
		
		audio.PlayOneShot(sound);       // Play the shake sound
		// A numberOfShakes of zero plays the sound but never moves the camera.
		while(shake != 0){      // do this while your shakes are less than the number of shakes you said should happen
			float timer = (Time.time - hitTime) * shakeSpeed;   // a timer to handle the shake of the camera
			Quaternion rotation = cam.transform.localRotation;
			// This writes the raw quaternion y component, not an Euler angle, so it swings between
			// plus and minus shakeDistance.
			rotation.y = originalPosition + Mathf.Sin(timer) * shakeDistance; // change the cameras rotation on the Y axis
			cam.transform.localRotation = rotation;
			// A timer above 2π means one full sine period is done. At shakeSpeed 35 that takes
			// about 0.18 s, and with decreasePercentage 0.5 the size goes 0.003, 0.0015 and so on.
			if(timer > 2 * Mathf.PI) {  // Math kicks in to make the shake smoother - This is easier explained if you take out this code
				hitTime = Time.time;    // Log when the shake happened
				shakeDistance *= decreasePercentage; // Decrease the percentage of the shakedistance
				shake -= 1; //decrease the amount of time the camera has to shake
			}
			yield return null;  // yield to the rest of the code
		}
		Quaternion resetRotation = Camera.main.transform.localRotation;
		resetRotation.y = originalPosition;
		Camera.main.transform.localRotation = resetRotation; // Set the camera back to its original position
	}
	
}
