using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The tests that run the stand-in's engine or the data layer in this process: one at a time.</summary>
[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

/// <summary>
/// The host as `dotnet run --project host` runs it: the scenes of host/Scenes.cs on the stand-in, then typed commands
/// (host/Commands.cs), each followed by the host's frames. In this process (one walk per test process, since the
/// engine keeps its state) or as a program of its own (Program), each with a fresh persistentDataPath.
/// </summary>
public static class HostRun
{
	/// <summary>Frames that run after every command, as in host/Program.cs.</summary>
	const int FramesPerCommand = 20;

	/// <summary>From the main menu, a new game with a fixed club (SelectClub) at SV Berlin, the first club of the
	/// first German league, through the preseason screen (Ready) to the home screen of scene 1; once with empty names,
	/// which the game refuses.</summary>
	public static readonly string[] NewGameWalk =
	{
		"wait 400",
		"click ButtonStartWithFixedClub", "wait 40",
		"click ButtonNext", "show PopUpAnchor", "click WarningPopUp(Clone)/BtnAccept",
		"type firstName Erika", "type lastName Muster", "click ButtonNext", "wait 40",
		"click ModeSelectPrefab(Clone)/Carousel/RightButton", "click ModeSelectPrefab(Clone)/Carousel/RightButton", "click ButtonNext", "wait 40",
		"click CountrySelectPrefab(Clone)/Carousel/RightButton", "click CountrySelectPrefab(Clone)/Carousel/RightButton", "click ButtonNext", "wait 40",
		"click ButtonNext", "wait 40",
		"click ButtonNext", "wait 40",
		"show SummarySelectPrefab(Clone)", "click ButtonNext", "wait 400",
		"click readyButton/ThisButton", "wait 40",
	};

	/// <summary>One Next click as a player makes it: the week routine runs until it stops (a Sunday, a match day, a
	/// pop-up); the pop-ups it may raise at random (a game event, a contract notice, an offer for a kicker, the cup
	/// draw) are answered, and the week overlay is left through its office button.</summary>
	public static readonly string[] NextWeek =
	{
		"click BtnNextTurn", "wait 100", "click acceptButton", "click acceptButton", "click BtnAccept", "click RejectBtn",
		"click KoDrawPopUp(Clone)/NextButton", "wait 20", "click KoDrawPopUp(Clone)/NextButton", "wait 20",
		"click BtnAccept", "click acceptButton", "click acceptButton", "click BtnWeekCycleGoToOffice", "wait 20",
	};

	public static string NewDataPath() => Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	/// <summary>Starts the host in this process and runs the commands; what it printed.</summary>
	public static string InProcess(params string[] commands)
	{
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", NewDataPath());
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try
		{
			Scenes.Register();
			Engine.Start(Scenes.GameAssembly);
			Engine.RunFrames(FramesPerCommand);
			foreach (string line in commands)
			{
				Console.WriteLine("> " + line);
				Commands.Run(line);
				Engine.RunFrames(FramesPerCommand);
			}
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>Runs the host program with the commands on its standard input; what it printed.</summary>
	public static string Program(params string[] commands) => ProgramIn(NewDataPath(), commands);

	/// <summary>Runs the host program on the persistentDataPath given (a later run can go on with its saves); what it printed.</summary>
	public static string ProgramIn(string dataPath, params string[] commands)
	{
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
		};
		start.Environment["GAME_PERSISTENT_DATA_PATH"] = dataPath;
		using (Process host = Process.Start(start))
		{
			var error = host.StandardError.ReadToEndAsync();
			host.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
			host.StandardInput.Close();
			var output = host.StandardOutput.ReadToEndAsync();
			if (!host.WaitForExit(600000))
			{
				host.Kill(true);
				throw new TimeoutException("the host did not end within 10 minutes");
			}
			return output.Result + error.Result;
		}
	}
}
