using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using TMPro;
using Enums.Users.Settings;
using StateMachines;

/// <summary>
/// Weekly overview screen. Awake registers this instance with GUIManager, and Start builds the GUI
/// once. Callers can run InitializeGUI again to refresh everything.
/// </summary>
public class WeeklySchedule : MonoBehaviour
{
    #region Serializable Fields & Properties

    /// <summary>
    /// Settings for the chairman's trust bar graph. The four colors are handed to SetLerpColors
    /// after the bars are filled or updated.
    /// </summary>
    [Serializable]
    private struct GraphSettings
    {
        public BarGraph Graph;
        public Color lowColor;
        public Color highColor;
        public Color lowGradientColor;
        public Color highGradientColor;
    }

    [Header("Images")]
    [Space(2)]
    public Image TrustBarNegative;

    public Image TrustBarPositive;
    public Image MoodBarNegative;
    public Image MoodBarPositive;
    public Image WillToWinBarNegative;
    public Image WillToWinBarPositive;
    public Image RespectBarNegative;
    public Image RespectBarPositive;

    [Header("ClubChairmenGraph")]
    [Space(2)]
    [SerializeField]
    [FormerlySerializedAs("Graph")]
    private GraphSettings chairmenGraphData;

    [Header("Texts")]
    [Space(2)]
    [SerializeField] public TextMeshProUGUI TrainingText;
    [SerializeField] public TextMeshProUGUI StaminaText;
    [SerializeField] public TextMeshProUGUI FreshnessText;
    [SerializeField] public TextMeshProUGUI CurrentDateText;

    [SerializeField]
    private bool isDayOrderAscending = true;

    [SerializeField]
    private List<InboxContainerType> InboxGUIPrefabs = new List<InboxContainerType>();
    /// <summary>
    /// Maps InboxContainerType.DerivativeID to its popup prefab. It is filled once in Awake and
    /// read by DisplaySelectedInboxView.
    /// </summary>
    private Dictionary<int, GameObject> inboxGUILib = new Dictionary<int, GameObject>();

    [SerializeField]
    private List<LocalizedText> locaTexts = new List<LocalizedText>();

    [SerializeField]
    private List<UIHoverToolTip> locaTooltips = new List<UIHoverToolTip>();

    //Labels to the Texts
    [SerializeField] public GameObject StaminaLabel;
    [SerializeField] public GameObject FreshnessLabel;

    #endregion

    #region Serialization Embeded Fields 

    [Header("Crest")]
    [Space(2)]
    [SerializeField] private Image _clubCrest;
    [SerializeField] private TextMeshProUGUI _clubCrestName;
    [SerializeField] private TextMeshProUGUI _clubCrestSubline;
    [SerializeField] private Image _clubCrestBackground;

    [SerializeField] private Transform valuesGraphAnchor;
    #endregion

    #region Private Fields and Properties

    private User _currentUser;
    private Club _userClub;
    private CalendarManager _calendarManager;

    [SerializeField]
    private DataTable DaySelectDataTable;

    private TimePeriod CalDatesByWeek;

    [SerializeField]
    private Transform DayContent;

    private List<GameObject> DayButtons = new List<GameObject>();

    [SerializeField]
    private GameObject InboxItemPrefab;

    private TrainingStatisticData statisticData;
    private TrainingManager2 trainingManager2;

    #endregion

    private KickerAttributesConfig _kickerConfig;
    private Color userMainColor;
    private UserSettings _userSettings;
    private WeekRoutineWaitingTimes waitingTimesConfigsReference;

    /// Unity lifecycle method that gets called when the script instance is being initialized.
    private void Awake()
    {
        // Must run before any inbox item can be clicked. A duplicate DerivativeID in
        // InboxGUIPrefabs makes Dictionary.Add throw here.
        PrepareInboxTypeToGUIDictionary();
        GUIManager.Instance.WeeklySchedule = this;
    }

    /// Prepares references to game objects and components needed for gameplay.
    private void PrepareReferences()
    {
        _calendarManager = GameManager.Instance.Calendar;

        _currentUser = GameManager.Instance.GetCurrentUser();
        // The current user is fetched a second time instead of reusing _currentUser. Both calls
        // are expected to return the same user.
        _userSettings = GameManager.Instance.GetCurrentUser().userSettings;
        _userClub = _currentUser.currentClub;
        _kickerConfig = GameDesignData.KickerAttributes.Config;
    }

