using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The host in-process, as `dotnet run --project host` runs it: the scenes of host/Scenes.cs on the stand-in, then
/// typed commands (host/Commands.cs), each followed by the host's frames; each call returns what it printed.
/// Set GAME_PERSISTENT_DATA_PATH before Start. The engine keeps its state, so one walk per test process.
/// </summary>
public static class HostRun
{
	/// <summary>Frames that run after every command, as in host/Program.cs.</summary>
	const int FramesPerCommand = 20;

	public static string Start() => Capture(() =>
	{
		Scenes.Register();
		Engine.Start(Scenes.GameAssembly);
		Engine.RunFrames(FramesPerCommand);
	});

	public static string Run(params string[] commands) => Capture(() =>
	{
		foreach (string line in commands)
		{
			Console.WriteLine("> " + line);
			Commands.Run(line);
			Engine.RunFrames(FramesPerCommand);
		}
	});

	/// <summary>Runs frames until the condition holds, at most maxFrames; whether it holds.</summary>
	public static bool WaitUntil(Func<bool> condition, int maxFrames)
	{
		Capture(() =>
		{
			for (int i = 0; i < maxFrames && !condition(); i++)
			{
				Engine.RunFrames(1);
			}
		});
		return condition();
	}

	static string Capture(Action action)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
