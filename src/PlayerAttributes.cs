/*
 * Holds movement ability flags as public fields and does nothing on its own.
 */
using UnityEngine;

[System.Serializable]
public class PlayerAttributes : MonoBehaviour
{
	public bool jumping = true;
	public bool superJump = false;
	public bool doubleJump = false;
	public bool crouching = false;
	public bool sprinting = false;
}
