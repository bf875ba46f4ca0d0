using System.Linq;
using Xunit;

/// <summary>
/// The club and stadium jobs as a player does them through the host: a ticket price set in the stadium's ticket view,
/// a staff candidate hired through the staff negotiation.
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

		Assert.Contains("SliderText \"¤ 35\"", output);
		Assert.Contains("Capacity \"39500\"", output);
		Assert.Contains("PossibleIncome \"¤ 1382500\"", output);
		Assert.Contains("TotalCapacityValue \"55500\"", output);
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
}
