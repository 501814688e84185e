/*
 * When it spawns, it shakes the main camera with a strength set by the player's distance, damages
 * and pushes every collider within the radius, emits particles briefly and schedules its own
 * destruction. Grenade explosions take their power, damage and radius from the PlayerSpecials on
 * the object tagged playerWeapons. Start is a coroutine, so the emission pause comes after damage
 * and force are already applied.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Explosion : MonoBehaviour
{
	public float explosionRadius = 5.0f;
	public float explosionPower = 10.0f;
	public float explosionDamage = 100.0f;
	public float explosionTimeout = 2.0f;
	public bool grenadeExplosion;
	public float startingShakeDistance = 0.8f;
	public float decreasePercentage = 0.5f;
	public float shakeSpeed = 55;
	public int numberOfShakes = 3;

	public IEnumerator Start ()
	{
		var player = GameObject.FindWithTag("Player");
		var explosionPosition = transform.position;
		var playerWeapons = GameObject.FindWithTag("playerWeapons");
		var explosionDistance = Vector3.Distance(player.transform.position, transform.position);

		if(grenadeExplosion)
		{
			if(playerWeapons)
			{
				explosionPower = playerWeapons.GetComponent<PlayerSpecials>().grenadePower;
				explosionDamage = playerWeapons.GetComponent<PlayerSpecials>().grenadeDamage;
				explosionRadius = playerWeapons.GetComponent<PlayerSpecials>().grenadeRadius;
			}
		}

		// Distance bands: under 10 gives 0.8, under 30 gives 0.4, under 200 gives 0.1, and 200 or
		// more keeps the inspector value.
		if(explosionDistance < 10)
			startingShakeDistance = 0.8f;
		else if(explosionDistance < 30)
			startingShakeDistance = 0.4f;
		else if(explosionDistance < 200)
			startingShakeDistance = 0.1f;
		
		StartCoroutine(CameraShake());
		Collider[] colliders = Physics.OverlapSphere(explosionPosition, explosionRadius);
		foreach (Collider hit in colliders)
		{
			Vector3 closestPoint = hit.ClosestPointOnBounds(explosionPosition);
			float distance = Vector3.Distance(closestPoint, explosionPosition);
			
			// Damage falls off linearly from the closest point on each collider's bounds. With
			// radius 5 and damage 100, a hit 2 units away takes (1 − 0.4) × 100 = 60 through
			// ApplyDamage2. If it is tagged ApplyDamage, it also gets 15 through ApplyDamage.
			float hitPoints = 1.0f - Mathf.Clamp01(distance / explosionRadius);
			hitPoints *= explosionDamage;
			hit.SendMessageUpwards("ApplyDamage2", hitPoints, SendMessageOptions.DontRequireReceiver);
			if(hit.gameObject.tag == "ApplyDamage")
				hit.SendMessageUpwards("ApplyDamage", hitPoints / 4, SendMessageOptions.DontRequireReceiver);
		}

		colliders = Physics.OverlapSphere(explosionPosition, explosionRadius);
		foreach (Collider hit in colliders)
		{
			if(hit.rigidbody)
				hit.rigidbody.AddExplosionForce(explosionPower, explosionPosition, explosionRadius, 3.0f);
		}

		if(particleEmitter)
		{
			particleEmitter.emit = true;	
			yield return new WaitForSeconds(0.5f);
			particleEmitter.emit = false;	
		}
		// The delay counts from after the emission pause, so by default the object lives about 2.5
		// s after spawning.
		Object.Destroy(gameObject, explosionTimeout);
	}

	public IEnumerator CameraShake ()
	{
		if(!Camera.main)
			yield break;
	
		var cam = Camera.main;
		var hitTime = Time.time;
		var originalPosition = 0.0f;
		var shake = numberOfShakes;
		var shakeDistance = startingShakeDistance;
		// Each full sine period, 2π/55 ≈ 0.11 s at the default speed, scales the distance by
		// decreasePercentage and uses up one shake. The defaults give swings of 0.8, 0.4 and 0.2.
		while(shake != 0)
		{
			var timer = (Time.time - hitTime) * shakeSpeed;
			Vector3 shakePosition = cam.transform.localPosition;
			shakePosition.x = originalPosition + Mathf.Sin(timer) * shakeDistance;
			cam.transform.localPosition = shakePosition;
			if(timer > Mathf.PI * 2.0f)
			{
				hitTime = Time.time;
				shakeDistance *= decreasePercentage;
				shake--;
			}
			yield return null;
		}
		// The shake ends by setting the camera's local x to originalPosition, which is 0.
		Vector3 restPosition = Camera.main.transform.localPosition;
		restPosition.x = originalPosition;
		Camera.main.transform.localPosition = restPosition;
	}
}
