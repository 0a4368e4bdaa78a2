using System.IO;
using System.Text.Json;

/// <summary>
/// Saves objects to files as JSON, public fields included, and reads them back.
/// </summary>
public static class Serializer {
	private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

	public static void SaveSerializableObjectToFile<T>(T obj, string path) {
		File.WriteAllText(path, JsonSerializer.Serialize(obj, Options));
	}

	/// <summary>
	/// Returns null when there is no file at path.
	/// </summary>
	public static T LoadSerializableObjectFromFile<T>(string path) where T : class {
		if (!File.Exists(path)) {
			return null;
		}
		return JsonSerializer.Deserialize<T>(File.ReadAllText(path), Options);
	}
}
