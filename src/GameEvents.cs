/*
 * Static Action fields serve as broadcast points: scripts add and remove handlers, and the
 * matching method raises the event. Each raiser checks for null first, so raising an event with no
 * listeners does nothing.
 */
using System;

/// <summary>
/// Game-wide events: shop, balances, task progress, level end and pause.
/// </summary>
public static class GameEvents {
	public static Action<MissionType> OnVehicleBought;
	public static Action<int> OnCoinBalanceChanged;
	public static Action<int> OnCashBalanceChanged;
	/// <summary>
	/// ActionArea raises the sub-task event once per counted unit and this one once when its
	/// objective is reached.
	/// </summary>
	public static Action OnTaskCompleted;
	public static Action OnSubTaskCompleted;
	public static Action OnObjectiveCompleted;
	public static Action OnStepCompleted;
	/// <summary>
	/// Handlers receive the finished mission's data; ControlsUI hides its buttons on this event.
	/// </summary>
	public static Action<MissionDTO> OnLevelCompleted;
	/// <summary>
	/// ControlsUI hides its controls on a loss as well as on pause.
	/// </summary>
	public static Action OnLevelLost;
	public static Action OnPause;
	public static Action OnResume;
	/// <summary>
	/// Handlers receive the MissionButton whose objectives should be shown.
	/// </summary>
	public static Action<MissionButton> OnShowObjectives;

	public static void VehicleBought(MissionType type) {
		if (OnVehicleBought != null) {
			OnVehicleBought(type);
		}
	}

	/// <summary>
	/// The int is passed to handlers unchanged.
	/// </summary>
	public static void CoinBalanceChanged(int amount) {
		if (OnCoinBalanceChanged != null) {
			OnCoinBalanceChanged(amount);
		}
	}

	public static void CashBalanceChanged(int amount) {
		if (OnCashBalanceChanged != null) {
			OnCashBalanceChanged(amount);
		}
	}

	public static void TaskCompleted() {
		if (OnTaskCompleted != null) {
			OnTaskCompleted();
		}
	}

	public static void SubTaskCompleted() {
		if (OnSubTaskCompleted != null) {
			OnSubTaskCompleted();
		}
	}

	public static void ObjectiveCompleted() {
		if (OnObjectiveCompleted != null) {
			OnObjectiveCompleted();
		}
	}

	public static void StepCompleted() {
		if (OnStepCompleted != null) {
			OnStepCompleted();
		}
	}

	public static void LevelCompleted(MissionDTO dto) {
		if (OnLevelCompleted != null) {
			OnLevelCompleted(dto);
		}
	}

	public static void LevelLost() {
		if (OnLevelLost != null) {
			OnLevelLost();
		}
	}

	public static void Pause() {
		if (OnPause != null) {
			OnPause();
		}
	}

	/// <summary>
	/// Resume is the counterpart of Pause; ControlsUI shows its buttons again on it.
	/// </summary>
	public static void Resume() {
		if (OnResume != null) {
			OnResume();
		}
	}

	public static void ShowObjectives(MissionButton button) {
		if (OnShowObjectives != null) {
			OnShowObjectives(button);
		}
	}
}
