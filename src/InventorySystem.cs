using UnityEngine;

/// <summary>
/// What the player carries between kills and purchases: credits, paid out by enemies and
/// achievements, and whether a teleport charge has been used.
/// </summary>
[System.Serializable]
public class InventorySystem : MonoBehaviour
{
	public float playerCredits;
	public bool usedTeleportCharge;
}
