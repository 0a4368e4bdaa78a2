/// <summary>
/// Settings handed to a scene when it is loaded with LoadLevelWithConfig.
/// </summary>
public interface ISceneDTO {
}
