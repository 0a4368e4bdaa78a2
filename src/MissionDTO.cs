/*
 * Serializable mission config passed between scenes. It holds an ordered list of steps, each a
 * vehicle type with a target amount, plus rewards, timing and spawn data.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MissionDTO : ISceneDTO {
	public Step[] Steps;
	public int CashReward;
	public int CoinReward;
	public int Xp;
	public float TimeToDoTheTask;
	[HideInInspector]
	public bool LevelWon;
	public DateTime StartingTime;
	public int LevelNumber;
	public int SpawnPosition;
	public int MinutesToCompletion;
	public string SceneName;
}

[System.Serializable]
public class Step {

	public MissionType TypeVehicle;
	public int Amount;
	[HideInInspector]
	public bool IsCompleted;
}
