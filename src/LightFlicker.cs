/*
 * Makes a light flicker in an endless loop: it switches the light on at a random intensity, then
 * off, with each phase lasting a random time between the min and max speeds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LightFlicker : MonoBehaviour {
	
	public float minFlickerSpeed = 0.01f;
	public float maxFlickerSpeed = 0.1f;
	public float minLightIntensity;
	public float maxLightIntensity = 1;
	
	public IEnumerator Main ()
	{	
		
		while (true)
		{
			light.enabled = true;
			light.intensity = Random.Range(minLightIntensity, maxLightIntensity);
			
			yield return new WaitForSeconds(Random.Range(minFlickerSpeed, maxFlickerSpeed));
			light.enabled = false;
			yield return new WaitForSeconds(Random.Range(minFlickerSpeed, maxFlickerSpeed));
		}
	}
	
}
