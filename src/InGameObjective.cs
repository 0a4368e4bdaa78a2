/*
 * Shows the in-game objective as current/required next to the active step's vehicle icon. Steps
 * arrive from the mission config when a level finishes loading. Each subtask event raises the
 * count and moves to the next step once that step's amount is reached.
 */
using UnityEngine;
using Bigfoot;

public class InGameObjective : MonoBehaviour {

	public UI2DSprite Icon;
	public UILabel Label;
	public Sprite[] Icons;
	private Step[] _steps;
	private int _currentStep;
	private int _currentAmount;

	void OnEnable()
	{
		GeneralEventSystem.OnLevelFinishedLoadingWithConfigEvent += LoadSteps;
		GameEvents.OnSubTaskCompleted += Subtask;
	}
	
	void OnDisable()
	{
		GeneralEventSystem.OnLevelFinishedLoadingWithConfigEvent -= LoadSteps;
		GameEvents.OnSubTaskCompleted -= Subtask;
	}

	public void LoadSteps(ISceneDTO dto)
	{
		MissionDTO mission = (MissionDTO)dto;
		_steps = mission.Steps;
		AssignValues ();
	}

	void AssignValues()
	{
		Label.text = string.Format ("{0}/{1}", _currentAmount, _steps[_currentStep].Amount);
		Icon.sprite2D = Icons [(int)_steps [_currentStep].TypeVehicle];
		Icon.MakePixelPerfect ();
		Icon.transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
	}

	void Subtask()
	{
		_currentAmount++;

		if (_currentAmount == _steps [_currentStep].Amount) {
			_currentStep++;

			// Past the last step the index stays on it and the count is not reset, so the label
			// can read 4/3.
			if (_currentStep >= _steps.Length) {
				_currentStep--;
			}else{
				_currentAmount = 0;
			}
		}
		AssignValues ();
	}
}
