/*
 * Builds a scrollable inbox list from the current user's inbox items, filtered by category and
 * shown day by day. UpdateInboxItems collects the calendar dates from the start date to the
 * current date and filters each day's messages into _messagesToDisplay. It then resizes the object
 * pool, so pooled rows are bound to messages by index whenever the table scrolls. The filter
 * toggles write into the user's settings dictionary and rebuild the list. Clicking a row spawns a
 * popup chosen by the message's InboxType.
 */
using System;
using System.Collections.Generic;
using CoreSystem;
using Enums.Users.Settings;
using DorlaRen.Utility;
using UnityEngine;
using UnityEngine.UI;

public class InboxView : MonoBehaviour
{
	[SerializeField] private bool isDayOrderAscending = true;
	[SerializeField] private ObjectPool _messagePool;
	[SerializeField] private DataTable DaySelectDataTable;
	[SerializeField] private GameObject InboxItemPrefab;
	[SerializeField] private List<Toggle> InboxFilterToggles = new List<Toggle>();
	[SerializeField] private List<InboxContainerType> InboxGUIPrefabs = new List<InboxContainerType>();

	/// <summary>
	/// This is the same dictionary held by the user's settings, keyed by category, where true means
	/// the category is shown.
	/// </summary>
	private Dictionary<InboxCategory, bool> categoryFilter;
	/// <summary>
	/// Maps a popup prefab's DerivativeID to its prefab, and DisplaySelectedInboxView looks it up
	/// by a message's InboxType.
	/// </summary>
	private Dictionary<int, GameObject> inboxGUILib = new Dictionary<int, GameObject>();
	private User currentUser;
	private CalendarManager CalendarMgr;
	private List<CalDate> CalDatesByMonth = new List<CalDate>();
	private bool isInitialized;
	private UserSettings UserSettings;
	[SerializeField] private List<Inbox.InboxDataContainer> _messagesToDisplay = new List<Inbox.InboxDataContainer>();

	#region Inizialization

	void Awake()
    {
		PrepareInboxTypeToGUIDictionary();
		PrepareReferences();
    }

	private void PrepareReferences()
	{
		currentUser = GameManager.Instance.GetCurrentUser();
		UserSettings = currentUser.userSettings;
		categoryFilter = UserSettings.InboxCategoryFilters;
	}

    private void PrepareInboxTypeToGUIDictionary()
    {
		for (int i = 0; i < InboxGUIPrefabs.Count; i++)
		{
			// Dictionary.Add throws if two entries share a DerivativeID.
			inboxGUILib.Add(InboxGUIPrefabs[i].DerivativeID, InboxGUIPrefabs[i].PopUpPrefab);
		}
	}

	private void UpdateUserSettingsCategoryFilters()
	{
		UserSettings.InboxCategoryFilters = categoryFilter;
	}

	#endregion

	#region MonoBehaviour

	void Start()
    {
		InitializeGUI();
		InitializeFilters();
		// Any existing scroll listeners are cleared first, then every scroll refreshes the pool
		// and rebinds the visible rows.
		DaySelectDataTable.scrollRect.onValueChanged.RemoveAllListeners();
		DaySelectDataTable.scrollRect.onValueChanged.AddListener(x => RowUpdate());
	}

	private void Update()
    {
	}

    #endregion

    #region RowUpdate

