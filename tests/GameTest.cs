using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game in this process as the start program does, in a fresh data folder; one game per test.
public abstract class GameTest : IDisposable
{
	protected string dataDir = Path.Combine(Path.GetTempPath(), "bc-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Engine.echoLog = false;
		Start();
	}

	protected void Start()
	{
		Engine.Reset();
		ResetStaticState();
		Game.Start(dataDir);
	}

	// quits the game and starts it again with the same data folder
	protected void Restart()
	{
		Run("quit");
		Start();
	}

	// the stand-ins and the unlock-code event keep static state that outlives Engine.Reset in one process
	static void ResetStaticState()
	{
		const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
		typeof(AudioController).GetField("_musicEnabled", flags).SetValue(null, true);
		typeof(AudioController).GetProperty("currentMusic").SetValue(null, null);
		AudioController.playedSounds.Clear();
		typeof(GamesService).GetProperty("isSignedIn").SetValue(null, false);
		GamesService.scores.Clear();
		typeof(TordeRel.UnlockCode.ServiceCodeHandler).GetField("AllLevelsUpToGivenLevelUnlocked", flags).SetValue(null, null);
	}

	protected string Run(string command)
	{
		string output = Commands.Run(command);
		Assert.DoesNotContain("error:", output);
		return output;
	}

	protected void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			Run(command);
		}
	}

	protected string Dump()
	{
		return Commands.Dump();
	}

	// the dump's line of the active object NAME
	protected string Line(string name)
	{
		return Dump().Split('\n').FirstOrDefault(l => l.TrimStart().StartsWith(name + " ") || l.Trim() == name);
	}

	protected static List<string> Log
	{
		get { return Engine.logLines; }
	}

	protected static bool Logged(string part)
	{
		return Engine.logLines.Any(l => l.Contains(part));
	}

	protected static T Get<T>() where T : MonoBehaviour
	{
		return SingletonMonoBehaviour<T>.Instance;
	}

	protected static string Scene
	{
		get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
	}

	public void Dispose()
	{
		Engine.Reset();
		try
		{
			Directory.Delete(dataDir, true);
		}
		catch (IOException)
		{
		}
	}
}
