using UnityEngine;

/// <summary>
/// Adds the XP won to the saved XP and raises the player level: passing level L takes 1000 * L XP.
/// </summary>
public class UserLevelController : MonoBehaviour {

	void OnEnable() {
		UserLevelEvents.OnXpWon += XpWon;
	}

	void OnDisable() {
		UserLevelEvents.OnXpWon -= XpWon;
	}

	void XpWon(int xp) {
		int currentXp = PlayerPrefs.GetInt("UL_CurrentXp", 0) + xp;
		int oldLevel = PlayerPrefs.GetInt("UL_CurrentLevel", 1);
		int level = oldLevel;
		// XP beyond a level carries over to the next one.
		while (currentXp >= 1000 * level) {
			currentXp -= 1000 * level;
			level++;
		}
		PlayerPrefs.SetInt("UL_CurrentXp", currentXp);
		PlayerPrefs.SetInt("UL_CurrentLevel", level);
		for (int i = oldLevel + 1; i <= level; i++) {
			UserLevelEvents.LevelUp(i);
		}
	}
}
