/*
 * Fills and shows the level-won panel when a level completes and saves completion flags for levels
 * 0 and 2. GoToMenu loads the menu with the same mission config.
 */
using UnityEngine;
using Bigfoot;

public class LevelWon : MonoBehaviour {
	
	public GameObject Container;
	public UILabel Cash;
	public UILabel Coin;
	public UILabel XP;
	public UILabel TimeToWait;
	private MissionDTO _dto;

	void OnEnable()
	{
		GameEvents.OnLevelCompleted += LevelCompleted;
	}

	void OnDisable()
	{
		GameEvents.OnLevelCompleted -= LevelCompleted;
	}

	public void LevelCompleted(MissionDTO dto)
	{
		_dto = dto;
		Cash.text = dto.CashReward.ToString ();
		Coin.text = dto.CoinReward.ToString ();
		if(dto.LevelNumber == 0)
		{
			PlayerPrefs.SetInt("contract1completed", 1);
		}else if(dto.LevelNumber == 2)
		{
			PlayerPrefs.SetInt("contract3completed", 1);
		}
		XP.text = dto.Xp.ToString ();
		if (dto.MinutesToCompletion > 0) {
			// The label's existing text serves as the format string, and the minutes fill its {0}.
			TimeToWait.text = string.Format (TimeToWait.text, dto.MinutesToCompletion);
		}else{
			TimeToWait.text = "Excellent! Let's go back and collect the reward";
		}
		Container.SetActive (true);
	}

	public void GoToMenu()
	{
		GeneralEventSystem.Instance.LoadLevelWithConfig ("Menu", _dto);
	}
}
