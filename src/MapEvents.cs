using System;

/// <summary>
/// Events of the menu map.
/// </summary>
public static class MapEvents {
	public static Action<MissionDTO> OnMissionCompleted;

	public static void MissionCompleted(MissionDTO dto) {
		if (OnMissionCompleted != null) {
			OnMissionCompleted(dto);
		}
	}
}
