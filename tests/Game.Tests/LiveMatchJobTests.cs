using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using StateMachines.MatchStates;
using Xunit;

/// <summary>
/// The live match through the host's commands after the new-game walk: the cup match day of 7 August played with the
/// announcement's interactive match left on, from the kick-off to the final whistle, with the halftime pop-ups.
/// </summary>
public class LiveMatchJobTests
{
	/// <summary>A stretch of the match, then what a break asks for: on the substitution pop-up (at halftime, at the breaks
	/// of extra time, or for an injured or sent-off kicker) the first bench slot is dragged onto the centre forward, which
	/// brings that bench kicker on for him (once the substitutions are used up, the warning that says so is closed), and
	/// the line-up is saved; at halftime the speech's first topic is given.</summary>
	static readonly string[] Stretch =
	{
		"wait 200", "drag SubstitutionPopup(Clone)/Anchor/SubstitutionLineUpView/BenchPanel/Slot1 "
			+ "SubstitutionPopup(Clone)/Anchor/SubstitutionLineUpView/Field/FieldLib/centerForwardPanel/PlaceholderPrefab(Clone)",
		"click WarningPopUp(Clone)/BtnAccept", "click SubstitutionPopup(Clone)/Anchor/SubstitutionLineUpView/Save",
		"click HalftimeSpeechPopup(Clone)/halftimeSpeechView/SpeechTopics/Topic1/Button",
		"click HalftimeSpeechPopup(Clone)/halftimeSpeechView/SpeechTopics/ProceedSpeechBtn/ThisButton", "wait 80",
		"show HalftimeSpeechPopup(Clone)/halftimeSpeechView/SpeechBubbles",
		"click HalftimeSpeechPopup(Clone)/halftimeSpeechView/SpeechBubbles/FinishSpeechBtn",
	};

	/// <summary>The live feed plays the minutes with the match's text, halftime brings the substitution pop-up, whose
	/// drag brings a bench kicker on for the centre forward (the ticker shows "incoming (number) -> outgoing (number)"), and
	/// the speech; the match runs to the final whistle after 90 or 120 minutes and their stoppage time (the ticker's
	/// last entry), and the report and the end screens with the cup results follow. The player turns the 3D replays
	/// off and the tempo up on the live feed's sliders (the stand-in draws no replay).</summary>
	[Fact]
	public void LiveMatchIsPlayedWithHalftimeToTheEndScreens()
	{
		var commands = new List<string>(HostRun.NewGameWalk);
		// To the match day, as CareerJobTests goes there.
		for (int i = 0; i < 14; i++)
		{
			commands.AddRange(HostRun.NextWeekAfterLateOverlay);
		}
		commands.AddRange(new[] { "click BtnLineUpView", "wait 50", "until BtnStartMatchDay", "click BtnStartMatchDay", "click WarningPopUp(Clone)/BtnAccept",
			"wait 100", "click MatchDay(Clone)/NextButton", "type SliderDisplaySize 0", "type SliderPlaySpeed 1" });
		for (int i = 0; i < 20; i++)
		{
			commands.AddRange(Stretch);
		}
		commands.AddRange(new[] { "until BtnNext/button/ThisButton", "show MatchLiveFeed(Clone)/TimeLineGUI/CurrentMinuteText", "show MatchLiveFeed(Clone)/LiveTickerGUI",
			"show MatchLiveFeed(Clone)/ScoreBoardGUI/MatchScore", "click BtnNext/button/ThisButton", "wait 100", "show MatchDayCanvas",
			"click MatchDay(Clone)/NextButton", "wait 100", "show MatchDayCanvas", "click MatchDay(Clone)/NextButton", "wait 100",
			"show MatchDayCanvas" });
		string output = HostRun.Program(commands.ToArray()).Replace("\r", "");
		output = output.Substring(output.IndexOf("> click MatchDay(Clone)/NextButton"));

		Assert.Contains("SpeechText \"Heads up, we can do this!\"", output);
		string end = output.Substring(output.LastIndexOf("> show MatchLiveFeed(Clone)/TimeLineGUI/CurrentMinuteText"));
		Assert.Matches("MatchMinute \"(90|120)'( \\+\\d+)?\"\n\\s+EventTitle \".*EndOfMatch", end);
		Assert.Contains(" tries his luck.", end);
		// A drag that met the open substitution pop-up brings its kicker on, as the ticker shows. (When halftime opens the
		// pop-up in the frames between a stretch's drag and its Save, that Save closes it unchanged.)
		Assert.DoesNotContain("at DraggablePlaceHolder.", output);
		if (output.Contains("Slot1 dropped on PlaceholderPrefab(Clone)"))
			Assert.Matches("\\(\\d+\\)\n-> <color=#[0-9A-F]+>\\w+</color> \\(\\d+\\)\"", output);
		Assert.Contains("MatchDayMatchReportPrefab(Clone)", end);
		// The report of the finished match: its MVP, the live score and the comparison; the cup results list the club.
		string report = end.Substring(end.IndexOf("MatchDayMatchReportPrefab(Clone)"));
		Assert.Matches("mvpValue \"\\w\\. \\w+\"", report);
		Match live = Regex.Match(end, "MatchScore \"(\\d+ : \\d+)\"");
		Assert.Contains("scoreText \"" + (live.Success ? live.Groups[1].Value : "0 : 0") + "\"", report);
		Assert.Matches("BallControl\n\\s+LeftBarValue \"[1-9]\\d*%\"", report);
		Assert.Matches("Club \"SV Berlin \\(", end.Substring(end.IndexOf("MDESCupResults(Clone)")));
		Assert.DoesNotContain("InitComparisonDetails", end);
		Assert.DoesNotContain("GoalHappendAfterExtraTime", end);
	}

