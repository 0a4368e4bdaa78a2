/*
 * Builds a mission scene from a MissionDTO and plays its steps in order. Start first collects the
 * children of the grass grid, the streets and the box-area parents as free placement slots. When
 * the level-loaded event delivers the DTO, each step claims random slots for its target areas and
 * props, and each claimed slot is removed so it is not reused. The vehicle for the current step is
 * then spawned, the free-look camera follows it, and the countdown starts. Task events count
 * toward the step's quota, and meeting the quota either advances to the next machine or marks the
 * level won.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityStandardAssets.Cameras;
using Bigfoot;
using With = Bigfoot.With;
using SmartLocalization;

public class GameController:Singleton<GameController> {
	public GameObject Cameras, NGUI_Cam;
	public GameObject Loader;
	public GameObject SteamRoller;
	public GameObject Mixer;
	public GameObject Excavator;
	public GameObject Crane;
	public GameObject LostPanel;
	public Transform GrassGrid;
	public Transform Streets;
	public Transform MoreBoxesAreas;
	public Transform CraneBoxesAreas;
	
	public GameObject[] FillAreas;
	public GameObject[] DropObjectAreas;
	public GameObject[] DropObjects;
	public GameObject[] StreetsAreas;
	public GameObject[] CraneBoxes;
	
	public GameObject[] DirtMountains;
	public GameObject[] Containers;
	public Timer TimerLabel;
	
	private FreeLookCam _freeCam;
	private Transform _pivot;
	/// <summary>
	/// Index into _dto.Steps of the step being played. Only ObjectiveCompleted advances it.
	/// </summary>
	private int _currentStep;
	public MissionDTO _dto;
	
	/// <summary>
	/// Free placement slots. Each Add* method removes the slot it picks, so a slot holds at most
	/// one area.
	/// </summary>
	private List<Transform> _availableBlocks;
	private List<Transform> _availableStreets;
	private List<Transform> _availableBoxAreas;
	private List<Transform> _availableCraneBoxAreas;
	
	/// <summary>
	/// Tasks finished in the current step. InstantiateNeededMachine resets it to zero for every new
	/// step.
	/// </summary>
	private int _stepCompletedTasks;
	private int _neededTasksToAdvance;
	
	#region monobehavior
	private void Start() {
		_availableBlocks = new List<Transform>();
		_availableStreets = new List<Transform>();
		_availableBoxAreas = new List<Transform>();
		_availableCraneBoxAreas = new List<Transform>();
		
		for (int i = 0; i < GrassGrid.childCount; i++) {
			_availableBlocks.Add(GrassGrid.GetChild(i));
		}
		
		for (int i = 0; i < Streets.childCount; i++) {
			_availableStreets.Add(Streets.GetChild(i));
		}
		
		// The box-area parents are optional. When one is null its list stays empty, so loader
		// steps fall back to the grass grid and crane steps get no area.
		if (MoreBoxesAreas != null) {
			for (int i = 0; i < MoreBoxesAreas.childCount; i++) {
				_availableBoxAreas.Add(MoreBoxesAreas.GetChild(i));
			}
		}
		
		if (CraneBoxesAreas != null) {
			for (int i = 0; i < CraneBoxesAreas.childCount; i++) {
				_availableCraneBoxAreas.Add(CraneBoxesAreas.GetChild(i));
			}
		}
		
		_freeCam = Cameras.GetComponent<FreeLookCam>();
		// The rig's first child. Its local position sets the camera offset for each vehicle.
		_pivot = Cameras.transform.GetChild(0);
	}
	
	private void OnEnable() {
		GeneralEventSystem.OnLevelFinishedLoadingWithConfigEvent += LevelLoaded;
		GameEvents.OnObjectiveCompleted += ObjectiveCompleted;
		GameEvents.OnTaskCompleted += TaskCompleted;
	}
	
	private void OnDisable() {
		GeneralEventSystem.OnLevelFinishedLoadingWithConfigEvent -= LevelLoaded;
		GameEvents.OnObjectiveCompleted -= ObjectiveCompleted;
		GameEvents.OnTaskCompleted -= TaskCompleted;
	}
	
	void TaskCompleted(){
		_stepCompletedTasks++;
		
		// Uses an equality check, so the event fires once, when the count reaches the quota. For
		// example, a steamroller step with Amount 3 fires on the third task.
		if(_stepCompletedTasks == _neededTasksToAdvance){
			GameEvents.ObjectiveCompleted();
		}
	}
	
	void LevelLoaded(ISceneDTO sceneDto) {
		_dto = (MissionDTO)sceneDto;
		
		// Clears completion flags so a DTO passed back in by PlayAgain starts from a fresh state.
		foreach (Step step in _dto.Steps) {
			if (step.IsCompleted) {
				step.IsCompleted = false;
			}
		}
		
		foreach (Step step in _dto.Steps) {
			
			if (step.TypeVehicle == MissionType.LOADER) {
				
				if (DropObjects.Length > 0 && DropObjectAreas.Length > 0) {
					GameObject area = DropObjectAreas[UnityEngine.Random.Range(0, DropObjectAreas.Length)];
					
					GameObject gameplayArea;
					// Box slots are used only while more than one is free. Otherwise the grass
					// grid is used, and its tile is not destroyed.
					if(_availableBoxAreas.Count > 1){
						gameplayArea = AddMoreBoxesArea(area, true);
					} else {
						gameplayArea = AddGameplayArea(area, true, false);
					}
					// With no free slot left the step's area can't be placed, so the step is laid out no further.
					if (gameplayArea == null) {
						continue;
					}
					
					// One unit of objective per prop spawned below.
					gameplayArea.GetComponentInChildren<ActionArea>().MaterialObjective = step.Amount;
					
					GameObject dropObject = DropObjects[UnityEngine.Random.Range(0, DropObjects.Length)];
					// Empty parent for the props, moved onto another grass slot. If no slot is
					// free it stays where it was created.
					GameObject endFather = new GameObject();
					AddGameplayArea(endFather, false, false);
					for (int i = 0; i < step.Amount; i++) {
						Vector3 pos = endFather.transform.position;
						// Props are spaced 1.5 apart and centred on the fifth prop: i=0 sits at -3
						// and i=4 at +3.
						pos = SmartVector.ReplaceX(pos, pos.x + (1.5f * (i - 2)));
						GameObject obj = Instantiate(dropObject, pos, Quaternion.identity) as GameObject;
						obj.transform.parent = endFather.transform;
					}
				}
			} else if (step.TypeVehicle == MissionType.STEAMROLLER) {
				if (StreetsAreas.Length > 0 ) {
					GameObject area = StreetsAreas[UnityEngine.Random.Range(0, StreetsAreas.Length)];
					// Each unit consumes one street slot and destroys the street piece that was
					// there. Once no street slots are left, further calls place nothing.
					for (int i = 0; i < step.Amount; i++) {
						AddGameplayStreet(area, true, true);
					}
				}
			} else if (step.TypeVehicle == MissionType.MIXER) {	
				if (FillAreas.Length > 0) {
					GameObject area = FillAreas[UnityEngine.Random.Range(0, FillAreas.Length)];
					GameObject fillArea = AddGameplayArea(area, true, true);
					if (fillArea == null) {
						continue;
					}
					foreach (var actionArea in fillArea.GetComponentsInChildren<ActionArea>()) {
						// Integer division splits the amount across the action areas. For example,
						// 1200 over 3 gives 400 each, while 1000 over 3 gives 333 each.
						actionArea.MaterialObjective = step.Amount / fillArea.GetComponentsInChildren<ActionArea>().Length;
					}
				}
			} else if (step.TypeVehicle == MissionType.EXCAVATOR) {
				if (DirtMountains.Length > 0 && Containers.Length > 0) {
					GameObject dirtArea = DirtMountains[UnityEngine.Random.Range(0, DirtMountains.Length)];
					AddGameplayArea(dirtArea, true, true);
					GameObject containersArea = Containers[UnityEngine.Random.Range(0, Containers.Length)];
					GameObject addedArea = AddGameplayArea(containersArea, true, false);
					if (addedArea == null) {
						continue;
					}
					// Tips the placed container -90 degrees about the X axis.
					addedArea.transform.Rotate(Vector3.right, -90);
					foreach (var actionArea in addedArea.GetComponentsInChildren<ActionArea>()) {
						actionArea.MaterialObjective = step.Amount / addedArea.GetComponentsInChildren<ActionArea>().Length;
					}
				}
			} else if (step.TypeVehicle == MissionType.CRANE) {
				if (CraneBoxes.Length > 0 && DropObjectAreas.Length > 0) {
					GameObject area = DropObjectAreas[UnityEngine.Random.Range(0, DropObjectAreas.Length)];
					
					GameObject gameplayArea;
					if(_availableCraneBoxAreas.Count > 1){
						gameplayArea = AddCraneArea(area, true);
					} else {
						gameplayArea = AddCraneArea(area, true);
					}
					if (gameplayArea == null) {
						continue;
					}
					
					ActionArea acArea = gameplayArea.GetComponentInChildren<ActionArea>();
					acArea.MaterialObjective = step.Amount;
					// Replaces the first accepted material with BOX, which requires the array to
					// have at least one entry.
					acArea.AcceptedMaterials[0] = ConstructionMaterialType.BOX;
					
					GameObject dropObject = CraneBoxes[UnityEngine.Random.Range(0, CraneBoxes.Length)];
					GameObject endFather = new GameObject();
					// The props' parent takes another crane slot, moved there rather than
					// instantiated.
					AddCraneArea(endFather, false);
					for (int i = 0; i < step.Amount; i++) {
						GameObject obj = GameObject.Instantiate(dropObject);
						obj.transform.parent = endFather.transform;
						obj.transform.localPosition = Vector3.zero;
						// Boxes line up 1.7 apart along local Z, centred on i=2, and are lifted to
						// a local Y of 1.
						obj.transform.localPosition = SmartVector.ReplaceZ(obj.transform.localPosition, obj.transform.localPosition.z + (1.7f * (i - 2)));
						obj.transform.localPosition = SmartVector.ReplaceY(obj.transform.localPosition, 1);
					}
				}
			}
		}
		
		// Only the first step's machine is created here; later steps arrive through NextStep.
		InstantiateNeededMachine();
		// TimeToDoTheTask is truncated to whole seconds. For example, 270 becomes 4:30.
		TimerLabel.StartTimer(new TimeSpan(0, 0, (int) _dto.TimeToDoTheTask), TimerEnded);
	}
	#endregion
		
	void TimerEnded() {
		LostPanel.SetActive(true);
		GameEvents.LevelLost();
	}
	
	private void InstantiateNeededMachine() {
		// If the step type matches no branch, the camera targets the rig itself.
		Transform target = Cameras.transform;
		
		var step = _dto.Steps[_currentStep];
		if (step.TypeVehicle == MissionType.LOADER) {
			GameObject loader = Instantiate(Loader, new Vector3(0, 0, -6.77f), Quaternion.identity) as GameObject;
			target = loader.transform;
			
			_pivot.transform.localPosition = new Vector3(0, 2.9f, -5.72f);
			
			// Loader, mixer, excavator and crane each need a single task. The steamroller needs
			// Amount tasks, one per street placed.
			_neededTasksToAdvance = 1;
		} else if (step.TypeVehicle == MissionType.STEAMROLLER) {
			GameObject roller = Instantiate(SteamRoller, new Vector3(0, 0, -6.77f), Quaternion.identity) as GameObject;
			target = roller.transform;
			
			_pivot.transform.localPosition = new Vector3(0, 2.9f, -5.72f);
			
			_neededTasksToAdvance = _dto.Steps[_currentStep].Amount;
		} else if (step.TypeVehicle == MissionType.MIXER) {
			GameObject mixer = Instantiate(Mixer, new Vector3(0, 0, -6.77f), Quaternion.identity) as GameObject;
			target = mixer.transform;
			
			_pivot.transform.localPosition = new Vector3(0f, 3.77f, -10.98f);
			
			_neededTasksToAdvance = 1;
		} else if (step.TypeVehicle == MissionType.EXCAVATOR) {
			GameObject exca = Instantiate(Excavator, new Vector3(0, 0, -6.77f), Quaternion.identity) as GameObject;
			_pivot.transform.localPosition = new Vector3(0f, 5, -15.98f);
			target = exca.transform;
			
			_neededTasksToAdvance = 1;
		} else if (step.TypeVehicle == MissionType.CRANE) {
			GameObject crane = Instantiate(Crane, new Vector3(0, 0, -6.77f), Quaternion.identity) as GameObject;
			_pivot.transform.localPosition = new Vector3(0f, 12, -15.98f);
			target = crane.transform;
			
			_neededTasksToAdvance = 1;
		}
		
		// Cleared after the quota is set so each step counts from zero.
		_stepCompletedTasks = 0;
		
		_freeCam.SetTarget(target);
		Cameras.SetActive(true);
		NGUI_Cam.SetActive(true);
	}
	
	public void PlayAgain() {
		// Reloads the same scene with the same DTO. LevelLoaded then clears its step flags.
		Singleton<GeneralEventSystem>.Instance.LoadLevelWithConfig(_dto.SceneName, _dto);
	}
	
	private void ObjectiveCompleted() {
		// Marks the current step done before advancing, so the DTO records progress whether or not
		// more steps remain.
		_dto.Steps[_currentStep].IsCompleted = true;
		_currentStep++;
		if (_currentStep < _dto.Steps.Length) {
			GameEvents.StepCompleted();
			NextStep();
		} else {
			_dto.LevelWon = true;
			// Turns the timer component off before reporting the win.
			TimerLabel.enabled = false;
			GameEvents.LevelCompleted(_dto);
			
		}
	}
	
	public void NextStep() {
		// Removes the previous vehicle, found by its Player tag, before the next one spawns.
		Destroy(GameObject.FindGameObjectWithTag("Player"));
		InstantiateNeededMachine();
	}
	
	/// <summary>
	/// Picks a random free crane slot and removes it from the list. A prefab is instantiated there
	/// with no rotation; a scene object is moved there instead. Returns null when no slot is free.
	/// </summary>
	private GameObject AddCraneArea(GameObject area, bool isPrefab) {
		GameObject mobArea = null;
		if (_availableCraneBoxAreas.Count > 0) {
			Transform block = _availableCraneBoxAreas[UnityEngine.Random.Range(0, _availableCraneBoxAreas.Count)];
			_availableCraneBoxAreas.Remove(block);
			Vector3 newPos = block.position;
			if (isPrefab) {
				mobArea = Instantiate(area, newPos, Quaternion.identity) as GameObject;
			} else {
				area.transform.position = newPos;
				mobArea = area;
			}
		}

		return mobArea;
	}
	
	/// <summary>
	/// Same selection rule as AddCraneArea, applied to the box-area slots.
	/// </summary>
	private GameObject AddMoreBoxesArea(GameObject area, bool isPrefab) {
		GameObject mobArea = null;
		if (_availableBoxAreas.Count > 0) {
			Transform block = _availableBoxAreas[UnityEngine.Random.Range(0, _availableBoxAreas.Count)];
			_availableBoxAreas.Remove(block);
			Vector3 newPos = block.position;
			if (isPrefab) {
				mobArea = Instantiate(area, newPos, Quaternion.identity) as GameObject;
			} else {
				area.transform.position = newPos;
				mobArea = area;
			}
		}

		return mobArea;
	}
	
	/// <summary>
	/// Same selection rule on the grass grid. The slot position is read before the optional Destroy
	/// of the grass tile.
	/// </summary>
	private GameObject AddGameplayArea(GameObject area, bool isPrefab, bool shouldDestroyGrass) {
		GameObject mobArea = null;
		if (_availableBlocks.Count > 0) {
			Transform block = _availableBlocks[UnityEngine.Random.Range(0, _availableBlocks.Count)];
			_availableBlocks.Remove(block);
			Vector3 newPos = block.position;
			if (shouldDestroyGrass) {
				Destroy(block.gameObject);
			}
			if (isPrefab) {
				mobArea = Instantiate(area, newPos, Quaternion.identity) as GameObject;
			} else {
				area.transform.position = newPos;
				mobArea = area;
			}
		}

		return mobArea;
	}
	
	/// <summary>
	/// Same selection rule on the street slots, but the new area also takes the slot's rotation.
	/// </summary>
	private GameObject AddGameplayStreet(GameObject area, bool isPrefab, bool shouldDestroyStreet) {
		GameObject mobArea = null;
		if (_availableStreets.Count > 0) {
			Transform block = _availableStreets[UnityEngine.Random.Range(0, _availableStreets.Count)];
			_availableStreets.Remove(block);
			Vector3 newPos = block.position;
			if (shouldDestroyStreet) {
				Destroy(block.gameObject);
			}
			if (isPrefab) {
				mobArea = Instantiate(area, newPos, block.rotation) as GameObject;
			} else {
				area.transform.rotation = block.rotation;
				area.transform.position = newPos;
				mobArea = area;
			}
		}

		return mobArea;
	}

	public void BackToMenu() {
		// The DTO travels with the load, so MapController's level-loaded handler can record the
		// result on the menu.
		Singleton<GeneralEventSystem>.Instance.LoadLevelWithConfig("Menu", _dto);
	}
}
