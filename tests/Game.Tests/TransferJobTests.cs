using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The jobs of the transfer menu, each through the host's commands from the home screen of a new game: the squad
/// lists, the transfer market (clubs and their kickers), the kicker search and a negotiation with a kicker, a club's loan
/// request for a listed kicker.
/// </summary>
public class TransferJobTests
{
	[Fact]
	public void SquadListsShowTheUsersKickersWithTheirPerformanceAndContracts()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[] { "click BtnTransfer", "show CWMarketWorthView(Clone)", "click SquadPerformance", "show CWPerformanceView(Clone)", "click SquadContractData", "show CWContractDataView(Clone)" }).ToArray());

		Assert.Contains("MarketworthKickerCell(Clone)", output);
		Assert.Contains("KMarketworth", output);
		Assert.Contains("KScorerPoints", output);
		Assert.Contains("KickerSalary", output);
		Assert.Contains("ComponentText \"Richter, Tim\"", output);
		Assert.DoesNotContain("RenegotiateMann", output);
	}

	/// <summary>An own kicker is put on the market for sale from his sheet's transfer-option pop-up.</summary>
	[Fact]
	public void OwnKickerIsListedForSaleFromHisSheet()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnTransfer", "click BtnKickerCell", "show TransferOption", "click BtnTransferOption",
			"click KickerDataTransferOptionPopUp(Clone)/Purchase/ThisButton", "click KickerDataTransferOptionPopUp(Clone)/BackBtn", "show TransferOption",
		}).ToArray());

		Assert.Contains("TransferOption \"Localized Text not found: \"PutOnTransferMarket\"\"", output);
		Assert.Contains("TransferOption \"Localized Text not found: \"TransferRemove\"\"", output.Substring(output.LastIndexOf("> show TransferOption")));
	}

	/// <summary>The market opens on the leagues of the user's country; a league's club shows its whole squad.</summary>
	[Fact]
	public void TransferMarketListsTheLeaguesClubsAndSquads()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnTransfer", "click Transfer market", "show LeagueClubMenuTable", "click OptionTableRow(Clone)", "click OptionTableRow(Clone)#2",
			"show KickerDataTable",
		}).ToArray());

		Assert.Matches("LeagueClubMenuTable\\s+Viewport\\s+Content\\s+OptionTableRow\\(Clone\\) \\[button\\]\\s+ClubCrest\\s+Image\\s+RowText\\s+ComponentText [^\\n]*FirstLeague", output);
		string squad = output.Substring(output.LastIndexOf("> show KickerDataTable"));
		Assert.True(Regex.Matches(squad, "KickerTableRow\\(Clone\\)").Count > 11);
		Assert.Matches("KickerName\\s+ComponentText \"[^\"]+, [^\"]+\"", squad);
		Assert.Matches("Marketworth\\s+ComponentText \"[0-9.]+ €\"", squad);
	}

	[Fact]
	public void KickerSearchShowsTheClosedWindowAndItsFilters()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[] { "click BtnTransfer", "click Search", "show TransferAnchor" }).ToArray());

		// On 30 June the window is closed: the search lists only clubless kickers (how many there are is random), and
		// says so; the negotiation test below finds a kicker in it once the window is open.
		Assert.Contains("CWTransferSearchView(Clone)", output);
		Assert.Contains("TransferList_TransferMarketStatus_Closed", output);
		Assert.Contains("ageFromDropdown", output);
	}

	/// <summary>A position filter of the search shows its checkmark while it is on, and hides it once clicked off.</summary>
	[Fact]
	public void PositionFilterShowsItsCheckmarkOnlyWhileOn()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnTransfer", "click Search", "show kickerFilters/GK", "click kickerFilters/GK", "show kickerFilters/GK",
		}).ToArray()).Replace("\r", "");

		int first = output.IndexOf("> show kickerFilters/GK"), last = output.LastIndexOf("> show kickerFilters/GK");
		string on = output.Substring(first, last - first), off = output.Substring(last);
		Assert.Contains("GK [x]\n  checkmark", on);
		Assert.Contains("GK [ ]", off);
		Assert.DoesNotContain("checkmark", off);
	}

	/// <summary>One Next click: the week routine runs until it stops; a game event, a contract notice, an offer for a
	/// kicker of the user's and the cup draw are answered, and the week overlay is left through its office button.</summary>
	static readonly string[] NextWeek =
	{
		"click BtnNextTurn", "wait 100", "click acceptButton", "click acceptButton", "click WarningPopUp(Clone)/BtnAccept",
		"click acceptButton", "click acceptButton", "click ClubKickerNegotiation_Selling(Clone)/RejectBtn", "click KoDrawPopUp(Clone)/NextButton",
		"wait 20", "click KoDrawPopUp(Clone)/NextButton", "wait 20", "click BtnWeekCycleGoToOffice", "wait 20",
	};

	/// <summary>With the window open (July) the search lists the market's kickers; the goalkeeper toggle off and an age
	/// range of 30-31 narrow the list to field players of those ages.</summary>
	[Fact]
	public void KickerSearchFiltersByPositionAndAge()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(NextWeek).Concat(new[]
		{
			"click BtnTransfer", "click Search", "show Table", "click kickerFilters/GK", "type ageFromDropdown 30", "type ageToDropdown 31",
			"wait 100", "show Table",
		}).ToArray());

		int first = output.IndexOf("> show Table"), last = output.LastIndexOf("> show Table");
		string before = output.Substring(first, last - first), after = output.Substring(last);
		Assert.True(Regex.Matches(before, "KickerTableCell\\(Clone\\)").Count > 1);
		Assert.Contains("Position\n          ComponentText \"Localized Text not found: \"Goalkeeper\"\"", before);
		MatchCollection ages = Regex.Matches(after, "\n        Age\n          ComponentText \"([0-9]+)\"");
		Assert.NotEmpty(ages);
		Assert.All(ages, a => Assert.InRange(int.Parse(a.Groups[1].Value), 30, 31));
		Assert.DoesNotContain("Goalkeeper", after);
	}

	/// <summary>With the transfer window open (July; once the week routine has ended and its overlay, raised late on a slow
	/// machine, is closed), a clubless kicker from the search is asked to talk on the first free day; on that day the
	/// negotiation opens, an offer with more salary gets his answer, and accepting his demands brings him into the squad.
	/// How many kickers are clubless is random, and a game may list none: the game is started anew (up to eight times)
	/// until one is listed.</summary>
	[Fact]
	public void NegotiationWithAClublessKickerBringsHimIntoTheSquad()
	{
		string output = "", kicker = "";
		for (int game = 0; game < 8 && kicker == ""; game++)
		{
			output = HostRun.Program(HostRun.NewGameWalk.Concat(NextWeek)
				.Concat(new[] { "until BtnNextTurn", "click BtnWeekCycleGoToOffice", "click BtnTransfer", "click Search", "click clublessToggle", "wait 20", "until BtnCellKicker", "click BtnCellKicker", "show TxtKickerName", "click BtnNegotiate", "click _button", "click BtnBack" })
				.Concat(NextWeek).Concat(NextWeek).Concat(NextWeek)
				.Concat(new[] { "until KickerPurchaseNegotiation(Clone)/Salary/UpButton", "click KickerPurchaseNegotiation(Clone)/Salary/UpButton", "click KickerPurchaseNegotiation(Clone)/RenegotiateBtn", "wait 20", "show KickerPurchaseNegotiation(Clone)/Feedback", "click KickerPurchaseNegotiation(Clone)/AcceptBtn", "wait 20", "click SquadNumberSelectorPopUp(Clone)/AcceptButton", "wait 20", "click BtnTransfer", "click Squad", "show CWMarketWorthView(Clone)" }).ToArray());
			kicker = Regex.Match(output, "TxtKickerName \"#0 ([^\"]+)\"").Groups[1].Value;
		}
		int search = output.IndexOf("> until BtnNextTurn");
		Assert.True(kicker != "", "No clubless kicker's sheet:\n" + output.Substring(search, output.IndexOf("> click BtnBack") - search));
		Assert.Matches("Feedback \"[^\n]*Negotiation_KickerPurchaseLease_Mood_", output);
		Assert.Contains("ComponentText \"" + kicker + "\"", output.Substring(output.LastIndexOf("> show CWMarketWorthView(Clone)")));
	}

	/// <summary>At a third-league club (League 3 picked in the new game) the first twelve kickers are listed for loan from
	/// their sheets (as many as the squad allows; one whose contract ends within a year is refused with a warning). On
	/// 1 July a club's request for one of them opens its lease negotiation, and accepting it takes him out of the squad.
	/// A request finds a listed kicker only by position and strength, and the window's requests wait in a queue that
	/// stops at the first it cannot fill, so in about two new games of three none comes: the game is started anew (up to
	/// sixteen times) until one does.</summary>
	[Fact]
	public void LoanRequestForAListedKickerIsAnswered()
	{
		var commands = HostRun.NewGameWalk.ToList();
		commands.InsertRange(commands.LastIndexOf("click CountrySelectPrefab(Clone)/Carousel/RightButton") + 3,
			new[] { "click LeagueSelectPrefab(Clone)/Carousel/RightButton", "click LeagueSelectPrefab(Clone)/Carousel/RightButton" });
		commands.AddRange(new[] { "click BtnTransfer", "click BtnKickerCell" });
		for (int i = 0; i < 12; i++)
		{
			commands.AddRange(new[]
			{
				"click BtnTransferOption", "click KickerDataTransferOptionPopUp(Clone)/Loan/ThisButton", "click WarningPopUp(Clone)/BtnAccept",
				"click KickerDataTransferOptionPopUp(Clone)/BackBtn", "click BtnShowNextKicker",
			});
		}
		commands.Add("click BtnBack");
		commands.AddRange(HostRun.NextWeek.Take(4));
		commands.AddRange(new[] { "show KickerLeaseNegotiation_Out(Clone)/KickerName", "click KickerLeaseNegotiation_Out(Clone)/AcceptBtn", "wait 20", "show TxtTitle" });
		commands.AddRange(HostRun.NextWeek.Skip(4));
		commands.AddRange(new[] { "click BtnTransfer", "click Squad", "show CWMarketWorthView(Clone)" });
		string output = "";
		for (int game = 0; game < 16 && !output.Contains("\nKickerName \""); game++)
		{
			output = HostRun.Program(commands.ToArray());
		}

		string kicker = Regex.Match(output, "\nKickerName \"([^\"]+)\"").Groups[1].Value;
		Assert.NotEqual("", kicker);
		Assert.Contains("TxtTitle \"Localized Text not found: \"Negotiations_Head_Successful\"\"", output);
		Assert.DoesNotContain("ComponentText \"" + kicker + "\"", output.Substring(output.LastIndexOf("> show CWMarketWorthView(Clone)")));
	}

	/// <summary>The Scouting tab lists the discovered kickers with their filters; the Network tab has the planning and
	/// discoveries menu (planning a mission itself needs the world map and dragging a scout onto a region).</summary>
	[Fact]
	public void ScoutingTabsShowTheDiscoveriesAndTheNetworkMenu()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[] { "click BtnTransfer", "click Scouting", "show TransferAnchor", "click Network", "click ScoutResult", "show TransferAnchor" }).ToArray());

		Assert.Contains("CWScoutingView(Clone)", output);
		Assert.Contains("BtnClearScoutList", output);
		string network = output.Substring(output.LastIndexOf("> show TransferAnchor"));
		Assert.Contains("TextComponent \"Planning\"", network);
		Assert.Contains("CWResultView(Clone)", network);
	}

	/// <summary>On the Network tab's map a scout dragged onto a region (North America, the region table's second row)
	/// opens the mission pop-up; accepting it sends him there. Twelve Next clicks on (past 28 July: six, more for the
	/// pop-ups that stop a week; on the cup match day, 7 August, Next is not there), the mission of 28 days has ended: the region's coverage has grown and the scout is free again.</summary>
	[Fact]
	public void ScoutDraggedOntoARegionIsSentOnANetworkMission()
	{
		var commands = HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnTransfer", "click Scouting", "click Network", "drag ScoutRow(Clone)/ScoutIcon RegionRow(Clone)#2/ScoutDropZone",
			"show ScoutMissionPopUp(Clone)", "click ScoutMissionPopUp(Clone)/BtnAccept", "show ScoutTableContent",
		}).ToList();
		for (int i = 0; i < 12; i++)
		{
			commands.AddRange(HostRun.NextWeekAfterLateOverlay);
		}
		commands.AddRange(new[] { "click BtnTransfer", "click Scouting", "click Network", "show RegionRow(Clone)#2", "show ScoutTableContent" });
		string output = HostRun.Program(commands.ToArray());

		Assert.Contains("ScoutMissionPopUp(Clone)\n  ScoutOccupation", output);
		string table = output.Substring(output.IndexOf("> show ScoutTableContent"));
		Assert.Matches("Region\\s+ComponentText \"Localized Text not found: \"NorthAmerica\"\"", table);
		Assert.Matches("BarAdditionalValue \"[1-9][0-9]*\"", table);
		string region = output.Substring(output.LastIndexOf("> show RegionRow(Clone)#2"));
		Assert.Matches("ScoutingReach\\s+ComponentText \"[12]0 %\"", region);
		Assert.DoesNotMatch("Region\\s+ComponentText \"Localized Text not found: \"NorthAmerica\"\"", output.Substring(output.LastIndexOf("> show ScoutTableContent")));
	}
}
