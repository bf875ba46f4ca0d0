using System.Linq;
using Xunit;

/// <summary>
/// The jobs of the Home menu, through the host program as a player uses them: the inbox's category filters and a
/// message of the first week opened, my page's windows, the calendar's months, arranging a friendly match on a free
/// day, and the manager office's desk.
/// </summary>
public class HomeJobTests
{
	static string Run(params string[] commands) => HostRun.Program(HostRun.NewGameWalk.Concat(commands).ToArray());

	[Fact]
	public void InboxFilterStaysOffAfterLeavingTheInbox()
	{
		string output = Run("click Filters/Team", "click Buttons/Calendar", "click Buttons/Localized Text not found: \"Ticker\"", "show Filters");

		Assert.Contains("  Team [ ]", output);
		Assert.Contains("  Training [x]", output);
	}

	[Fact]
	public void MyPageShowsItsWindowsAndClosesOneByItsToggle()
	{
		string output = Run("click BtnHome", "click Buttons/My page", "show WindowArea", "click ManagerTgl", "show MainCanvasAnchor");

		int closed = output.LastIndexOf("> click ManagerTgl");
		Assert.Contains("PageTitle \"Finances\"", output);
		Assert.Contains("CellContent(Clone) \"Erika Muster\"", output.Substring(0, closed));
		Assert.Contains("ManagerTgl [ ]", output.Substring(closed));
		Assert.DoesNotContain("\"Erika Muster\"", output.Substring(closed));
	}

	[Fact]
	public void CalendarShowsTheNextMonth()
	{
		string output = Run("click BtnHome", "click Buttons/Calendar", "show _headline", "click _nextButton", "show _headline", "show _prefab(Clone)#2");

		Assert.Contains("_headline \"June 2024\"", output);
		Assert.Contains("_headline \"July 2024\"", output);
		Assert.Contains("_dateText \"1\"", output);
	}

	[Fact]
	public void FriendlyMatchArrangedOnAFreeDayIsInTheCalendar()
	{
		string output = Run("click BtnHome", "click Buttons/Calendar", "click _nextButton", "click _prefab(Clone)#2/_button",
			"click _elementHolder/_prefab(Clone)#2/_button", "click FriendlyMatchPopUp(Clone)/_nextButton/ThisButton", "show PopUpAnchor",
			"click _prefab(Clone)#2/_button", "show FriendlyMatchPopUp(Clone)");

		int reopened = output.LastIndexOf("> show FriendlyMatchPopUp(Clone)");
		Assert.Contains("PopUpAnchor\n> click", output.Replace("\r", ""));
		Assert.Contains("_location \"Home\"", output.Substring(reopened));
		Assert.Contains("_clubName \"FC Hamburg\"", output.Substring(reopened));
	}

	[Fact]
	public void ManagerOfficeOpensTheFinancesFromItsDesk()
	{
		string output = Run("click BtnOffice", "show ManagerUI", "click Btn_13_Finances", "show MainCanvasAnchor");

		Assert.Contains("Btn_13_Finances", output.Substring(output.LastIndexOf("> show ManagerUI")));
		Assert.Contains("FinancesMenuPrefab(Clone)", output.Substring(output.LastIndexOf("> show MainCanvasAnchor")));
	}

	[Fact]
	public void InboxMessageOfTheWeekOpensInItsPopup()
	{
		string output = Run("click BtnNextTurn", "wait 100", "click acceptButton", "click acceptButton", "click BtnAccept", "click RejectBtn",
			"click KoDrawPopUp(Clone)/NextButton", "wait 20", "click KoDrawPopUp(Clone)/NextButton", "wait 20", "click BtnAccept",
			"click BtnWeekCycleGoToOffice", "wait 20", "click BtnHome", "show DaySelectDataTable", "click Filters/Transfermarket",
			"click Filters/Finances", "click MessageButton", "show PopUpAnchor");

		Assert.Contains("InboxItemPrefab(Clone)", output);
		string popups = output.Substring(output.LastIndexOf("> show PopUpAnchor"));
		Assert.Contains("NotificationPopup(Clone)", popups);
		// With the daily transfer list and the sponsor offer filtered out, the first message is the training
		// performance or, at random, a game event's.
		Assert.Matches("PopupTitle \"[^\"]+", popups);
	}
}