	/// <summary>With every regular-time segment already full, no segment is left to book an action in: the roll
	/// offers none, rather than a full one (whose slots are all taken).</summary>
	[Fact]
	public void MatchSegmentRollOffersNoSegmentWhenAllAreOccupied()
	{
		var config = new MatchSegmentsConfig();
		config.LoadJsonData();
		var h = config.MatchSegmentProbabilityHolder;
		var occupied = new List<MatchSegment>
		{
			h.FirstHalfBeginning, h.FirstHalfMiddle, h.FirstHalfEnding, h.OvertimeFirstHalf,
			h.SecondHalfBeginning, h.SecondHalfMiddle, h.SecondHalfEnding, h.OvertimeSecondHalf,
		};

		for (int i = 0; i < 20; i++)
			Assert.Null(config.ReturnRandomAvailableMatchSegment(occupied, false));
	}

	/// <summary>A foul's kicker is drawn among the kickers who ran through the zone, by how often each did (3, 1 and 4
	/// times): the fouling side's kicker with two good foul traits is taken out, and the other two keep their own
	/// weights (the second is drawn about one time in four); a kicker with two bad foul traits is the only one kept.</summary>
	[Fact]
	public void FoulTraitsNarrowTheKickerDrawToTheRightKickers()
	{
		T Inactive<T>() where T : UnityEngine.Component
		{
			var holder = new UnityEngine.GameObject();
			holder.SetActive(false);
			return holder.AddComponent<T>();
		}
		var processor = Inactive<MatchEngineProcessor>();
		processor.ProbabilityConfigs = Inactive<MatchEngineProbabilityConfigs>();
		processor.ProbabilityConfigs.KickerTraitsConfig = new KickerTraitsConfig();
		processor.ProbabilityConfigs.KickerTraitsConfig.LoadJsonData();
		processor.LiveMatchDataHandler = Inactive<LiveMatchDataHandling>();
		var module = new ME_KickerPositionModule(processor);
		var zone = new UnityEngine.GameObject().AddComponent<GridCell>();
		zone.CellGroup = Kicker.NewPositions.CF;
		MatchKickerCache OnField(MatchClubCache team, int runs, params string[] traits)
		{
			var kicker = new Kicker();
			for (int i = 0; i < traits.Length; i++)
			{
				var trait = UnityEngine.ScriptableObject.CreateInstance<KickerTraitSO>();
				trait.TraitID = (Enums.Training.TrainingEnums.KickerTraits)i;
				trait.TraitGoodLocaKey = traits[i];
				kicker.AddTrait(KickerTraitObject.FromKickerTraitObject(trait, true));
			}
			kicker.MatchKicker.MatchTeam = team;
			kicker.MatchKicker.RunPositions.AddRange(Enumerable.Repeat(zone, runs));
			team.KickersOnField.Add(team.KickersOnField.Count, kicker.MatchKicker);
			return kicker.MatchKicker;
		}
		MethodInfo pick = typeof(ME_KickerPositionModule).GetMethod("GetKickerFromTeam", BindingFlags.NonPublic | BindingFlags.Instance);
		Func<MatchClubCache, int, List<MatchKickerCache>> draws = (team, count) =>
		{
			processor.LatestFoul = new FoulRecord(0, Enums.MatchEngine.MatchHalf.FirstHalf, team);
			return Enumerable.Range(0, count).Select(i =>
			{
				module.InitializeLists(team, new MatchClubCache((Club)null));
				return (MatchKickerCache)pick.Invoke(module, new object[] { Kicker.NewPositions.CF, team, true });
			}).ToList();
		};

		var fouling = new MatchClubCache((Club)null);
		OnField(fouling, 3);
		MatchKickerCache second = OnField(fouling, 1), fair = OnField(fouling, 4, "KickerTraitFairplayer", "KickerTraitHothead");
		List<MatchKickerCache> drawn = draws(fouling, 400);
		Assert.DoesNotContain(fair, drawn);
		Assert.InRange(drawn.Count(kicker => kicker == second), 50, 150);

		var rough = new MatchClubCache((Club)null);
		MatchKickerCache bully = OnField(rough, 1, "KickerTraitBully", "KickerTraitOversensitive");
		OnField(rough, 4);
		Assert.Equal(100, draws(rough, 100).Count(kicker => kicker == bully));
	}

