using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Bigfoot;

/// <summary>
/// Loads scenes and, for a load with settings, hands them to the new scene once its Start methods have run.
/// </summary>
public class GeneralEventSystem : Singleton<GeneralEventSystem> {
	public static Action<ISceneDTO> OnLevelFinishedLoadingWithConfigEvent;

	public override void Awake() {
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}

	public static void LevelFinishedLoadingWithConfigEvent(ISceneDTO dto) {
		if (OnLevelFinishedLoadingWithConfigEvent != null) {
			OnLevelFinishedLoadingWithConfigEvent(dto);
		}
	}

	public void LoadLevel(string name) {
		SceneManager.LoadScene(name);
	}

	public void LoadLevelWithConfig(string name, ISceneDTO dto) {
		SceneManager.LoadScene(name);
		StartCoroutine(SendConfig(dto));
	}

	private IEnumerator SendConfig(ISceneDTO dto) {
		// The scene loads at the start of the next frame, so one frame later its Start methods have run.
		yield return null;
		LevelFinishedLoadingWithConfigEvent(dto);
	}
}
