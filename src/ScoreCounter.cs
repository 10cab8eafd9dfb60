/*
 * Copies the tagged player's score into this Text each frame; extra() enlarges the font, and
 * Update shrinks it back at 500 per second toward the size read in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreCounter : MonoBehaviour {

	Text scoreText;
	PlayerStats playerStats;

	public int extraFontSize = 140;
	int standardFontSize = 50;
	
	
	void Start () {
		scoreText = GetComponent<Text>();
		playerStats = GameObject.FindWithTag("Player").GetComponent<PlayerStats>();
		standardFontSize = scoreText.fontSize;
	}
	
	
	void Update () {

		if (scoreText != null && playerStats != null) {
			scoreText.text = "" + playerStats.score;
		}

		if (scoreText.fontSize > standardFontSize) {

			// Within 5 of the standard size, e.g. 53 against 50, the font snaps back exactly.
			if (scoreText.fontSize - standardFontSize < 5) {
				scoreText.fontSize = standardFontSize;
			} else {
				scoreText.fontSize = (int) (scoreText.fontSize - 500 * Time.deltaTime);
			}

		}
	}

	public void extra() {
		scoreText.fontSize = extraFontSize;
	}

}
