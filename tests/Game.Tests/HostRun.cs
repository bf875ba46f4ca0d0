using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>The tests that run the stand-in's engine or the data layer in this process: one at a time.</summary>
[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

/// <summary>
/// The host as `dotnet run --project host` runs it: the scenes of host/Scenes.cs on the stand-in, then typed commands
/// (host/Commands.cs), each followed by the host's frames. In this process (one walk per test process, since the
/// engine keeps its state) or as a program of its own (Program), each with a fresh persistentDataPath. A line
/// `until NAME` is HostRun's own: it waits for what the next step needs, however long the game's work (its database
/// thread) takes: NAME is shown after every 20 frames until it is active (and, a button, interactable), at most
/// UntilChecks times; the output holds `> until NAME` for those checks.
/// </summary>
public static class HostRun
{
	/// <summary>Frames that run after every command, as in host/Program.cs.</summary>
	const int FramesPerCommand = 20;

	const int UntilChecks = 150;

	/// <summary>How long a host program may run: a walk of many weeks takes minutes, on a loaded machine several times as long.</summary>
	const int TimeoutMs = 1200000;

	/// <summary>From the main menu (once its database is copied for use), a new game with a fixed club (SelectClub) at SV
	/// Berlin, the first club of the first German league, through the preseason screen (Ready, once the new game is made)
	/// to the home screen of scene 1; once with empty names, which the game refuses.</summary>
	public static readonly string[] NewGameWalk =
	{
		"wait 400", "until ButtonStartWithFixedClub",
		"click ButtonStartWithFixedClub", "wait 40",
		"click ButtonNext", "show PopUpAnchor", "click WarningPopUp(Clone)/BtnAccept",
		"type firstName Erika", "type lastName Muster", "click ButtonNext", "wait 40",
		"click ModeSelectPrefab(Clone)/Carousel/RightButton", "click ModeSelectPrefab(Clone)/Carousel/RightButton", "click ButtonNext", "wait 40",
		"click CountrySelectPrefab(Clone)/Carousel/RightButton", "click CountrySelectPrefab(Clone)/Carousel/RightButton", "click ButtonNext", "wait 40",
		"click ButtonNext", "wait 40",
		"click ButtonNext", "wait 40",
		"show SummarySelectPrefab(Clone)", "click ButtonNext", "wait 400", "until readyButton/ThisButton",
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

	/// <summary>NextWeek after closing the week overlay that the week before may have raised only after its office button
	/// was clicked (a cup draw's week, a match day's eve), which otherwise covers this week's Next: no Next click is lost.</summary>
	public static readonly string[] NextWeekAfterLateOverlay = new[] { "click BtnWeekCycleGoToOffice" }.Concat(NextWeek).ToArray();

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
				bool until = line.StartsWith("until ");
				for (int i = 0; i < (until ? UntilChecks : 1); i++)
				{
					var reply = new StringWriter();
					Console.SetOut(until ? reply : output);
					Commands.Run(until ? "show " + line.Substring(6) : line);
					Console.SetOut(output);
					Engine.RunFrames(FramesPerCommand);
					if (until && Shown(line.Substring(6), reply.ToString()) == true)
					{
						break;
					}
				}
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
		using (Process host = Start(dataPath))
		{
			var error = host.StandardError.ReadToEndAsync();
			var output = new StringBuilder();
			Task reading = Task.Run(() =>
			{
				var buffer = new char[65536];
				for (int n; (n = host.StandardOutput.Read(buffer, 0, buffer.Length)) > 0;)
				{
					lock (output)
					{
						output.Append(buffer, 0, n);
						Monitor.PulseAll(output);
					}
				}
			});
			var timer = Stopwatch.StartNew();
			// Each line sent: null for a command, else the until line whose check it is; where the reply to each begins.
			var sent = new List<string>();
			var replies = new List<int>();
			int scanned = 0;
			foreach (string line in commands)
			{
				bool until = line.StartsWith("until ");
				for (int i = 0; i < (until ? UntilChecks : 1); i++)
				{
					host.StandardInput.WriteLine(until ? "show " + line.Substring(6) : line);
					sent.Add(until ? line : null);
					if (!until)
					{
						continue;
					}
					host.StandardInput.Flush();
					bool? shown = null;
					lock (output)
					{
						while (shown == null && !host.HasExited && timer.ElapsedMilliseconds < TimeoutMs)
						{
							scanned = Scan(output, scanned, replies);
							if (replies.Count < sent.Count || (shown = Shown(line.Substring(6), output.ToString(replies[sent.Count - 1], output.Length - replies[sent.Count - 1]))) == null)
							{
								Monitor.Wait(output, 1000);
							}
						}
					}
					if (shown != false)
					{
						break;
					}
				}
			}
			host.StandardInput.Write("quit\n");
			host.StandardInput.Close();
			if (!host.WaitForExit((int)Math.Max(0, TimeoutMs - timer.ElapsedMilliseconds)))
			{
				host.Kill(true);
				throw new TimeoutException("the host did not end within 20 minutes");
			}
			reading.Wait();
			// An until line's checks: the echo `> show NAME` of each and the object or the word that it is not there go; the
			// first check's echo is printed as `> until NAME`.
			Scan(output, scanned, replies);
			string result = output.ToString();
			for (int n = Math.Min(sent.Count, replies.Count) - 1; n >= 0; n--)
			{
				if (sent[n] != null)
				{
					int echo = result.LastIndexOf("\n> ", replies[n] - 2) + 1;
					int end = replies[n] + Regex.Match(result.Substring(replies[n]), "^(no active object named .*\n|[^\n]*\n(  .*\n)*)").Length;
					result = result.Substring(0, echo) + (n > 0 && sent[n - 1] == sent[n] ? "" : "> " + sent[n] + "\n") + result.Substring(end);
				}
			}
			return result + error.Result;
		}
	}

	/// <summary>Starts the host program on the persistentDataPath given, its standard streams redirected.</summary>
	internal static Process Start(string dataPath)
	{
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
		};
		start.Environment["GAME_PERSISTENT_DATA_PATH"] = dataPath;
		return Process.Start(start);
	}

	/// <summary>Adds where the reply to each line sent begins (after its echo line `> ...`) from the lines of the output
	/// after `scanned`, a line's start; where the scanned lines end.</summary>
	static int Scan(StringBuilder output, int scanned, List<int> replies)
	{
		string text = output.ToString(scanned, output.Length - scanned);
		for (int start = 0, end; (end = text.IndexOf('\n', start)) >= 0; start = end + 1)
		{
			if (string.CompareOrdinal(text, start, "> ", 0, 2) == 0)
			{
				replies.Add(scanned + end + 1);
			}
		}
		return scanned + text.LastIndexOf('\n') + 1;
	}

	/// <summary>Whether the reply of `show NAME` shows NAME active and, a button, interactable; null until its line has come.</summary>
	static bool? Shown(string name, string reply)
	{
		string last = name.Split('/').Last(), root = Regex.Replace(last, "#[0-9]+$", "");
		foreach (string line in reply.Split('\n').SkipLast(1))
		{
			if (line == "no active object named " + name)
			{
				return false;
			}
			if (line == root || line.StartsWith(root + " "))
			{
				return !line.EndsWith(", not interactable]");
			}
		}
		return null;
	}
}
