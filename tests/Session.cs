using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as the start joins it: a fresh data folder, the example's scenes, and the start's
/// commands. Debug lines and command output are captured together.
/// </summary>
public class Session
{
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

	public Session(params string[] commands)
	{
		Restart(commands);
	}

	/// <summary>Quits (saving prefs) when running, then starts again on the same data folder.</summary>
	public string Restart(params string[] commands)
	{
		if (Host.SceneRoots().Count > 0) Commands.Quit();
		return Capture(() => Commands.Start(Dir)) + Do(commands);
	}

	/// <summary>Runs the commands and returns all they printed.</summary>
	public string Do(params string[] commands)
	{
		return Capture(() =>
		{
			foreach (string line in commands)
				Commands.Run(line, Console.Out);
		});
	}

	public static GameObject Find(string path)
	{
		return Host.Find(path);
	}

	public static T Get<T>(string path) where T : Component
	{
		return Host.Find(path).GetComponent<T>();
	}

	static string Capture(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		try { action(); }
		finally { Console.SetOut(old); }
		return writer.ToString();
	}
}
