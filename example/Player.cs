/*
 * Drives the game from text commands. The constructor resets Engine on the data folder, registers
 * the scenes, loads Splash and runs one frame. Execute splits each line into words, chooses an
 * action by the first word, and finds objects by name through Find and Need. It then feeds input
 * through Input, SendMessage and Engine frames, while Show prints what is on screen. A failure
 * inside a command is written to the output instead of being thrown, so one bad line does not end
 * the run.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the game from typed commands, one a line, passing the player's input on as Unity would.
/// </summary>
public class Player {
	/// <summary>
	/// Only the quit command sets this; the reading loop stops once it is true.
	/// </summary>
	public bool Quit;

	private TextWriter _output;

	public Player(string dataPath, TextWriter output) {
		_output = output;
		Engine.Reset(dataPath);
		Scenes.Register();
		// Splash is one of the names Scenes.Register adds, so registration has to come before this
		// load.
		SceneManager.LoadScene("Splash");
		Engine.Frame();
	}

	/// <summary>
	/// The active scene object of that name; "NAME#k" is the k-th of several, counted from 1 in creation order.
	/// </summary>
	public static GameObject Find(string name) {
		// Without a suffix k stays 1. For "Step#2", hash is 4, k is 2 and name becomes "Step", so
		// Skip(1) returns the second active match. If the suffix is not a number, TryParse sets k
		// to 0, the full name is kept and Skip(-1) skips nothing. A name that starts with # is
		// never split.
		int k = 1;
		int hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out k)) {
			name = name.Substring(0, hash);
		}
		return Engine.Objects.Where(go => go.activeInHierarchy && go.name == name).Skip(k - 1).FirstOrDefault();
	}

	public void Execute(string line) {
		string[] a = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) {
			return;
		}
		// A missing word throws IndexOutOfRangeException at a[n], a bad number throws a parse
		// exception and an unknown name throws Need's ArgumentException; the catch below reports
		// each one.
		try {
			switch (a[0]) {
			case "wait":
				Engine.Run(Number(a[1]));
				break;
			case "click":
				GameObject button = Need(a[1]);
				Collider collider = button.GetComponent<Collider>();
				// This is the same enabled-collider test that Clickable uses when Show lists the
				// clickable objects.
				if (collider != null && collider.enabled) {
					button.SendMessage("OnClick");
					Engine.Frame();
				} else {
					_output.WriteLine(a[1] + " is not clickable");
				}
				break;
			case "touch":
				Input.SetTouch(new Vector2(Number(a[1]), Number(a[2])), a.Length > 3 ? (int)Number(a[3]) : 0);
				Engine.Frame();
				break;
			case "release":
				Input.ReleaseTouch(a.Length > 1 ? (int)Number(a[1]) : 0);
				Engine.Frame();
				break;
			case "tilt":
				// No frame runs here, so the value is only read during the next frame that another
				// command runs.
				Input.acceleration = new Vector3(Number(a[1]), 0, 0);
				break;
			case "mouse":
				Input.SetAxis("Mouse X", Number(a[1]));
				Input.SetAxis("Mouse Y", Number(a[2]));
				Engine.Frame();
				break;
			case "mouseclick":
				Input.MouseClick(new Vector3(Number(a[1]), Number(a[2]), 0));
				Engine.Frame();
				break;
			case "trigger":
			case "leave":
				// The second object's collider is passed as the argument, or null if it has none.
				Need(a[1]).SendMessage(a[0] == "trigger" ? "OnTriggerEnter" : "OnTriggerExit", Need(a[2]).GetComponent<Collider>());
				break;
			case "particles":
				GameObject hit = Need(a[1]);
				ParticleSystem particles = Need(a[2]).GetComponent<ParticleSystem>();
				if (particles == null || !particles.isPlaying) {
					_output.WriteLine(a[2] + " is not pouring");
					break;
				}
				// Each message counts as one particle hit, so "particles FillArea FallingCement 3"
				// sends three.
				for (int i = 0; i < int.Parse(a[3]); i++) {
					hit.SendMessage("OnParticleCollision", particles.gameObject);
				}
				break;
			case "pos":
				Transform t = Need(a[1]).transform;
				_output.WriteLine(a[1] + " at " + t.position + " angles " + t.localEulerAngles);
				break;
			case "show":
				Show();
				break;
			case "quit":
				Quit = true;
				break;
			default:
				_output.WriteLine("unknown command " + a[0]);
				break;
			}
		} catch (Exception e) {
			_output.WriteLine("error: " + (e is IndexOutOfRangeException ? "missing value in: " + line : e.Message));
		}
	}

	static float Number(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static GameObject Need(string name) {
		GameObject go = Find(name);
		if (go == null) {
			throw new ArgumentException("no object " + name);
		}
		return go;
	}

	/// <summary>
	/// What a player would see: the scene, labels, sprites, the on-screen buttons with the touch point at their centre, and the balances.
	/// </summary>
	void Show() {
		_output.WriteLine("scene " + Engine.CurrentScene);
		foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy)) {
			UILabel label = go.GetComponent<UILabel>();
			UI2DSprite sprite = go.GetComponent<UI2DSprite>();
			TweenAlpha alpha = go.GetComponent<TweenAlpha>();
			string tween = alpha != null ? " (alpha " + alpha.value.ToString("0.##", CultureInfo.InvariantCulture) + ")"
				: go.GetComponent<TweenPosition>() != null ? " (y " + go.transform.localPosition.y.ToString("0", CultureInfo.InvariantCulture) + ")" : "";
			if (label != null) {
				_output.WriteLine("  " + go.name + ": " + label.text + tween);
			}
			if (sprite != null && sprite.sprite2D != null) {
				_output.WriteLine("  " + go.name + ": [" + sprite.sprite2D.name + "]" + tween);
			}
		}
		string clickable = string.Join(" ", Engine.Objects.Where(Clickable).Select(go => go.name));
		if (clickable.Length > 0) {
			_output.WriteLine("  click: " + clickable);
		}
		foreach (var drawn in GUI.Drawn) {
			Rect r = drawn.Key;
			// GUI rects measure y down from the top, so this prints the centre with y measured up
			// from the bottom. A 150x150 rect at 1100, 560 on a screen 720 high prints 1175 85.
			_output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  button {0} at {1} {2}", drawn.Value.name, r.x + r.width / 2, Screen.height - r.y - r.height / 2));
		}
		// The menu shows the inventory's formatted balances; a level shows the saved ones.
		InventoryController inventory = UnityEngine.Object.FindObjectOfType<InventoryController>();
		_output.WriteLine(inventory != null ? "coins " + inventory.Coins + " cash " + inventory.Cash
			: "coins " + PlayerPrefs.GetInt("Coins", 0) + " cash " + PlayerPrefs.GetInt("Cash", 0));
	}

	/// <summary>
	/// Active objects with an enabled collider and a script that takes the OnClick message.
	/// </summary>
	static bool Clickable(GameObject go) {
		Collider collider = go.GetComponent<Collider>();
		// GetComponentsInChildren also returns the object's own components. The gameObject test
		// keeps only those, so an OnClick script on a child does not make the parent clickable.
		return go.activeInHierarchy && collider != null && collider.enabled
			&& go.GetComponentsInChildren<MonoBehaviour>().Any(c => c.gameObject == go && c.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null);
	}
}
