using System.Linq;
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
			"show TicketPricePerSeatTypeRow(Clone)", "show TotalCapacityValue",
		}).ToArray());

		Assert.Contains("SliderText \"35 €\"", output);
		Assert.Contains("Capacity \"39.500\"", output);
		Assert.Contains("PossibleIncome \"1.382.500 €\"", output);
		Assert.Contains("TotalCapacityValue \"55.500\"", output);
	}

	[Fact]
	public void StaffCandidateIsHiredThroughTheNegotiation()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnClub", "click Localized Text not found: \"Coworkers\"", "show TotalStaffMembers", "click Scout/Candidates/Button",
			"click StaffRow(Clone)/CellBtn", "click AcceptBtn", "click NegotiationSuccessFailPopUp(Clone)/BtnAccept", "show TotalStaffMembers",
		}).ToArray());

		Assert.Matches("TotalStaffMembers\\s+Description \"[^\\n]*: 0\"", output);
		Assert.Matches("TotalStaffMembers\\s+Description \"[^\\n]*: 1\"", output);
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

	[Fact]
	public void ClubManagementShowsTheChairmansTrustAndTheLicences()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnClub", "show ChairmanTrust", "show FullWorth", "click Licences", "show StadiumSize/RowAnchor/LicenseRow(Clone)/League01",
		}).ToArray());

		Assert.Contains("ChairmanTrust \"60%\"", output);
		Assert.Matches("FullWorth \"[0-9.]+ €\"", output);
		Assert.Contains("ComponentText \"30000\"", output);
	}
}
