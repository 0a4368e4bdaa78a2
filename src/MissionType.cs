/// <summary>
/// Vehicle a step needs; the order indexes the vehicle sprite arrays.
/// </summary>
public enum MissionType {
	LOADER,
	BULLDOZER,
	STEAMROLLER,
	MIXER,
	EXCAVATOR,
	CRANE
}
