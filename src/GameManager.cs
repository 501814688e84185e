using UnityEngine;

/// <summary>
/// Holds the survival run's wave number and, on game over, writes the run into the ten-row
/// high-score table that MainMenu shows, then returns to the main menu.
/// </summary>
[System.Serializable]
public class GameManager : MonoBehaviour
{
	public int survivalWaves;

	public void GameOver()
	{
		AchievementStats stats = GameObject.FindWithTag("Player").GetComponent<AchievementStats>();
		string name = "";
		int difficulty = (int)PlayerPrefs.GetFloat("CurrentDifficulty");
		int waves = survivalWaves;
		int kills = stats.kills;
		int score = (int)stats.Experiance;
		// Rows are kept highest score first: the run goes in above the first row it beats, or into
		// the first empty row, and each row below moves down one, the tenth dropping off.
		bool shifting = false;
		for (int i = 0; i < 10; i++)
		{
			bool empty = !PlayerPrefs.HasKey(i + "HScore");
			if (!shifting && !empty && PlayerPrefs.GetInt(i + "HScore") >= score)
				continue;
			shifting = true;
			string rowName = PlayerPrefs.GetString(i + "HScoreName");
			int rowDifficulty = PlayerPrefs.GetInt(i + "Difficulty");
			int rowWaves = PlayerPrefs.GetInt(i + "Waves");
			int rowKills = PlayerPrefs.GetInt(i + "Kills");
			int rowScore = PlayerPrefs.GetInt(i + "HScore");
			PlayerPrefs.SetString(i + "HScoreName", name);
			PlayerPrefs.SetInt(i + "Difficulty", difficulty);
			PlayerPrefs.SetInt(i + "Waves", waves);
			PlayerPrefs.SetInt(i + "Kills", kills);
			PlayerPrefs.SetInt(i + "HScore", score);
			if (empty)
				break;
			name = rowName;
			difficulty = rowDifficulty;
			waves = rowWaves;
			kills = rowKills;
			score = rowScore;
		}
		Application.LoadLevel("MainMenu");
	}
}
