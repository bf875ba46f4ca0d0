using Xunit;

/// <summary>
/// The main menu's and the new game's jobs through the host's commands: the country selection with each country's
/// clubs.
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
}
