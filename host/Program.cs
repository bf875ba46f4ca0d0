using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does Unity's part for the game's scripts. It registers the builders of scene 0 (start menu) and
/// scene 1 (the game), runs the [RuntimeInitializeOnLoadMethod] methods, loads scene 0 and runs frames, and takes
/// typed commands on standard input, one a line: show [NAME], click NAME, type NAME TEXT, drag FROM TO, wait [N], quit.
/// </summary>
public static class Program
{
	/// <summary>Frames that run after every command.</summary>
	const int FramesPerCommand = 20;

	public static int Main(string[] args)
	{
		Scenes.Register();
		Engine.Start(Scenes.GameAssembly);
		Engine.RunFrames(FramesPerCommand);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line);
			if (!Commands.Run(line))
			{
				break;
			}
			Engine.RunFrames(FramesPerCommand);
		}
		return 0;
	}
}
