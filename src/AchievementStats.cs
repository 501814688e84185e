using UnityEngine;

/// <summary>
/// The player's experience and kills, passed on to the achievement manager: kill totals, multi-kills
/// and the reload, melee and headshot counters.
/// </summary>
[System.Serializable]
public class AchievementStats : MonoBehaviour
{
	public float Experiance;
	public int kills;
	private float lastKillTime = -100;
	private AchievementManagerScript achievementManagerScript;

	void Start()
	{
		achievementManagerScript = (AchievementManagerScript)GameObject.Find("_AchievementManager").GetComponent(typeof(AchievementManagerScript));
	}

	public void addKill(string killer)
	{
		kills++;
		achievementManagerScript.totalKills++;
		PlayerPrefs.SetFloat("TotalKills", achievementManagerScript.totalKills);
		// Kills less than 2 s apart make a multi-kill; a later kill starts the count again.
		if (Time.time - lastKillTime > 2)
			achievementManagerScript.multiKillCount = 0;
		achievementManagerScript.multiKill();
		lastKillTime = Time.time;
	}

	public void addScore(string score)
	{
		if (score == "Reloads") achievementManagerScript.Reloads();
		if (score == "Melees") achievementManagerScript.Melees();
		if (score == "Headshots") achievementManagerScript.Headshots();
	}
}
