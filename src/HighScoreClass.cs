/*
 * Holds one high-score entry, storing an empty name as "--" and turning a difficulty number into
 * its label.
 */
using System;
using Boo.Lang;
using UnityEngine;
using Object = System.Object;

[Serializable]
public class HighScoreClass
{
	public int score;
	public string name;
	public int waves;
	public int kills;
	public string difficulty;

	public HighScoreClass(string _name, int _diff, int _waves, int _kills, int _score)
	{
		name = "Rilt Eleven";
		difficulty = "None";
		if (_name == string.Empty) {name = "--";}
		else 					{name = _name;}
		waves = _waves;
		score = _score;
		kills = _kills;
		// Values 0 to 4 map to labels, and any other number keeps the "None" set above.
		switch (_diff) {
			case 0: difficulty = "--";
			break;
			case 1: difficulty = "Noob";
			break;
			case 2: difficulty = "Easy";
			break;
			case 3: difficulty = "Medium";
			break;
			case 4: difficulty = "Hard";
			break;
		}
	}
}