    private void RowUpdate()
	{
		_messagePool.CheckPooling();
		UpdateDisplayedMessages(_messagePool.GetPoolObjectsForDisplay());
	}
	/// <summary>
	/// The keys are indices into _messagesToDisplay and the values are the pooled row objects to
	/// fill with those messages.
	/// </summary>
	private void UpdateDisplayedMessages(Dictionary<int, GameObject> Rows)
	{
		if (Rows.Count > 0)
		{
			foreach (var row in Rows)
			{
				var cell = row.Value.GetComponent<DayMessage>();
				cell.data = _messagesToDisplay[row.Key];
                cell.SetReadSprite(cell.data.WasOpenend);
                CalDate dateCache = new CalDate(cell.data.DayID, EventDefinitions.Season.None);

                cell.DateText.SetText(dateCache.ToString("d"));
				cell.CategoryText.SetText(SettingsService.GetLocalizedText(cell.data.InboxCategory.GetLocalizationText(), LocalizationManager.Category.Words));

				Inbox.NotificationContainer customNotificationContainerTitle = cell.data as Inbox.NotificationContainer;
                if (customNotificationContainerTitle != null && !String.IsNullOrWhiteSpace(customNotificationContainerTitle.Data.OverrideTitle))
                    cell.MessageText.SetText(cell.data.TitleKey + " " + customNotificationContainerTitle.Data.OverrideTitle);  //Setting Text from gathered Localization Data and Notification Data (Club, Player, etc.)
                else
                    cell.MessageText.SetText(cell.data.TitleKey);  //Setting Text from gathered Localization Data

				// Looks up the toggle at the category's enum value, so InboxFilterToggles must be
				// ordered by InboxCategory.
				cell.CategoryIcon.sprite = InboxFilterToggles[(int)cell.data.InboxCategory].gameObject.GetComponent<InboxFilterToggle>().Icon.sprite;
				Color backgroundColor = InboxFilterToggles[(int)cell.data.InboxCategory].gameObject.GetComponent<InboxFilterToggle>().BackgroundImage.color;
				Color topLightColor = InboxFilterToggles[(int)cell.data.InboxCategory].gameObject.GetComponent<InboxFilterToggle>().TopLightImage.color;
                // Alpha is forced to 1 because the toggle itself sits at 0.3 when its filter is
                // off, and the row should still show the full colour.
                cell.CategoryBackground.color = new Color(backgroundColor.r, backgroundColor.g, backgroundColor.b, 1.0f);
				cell.CategoryTopLight.color = new Color(topLightColor.r, topLightColor.g, topLightColor.b, 1.0f);

				OpenPopupOnClick(cell, cell.data.InboxCategory, cell.data);
				// Pooled rows are reused, so old delete handlers are removed before the current
				// message's handler is added.
				cell.DeleteButton.onClick.RemoveAllListeners();
				// The item is removed from the list stored under its day's timestamp, and then the
				// whole list is rebuilt, which reindexes the rows.
				cell.DeleteButton.onClick.AddListener(() => { currentUser.InboxItems[dateCache.GetTimeStamp()].Remove(cell.data); Debug.Log("Deleted Inbox Item from Day" + dateCache.ToString("d") + " " + new CalDate(cell.data.DayID, EventDefinitions.Season.None).ToString("d") + " " + (row.Key)); UpdateInboxItems(); });
			}
		}

	}

    #endregion

    #region DisplayData

    private void GatherCalendarData()
	{
		CalendarMgr = GameManager.Instance.Calendar;
		CalDatesByMonth = CalendarMgr.GetFromTo(CalendarMgr.GetStartDate(), CalendarMgr.GetCurrentDate());
	}

	public void UpdateInboxItems()
	{
		GatherCalendarData();

		if (DaySelectDataTable.ScrollTable != null)
		{
			DaySelectDataTable.ClearTableCells();
		}

		// The list is emptied before refilling, so messages from an earlier build are not
		// duplicated.
		_messagesToDisplay.Clear();
		PrepareMessagesData(CalDatesByMonth);
        RowUpdate();
    }

	public void Reset()
	{
		isInitialized = false;
	}

    #endregion

    #region onClick Events

    private void InitializeFilters()
    {
		for (int i = 0; i < categoryFilter.Count; i++)
		{
			InboxCategory infoText = (InboxCategory)i;

			// The toggle at index i is matched to the category with the same integer value, so
			// there must be one toggle for each filter entry.
			InboxFilterToggles[i].isOn = categoryFilter[(InboxCategory)i];

			InboxFilterToggles[i].onValueChanged.AddListener((x) =>
			{
				categoryFilter[infoText] = x;
				// The dictionary is written back to the settings before the list is rebuilt with
				// the new filter.
				UpdateUserSettingsCategoryFilters();
				UpdateInboxItems();
			});
		}
	}
    public void InitializeGUI()
    {
        if (!isInitialized)
        {
            UpdateInboxItems();
            isInitialized = true;
        }
    }

    #endregion

    #region Message Data Preparation

