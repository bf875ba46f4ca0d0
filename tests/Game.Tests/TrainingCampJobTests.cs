using System.Linq;
using Xunit;

/// <summary>
/// The preseason's training camp, through the host as a player books it: the new game of the walk, before Ready, opens
/// the camp view from the preseason screen, chooses a camp on the world map and books it.
/// </summary>
public class TrainingCampJobTests
{
	/// <summary>The camp in the Netherlands (its special event always comes) is booked for the default five days from
	/// 30 June 2024; a click on a second camp (Marbella) shows it as already booked elsewhere, and Close leaves it; after
	/// Ready, Next (the week's other pop-ups answered) runs the camp's days and its last day raises the camp's event
	/// pop-up with its effects.</summary>
	[Fact]
	public void CampIsChosenBookedAndItsEventShowsAfterItsDays()
	{
		string[] walk = HostRun.NewGameWalk.Take(HostRun.NewGameWalk.Length - 2).ToArray();
		string output = HostRun.Program(walk.Concat(new[]
		{
			"click trainingCampButton/ThisButton", "wait 40", "until WorldMap(Clone)/Canvas1/Countries/Netherlands",
			"click WorldMap(Clone)/Canvas1/Countries/Netherlands", "wait 20",
			"click TrainingCampPopUp(Clone)/OkayButtonHolder/OkayButton", "wait 20",
			"click WorldMap(Clone)/UICanvas/WarningPopUp(Clone)/BtnAccept", "wait 20",
			"show WorldMap(Clone)/Canvas1/SelectionLabel",
			"click WorldMap(Clone)/Canvas1/Countries/Marbella", "wait 20", "show TrainingCampPopUp(Clone)",
			"click TrainingCampPopUp(Clone)/CloseButton", "wait 20",
			"click readyButton/ThisButton", "wait 40",
		}).Concat(Enumerable.Repeat(new[] { "click BtnNextTurn", "wait 100", "show PopUpAnchor", "click acceptButton", "click BtnAccept",
			"click BtnAccept" }, 6).SelectMany(x => x)).ToArray()).Replace("\r", "");

		string booked = output.Substring(output.IndexOf("> show WorldMap(Clone)/Canvas1/SelectionLabel"));
		Assert.Contains("TrainingCamp_Netherlands", booked.Substring(0, booked.IndexOf("> click WorldMap")));
		string second = booked.Substring(booked.IndexOf("> show TrainingCampPopUp(Clone)"));
		Assert.Contains("TrainingCamp_AlreadySelected", second.Substring(0, second.IndexOf("> click TrainingCampPopUp")));
		string afterCamp = output.Substring(output.IndexOf("> click BtnNextTurn"));
		Assert.Contains("TrainingCamp_Netherlands_SpecialEvent", afterCamp);
	}

	/// <summary>The preseason screen opens on its overview; the training camp tab closes the overview, so only the camp
	/// view shows.</summary>
	[Fact]
	public void CampTabClosesThePreseasonOverview()
	{
		string[] walk = HostRun.NewGameWalk.Take(HostRun.NewGameWalk.Length - 2).ToArray();
		string output = HostRun.Program(walk.Concat(new[]
		{
			"show SeasonPrepCanvas", "click trainingCampButton/ThisButton", "wait 40", "show SeasonPrepCanvas",
		}).ToArray());

		int first = output.IndexOf("> show SeasonPrepCanvas"), last = output.LastIndexOf("> show SeasonPrepCanvas");
		Assert.Contains("PreseasonOverView(Clone)", output.Substring(first, last - first));
		Assert.DoesNotContain("PreseasonOverView(Clone)", output.Substring(last));
	}
}
