using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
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

	/// <summary>A friendly arranged on a free day (1 July, at home against FC Hamburg) is in the calendar; the week stops
	/// on its day, the friendly is played (the interactive match turned off), and its fee and its ticket income (the
	/// pop-up's seat settings in full) are booked on that day.</summary>
	[Fact]
	public void FriendlyMatchArrangedOnAFreeDayIsPlayedOnItsDay()
	{
		string output = Run("click BtnHome", "click Buttons/Calendar", "click _nextButton", "click _prefab(Clone)#2/_button",
			"click _elementHolder/_prefab(Clone)#2/_button", "click FriendlyMatchPopUp(Clone)/_nextButton/ThisButton", "show PopUpAnchor",
			"click _prefab(Clone)#2/_button", "show FriendlyMatchPopUp(Clone)", "click FriendlyMatchPopUp(Clone)/_rejectButton",
			"click BtnNextTurn", "wait 100", "click acceptButton", "click acceptButton", "click BtnAccept", "click RejectBtn",
			"click acceptButton", "click acceptButton", "click BtnWeekCycleGoToOffice", "wait 20", "show GameFrameCanvas/GameMenu(Clone)/DateText", "click BtnLineUpView", "wait 50",
			"until BtnStartMatchDay", "click BtnStartMatchDay", "wait 100", "until InteractiveMatchDayToggle", "show MatchDayCanvas", "click InteractiveMatchDayToggle", "click MatchDay(Clone)/NextButton",
			"wait 100", "click MatchDay(Clone)/NextButton", "wait 100", "click MatchDay(Clone)/NextButton", "wait 100", "click BtnFinances",
			"click _balancePopUpButton", "show PopUpAnchor").Replace("\r", "");

		int reopened = output.LastIndexOf("> show FriendlyMatchPopUp(Clone)");
		Assert.Contains("PopUpAnchor\n> click", output);
		Assert.Contains("_location \"Home\"", output.Substring(reopened));
		Assert.Contains("_clubName \"FC Hamburg\"", output.Substring(reopened));
		string matchDay = output.Substring(output.LastIndexOf("> show GameFrameCanvas/GameMenu(Clone)/DateText"));
		Assert.Contains("DateText \"7 / 1 / 2024\"", matchDay);
		Assert.Contains("ContentWindowHeader \"Localized Text not found: \"FriendlyMatch\"\"", matchDay);
		string statement = output.Substring(output.LastIndexOf("> show PopUpAnchor"));
		Assert.Matches("FriendlyGameWith\" FC Hamburg\"\n\\s+AmountTxt \"-", statement);
		string seats = Regex.Match(output, "_totamMaximum \"(\\d+)\"").Groups[1].Value;
		Assert.Matches("TicketIncomeFriendlyGame\" \"\n\\s+AmountTxt \"" + int.Parse(seats).ToString("N0", new CultureInfo("de-DE")) + " €\"", statement);
	}

	/// <summary>A friendly's seat fee typed as text that is no number keeps the fee it had; a number typed is the new fee,
	/// and the seats' maximum (2,000 VIP seats) follows it.</summary>
	[Fact]
	public void FriendlyMatchFeeThatIsNoNumberKeepsTheFee()
	{
		string output = Run("click BtnHome", "click Buttons/Calendar", "click _nextButton", "click _prefab(Clone)#2/_button",
			"click _elementHolder/_prefab(Clone)#2/_button", "type VIP/_entryFee abc", "show FriendlyMatchPopUp(Clone)/_settings/VIP",
			"type VIP/_entryFee 100", "show FriendlyMatchPopUp(Clone)/_settings/VIP");

		string[] views = output.Split("> show FriendlyMatchPopUp(Clone)").TakeLast(2).ToArray();
		Assert.Contains("_entryFee [input \"120 €\"]", views[0]);
		Assert.Contains("_entryFee [input \"100 €\"]", views[1]);
		Assert.Contains("_maximumText \"200.000 €\"", views[1]);
	}

	[Fact]
	public void ManagerOfficeOpensTheFinancesFromItsDesk()
	{
		string output = Run("click BtnOffice", "show ManagerUI", "click Btn_13_Finances", "show MainCanvasAnchor");

		Assert.Contains("Btn_13_Finances", output.Substring(output.LastIndexOf("> show ManagerUI")));
		Assert.Contains("FinancesMenuPrefab(Clone)", output.Substring(output.LastIndexOf("> show MainCanvasAnchor")));
	}

	/// <summary>After the first week the inbox lists its messages (the daily transfer list, the sponsor offer, the
	/// training performance, ...); a message opens in its pop-up, and the daily transfer list with a row for each transfer.</summary>
	[Fact]
	public void InboxMessageOfTheWeekOpensInItsPopup()
	{
		// Two weeks: the daily transfer list is filed only on a day with transfers, which two weeks may lack (about one
		// new game of two): the game is started anew (up to eight times) until it is filed.
		string output = "";
		for (int game = 0; game < 8 && !output.Substring(output.LastIndexOf("> show PopUpAnchor") + 1).Contains("DailyTransfersView(Clone)"); game++)
		{
			output = Run(HostRun.NextWeek.Concat(HostRun.NextWeek).Concat(new[] { "click BtnHome", "show DaySelectDataTable", "click Filters/Transfermarket",
				"click Filters/Finances", "click MessageButton", "show PopUpAnchor", "click NotificationPopup(Clone)/Close",
				"click Filters/Transfermarket", "click Filters/Team", "click Filters/Training", "click Filters/Scouting", "click Filters/Sport",
				"click Filters/Marketing", "click Filters/Other", "click MessageButton", "show PopUpAnchor" }).ToArray());
		}

		string inbox = output.Substring(output.LastIndexOf("> show DaySelectDataTable"));
		Assert.True(Regex.Matches(inbox.Substring(0, inbox.IndexOf("> click")), "InboxItemPrefab\\(Clone\\)").Count >= 3);
		string popups = inbox.Substring(inbox.IndexOf("> show PopUpAnchor"));
		Assert.Contains("NotificationPopup(Clone)", popups.Substring(0, popups.IndexOf("> click")));
		// With the daily transfer list and the sponsor offer filtered out, the first message is the training
		// performance or, at random, a game event's.
		Assert.Matches("PopupTitle \"[^\"]+", popups);
		string transfers = inbox.Substring(inbox.LastIndexOf("> show PopUpAnchor"));
		Assert.Contains("DailyTransfersView(Clone)", transfers);
		// A row for each transfer, up to the pool's first 13 (SkipListAmount 10 and ExtraPadding 2 past the first row).
		int count = int.Parse(Regex.Match(transfers, "TransferCount \"(\\d+)\"").Groups[1].Value);
		Assert.Equal(System.Math.Min(count, 13), Regex.Matches(transfers, "referenceObject\\(Clone\\)").Count);
	}
}