    private void PrepareInboxTypeToGUIDictionary()
    {
        for (var i = 0; i < InboxGUIPrefabs.Count; i++)
        {
            inboxGUILib.Add(InboxGUIPrefabs[i].DerivativeID, InboxGUIPrefabs[i].PopUpPrefab);
        }
    }

    /// Unity lifecycle method that gets called after the first update and is typically used for initial setup.
    private void Start()
    {
        InitializeGUI();
    }

    /// <summary>
    /// maxValue must not be zero. With a negative maxValue, a negative Value still gives a positive
    /// fill, e.g. -4 / -10 = 0.4.
    /// </summary>
    private void SetupProgressBar(Image Bar, int Value, int maxValue)
    {
        Bar.fillAmount = (float)Value / (float)maxValue;
    }

    //Setsup the Bars in case they're negative or positive
    private void SetupPositiveNegativeBar(Image BarPositive, Image BarNegative, int Value)
    {
        if (Value >= 0)
        {
            SetupProgressBar(BarPositive, Value, 10);
            SetupProgressBar(BarNegative, 0, -10);
        }
        else
        {
            SetupProgressBar(BarPositive, 0, 10);
            SetupProgressBar(BarNegative, Value, -10);
        }
    }

    ///Sets up the progress bars in the ActivityCycle by getting the corresponding values from the UserClub
    private void SetupProgressBars()
    {
        int TeamTrust = _userClub.GetTeamTrust();
        int TeamMood = _userClub.Mood;
        int WillToWin = _userClub.WillToWin;
        int RespectScore = _userClub.GetTeamRespect();

        //Set Bars in Case its negative or positive
        SetupPositiveNegativeBar(TrustBarPositive, TrustBarNegative, TeamTrust);
        SetupPositiveNegativeBar(MoodBarPositive, MoodBarNegative, TeamMood);
        SetupPositiveNegativeBar(WillToWinBarPositive, WillToWinBarNegative, WillToWin);

        SetupPositiveNegativeBar(RespectBarPositive, RespectBarNegative, RespectScore);
    }
    /// Sets up the data for the graphs displaying the last seven days of Team Freshness and Team Condition.
    private List<Graph> SetupValueGraphData()
    {
        List<Graph> graphDataLibrary = new List<Graph>();

        List<CalDate> calculationDates = new List<CalDate>();
        // Collects every day from the calendar start up to, but not including, today. The trimming
        // to seven happens after the whole range is built.
        for (CalDate tempDate = _calendarManager.GetStartDate();
            tempDate < _calendarManager.GetCurrentDate();
            tempDate = new CalDate(tempDate.AddDays(1), EventDefinitions.Season.None))
        {
            calculationDates.Add(tempDate);
        }

        //Only Seven Days in a KickerWeek
        calculationDates = calculationDates.TakeLast(7).ToList();

        //Freshness Graph Data
        var graphData = statisticData.DailyAverageTeamFreshnessCurrentSeason.ConvertAll(x => (decimal)x).TakeLast(7).ToList();

        var barOutlineColor = Color.white;
        // TryParseHtmlString writes its out value even when parsing fails, so white is only a
        // starting value. On a parse failure the color is not white.
        ColorUtility.TryParseHtmlString("#3C8594", out barOutlineColor);

        var barFillColor = Color.white;
        ColorUtility.TryParseHtmlString("#C5845A", out barFillColor);

        // Both graphs share the same calculationDates. If fewer than seven days have passed, the
        // day list and the last-seven statistic values can differ in length.
        var kickerValuesGraphData = new Graph(SettingsService.GetLocalizedWord("Freshness"),
            calculationDates,
            graphData,
            (graph, dot) => { },
            barOutlineColor,
            -1,
            false);

        graphDataLibrary.Add(kickerValuesGraphData);

        // Team Condition Set 2
        graphData = statisticData.DailyAverageTeamStaminaCurrentSeason.ConvertAll(x => (decimal)x).TakeLast(7).ToList();

        var kickerValuesGraphData2 = new Graph(SettingsService.GetLocalizedWord("Stamina"),
            calculationDates,
            graphData,
            (graph, dot) => { },
            barFillColor,
            -1,
            false);

        graphDataLibrary.Add(kickerValuesGraphData2);

        return graphDataLibrary;
    }

