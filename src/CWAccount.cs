/*
 * Shows the player's bank account as a popup, with a start and end balance and a table that has
 * one spawned row per booking. InitializeGUI runs once: it wires the close and date-picker
 * buttons, then InitAccountView fills the balances and starts a coroutine. That coroutine loads
 * the bookings, spawns the rows and stores each booking with its row in bankStatementList. When a
 * date label or a filter input changes, UpdateTable walks that list with the shared filter strings
 * and shows or hides each row. The date range is kept only as the text of dateFromText and
 * dateToText, and it is parsed again on every refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class CWAccount : MonoBehaviour, IPointerClickHandler, IPopUp
{
	[Header("General")]
	[SerializeField] private Button PopUpCloseButton;
	/// <summary>
	/// Background for rows whose booking value is zero or positive; rowColor2 is used for negative
	/// values (see TintRow).
	/// </summary>
	[SerializeField] private Color rowColor1;
	[SerializeField] private Color rowColor2;

	[SerializeField] private GameObject BankStatementTable;
	/// <summary>
	/// Prefab spawned once per booking under BankStatementTable; it must carry a BankStatementGUI
	/// component.
	/// </summary>
	[SerializeField] private GameObject BankStatementCell;

	/// <summary>
	/// Shown only when the loaded statement holds no bookings at all.
	/// </summary>
	[SerializeField] private TextMeshProUGUI noEntriesTxt;

	[Header("Saldo")]
	[SerializeField] TextMeshProUGUI BalanceStartValueTxt;
	[SerializeField] TextMeshProUGUI BalanceEndValueTxt;

	[Space][Header("OLD")]
	[Header("Table")]
	[SerializeField] DataTable Table;
	[SerializeField] RectTransform TableFilter;
	[SerializeField] RectTransform TableLegend;

	[SerializeField] private TMP_InputField TableUsageSearchInput;
	[SerializeField] private TMP_InputField TableCategorySearchInput;

	[Header("Transactions")]
	[SerializeField] Button datePickerFromButton;
	[SerializeField] Button datePickerToButton;
	[SerializeField] TextMeshProUGUI dateFromText;
	[SerializeField] TextMeshProUGUI dateToText;
	[SerializeField] TransactionTimePeriod transactionPeriod;
	private DatePicker pkr;

	[Header("TableSearch")]
	[SerializeField] TMP_InputField SearchInput;
	[SerializeField] Button SearchButton;
	/// <summary>
	/// Shown by UpdateTable when the date range and filters leave no row visible.
	/// </summary>
	[SerializeField] TextMeshProUGUI searchNoResultsTxt;

	public PopUpManager Manager { get; set; }
	private TransactionInputField transactionInputDateFrom;
	private TransactionInputField transactionInputDateTo;
	private List<BankStatementEntry> bankStatementList;
	/// <summary>
	/// Pairs a booking with the row spawned for it, so the filters can test the booking and toggle
	/// its row. As a struct it is copied on each read, but the gui reference still points at the
	/// same row.
	/// </summary>
	private struct BankStatementEntry
	{
		public Booking booking;
		public BankStatementGUI gui;

		public BankStatementEntry(Booking b, BankStatementGUI g)
		{
			this.booking = b;
			this.gui = g;
		}
	}

	/// <summary>
	/// The rows spawned by the last ShowBankStatement run, kept so the next run can destroy them
	/// before spawning new ones.
	/// </summary>
	private List<BankStatementGUI> rows = new List<BankStatementGUI>();
	private string usageFilterText;
	private string categoryFilterText;
	private string searchFilterText;

	/// <summary>
	/// Open and closed positions of the filter panel, captured in InitColumnFilter and used as
	/// tween targets.
	/// </summary>
	private Vector3 showFilterLocalPosition;
	private Vector3 hideFilterLocalPosition;
	/// <summary>
	/// Open state of the column filter, flipped on every legend toggle change.
	/// </summary>
	private bool showFilter;

	/// <summary>
	/// Parsed from the date labels on each UpdateTable call.
	/// </summary>
	private CalDate balanceFrom;
	private CalDate balanceTo;

	/// <summary>
	/// Guards InitializeGUI so the listeners are wired and the bookings loaded only on the first
	/// call.
	/// </summary>
	private bool isInitialized = false;

	public void InitializeGUI()
	{
		if (isInitialized)
		{
			return;
		}

		Manager = GUIManager.Instance.PopUpMgr;
		PopUpCloseButton.gameObject.SetActive(true);

		PopUpCloseButton.onClick.RemoveAllListeners();
		PopUpCloseButton.onClick.AddListener(() =>
		{
			GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
		});

		CalendarManager calendar = GameManager.Instance.Calendar;
		// The labels start at the calendar's start and end dates. Their text is the date range
		// that UpdateTable and CheckFilterDateRange parse back.
		dateFromText.SetText(calendar.GetStartDate().ToString("d"), true);
		dateToText.SetText(calendar.GetEndDate().ToString("d"), true);

		datePickerFromButton.onClick.RemoveAllListeners();
		datePickerToButton.onClick.RemoveAllListeners();
		datePickerFromButton.onClick.AddListener(() =>
		{
			OnDatePickerButtonPressed(dateFromText);
		});
		datePickerToButton.onClick.AddListener(() =>
		{
			OnDatePickerButtonPressed(dateToText);
		});

		InitAccountView();

		isInitialized = true;
	}

	/// <summary>
	/// Public, so the view can be refreshed without repeating InitializeGUI's wiring. The statement
	/// is filled by a coroutine, so rows appear only after the load finishes.
	/// </summary>
	public void InitAccountView()
	{
		ShowBalance();
		StartCoroutine(ShowBankStatement());
	}

	private void UpdateTable()
	{
		// The list is null until ShowBankStatement has run and empty when there are no bookings.
		// In both cases the rows and the no-results label are left as they are.
		if (bankStatementList == null)
		{
			return;
		}

		if (bankStatementList.Count == 0)
		{
			return;
		}

		bool noSearchResult = false;

		balanceFrom = CalDate.Parse(dateFromText.text);
		balanceTo = CalDate.Parse(dateToText.text);

		List<BankStatementEntry> tableEntries = new List<BankStatementEntry>();
		// Each filter is combined with showRow, so a row is shown only if it passes the date range
		// and every non-empty filter.
		foreach (var e in bankStatementList)
		{
			BankStatementEntry entry = e;
			bool showRow = true;

			// The date range is checked first; the later filters can only turn showRow false.
			showRow = CheckFilterDateRange(entry.booking);

			// usageFilterText and the other filter texts are set only in InitColumnFilter and
			// InitTableSearch. Until those run they are null and treated like an empty filter.
			if (!string.IsNullOrEmpty(usageFilterText))
			{
				showRow = showRow && CheckFilterUsage(entry.booking.Title.GetLocalizedText());
			}
			if (!string.IsNullOrEmpty(categoryFilterText))
			{
				showRow = showRow && CheckFilterCategory(SettingsService.GetLocalizedWord(entry.booking.Type.GetLocalizationKey()));
			}

			if (!string.IsNullOrEmpty(searchFilterText))
			{
				showRow = showRow && CheckFilterSearch(entry.booking);
			}

			// A hidden row keeps its GameObject in the table, so it can reappear on the next
			// refresh without being respawned.
			entry.gui.gameObject.SetActive(showRow);
			if (showRow)
			{
				tableEntries.Add(entry);
				noSearchResult = true;
			}
		}
		// noSearchResult turns true as soon as any row passes, so the label is shown only when
		// every booking was filtered out.
		searchNoResultsTxt.gameObject.SetActive(!noSearchResult);

		if (tableEntries.Count == 0)
		{
			return;
		}
		// Visible rows are tinted again by the sign of their booking value; their order is not
		// changed.
		UpdateDisplayedTable(tableEntries);
	}

	private void UpdateDisplayedTable(List<BankStatementEntry> entries)
	{
		if (entries.Count == 0)
		{
			return;
		}

		var rectHeight = (int)entries[0].gui.GetComponent<RectTransform>().rect.height;
		for (int i = 0; i < entries.Count; i++)
		{
			TintRow(entries[i].gui, entries[i].booking.Value);
		}
	}

	private IEnumerator ShowBankStatement()
	{
		// A new list each run drops the entries for the rows that are about to be destroyed.
		bankStatementList = new List<BankStatementEntry>();
		List<Booking> statements = null;

		// Destroying the previous rows lets InitAccountView run again without doubling the table.
		if (rows.Count > 0)
		{
			foreach (BankStatementGUI row in rows)
			{
				Destroy(row.gameObject);
			}
			rows.Clear();
		}

		// The load runs as its own coroutine. Yielding on it makes the cache read below wait until
		// the season's statements are loaded.
		Coroutine<int> result = this.StartCoroutine<int>(GameManager.Instance.Finances.LoadAccountStatmentsFromDatabase(new List<object>() { GameManager.Instance.SeasonCount }));
		yield return result.coroutine;

		statements = GameManager.Instance.Finances.GetAllCachedAccountStatments();

		// The list is sorted by ascending BookingID and then walked from its end. The highest
		// BookingID is spawned first and sits at index 0 of bankStatementList.
		statements.Sort((x, y) => x.BookingID.CompareTo(y.BookingID));
		Color clrInfoRed = GameDesignData.Colors.GuiBase.BrightRed;
		Color clrInfoGreen = GameDesignData.Colors.GuiBase.BrightGreen;

		// The running balance starts at the current account balance and is walked backwards
		// through the bookings.
		decimal balance = GameManager.Instance.Finances.Balance;

		for (int i = statements.Count - 1; i >= 0; --i)
		{
			Booking booking = statements[i];

			BankStatementGUI bankStatementCell = GUIUtilities.SpawnGUI(BankStatementCell, true, BankStatementTable.transform).GetComponent<BankStatementGUI>();

			var date = new CalDate(booking.DateTimeStamp, EventDefinitions.Season.None);
			if (date != null)
			{
				bankStatementCell.DateTxt.SetText(date.ToString("d"), true);
			}

			bankStatementCell.TransactionTxt.SetText(booking.Title.GetLocalizedText(), true);
			bankStatementCell.AmountTxt.SetText(booking.Value.ConvertDecimalToString(0), true);

			// Each row shows the balance after its own booking. Subtracting the value below gives
			// the figure for the next row, which has a lower BookingID. Example: a balance of 1000
			// and a booking of +200 shows 1000, and the next row shows 800.
			bankStatementCell.AccountBalanceTxt.SetText(balance.ConvertDecimalToString(0), true);	

			bankStatementCell.CategoryTxt.SetText(SettingsService.GetLocalizedWord(booking.Type.GetLocalizationKey()), true);

			balance -= booking.Value;

			// A value of zero counts as income and is shown green.
			if (booking.Value >= 0)
			{
				bankStatementCell.AmountTxt.color = clrInfoGreen;
			}
			else
			{
				bankStatementCell.AmountTxt.color = clrInfoRed;

			}

			TintRow(bankStatementCell, booking.Value);

			bankStatementList.Add(new BankStatementEntry(booking, bankStatementCell));

			rows.Add(bankStatementCell);
		}

		if (bankStatementList.Count > 0)
		{
			noEntriesTxt.gameObject.SetActive(false);
		}
		else
		{
			noEntriesTxt.gameObject.SetActive(true);
		}

		yield return null;
	}

	/// <summary>
	/// The parameter holds a booking value, not an account balance. Zero or more picks rowColor1,
	/// and a negative value picks rowColor2.
	/// </summary>
	private void TintRow(BankStatementGUI row, decimal balance)
	{
		row.CellBG.color = balance >= 0 ? rowColor1 : rowColor2;
	}

	private void ShowBalance()
	{
		// The start figure is the difficulty's seed capital and the end figure is the current
		// balance; neither depends on the selected date range.
		decimal balanceStart = (decimal)GameManager.Instance.GetCurrentUser().difficulty.SeedCapital.Value;
		decimal balanceEnd = GameManager.Instance.Finances.Balance;
		BalanceStartValueTxt.SetText(balanceStart.ConvertDecimalToString(0), true);
		BalanceEndValueTxt.SetText(balanceEnd.ConvertDecimalToString(0), true);

		Color clrInfoRed = GameDesignData.Colors.GuiBase.BrightRed;
		Color clrInfoGreen = GameDesignData.Colors.GuiBase.BrightGreen;
		BalanceStartValueTxt.color = balanceStart >= 0 ? clrInfoGreen : clrInfoRed;
		BalanceEndValueTxt.color = balanceEnd >= 0 ? clrInfoGreen : clrInfoRed;
	}

	private void CalculateBalanceFromTo(CalDate from, CalDate to)
	{
		// Walks bankStatementList from its last index, from the lowest BookingID upward, and reads
		// each date and amount back from the row's displayed text. Bookings on or before from are
		// added to the start balance, with the end balance following it. Bookings after from and
		// up to to are added only to the end balance. Example: seed 500, +100 on from and +50
		// inside the range give a start of 600 and an end of 650.
		decimal balanceStart = (decimal)GameManager.Instance.GetCurrentUser().difficulty.SeedCapital.Value;
		decimal balanceEnd = balanceStart;

		// With no bookings, both labels show the current balance instead of the seed capital.
		if (bankStatementList.Count == 0)
		{
			balanceStart = GameManager.Instance.Finances.Balance;
			balanceEnd = GameManager.Instance.Finances.Balance;
			BalanceStartValueTxt.SetText(balanceStart.ConvertDecimalToString(0), true);
			BalanceEndValueTxt.SetText(balanceEnd.ConvertDecimalToString(0), true);
			return;
		}

		for (int i = bankStatementList.Count - 1; i >= 0; i--)
		{
			BankStatementGUI currentRow = bankStatementList[i].gui;

			// A date label that does not parse stops the whole calculation with an exception.
			if (!CalDate.TryParse(currentRow.DateTxt.text, out CalDate date))
			{
				throw new Exception();
			}

			//ACCOUNT BALANCE IN SELECTION
			if (date.GetDateTime() <= from.GetDateTime())
			{
				balanceStart += bankStatementList[i].gui.AmountTxt.text.ConvertCurrencyStringToDecimal();
				balanceEnd = balanceStart;
				// A booking dated exactly on from stays visible. Earlier bookings count toward the
				// start balance but are hidden.
				if (date < from)
				{
					currentRow.gameObject.SetActive(false);
				}
				else
				{
					currentRow.gameObject.SetActive(true);
				}
			}
			// The date > from test keeps a booking on the from date from being counted twice.
			if (date > from && date.GetDateTime() <= to.GetDateTime())
			{
				balanceEnd += bankStatementList[i].gui.AmountTxt.text.ConvertCurrencyStringToDecimal();
				currentRow.gameObject.SetActive(true);
			}
			// Rows after to are hidden and add nothing to either balance.
			if (date > to)
			{
				currentRow.gameObject.SetActive(false);
			}
		}

		BalanceStartValueTxt.SetText(balanceStart.ConvertDecimalToString(0), true);
		BalanceEndValueTxt.SetText(balanceEnd.ConvertDecimalToString(0), true);
	}


	private void ShowTransactionPeriod()
	{
	}

	private void InitColumnFilter()
	{
		// GetComponentsInChildren also returns TableLegend itself, so a Toggle on it is hooked up
		// too.
		foreach (Transform child in TableLegend.gameObject.GetComponentsInChildren<Transform>())
		{
			Toggle toggle = child.GetComponent<Toggle>();
			if (toggle != null)
			{
				// Every toggle change flips the filter panel, whatever the toggle's new value is.
				toggle.onValueChanged.AddListener(OnClickFilterButton);
			}
		}

		TableUsageSearchInput.onValueChanged.AddListener((string text) =>
		{
			usageFilterText = text;
			UpdateTable();
		});


		// The filter starts invisible and parked at the legend's position; its position at this
		// point becomes the open position.
		TableFilter.gameObject.GetComponent<CanvasGroup>().alpha = 0;

		showFilterLocalPosition = TableFilter.transform.localPosition;
		hideFilterLocalPosition = TableLegend.transform.localPosition;
		TableFilter.transform.localPosition = hideFilterLocalPosition;

		usageFilterText = "";
		categoryFilterText = "";
	}

	private void InitTableSearch()
	{
		searchFilterText = "";

		// The search button only runs the filters again; the search text itself is taken on every
		// keystroke below.
		SearchButton.onClick.AddListener(() =>
		{
			UpdateTable();
		});

		TableCategorySearchInput.onValueChanged.AddListener((string text) =>
		{
			categoryFilterText = text;
			UpdateTable();
		});

		SearchInput.onValueChanged.AddListener((string text) =>
		{
			searchFilterText = text;
			UpdateTable();
		});
	}


	/// <summary>
	/// An empty or whitespace-only title never matches a non-empty usage filter. Otherwise the test
	/// is a case-insensitive substring match.
	/// </summary>
	private bool CheckFilterUsage(string usage)
	{
		if (string.IsNullOrEmpty(usage))
			return false;

		if (string.IsNullOrWhiteSpace(usage))
			return false;

		if (usage.Equals(""))
			return false;

		return usage.IndexOf(usageFilterText, StringComparison.OrdinalIgnoreCase) >= 0;
	}

	/// <summary>
	/// The same test as CheckFilterUsage, applied to the localized category name.
	/// </summary>
	private bool CheckFilterCategory(string category)
	{
		if (string.IsNullOrEmpty(category))
			return false;

		if (string.IsNullOrWhiteSpace(category))
			return false;

		if (category.Equals(""))
			return false;

		return category.IndexOf(categoryFilterText, StringComparison.OrdinalIgnoreCase) >= 0;
	}

	/// <summary>
	/// Passes if the search text appears, ignoring case, in the booking type's enum name, its
	/// "d"-formatted date or its localized title. The category filter, by contrast, uses the
	/// localized type name.
	/// </summary>
	private bool CheckFilterSearch(Booking statement)
	{
		List<string> searchCheckFailed = new List<string>();

		searchCheckFailed.Add(statement.Type.ToString());

		searchCheckFailed.Add(new CalDate(statement.DateTimeStamp, EventDefinitions.Season.None).ToString("d"));

		searchCheckFailed.Add(statement.Title.GetLocalizedText());

		foreach (string searchcheckstring in searchCheckFailed)
		{
			if (searchcheckstring.IndexOf(searchFilterText, StringComparison.OrdinalIgnoreCase) >= 0)
				return true;
		}

		return false;
	}

	private bool CheckFilterDateRange(Booking statement)
	{
		// Both labels are parsed again for every booking. The bounds are inclusive, so bookings
		// stamped exactly on either date pass.
		long startDateStamp = CalDate.Parse(dateFromText.text).GetTimeStamp();
		long endDateStamp = CalDate.Parse(dateToText.text).GetTimeStamp();
		var bookingCalDate = new CalDate(statement.DateTimeStamp, EventDefinitions.Season.None);

		long bookingDateStamp = bookingCalDate.GetTimeStamp();
		if (bookingDateStamp < startDateStamp || bookingDateStamp > endDateStamp)
		{
			return false;
		}
		return true;
	}

	private void OnHideShowColumnFilter(bool show)
	{
		// In both directions the panel snaps to the opposite end, tweens over 0.3 seconds and
		// fades its canvas group.
		var speed = 0.3f;
		if (show)
		{
			TableFilter.transform.localPosition = hideFilterLocalPosition;
			this.StartCoroutine<int>(GUIUtilities.LerpObject(TableFilter.gameObject, speed, showFilterLocalPosition, GUIUtilities.LerpStyle.easeOut));
			this.StartCoroutine<int>(GUIUtilities.FadeCanvasGroup(0, 1, TableFilter.GetComponent<CanvasGroup>(), speed));

			VerticalLayoutGroup v = BankStatementTable.GetComponent<VerticalLayoutGroup>();

			var p = new RectOffset(v.padding.left, v.padding.right, v.padding.top, v.padding.bottom);
			// The top padding grows by the filter height plus 5 so the rows sit below the open
			// panel. Hiding subtracts the same amount, so the padding stays balanced only while
			// show and hide alternate.
			p.top += (int)TableFilter.rect.height + 5;

			v.padding = p;
		}
		else
		{
			TableFilter.transform.localPosition = showFilterLocalPosition;
			this.StartCoroutine<int>(GUIUtilities.LerpObject(TableFilter.gameObject, speed, hideFilterLocalPosition, GUIUtilities.LerpStyle.easeOut));
			this.StartCoroutine<int>(GUIUtilities.FadeCanvasGroup(1, 0, TableFilter.GetComponent<CanvasGroup>(), speed));

			VerticalLayoutGroup v = BankStatementTable.GetComponent<VerticalLayoutGroup>();

			var p = new RectOffset(v.padding.left, v.padding.right, v.padding.top, v.padding.bottom);
			p.top -= (int)TableFilter.rect.height + 5;

			v.padding = p;
		}
	}

	public void OnClickFilterButton(bool toggle)
	{
		// The toggle's value is ignored; only the stored state is flipped.
		showFilter = !showFilter;
		OnHideShowColumnFilter(showFilter);
	}

	void OnDatePickerButtonPressed(TextMeshProUGUI transactionInput)
	{
		GameObject pkrObject = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.DatePickerPopUp);
		pkr = pkrObject.transform.GetComponentInChildren<DatePicker>();
		pkr.Init(Vector2.zero, false);
		pkr.allDaysActive = true;

		var calendar = GameManager.Instance.Calendar;
		CalDate curDate = calendar.GetCurrentDate();
		int daysInMonth = CalDate.DaysInMonth(curDate.GetYear(), curDate.GetMonth());
		// The calendar opens on the calendar's start date, whichever label is being edited.
		pkr.ShowCalendar(calendar.GetStartDate());

		pkr.onDatePicked.RemoveAllListeners();
		// The picked date is rebuilt with Season.None and formatted "d", the same format the
		// filters parse. The table is refreshed before the popup closes.
		pkr.onDatePicked.AddListener((CalDate x) =>
		{
			transactionInput.SetText(new CalDate(x.GetTimeStamp(), EventDefinitions.Season.None).ToString("d"), true);
			UpdateTable();
			GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
		});
		// Closing the picker without picking a date also runs the filters again.
		pkr.onDatePickerClosed.AddListener(() =>
		{
			UpdateTable();
		});

	}

	public void OnPointerClick(PointerEventData eventData)
	{
	}

	public void OnUpdateTransactionPeriod()
	{

	}
}
