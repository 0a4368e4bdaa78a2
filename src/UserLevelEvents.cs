using System;

/// <summary>
/// Player experience and level events.
/// </summary>
public static class UserLevelEvents {
	public static Action<int> OnXpWon;
	public static Action<int> OnLevelUp;

	public static void XpWon(int xp) {
		if (OnXpWon != null) {
			OnXpWon(xp);
		}
	}

	public static void LevelUp(int level) {
		if (OnLevelUp != null) {
			OnLevelUp(level);
		}
	}
}