    ///Changes the crest background color
    public void SetCrestBackgroundColor(Color color)
    {
        _clubCrestBackground.color = color;
    }

    ///Encapsulation for updating inbox items
    public void UpdateInboxItems()
    {
        // The week is only reloaded on a Monday or when it has not been loaded yet. On other days
        // the CalDatesByWeek from earlier is reused.
        GatherCalendarData();     // Reset Calendar with current Version

        //Table Cleaning before new set is established
        if (DaySelectDataTable.ScrollTable != null)
        {
            DaySelectDataTable.ClearTableCells();
        }
        // Only the tracking list is cleared here. The row objects themselves are removed only by
        // ClearTableCells, which needs a ScrollTable.
        DayButtons.Clear();

        SpawnDayButtons();
    }

    /// Encapsulation of startup GUI functions.
    public void InitializeGUI()
    {
        // Order matters: references must exist before club data, training info and bars read
        // _userClub and _calendarManager.
        PrepareReferences();
        SetupUserClubData();
        SetupTrainingInfo();
        SetupProgressBars();
        UpdateInboxItems();
        UpdateCurrentDate();
        SetupChairmenTrust();
    }

    public void RefreshLocaTexts()
    {
        foreach (var text in locaTexts)
        {
            text.RefreshText();
        }

        foreach (var tooltip in locaTooltips)
        {
            tooltip.ApplyLanguageChange();
        }        
    }

    private void UpdateCurrentDate()
    {
        CurrentDateText.SetText(GameManager.Instance.Calendar.GetCurrentDate().ToString("d"));
    }

    /// Sets up important club statistics for the GUI element "TeamData" at the top side of the activity cycle.
    private void SetupUserClubData()
    {
        //Set Club Crest
        _clubCrest.overrideSprite = _userClub.TeamLogo;

        //Set Club Crest name + league name + leage position
        _clubCrestName.text = _userClub.Name;
        _clubCrestSubline.text = SettingsService.Localization.GetLocalizedValue(_userClub.CurrentLeague.GetLeagueID().GetLocalizationKey(), LocalizationManager.Category.Words) +
            ", " + _userClub.CurrentLeague.GetPositionOfClub(_userClub).ToString() + ". " + SettingsService.Localization.GetLocalizedValue("Place", LocalizationManager.Category.Words);
        userMainColor = GUIUtilities.GetEnemyOrUserColor(false);
        SetCrestBackgroundColor(userMainColor);
    }

    /// Sets up the training-related information in the GUI element 'TrainingScreen'.  
    private void SetupTrainingInfo()
    {
        //Needed for updating Training TextColor
        trainingManager2 = GameManager.Instance.TrainingMgr2;
        // Must be assigned before the coroutine starts, because UpdateTrainingTexts reads it after
        // its first yield.
        waitingTimesConfigsReference = GameDesignData.AnimationConfigs.WeekRoutineWaitingTimes;

        StartCoroutine(UpdateTrainingTexts());

        // The graph data built next reads statisticData, so this assignment must come before
        // SetupValueGraphData.
        statisticData = trainingManager2.StatisticData;

        // Graph with Data for the last seven days of Team Freshness and Team Condition
        var graphDataLibrary = SetupValueGraphData();

        //destroy old main bar title if graph already built previously
        foreach (Transform child in valuesGraphAnchor)
        {
            Destroy(child.gameObject);
        }

        //adjust display settings for the graph (e.g. legends, percentage sign etc.)
        var graphSettings = new GraphScript.GraphSettings(
                anchorForGraphs: valuesGraphAnchor.GetComponent<RectTransform>(),
                graphLabelX: SettingsService.GetLocalizedWord("Days"),
                graphLabelY: SettingsService.GetLocalizedWord("Value"),
                barLabelColor: Color.white,
                barTextValueIsPercentage: true);

        //fix graph view issues
        if (this.gameObject.activeInHierarchy)
        {
            // The graph is only built while the object is active in the hierarchy. Old children
            // are destroyed either way, so an inactive screen is left with no graph.
            var graphView = GUIManager.Instance.GraphScript.CreateGraphGUI(graphDataLibrary, graphSettings);
            graphView.LegendsRectTransform.gameObject.SetActive(false);
            graphView.GetComponentInChildren<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;
            // A position of 1 scrolls to the right end, so the most recent days are shown first.
            graphView.GetComponentInChildren<ScrollRect>().horizontalNormalizedPosition = 1;
        }

        //Update Condition/Freshness Text
        StaminaText.SetText(SettingsService.Localization.GetLocalizedValue("Stamina", LocalizationManager.Category.Words) + ": " + _userClub.GetAverageCondition().ToString());
        FreshnessText.SetText(SettingsService.Localization.GetLocalizedValue("Freshness", LocalizationManager.Category.Words) + ": " + _userClub.GetAverageFreshness().ToString());
    }

