using UnityEngine;
using System.Collections;

/// <summary>
/// A thrown grenade. When its fuse runs out it becomes the explosion where it lies.
/// </summary>
[System.Serializable]
public class Grenade : MonoBehaviour
{
	public float fuseTime = 3.0f;
	public Transform explosion;

	public IEnumerator Start()
	{
		yield return new WaitForSeconds(fuseTime);
		Instantiate(explosion, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
}
