using System;

/// <summary>
/// Starts the game in the house, then plays the lines typed on stdin, one command each, and
/// prints what the player sees after each.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Start();
		Commands player = new Commands();
		Console.WriteLine(Commands.Help);
		Console.WriteLine(player.Report());
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) {
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			Console.WriteLine(player.Run(line));
		}
	}
}