    /// <summary>
    /// Shows each training unit of the current day one after another. Each one stays for a third of
    /// the turn's computed waiting time, measured in real time so it is unaffected by timeScale.
    /// </summary>
    private IEnumerator UpdateTrainingTexts()
    {
        var trainingData = trainingManager2.CurrentTrainingPlan.ShortTermTrainingWeek.GetCurrentTrainingDay().TrainingUnits;
        foreach (var tr in trainingData)
        {
            TrainingText.SetText(SettingsService.Localization.GetLocalizedValue(tr.Unit.UnitNameLocaKey, LocalizationManager.Category.Words));
            yield return new WaitForSecondsRealtime(SMUtils.Select<TurnProcessor>().Owner.calcCurrentWaitingTime(waitingTimesConfigsReference.GetCurrentMin(), waitingTimesConfigsReference.GetCurrentMax()) / 3f);
        }
    }

    /// Gathers the dates used for displaying the entire current week.
    private void GatherCalendarData()
    {
        if (CalDatesByWeek.Start == default(DateTime) || _calendarManager.GetCurrentDate().GetDayOfWeek() == DayOfWeek.Monday)
        {
            CalDatesByWeek = _calendarManager.CurrentWeek;

            if (DaySelectDataTable.ScrollTable != null)
            {
                DaySelectDataTable.ClearTableCells();
            }
        }
    }

    /// Spawns day buttons for the current week.
    private void SpawnDayButtons()
    {
        var contentSizeYDelta = 0f; //Needed for calculating the total size of Contents based on the Amount of Inbox-Items per Day

        //Specifies the order of the week (i.e. Day / Dates) in an Inbox
        var compareValue = isDayOrderAscending ? CalDatesByWeek.Count - 1 : 0;
        var endWorkdayNUMBER = isDayOrderAscending ? 0 : CalDatesByWeek.Count;
        var currentWorkdayNUMBER = isDayOrderAscending ? -1 : 1;

        for (var i = compareValue; orderByDayComparison(i, endWorkdayNUMBER); i += currentWorkdayNUMBER)
        {
            var currentDayInWeek = CalDatesByWeek[i];

            //Only Days with Inbox-Items will be Spawned
            if (_currentUser.InboxItems.ContainsKey(currentDayInWeek.Ticks))
            {
                // The summed height is computed but never applied to any layout.
                contentSizeYDelta += FillDayButtonWithDataAndReturnContentSize(currentDayInWeek);
            }
        }
    }

    /// <summary>
    /// A bound of zero or less means the loop counts down and includes index 0. A positive bound
    /// means it counts up and excludes that bound.
    /// </summary>
    private bool orderByDayComparison(int i, int end)
    {
        if (end <= 0)
        {
            return i >= end;
        }

        return i < end;
    }

    private float FillDayButtonWithDataAndReturnContentSize(DateTime date)
    {
        float contentSizeYDelta = 0f;
        //Iterate through all Inbox-Items per Day
        foreach (var item in _currentUser.InboxItems[date.Ticks])
        {
            var category = CoreSystem.InboxCategory.None;
            //Get CATEGORY by TYPE
            if (item.InboxType == 8)
            {
                category = item.InboxCategory;
            }
            else
            {
                category = InboxGUIPrefabs[item.InboxType - 1].InboxCategory;
            }

            if (category == CoreSystem.InboxCategory.Transfermarket &&
                !_userSettings.TransferDisplayOptions[TransferDisplaySettings.DisplayDaily])
            {
                // Only the transfer item is skipped; later items of the same day are still shown.
                continue;
            }

            var GUI = GUIUtilities.SpawnGUI(InboxItemPrefab, true, DayContent).GetComponent<DayMessageWeeklySchedule>();

            GUI.DayText.SetText(date.GetLocalizedDayName());

            if (string.IsNullOrEmpty(item.DynamicTitle))
            {
                // TitleKey is shown as stored, not sent through localization.
                GUI.MessageText.SetText(item.TitleKey);
            }
            else
            {
                GUI.MessageText.SetText(item.TitleKey + " " + item.DynamicTitle);
            }

            OpenPopupOnClick(GUI, category, item);
            DayButtons.Add(GUI.gameObject);
            contentSizeYDelta += GUI.GetComponent<RectTransform>().sizeDelta.y;
        }

        // make a bit room for spacing between items in the next container
        contentSizeYDelta += 10f;

        return contentSizeYDelta;
    }

