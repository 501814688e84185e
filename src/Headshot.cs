using UnityEngine;

/// <summary>
/// Sits on an enemy's head collider, tagged "HeadShot". Damage sent to it goes on to the enemy above
/// it and counts as a headshot; the headshot force is handed to the enemy's AI script.
/// </summary>
[System.Serializable]
public class Headshot : MonoBehaviour
{
	private string[] aiScripts = new string[] { "AiSlicer", "AiDasher", "AiTank", "AiZapper", "AiZapper_Attack" };

	public virtual void SendDamage(float damage)
	{
		GameObject.FindWithTag("Player").GetComponent<AchievementStats>().addScore("Headshots");
		transform.parent.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void headShotForce(float force)
	{
		for (Transform t = transform.parent; t != null; t = t.parent)
			foreach (string ai in aiScripts)
				if (t.GetComponent(ai))
				{
					Boo.Lang.Runtime.RuntimeServices.SetProperty(t.GetComponent(ai), "headShotForce", force);
					Boo.Lang.Runtime.RuntimeServices.SetProperty(t.GetComponent(ai), "headshotted", true);
				}
	}
}
