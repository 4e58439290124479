using System;
using System.IO;
using UnityEngine;

// dotnet run --project host [-- --data DIR]: starts the game, then runs the commands read from standard input, one a line.
public static class Program
{
	public static void Main(string[] args)
	{
		string dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bridgeconstructor");
		int i = Array.IndexOf(args, "--data");
		if (i >= 0 && i + 1 < args.Length)
		{
			dataDir = args[i + 1];
		}
		Game.Start(dataDir);
		string line;
		while (!Engine.hasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Print(Commands.Run(line));
		}
		// the end of the input closes the game like `quit`, unless the game has quit itself
		if (!Engine.hasQuit)
		{
			Print(Commands.Run("quit"));
		}
	}

	static void Print(string output)
	{
		if (output.Length > 0)
		{
			Console.WriteLine(output.TrimEnd('\n'));
		}
	}
}