    private void PrepareMessagesData(List<CalDate> dates)
	{
		// The dates run from the start date to the current date. When ascending is true they are
		// walked backwards, so the newest day comes first. For example, with Count 3 the walk is
		// i=2, then 1, then 0.
		int i = isDayOrderAscending ? dates.Count - 1 : 0;
		int end = isDayOrderAscending ? 0 : dates.Count;
		int increment = isDayOrderAscending ? -1 : 1;

		while (orderByDayComparison(i, end))
		{
			CalDate Date = dates[i];
			if (currentUser.InboxItems.ContainsKey(Date.GetTimeStamp()) && Date != null)
				PrepareMessagesOfDay(Date);

			i += increment;
		}

		// The pool is sized only after all days are collected, so its count matches
		// _messagesToDisplay.
		_messagePool.ResetObjectPool();
		_messagePool.SetUpPooling(_messagesToDisplay.Count, InboxItemPrefab, DaySelectDataTable.ScrollTable.GetComponent<RectTransform>(), DaySelectDataTable,true);
	}
	/// <summary>
	/// When end is 0 or less this is a backward walk and index 0 is included; otherwise the walk
	/// goes forward up to end, excluding it.
	/// </summary>
	private bool orderByDayComparison(int i, int end)
	{
		if(end <= 0)
        {
			return i >= end;
        }
		else
        {
			return i < end;
        }
	}
	private void PrepareMessagesOfDay(CalDate date)
	{

		foreach (var message in currentUser.InboxItems[date.GetTimeStamp()])
		{
			InboxCategory inboxCategory = InboxCategory.None;
			// Type 8 messages carry their own category; every other type takes the category of the
			// prefab entry at InboxType - 1.
			if (message.InboxType == 8)
            {
				inboxCategory = message.InboxCategory;
            }
            else
            {
				inboxCategory = InboxGUIPrefabs[message.InboxType - 1].InboxCategory;
			}

			// Transfer market messages are skipped altogether unless the daily transfer display
			// option is on.
			if(inboxCategory == InboxCategory.Transfermarket && !UserSettings.TransferDisplayOptions[TransferDisplaySettings.DisplayDaily])
			{
				continue;
			}

			if (categoryFilter[inboxCategory])
			{
				// The resolved category is stored on the message so that row binding and click
				// handling can read it later.
				message.InboxCategory = inboxCategory;
				_messagesToDisplay.Add(message);
			}
		}
	}

	#endregion

	private void OpenPopupOnClick(DayMessage row, InboxCategory category, Inbox.InboxDataContainer item)
	{
		row.MessageButton.onClick.RemoveAllListeners();

		// Outside preview mode, and for types 8 and 4 in any mode, a click marks the row read and
		// opens its popup.
		if (!SettingsService.IsPreviewModeOn || item.InboxType == 8 || item.InboxType == 4)
		{
			row.MessageButton.onClick.AddListener(() => { row.SetReadSprite(true); DisplaySelectedInboxView(item); });
			return;
		}

		// In preview mode only Transfermarket rows get a click handler; other rows keep no
		// listener because of the removal above.
		switch (category)
		{
			case InboxCategory.Transfermarket:
				{
					row.MessageButton.onClick.AddListener(() => { Debug.Log("Opening Popup by Click on Message" + new CalDate(row.data.DayID, EventDefinitions.Season.None).ToString("d")); row.SetReadSprite(true); DisplaySelectedInboxView(item); });
					break;
				}
		}
	}

	public void DisplaySelectedInboxView(Inbox.InboxDataContainer data)
	{
		InboxEntryView popupScript = null;

		// This one localization key uses the knockout draw popup instead of the prefab for its
		// type.
		if (data.displayLocaKey == "FinalDrawNatCup")
		{
			popupScript = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.KoDrawNotificationPopup).GetComponent<InboxEntryView>();
		}
		else
		{
			// Throws if no prefab entry has a DerivativeID equal to the message's InboxType.
			popupScript = GUIManager.Instance.PopUpMgr.SpawnPopUp(inboxGUILib[data.InboxType]).GetComponent<InboxEntryView>();
		}

		// The popup gets its data before its GUI is set up and updated.
		popupScript.ConvertInboxData(data);
		popupScript.SetUpGUI();
		popupScript.UpdateGUI();
	}
}
