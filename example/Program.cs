using System;
using System.IO;

/// <summary>
/// dotnet run --project example [DATA_FOLDER]: plays the commands read from standard input until its end or quit.
/// </summary>
public static class Program {
	public static void Main(string[] args) {
		Player player = new Player(args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "savedata"), Console.Out);
		string line;
		while (!player.Quit && (line = Console.ReadLine()) != null) {
			if (Console.IsInputRedirected) {
				Console.WriteLine("> " + line);
			}
			player.Execute(line);
		}
	}
}
