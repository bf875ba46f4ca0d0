using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The club and stadium jobs as a player does them through the host: a ticket price set in the stadium's ticket view,
/// a staff candidate hired through the staff negotiation, a building upgrade started on the club grounds, the
/// chairman's trust in the club management and the licence requirements.
/// </summary>
public class ClubJobTests
{
	[Fact]
	public void TicketPriceSetShowsItsIncome()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnStadium", "click Tickets", "type TicketPricePerSeatTypeRow(Clone)/SliderComponent/CellSlider 9",
			"show TicketPricePerSeatTypeAnchor", "show TotalCapacityValue",
		}).ToArray());

		Assert.Contains("SliderText \"35 €\"", output);
		Assert.Contains("Capacity \"39.500\"", output);
		Assert.Contains("PossibleIncome \"1.382.500 €\"", output);
		Assert.Contains("TotalCapacityValue \"55.500\"", output);
		// The VIP slider holds the league's preset price itself.
		Assert.Matches("CellSlider \\[slider 120\\]\\s+SliderText \"120 €\"", output);
	}

	/// <summary>The club starts with the staff of its buildings; a scout candidate (his contract running from today)
	/// is hired through the staff negotiation.</summary>
	[Fact]
	public void StaffCandidateIsHiredThroughTheNegotiation()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnClub", "click Localized Text not found: \"Coworkers\"", "show TotalStaffMembers", "click Scout/Candidates/Button",
			"show StaffRow(Clone)", "click StaffRow(Clone)/CellBtn", "click AcceptBtn", "click NegotiationSuccessFailPopUp(Clone)/BtnAccept",
			"show TotalStaffMembers",
		}).ToArray());

		MatchCollection counts = Regex.Matches(output, "TotalStaffMembers\\s+Description \"[^\\n]*: ([0-9]+)\"");
		Assert.Equal(2, counts.Count);
		int before = int.Parse(counts[0].Groups[1].Value);
		Assert.True(before > 0);
		Assert.Equal(before + 1, int.Parse(counts[1].Groups[1].Value));
		Assert.Matches("EmployedUntil\\s+ComponentText \"[1-9][0-9]* ", output);
	}

	/// <summary>A salary offer of 100 to a staff candidate angers him; the duration box shows years (the word's missing
	/// localization cut at the box's 12 characters, as its input field's character limit does).</summary>
	[Fact]
	public void StaffNegotiationAnswersALowSalaryOffer()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnClub", "click Localized Text not found: \"Coworkers\"", "click Scout/Candidates/Button", "click StaffRow(Clone)/CellBtn",
			"type OfferSalaryBox/InputField 100", "click RenegotiateBtn", "show ClubStaffNegotiation(Clone)",
		}).ToArray());

		Assert.Contains("FeedbackText \"Localized Text not found: \"Negotiation_Staff_Mood_Angry\"\"", output);
		Assert.Matches("OfferDurationBox\\s+Background\\s+InputField \\[input \"[1-5] Localized \"\\]", output);
	}

	/// <summary>A staff candidate's opening offer (most of his demand, as the negotiation opens) is accepted when it is
	/// offered: he answers without a counter proposal.</summary>
	[Fact]
	public void StaffCandidateAcceptsAnOfferNearHisDemand()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnClub", "click Localized Text not found: \"Coworkers\"", "click Scout/Candidates/Button", "click StaffRow(Clone)/CellBtn",
			"click RenegotiateBtn",
		}).ToArray());

		string round = output.Split("> click RenegotiateBtn").Last();
		Assert.Contains("KI Accepted Proposal", round);
		Assert.DoesNotContain("KI did not accept Proposal", round);
	}

	/// <summary>The reputation table lists every club with its six seasons.</summary>
	[Fact]
	public void ReputationListsTheClubsWithTheirSeasons()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[] { "click BtnClub", "click Reputation", "show CWReputationView(Clone)" }).ToArray());

		Assert.True(Regex.Matches(output, "ReputationDataCell\\(Clone\\)").Count > 1);
	}

	[Fact]
	public void BuildingUpgradeIsStartedOnTheClubGrounds()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnStadium", "click Club grounds", "click Buildings/BtnNextBuilding", "click Buildings/BtnUpgrade", "click BtnNextStage",
			"show UpgradeMenu/TxtCostValue", "click UpgradeMenu/BtnUpgrade", "click WarningPopUp(Clone)/BtnAccept", "show ClubGroundsView(Clone)/UpgradeMenu",
		}).ToArray());

		Assert.Contains("TxtCostValue \"8.000.000 €\"", output);
		Assert.Contains("TxtCostValue \" - \"", output);
		Assert.Matches("TxtDuration \"120 [^\\n]*DaysRemain", output);
		Assert.Contains("BtnUpgrade [button, not interactable]", output);
	}

	/// <summary>A sector's configuration pop-up shows its four rows; benches chosen for its seats show their cost and
	/// time, and buying schedules the construction.</summary>
	[Fact]
	public void SectorSeatsUpgradeIsScheduledFromItsConfiguration()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnStadium", "click Club grounds", "click BlocksToggle", "click blocksTableAnchor/blockTableRowPrefab(Clone)/Button",
			"type sectorRowPrefab(Clone)#2/DropDown Localized Text not found: \"Benches\"", "show SectorConfiguratorPrefab(Clone)",
			"type sectorRowPrefab(Clone)/DropDown 4 Localized Text not found: \"SectorStages\" (15000 Localized Text not found: \"Seats\")",
			"show SectorConfiguratorPrefab(Clone)", "click SectorConfiguratorPrefab(Clone)/closeButton", "click buy", "click WarningPopUp(Clone)/BtnAccept",
			"show blocksTableAnchor/blockTableRowPrefab(Clone)",
		}).ToArray());

		string popUp = output.Substring(output.IndexOf("> show SectorConfiguratorPrefab(Clone)"));
		popUp = popUp.Substring(0, popUp.IndexOf("> type"));
		Assert.Equal(4, Regex.Matches(popUp, "sectorRowPrefab\\(Clone\\)").Count);
		Assert.Contains("Duration \"Localized Text not found: \"ConstructionTime\": 14 ", popUp);
		Assert.Contains("TotalCost \"400.000 €\"", popUp);
		string stagePopUp = output.Substring(output.LastIndexOf("> show SectorConfiguratorPrefab(Clone)"));
		Assert.Contains("Costs \"Localized Text not found: \"Cost\": 24.000.000 €\"", stagePopUp);
		Assert.Contains("Duration \"Localized Text not found: \"ConstructionTime\": 6 ", stagePopUp);
		Assert.Contains("TotalCost \"24.600.000 €\"", stagePopUp);
		Assert.Matches("ConstructionTimeText \"[^\\n]*ConstructionTimeLeft", output.Substring(output.LastIndexOf("> show blocksTableAnchor")));
	}

	/// <summary>Benches chosen for a sector's seats stay chosen, in the pop-up and in the planner, when the sector's
	/// configuration pop-up is opened again.</summary>
	[Fact]
	public void SectorSeatsChoiceStaysWhenItsConfigurationIsReopened()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnStadium", "click Club grounds", "click BlocksToggle", "click blocksTableAnchor/blockTableRowPrefab(Clone)/Button",
			"type sectorRowPrefab(Clone)#2/DropDown Localized Text not found: \"Benches\"", "click SectorConfiguratorPrefab(Clone)/closeButton",
			"click blocksTableAnchor/blockTableRowPrefab(Clone)/Button", "show SectorConfiguratorPrefab(Clone)",
			"click SectorConfiguratorPrefab(Clone)/closeButton", "show blocksTableAnchor/blockTableRowPrefab(Clone)",
		}).ToArray());

		string popUp = output.Substring(output.LastIndexOf("> show SectorConfiguratorPrefab(Clone)"));
		popUp = popUp.Substring(0, popUp.IndexOf("> click"));
		Assert.Contains("DropDown [dropdown \"Localized Text not found: \"Benches\"\"]", popUp);
		Assert.Contains("SeatDropDown [dropdown \"Localized Text not found: \"Benches\"\"]", output.Substring(output.LastIndexOf("> show blocksTableAnchor")));
	}

	[Fact]
	public void ClubManagementShowsTheChairmansTrustAndTheLicences()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnClub", "show ChairmanTrust", "show FullWorth", "show BuildingWorth", "click Licences",
			"show StadiumSize/RowAnchor/LicenseRow(Clone)/League01",
		}).ToArray());

		Assert.Contains("ChairmanTrust \"60%\"", output);
		Assert.Matches("FullWorth \"[0-9.]+ €\"", output);
		// Each stage built counts once: hospital and training facility at stage 3 (0.5 + 1.5 + 4 million each),
		// the youth academy at stage 1 (0.5 million), fan shop and management at stage 2 (0.5 + 1.5 million each).
		Assert.Contains("BuildingWorth \"16.500.000 €\"", output);
		Assert.Contains("ComponentText \"30000\"", output);
	}

	/// <summary>A squad's averages are its own: a youth squad's strength is not the professionals' total over the
	/// youth count, and a squad without kickers averages 0 instead of dividing by zero.</summary>
	[Fact]
	public void SquadAveragesAreTakenFromTheSquadAskedFor()
	{
		var club = new Club(1);
		club.GetSquad(Club.SquadType.Professional).kickers.AddRange(new[] { new Kicker { Strength = 70, MarketWorth = 3000000m }, new Kicker { Strength = 60, MarketWorth = 1000000m } });
		club.GetSquad(Club.SquadType.AYouth).kickers.AddRange(new[] { new Kicker { Strength = 40 }, new Kicker { Strength = 30 }, new Kicker { Strength = 20 } });
		club.FullStrength = 130;

		Assert.Equal(65f, club.GetAverageClubStrength(Club.SquadType.Professional));
		Assert.Equal(30f, club.GetAverageClubStrength(Club.SquadType.AYouth));
		Assert.Equal(0f, club.GetAverageClubStrength(Club.SquadType.BYouth));
		Assert.Equal(2000000m, ClubCalculator.GetAverageClubKickersWorth(club));
		Assert.Equal(0m, ClubCalculator.GetAverageClubKickersWorth(club, Club.SquadType.BYouth));
		Assert.Equal(0m, club.GetAverageKickerAge(Club.SquadType.BYouth));
	}
}
