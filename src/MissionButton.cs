using System;
using UnityEngine;
using Bigfoot;

/// <summary>
/// A contract on the menu map: shows its objectives, or while a won contract waits, its countdown and the speed-up panel.
/// </summary>
public class MissionButton : MonoBehaviour {
	public MissionDTO Dto = new MissionDTO();
	public string SceneName;
	public GameObject SpeedUpPanelPrefab;

	public void ActivateTimer(DateTime startingTime, TimeSpan timeLeft) {
		GetComponent<Timer>().StartTimer(timeLeft, TimerEnded);
	}

	void TimerEnded() {
		MapEvents.MissionCompleted(Dto);
	}

	/// <summary>
	/// Called by NGUI on click.
	/// </summary>
	void OnClick() {
		if (Dto.LevelWon) {
			GameObject panel = NGUITools.AddChild(gameObject, SpeedUpPanelPrefab);
			panel.GetComponent<SpeedUpPanel>().SetUp(Dto, GetComponent<Timer>().TimeLeft);
		} else {
			GameEvents.ShowObjectives(this);
		}
	}
}
