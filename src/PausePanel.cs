/*
 * Stops game time and shows the panel on pause. Resume and GoToMenu both restore time scale 1;
 * GoToMenu does so before loading the menu, so that scene does not start frozen.
 */
using UnityEngine;
using Bigfoot;

public class PausePanel : MonoBehaviour {

	public GameObject Container;

	void OnEnable()
	{
		GameEvents.OnPause += Pause;
	}
	
	void OnDisable()
	{
		GameEvents.OnPause -= Pause;
	}

	void Pause()
	{
		Time.timeScale = 0;
		Container.SetActive (true);
	}

	public void Resume()
	{
		Time.timeScale = 1;
		Container.SetActive (false);
		GameEvents.Resume();
	}
	
	public void GoToMenu()
	{
		Time.timeScale = 1;
		GeneralEventSystem.Instance.LoadLevelWithConfig ("Menu", GameController.Instance._dto);
	}
}
