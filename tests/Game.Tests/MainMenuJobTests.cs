using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The main menu's and the new game's jobs through the host's commands: the country selection with each country's
/// clubs, and the Real Manager Career, whose coach starts without a club and signs with one of the clubs that offer.
/// </summary>
public class MainMenuJobTests
{
	[Fact]
	public void CountrySelectionShowsEachCountrysClubs()
	{
		string output = HostRun.Program("wait 400", "click ButtonStartWithFixedClub", "wait 40", "type firstName Erika", "type lastName Muster",
			"click ButtonNext", "wait 40",
			"click ModeSelectPrefab(Clone)/Carousel/RightButton", "click ModeSelectPrefab(Clone)/Carousel/RightButton", "click ButtonNext", "wait 40",
			"show CountrySelectPrefab(Clone)").Replace("\r", "");

		Assert.Contains("RightSide \"82.79m\n3\n56\n", output);
		Assert.Contains("RightSide \"60.59m\n8\n85\n", output);
	}

	/// <summary>Random offers: the interested clubs show, the club refuses a far higher salary, the coach accepts its
	/// offer and the game reaches the home screen of that club.</summary>
	[Fact]
	public void RealManagerCareerSignsWithAnInterestedClub()
	{
		string output = HostRun.Program("wait 400", "click ButtonStartRealManagerCareer", "wait 40", "type firstName Erika", "type lastName Muster",
			"click ButtonNext", "wait 40", "click ModeSelectPrefab(Clone)/Carousel/RightButton", "click ButtonNext", "wait 40",
			"click ButtonNext", "wait 400", "show InterestedClubColumnContainer",
			"click InterestedClubColumn(Clone)/NegotiateButton", "type SalarySB/InputField 900000", "click NegotiateBtn", "wait 40",
			"show ClubCoachNegotiation(Clone)", "click AcceptNegotiationBtn", "click NegotiationSuccessFailPopUp(Clone)/BtnAccept", "wait 400",
			"show GameFrameCanvas", "show MainCanvasAnchor").Replace("\r", "");

		Assert.Equal(3, Regex.Matches(output, "NegotiateButtonText").Count);
		Assert.Contains("KI did not accept Proposal", output);
		string club = Regex.Match(output, "ClubName \"([^\"]+)\"").Groups[1].Value;
		Assert.Contains("TxtClubName \"" + club + "\"", output.Substring(output.IndexOf("> show GameFrameCanvas")));
		Assert.Contains("Ticker(Clone)", output.Substring(output.IndexOf("> show MainCanvasAnchor")));
	}
}