    private void OpenPopupOnClick(DayMessageWeeklySchedule row, CoreSystem.InboxCategory category, Inbox.InboxDataContainer item)
    {
        //Add on Click functionality to spawn GUI + local changes + open popUp
        row.GetComponent<Button>().onClick.RemoveAllListeners();

        // all items clickable in normal play mode
        if (!SettingsService.IsPreviewModeOn || item.InboxType == 8)
        {
            row.GetComponent<Button>().onClick.AddListener(() =>
            {
                item.WasOpenend = true;
                DisplaySelectedInboxView(item);
                UpdateInbox();
            });
        }
        // only certain items clickable in preview mode
        else
        {
            // transfers
            if (category == CoreSystem.InboxCategory.Transfermarket)
            {
                row.GetComponent<Button>().onClick.AddListener(() =>
                {
                    item.WasOpenend = true;
                    DisplaySelectedInboxView(item);
                    UpdateInbox();
                });
            }
        }
    }

    ///Updates Inbox in case the Inbox is open
    private void UpdateInbox()
    {
        #region RefreshInbox

        // The ticker's inbox is refreshed only while that state is active, so its read marks stay
        // in sync.
        if (SMUtils.Select<HomeGUIProcessor>().currentState.ID == StateIDs.Ticker)
        {
            StateMachines.GameMenuStates.HomeStates.ShowTicker.Instance.tickerRef.GetComponent<TickerView>().Inbox.UpdateInboxItems();
            Debug.Log("Updating Inbox Item after Click on Item in WeekCycle");
        }
        #endregion
    }

    ///Shows PopUp in case an inboxItem gets clicked
    private void DisplaySelectedInboxView(Inbox.InboxDataContainer data)
    {
        InboxEntryView iS = null;

        // This key always uses the knockout-draw popup, whatever the item's InboxType is.
        if (data.displayLocaKey == "FinalDrawNatCup")
        {
            iS = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.KoDrawNotificationPopup).GetComponent<InboxEntryView>();
        }
        else
        {
            // Throws if InboxType has no entry in inboxGUILib.
            iS = GUIManager.Instance.PopUpMgr.SpawnPopUp(inboxGUILib[data.InboxType]).GetComponent<InboxEntryView>();
        }

        iS.ConvertInboxData(data);
        iS.SetUpGUI();
        iS.UpdateGUI();
    }


    private void SetupChairmenTrust()
    {

        if (GameManager.Instance.GetClubOfCurrentUser() != null)
        {
            ClubChairmen clubChairmen = GameManager.Instance.GetClubOfCurrentUser().Chairmen;

            if (!chairmenGraphData.Graph.Initialized)
            {
                // The graph is set up on first use and updated on later calls. The values 12, 100
                // and " %" are fixed graph parameters.
                chairmenGraphData.Graph.Init(clubChairmen.TrustHistory.ToList(), 12, 100, " %");
            }
            else
            {
                chairmenGraphData.Graph.UpdateAllBars(clubChairmen.TrustHistory.ToList());
            }

            chairmenGraphData.Graph.SetLerpColors(
                chairmenGraphData.lowColor,
                chairmenGraphData.highColor,
                chairmenGraphData.lowGradientColor,
                chairmenGraphData.highGradientColor
            );
        }else{

            if (!chairmenGraphData.Graph.Initialized)
            {
                // Without a club, a single zero bar is shown and the lerp colors are not applied.
                chairmenGraphData.Graph.Init(new List<int> { 0 }, 12, 100, " %");
            }
            else
            {
                chairmenGraphData.Graph.UpdateAllBars(new List<int> { 0 });
            }

        }
    }
}
