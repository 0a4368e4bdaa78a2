/*
 * Builds the objectives panel for the mission button that raised the show event. It clears the
 * grid and adds one row per mission step, with a vehicle image, a description and a completed or
 * pending mark, then shows the rewards. The play buttons are enabled only when every step's
 * vehicle has been bought. StartMission loads that button's scene with its config.
 */
using UnityEngine;
using System;
using Bigfoot;

public class ObjectivePanel : MonoBehaviour {

	public GameObject[] ToHide;
	public GameObject Container;
	public UILabel CoinAmount;
	public UILabel CashAmount;
	public UIGrid Grid;
	public GameObject StepPrefab;
	public Sprite[] Images; 
	public Sprite[] Completed;
	public UIButton[] PlayButton;
	public GameObject RequiredLabel;
	private MissionButton _button;

	void OnEnable()
	{
		GameEvents.OnShowObjectives += ShowObjectives;
	}

	void OnDisable()
	{
		GameEvents.OnShowObjectives -= ShowObjectives;
	}

	void ShowObjectives(MissionButton button)
	{
		bool isEnabled = true;
		_button = button;
		while(Grid.transform.childCount > 0)
		{
			NGUITools.Destroy(Grid.transform.GetChild(0).gameObject) ;
		}

		foreach (Step step in _button.Dto.Steps) {
			GameObject go = NGUITools.AddChild(Grid.gameObject, StepPrefab);
			StepUI script = go.GetComponent<StepUI>();
			string description = String.Empty;
			// A vehicle type with no case here keeps an empty description.
			if(step.TypeVehicle == MissionType.LOADER)
			{
				description = "Get {0} boxes to the target destination";
			}else if(step.TypeVehicle == MissionType.MIXER)
			{
				description = "Pour {0} kgs of sand into the pit";
			}else if(step.TypeVehicle == MissionType.BULLDOZER)
			{
				description = "Make {0} roads";
			}else if(step.TypeVehicle == MissionType.EXCAVATOR)
			{
				description = "Dig and pour {0} kgs of dirt into the can";
			}else if(step.TypeVehicle == MissionType.CRANE)
			{
				description = "Move {0} boxes to the target destination";
			}

			// One unbought vehicle, whose saved flag is missing or 0, disables Play for the whole
			// mission.
			if(PlayerPrefs.GetInt("Vehicle" + step.TypeVehicle,0) == 0)
			{
				isEnabled = false;
			}

			// Images is indexed by the enum value, and IsCompleted converts to 0 or 1 to pick the
			// pending or completed mark. The step amount fills {0}, as in "Make 3 roads".
			script.LoadInformation(Images[(int)step.TypeVehicle], string.Format(description, step.Amount), Completed[Convert.ToInt32(step.IsCompleted)]);
		}

		if(!isEnabled)
		{
			foreach (UIButton playButton in PlayButton) {
				playButton.isEnabled = false;
			}
			RequiredLabel.SetActive(true);
		}else{
			foreach (UIButton playButton in PlayButton) {
				playButton.isEnabled = true;
			}
			RequiredLabel.SetActive(false);
		}

		CoinAmount.text = _button.Dto.CoinReward.ToString();
		CashAmount.text = _button.Dto.CashReward.ToString();
		Grid.Reposition();
		foreach (GameObject go in ToHide) {
			go.SetActive(false);
		}
		Container.SetActive (true);
	}

	public void StartMission()
	{
		GeneralEventSystem.Instance.LoadLevelWithConfig (_button.SceneName, _button.Dto);
	}
}
