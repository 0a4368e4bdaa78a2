using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, in a fresh save folder (or a given one, for a later start), and plays commands.
/// Debug output is kept in Log.
/// </summary>
public class Play {
	public readonly string Folder;
	readonly Player _player;
	readonly StringWriter _log = new StringWriter();

	public Play(string commands = "wait 3.1", string folder = null) {
		Folder = folder ?? Directory.CreateTempSubdirectory("game").FullName;
		Console.SetOut(_log);
		_player = new Player(Folder, _log);
		Do(commands);
	}

	/// <summary>Commands a line each; a command the game refuses or fails on fails the test.</summary>
	public Play Do(string commands) {
		foreach (string line in commands.Split('\n')) {
			int before = _log.GetStringBuilder().Length;
			_player.Execute(line);
			string said = _log.ToString().Substring(before);
			foreach (string refusal in new[] { "error", "not clickable", "unknown", "not pouring" }) {
				Assert.DoesNotContain(refusal, said, StringComparison.OrdinalIgnoreCase);
			}
		}
		return this;
	}

	public string Log { get { return _log.ToString(); } }

	public static GameObject Find(string name) { return Player.Find(name); }
	public static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
	public static string Text(string name) { return Get<UILabel>(name).text; }
	public static bool Shown(string name) { return Find(name) != null; }
}
