/*
 * Raises the pause event on click. It disables its collider while paused or once the level is
 * completed, and enables it again on resume. After level completion, only a resume event turns it
 * back on.
 */
using UnityEngine;
using Bigfoot;

public class PauseButton : MonoBehaviour {

	public BoxCollider ColliderButton;
	public void OnClick () {
		GameEvents.Pause();
	}

	void HideControllers(){
		ColliderButton.enabled = false;
	}

	void ShowControllers(){
		ColliderButton.enabled = true;
	}

	void LevelOver(MissionDTO dto)
	{
		ColliderButton.enabled = false;
	}
	
	void OnEnable()
	{
		GameEvents.OnPause += HideControllers;
		GameEvents.OnResume += ShowControllers;
		GameEvents.OnLevelCompleted += LevelOver;
	}
	
	void OnDisable()
	{
		GameEvents.OnPause -= HideControllers;
		GameEvents.OnResume -= ShowControllers;
		GameEvents.OnLevelCompleted -= LevelOver;
	}
}
