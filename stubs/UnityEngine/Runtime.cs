// Stand-in for UnityEngine's runtime services: Time, Input and Touch, Screen, PlayerPrefs (kept in a file so they last
// across starts), Application, Debug, the sign-in and achievements service (Social: a plain stand-in, signing in always
// succeeds), SceneManager, yield instructions and the editor attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		/// <summary>Scaled seconds since the start.</summary>
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1;

		internal static void Reset() {
			deltaTime = time = 0;
			timeScale = 1;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Holds the input the host sets: touches, tilt, mouse axes and clicks.</summary>
	public static class Input {
		static readonly List<Touch> _touches = new List<Touch>();
		static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
		static bool _mouseDown;

		public static int touchCount { get { return _touches.Count; } }
		public static Touch GetTouch(int index) { return _touches[index]; }
		public static Vector3 acceleration { get; set; }
		public static Vector3 mousePosition { get; set; }
		public static float GetAxis(string axisName) { return _axes.TryGetValue(axisName, out float value) ? value : 0; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _mouseDown; }

		/// <summary>Puts a finger down, or moves it if it is down; pixels from the bottom left.</summary>
		public static void SetTouch(Vector2 position, int finger = 0) {
			int i = _touches.FindIndex(t => t.fingerId == finger);
			if (i < 0) {
				_touches.Add(new Touch { fingerId = finger, position = position, phase = TouchPhase.Began });
			} else {
				_touches[i] = new Touch { fingerId = finger, position = position, phase = TouchPhase.Moved };
			}
		}

		/// <summary>Lifts the finger: the next frame sees it Ended, the one after sees it gone.</summary>
		public static void ReleaseTouch(int finger = 0) {
			int i = _touches.FindIndex(t => t.fingerId == finger);
			if (i >= 0) _touches[i] = new Touch { fingerId = finger, position = _touches[i].position, phase = TouchPhase.Ended };
		}

		/// <summary>Sets an axis for the next frame.</summary>
		public static void SetAxis(string axisName, float value) { _axes[axisName] = value; }

		public static void MouseClick(Vector3 position) {
			mousePosition = position;
			_mouseDown = true;
		}

		internal static void EndFrame() {
			_touches.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < _touches.Count; i++) _touches[i] = new Touch { fingerId = _touches[i].fingerId, position = _touches[i].position, phase = TouchPhase.Stationary };
			_axes.Clear();
			_mouseDown = false;
		}

		internal static void Reset() {
			EndFrame();
			_touches.Clear();
			acceleration = mousePosition = Vector3.zero;
		}
	}

	public static class Screen {
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public static class Application {
		public static string persistentDataPath { get; set; } = ".";
		public static int targetFrameRate { get; set; }
	}

	/// <summary>Integer prefs written through to PlayerPrefs.txt in Application.persistentDataPath.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> _values;
		static string _file;

		static Dictionary<string, int> Values {
			get {
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (file != _file) {
					_file = file;
					_values = File.Exists(file)
						? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
						: new Dictionary<string, int>();
				}
				return _values;
			}
		}

		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out int value) ? value : defaultValue; }

		public static void SetInt(string key, int value) {
			Values[key] = value;
			File.WriteAllLines(_file, _values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	/// <summary>The signed-in player of the sign-in stand-in.</summary>
	public class LocalUser : ILocalUser {
		public bool authenticated { get; set; }

		public void Authenticate(Action<bool> callback) {
			authenticated = true;
			Debug.Log("Social: signed in");
			callback(true);
		}
	}

	/// <summary>Reports are logged and answered with whether the player is signed in.</summary>
	public static class Social {
		public static ILocalUser localUser { get; internal set; } = new LocalUser();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Debug.Log(string.Format("Social: achievement {0} {1}%{2}", achievementID, progress, localUser.authenticated ? "" : " refused, not signed in"));
			callback(localUser.authenticated);
		}

		public static void ReportScore(long score, string board, Action<bool> callback) {
			Debug.Log(string.Format("Social: score {0} on leaderboard '{1}'{2}", score, board, localUser.authenticated ? "" : " refused, not signed in"));
			callback(localUser.authenticated);
		}
	}

	public class WaitForEndOfFrame { }

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class HideInInspector : Attribute { }
	public class ExecuteInEditMode : Attribute { }

	public class ContextMenu : Attribute {
		public ContextMenu(string itemName) { }
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>The scene is loaded at the start of the next frame.</summary>
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
	}
}

namespace UnityEngine.Serialization {
	public class FormerlySerializedAsAttribute : Attribute {
		public FormerlySerializedAsAttribute(string oldName) { }
	}
}