	/// <summary>While the weaker side leads, the grading's unbalanced-teams rule gives a strong-side kicker graded 3 a 6 at a
	/// strength gap of 60, a 5 at 40 and a 4 at 22, each one time in four; and leaving the grading adds the played minute
	/// to each kicker on the field (kept by his ID).</summary>
	[Fact]
	public void GradingDowngradesTheStrongSideWhenTheWeakLeadsAndCountsThePlayedMinute()
	{
		var weak = new MatchClubCache(new Club(1));
		var stats = new MatchData();
		stats.Clubs[0] = weak.Club;
		stats.Goals[0] = 1;
		GradesCalculation grades = GradesCalculation.Instance;
		var flags = BindingFlags.NonPublic | BindingFlags.Instance;
		typeof(GradesCalculation).GetField("weak", flags).SetValue(grades, weak);
		typeof(GradesCalculation).GetField("matchStats", flags).SetValue(grades, stats);
		MethodInfo grade = typeof(GradesCalculation).GetMethod("CalculateUnbalancedTeamsGrade", flags);
		foreach ((int gap, float downgrade) in new[] { (60, 6f), (40, 5f), (22, 4f) })
		{
			var strong = new MatchClubCache(new Club(2));
			strong.AddBonusOrMalusToLineUpStrength(gap);
			stats.Clubs[1] = strong.Club;
			typeof(GradesCalculation).GetField("strong", flags).SetValue(grades, strong);
			var kicker = new MatchKickerCache(null) { MatchTeam = strong, Stats = new KickerStats() };
			int downgraded = 0;
			for (int i = 0; i < 400; i++)
			{
				kicker.currentRating = 3f;
				grade.Invoke(grades, new object[] { kicker });
				downgraded += kicker.currentRating == downgrade ? 1 : 0;
			}
			Assert.InRange(downgraded, 50, 150);
		}

		var onField = new MatchKickerCache(null) { MatchTeam = weak, Stats = new KickerStats(), onField = true };
		weak.KickersOnField.Add(7, onField);
		typeof(GradesCalculation).GetField("home", flags).SetValue(grades, weak);
		typeof(GradesCalculation).GetField("away", flags).SetValue(grades, new MatchClubCache(new Club(2)));
		grades.ExitState(null);
		Assert.Equal(1, onField.playedTime);
		Assert.Equal(1, onField.Participated);
	}
}
