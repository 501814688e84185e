/*
 * Pushes the rigidbody with a small constant world-space force, upward and along z, every physics
 * step.
 */
using UnityEngine;

[System.Serializable]
public class SpaceObjectForce : MonoBehaviour
{
	public void Start ()
	{
	
	}

	public void FixedUpdate ()
	{
		rigidbody.AddForce(0, 0.01f, 0.01f);
	}
}
