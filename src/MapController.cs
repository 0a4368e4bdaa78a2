/*
 * Keeps three contracts on the map, each saved as a serialized MissionDTO file and shown as a
 * MissionButton at its own spawn point. Start loads the saved files, generates missions for
 * missing ones, and pays out won missions whose work time has elapsed. New missions come first
 * from a fixed list, then from a generator scaled by the player's level. When the map loads with a
 * finished level's DTO, the matching button takes its steps and, if won, starts a completion
 * timer. CompleteMission pays the rewards, replaces the mission and rewrites the files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using With = Bigfoot.With;

public class MapController : MonoBehaviour {
    public GameObject[] SpawnPoints;
    public GameObject MissionParent, MissionPrefab;
    public GameObject ContractWonPanel;
    public MissionDTO[] FirstMissions;
    
    
    /// <summary>
    /// Mirrors the saved files; a mission's position in this list is its file index when saved.
    /// </summary>
    private List<MissionDTO> _currentMissions;
    private bool isLoading;
    private int _missionNumber;
    private int _userLevel;

    private void Awake() {
        Time.timeScale = 1;
        // Defaults to level 1 and mission number 0 when nothing is stored.
        _userLevel = PlayerPrefs.GetInt("UL_CurrentLevel", 1);
        _missionNumber = PlayerPrefs.GetInt("LastMissionNumber", 0);
    }

    private void Start() {
        PlayerPrefs.SetInt("Vehicle" + MissionType.LOADER, 1);
        LoadLastMissions();
    }

    void LoadLastMissions() {
        _currentMissions = new List<MissionDTO>();
        List<MissionDTO> toComplete = new List<MissionDTO>();
        
        for (int i = 0; i < 3; i++) {
            // Files mission0 to mission2 in the persistent data path. A null result means that
            // slot gets a newly generated mission.
            MissionDTO dto = Serializer.LoadSerializableObjectFromFile<MissionDTO>(Application.persistentDataPath + string.Format("/mission{0}", i));
            if (dto != null) {
                _currentMissions.Add(dto);
                GameObject missionObj = NGUITools.AddChild(MissionParent,MissionPrefab);
                MissionButton button = missionObj.GetComponent<MissionButton>();
                button.Dto = dto;
                button.SceneName = dto.SceneName;
                missionObj.transform.position = SpawnPoints[button.Dto.SpawnPosition].transform.position;
                if (dto.LevelWon) {
                    DateTime startingTime = button.Dto.StartingTime;
                    var timeWorking = DateTime.Now - startingTime;
                    // For example, a 30-minute mission started 45 minutes ago completes now. One
                    // started 10 minutes ago shows a timer with 20 minutes left.
                    if (timeWorking.TotalMinutes >= button.Dto.MinutesToCompletion) {
                        toComplete.Add(dto);
                    } else {
                        button.ActivateTimer(startingTime, new TimeSpan(0, button.Dto.MinutesToCompletion, 0) - timeWorking);
                    }
                }
            } else {
                GenerateMission();
            }
        }
        // Completion happens after the loop because CompleteMission changes the list and generates
        // a replacement.
        foreach (MissionDTO dto in toComplete) {
            CompleteMission(dto);
        }
        
        SaveLastMissions();
    }
    
    public void CompleteMission(MissionDTO dto) {
        // Removing the mission first frees its spawn point for the replacement chosen by
        // GetSpawnPosition.
        _currentMissions.Remove(dto);
        for (int i = 0; i < MissionParent.transform.childCount; i++) {
            var child = MissionParent.transform.GetChild(i);
            // Matches by reference to the exact DTO passed in.
            if (child.GetComponent<MissionButton>().Dto == dto) {
                GameEvents.CoinBalanceChanged(dto.CoinReward);
                GameEvents.CashBalanceChanged(dto.CashReward);
                UserLevelEvents.XpWon(dto.Xp);
                GameObject panel = NGUITools.AddChild(gameObject.transform.parent.gameObject, ContractWonPanel);
                panel.GetComponent<ContractCompletedPanel>().SetUpPanel(dto);
                NGUITools.Destroy(child);
                break;
            }
        }
        GenerateMission();
        SaveLastMissions();
    }
    
    public void GenerateMission() {
        GameObject missionObj = NGUITools.AddChild(MissionParent,MissionPrefab);
        MissionButton button = missionObj.GetComponent<MissionButton>();
        button.Dto.LevelNumber = _missionNumber;
        // The first FirstMissions.Length missions come from the fixed list in order.
        if (_missionNumber < FirstMissions.Length) {
            ConfigureMissionFromArray(button);
        } else {
            ConfigureMissionBasedOnUserLevel(button);
        }
        button.Dto.SpawnPosition = GetSpawnPosition();
        missionObj.transform.position = SpawnPoints[button.Dto.SpawnPosition].transform.position;
        _currentMissions.Add(button.Dto);
        _missionNumber++;
        // Stored immediately so numbering continues after a restart.
        PlayerPrefs.SetInt("LastMissionNumber", _missionNumber);
    }

    void ConfigureMissionFromArray(MissionButton button) {
        MissionDTO dto = FirstMissions[_missionNumber];
        button.Dto = dto;
        button.SceneName = dto.SceneName;
    }

    void ConfigureMissionBasedOnUserLevel(MissionButton button) {
        // Scale factor m is 1 + log2(level). For example, level 1 gives 1, level 4 gives 3 and
        // level 8 gives 4.
        float m = 1 + Mathf.Log(_userLevel, 2);
        MissionDTO dto = button.Dto;
        dto.LevelNumber = _missionNumber;
        // m is truncated before multiplying. For example, level 3 gives m≈2.58, which becomes 20
        // minutes.
        dto.MinutesToCompletion = (int)m * 10;
        // The integer Range excludes its maximum, so a mission has one or two steps.
        dto.Steps = new Step[UnityEngine.Random.Range(1, 3)];
        bool stepsThatNeedStreetArea = false;
        for (int i = 0; i < dto.Steps.Length; i++) {
            Step step = new Step();
            // Picks one of five vehicles with equal chance. At level 1 (m=1) the amounts are:
            // loader 1–2, mixer 400 or 800, steamroller 2–4, excavator 100 or 200, crane 1.
            int rnd = UnityEngine.Random.Range(0,5);

            if(rnd == 0){
                step.TypeVehicle = MissionType.LOADER;
                step.Amount = UnityEngine.Random.Range(1,(int)(m*3));
            } else if(rnd == 1){
                step.TypeVehicle = MissionType.MIXER;
                step.Amount = UnityEngine.Random.Range(1,(int)(m*3)) * 400;
            } else if(rnd == 2){
                step.TypeVehicle = MissionType.STEAMROLLER;
                step.Amount = UnityEngine.Random.Range(2,(int)(m*5));
            }

            if(rnd == 3){
                step.TypeVehicle = MissionType.EXCAVATOR;
                step.Amount = UnityEngine.Random.Range(1,(int)(m*3)) * 100;
            }

            if (rnd == 4) {
                step.TypeVehicle = MissionType.CRANE;
                step.Amount = UnityEngine.Random.Range(1,(int)(m*2));
            }
            
            // Each pass writes the same value. Level 1 gives 270 seconds and level 4 gives 210.
            dto.TimeToDoTheTask = (300 - (30 * m));
            
            dto.Steps[i] = step;

            // A crane step forces the Level2 scene.
            if (rnd == 4) {
                stepsThatNeedStreetArea = true;
            }
        }
        
        // At level 1, coins fall in 1–3, while cash and XP ranges collapse to their minimum of
        // 1000 and 500.
        dto.CoinReward = UnityEngine.Random.Range(1, 4 * (int)m);
        dto.CashReward = UnityEngine.Random.Range(1000, (int)(1000 * m));
        dto.Xp = UnityEngine.Random.Range(500, (int)(500 * m));

        if (stepsThatNeedStreetArea) {
            dto.SceneName = "Level2";
        } else {
            // Without a crane step, either scene is chosen with equal chance.
            int rndLevel = UnityEngine.Random.Range(0, 2);
            if (rndLevel == 0) {
                dto.SceneName = "Level1";
            } else {
                dto.SceneName = "Level2";
            }
        }

        button.SceneName = dto.SceneName;
    }

    private void SaveLastMissions() {
        int i = 0;
        foreach(MissionDTO dto in _currentMissions) {
            Serializer.SaveSerializableObjectToFile(dto, Application.persistentDataPath + string.Format("/mission{0}", i));
            i++;
        }
    }
	
    int GetSpawnPosition() {
        int randomPos = -1;
        // Starting at -1 forces at least one draw. The loop only ends once it finds an index no
        // current mission uses, so there must be more spawn points than missions.
        while (_currentMissions.Exists(item => item.SpawnPosition == randomPos) || randomPos == -1) {
            randomPos = UnityEngine.Random.Range(0, SpawnPoints.Length);
        }
        return randomPos;
    }

    /// <summary>
    /// Receives the DTO that the finished level passed to the map's load.
    /// </summary>
    private void MissionEnded(ISceneDTO obj) {
        StartCoroutine(SetUpWonMission((MissionDTO)obj));
    }

    IEnumerator SetUpWonMission(MissionDTO dto) {
        // Waits frame by frame until Start has loaded the missions, since the event can arrive
        // first.
        while(_currentMissions.Count <= 0 ){
            yield return new WaitForEndOfFrame();
            Debug.Log("=============== WAITING FOR MISSIONS TO LOAD ===============");
        }
        for (int i = 0; i < MissionParent.transform.childCount; i++) {
            var child = MissionParent.transform.GetChild(i);
            var button = child.GetComponent<MissionButton>();
            // Matches on LevelNumber because the returned DTO is the one carried through the scene
            // load.
            if (button.Dto.LevelNumber == dto.LevelNumber) {
                button.Dto.Steps = dto.Steps;
                if (dto.LevelWon) {
                    button.Dto.LevelWon = dto.LevelWon;
                    DateTime startingTime = DateTime.Now;
                    // The work timer starts now and runs for the full MinutesToCompletion. The
                    // start time is saved so LoadLastMissions can resume it.
                    button.ActivateTimer(startingTime, new TimeSpan(0, button.Dto.MinutesToCompletion, 0));
                    button.Dto.StartingTime = startingTime;
                    if (dto.MinutesToCompletion > 0) {
                        StartCoroutine(SendPush(dto));
                    }
                }
                break;
            }
        }
        SaveLastMissions();
    }
    
    IEnumerator SendPush(MissionDTO dto) {
        yield return new WaitForEndOfFrame();
    }

    void OnEnable() {
        GeneralEventSystem.OnLevelFinishedLoadingWithConfigEvent += MissionEnded;
        
        MapEvents.OnMissionCompleted += CompleteMission;
    }

    void OnDisable() {
        GeneralEventSystem.OnLevelFinishedLoadingWithConfigEvent -= MissionEnded;
        
        MapEvents.OnMissionCompleted -= CompleteMission;
    }
}
