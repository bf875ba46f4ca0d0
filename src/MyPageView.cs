/*
 * Builds a customizable dashboard page in which each of up to nine table windows shows one topic,
 * such as finances, the league table, squad statistics, sponsors or rankings. Update runs setup
 * once, after GUI navigation has settled. Setup loads manager references from GameManager, hooks
 * every SliderToggle to ToggleDisplay, then switches on the saved windows or the design defaults.
 * Switching a toggle on spawns a CustomPageView prefab under WindowArea and fills it with rows
 * keyed by index, with -1 as the headline, before calling DisplayEntries; WindowLib and
 * WindowCounter track open windows so toggles lock at the limit. OnDestroy writes the open window
 * kinds back into the user's settings.
 */
using UnityEngine;
using TMPro;
using StadiumSpace;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using static StrengthSystemExtension;
using StateMachines;

/// <summary>
/// Each open window is recorded in WindowLib under its CustomWindows kind, and each kind has one
/// SliderToggle field; the row builders below share the pattern of building a keyed row dictionary
/// and handing it to CustomPageView.
/// </summary>
public class MyPageView : MonoBehaviour
{
    /// <summary>
    /// Window kinds run from 0 to 20 with no gaps, which InitializeGUI relies on when it casts loop
    /// indices to this enum; None has no toggle and no window.
    /// </summary>
    public enum CustomWindows
    {
        None = 0,
        Manager = 1,
        Finances = 2,
        EndingContracts = 3,
        Table = 4,
        Fans = 5,
        Merchandising = 6,
        BankAccount = 7,
        Sponsors = 8,
        KickerGoals = 9,
        KickerScorer = 10,
        Visitors = 11,
        StadiumUpgrades = 12,
        NextMatches = 13,
        KickerMarketworths = 14,
        KickerTraining = 15,
        BestKickers = 16,
        MostValueKicker = 17,
        TopScorer = 18,
        AYouthKickers = 19,
        ReputationRanking = 20
    }

    /// <summary>
    /// Limit of open windows; once WindowCounter reaches it, CheckWindowAmount disables every
    /// toggle that is still off.
    /// </summary>
    private int MaxWindows = 9;
    /// <summary>
    /// Counts open windows; ToggleDisplay raises it on every switch-on, but lowers it only when
    /// WindowLib actually held the window.
    /// </summary>
    private int WindowCounter = 0;

    /// <summary>
    /// Maps each window kind to its spawned GameObject, so a toggle switched off can find and
    /// destroy its window; its keys are also what SaveMyPageSettings persists.
    /// </summary>
    Dictionary<CustomWindows, GameObject> WindowLib = new Dictionary<CustomWindows, GameObject>();

    /// <summary>
    /// Parent transform that every spawned window is placed under.
    /// </summary>
    public Transform WindowArea;
    /// <summary>
    /// Prefab spawned for every window; it must carry a CustomPageView component, since
    /// SpawnCustomWindow reads one from it.
    /// </summary>
    public GameObject CustomWindow;
    [SerializeField] private Color[] lightDarkAlternatingColor;

    [Space(5)]
    [Header("Toggles")]
    public SliderToggle ManagerTgl;
    public SliderToggle FinancesTgl;
    public SliderToggle EndingContractsTgl;
    public SliderToggle TableTgl;
    public SliderToggle FansTgl;
    public SliderToggle MerchandisingTgl;
    public SliderToggle BankAccountTgl;
    public SliderToggle SponsorsTgl;
    public SliderToggle KickerGoalsTgl;
    public SliderToggle KickerScorerTgl;
    public SliderToggle VisitorsTgl;
    public SliderToggle StadiumUpgradesTgl;
    public SliderToggle NextMatchesTgl;
    public SliderToggle KickerMarketworthsTgl;
    public SliderToggle KickerTrainingTgl;
    public SliderToggle BestKickersTgl;
    public SliderToggle MostValueKickersTgl;
    public SliderToggle TopScorerTgl;
    public SliderToggle AYouthKickersTgl;
    public SliderToggle ReputationRankingTgl;
    /// <summary>
    /// Text color for negative bank statement values; GreenText is used for zero or positive ones.
    /// </summary>
    public Color RedText;
    /// <summary>
    /// Row background that overrides the gray stripe to mark the user's own club or its players.
    /// </summary>
    public Color GreenBackground;
    public Color GreenText;
    /// <summary>
    /// Stripe color given to odd-numbered rows in every table.
    /// </summary>
    public Color CellGray;

    private StadiumSpace.Stadium userStadium;
    private CalendarManager calendarManager;
    private CoreData Data;
    private Club userClub;
    private FinanceManager finances;
    private MerchandiseManager merchandiseMgr;
    private SponsorManager SponsorManager;
    private TicketManager ticketManager;
    private TrainingManager2 trainingManager;
    private ReputationManager reputationManager;
    
    /// <summary>
    /// User whose MyPageSettings list is read at setup and written on destroy.
    /// </summary>
    private User currentUser;
    /// <summary>
    /// Guards Update so that InitializeGUI runs exactly once.
    /// </summary>
    private bool isInitialized = false;

    /// <summary>
    /// Left empty; setup happens in Update instead, because it has to wait until navigation is no
    /// longer in progress.
    /// </summary>
    private void Start()
    {

    }

    /// <summary>
    /// Runs once from Update: it loads references, then wires toggles, then switches toggles on.
    /// The order matters, since the toggle listeners and the window builders use the references
    /// loaded first.
    /// </summary>
    private void InitializeGUI()
    {
        // Fills the manager and user fields; if GameManager.Instance is null they stay null and
        // the later steps depend on them.
        LoadReferencesFromGameManager();

        // Walks every enum value by index, 0 through 20; index 0 (None) matches no case in
        // AddToggleFunctionality and adds nothing.
        for (int x = 0; x < Enum.GetValues(typeof(CustomWindows)).Length; x++)
        {
            AddToggleFunctionality((CustomWindows)x);
        }

        // Listeners are already attached at this point, so any onValueChanged raised by setting
        // IsOn below reaches ToggleDisplay and opens the window.
        if (currentUser.userSettings.MyPageSettings.Count > 0)
        {
            // A non-empty saved list wins; an empty one falls back to the nine design defaults.
            DisplayFromSavedSettings(currentUser.userSettings.MyPageSettings);
        }
        else
        {
            DisplayStandardSettings();
        }
    }

    /// <summary>
    /// Polls each frame until GUI navigation reports it is no longer in progress, then initializes
    /// and sets the flag so this never runs again.
    /// </summary>
    private void Update()
    {
        if (!isInitialized && !SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.isNavigationInProcess)
        {
            InitializeGUI();
            isInitialized = true;
        }
    }

    /// <summary>
    /// Copies the managers and current user from the GameManager singleton into fields for the
    /// window builders to use.
    /// </summary>
    void LoadReferencesFromGameManager()
    {
        if (GameManager.Instance != null)
        {
            userClub = GameManager.Instance.GetClubOfCurrentUser();
            // Looks the club up a second time rather than reading Stadium from userClub; both
            // calls reach the same GameManager method.
            userStadium = GameManager.Instance.GetClubOfCurrentUser().Stadium;
            calendarManager = GameManager.Instance.Calendar;
            finances = GameManager.Instance.Finances;
            merchandiseMgr = GameManager.Instance.MerchandiseMgr;
            Data = GameManager.Instance.Data;
            SponsorManager = GameManager.Instance.SponsorMgr;
            ticketManager = GameManager.Instance.TicketMgr;
            trainingManager = GameManager.Instance.TrainingMgr2;
            reputationManager = GameManager.Instance.ReputationMgr;
            currentUser = GameManager.Instance.GetCurrentUser();
        }
    }

    /// <summary>
    /// Collects the nine default window kinds from GameDesignData in slot order and opens them
    /// through the same path as saved settings.
    /// </summary>
    private void DisplayStandardSettings()
    {
        List<CustomWindows> Windows = new List<CustomWindows>();
        Windows.Add(GameDesignData.MyPageSettings.FirstWindow);
        Windows.Add(GameDesignData.MyPageSettings.SecondWindow);
        Windows.Add(GameDesignData.MyPageSettings.ThirdWindow);
        Windows.Add(GameDesignData.MyPageSettings.FourthWindow);
        Windows.Add(GameDesignData.MyPageSettings.FifthWindow);
        Windows.Add(GameDesignData.MyPageSettings.SixthWindow);
        Windows.Add(GameDesignData.MyPageSettings.SeventhWindow);
        Windows.Add(GameDesignData.MyPageSettings.EigthWindow);
        Windows.Add(GameDesignData.MyPageSettings.NinthWindow);
        // Nine defaults exactly match MaxWindows, so after this the remaining toggles are locked
        // by CheckWindowAmount.
        DisplayFromSavedSettings(Windows);
    }

    /// <summary>
    /// Stores the kinds of all windows open right now as the user's layout; when none are open the
    /// previous saved list is left as it was.
    /// </summary>
    public void SaveMyPageSettings()
    {
        if (WindowLib.Keys.ToList().Count > 0)
        {
            // ToList makes a new list, so later changes to WindowLib do not alter the stored
            // settings.
            currentUser.userSettings.MyPageSettings = WindowLib.Keys.ToList();
        }
    }

    /// <summary>
    /// Switches on the toggle of each listed window kind in list order; the windows themselves are
    /// spawned by the toggle listeners.
    /// </summary>
    private void DisplayFromSavedSettings(List<CustomWindows> settings)
    {
        for (int x = 0; x < settings.Count; x++)
        {
            // GetToggleByWindow returns null for None and for values outside the enum.
            GetToggleByWindow(settings[x]).IsOn = true;
        }
    }

    /// <summary>
    /// Attaches a listener that forwards the toggle's new state to ToggleDisplay together with this
    /// window kind.
    /// </summary>
    private void AddToggleFunctionality(CustomWindows window)
    {
        // The lambdas capture the method parameter window, which is fixed for each call, so every
        // listener carries its own kind.
        switch (window)
        {
            case CustomWindows.Manager:
                ManagerTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
            case CustomWindows.Finances:
                FinancesTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
            case CustomWindows.EndingContracts:
                EndingContractsTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
            case CustomWindows.Table:
                TableTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
            case CustomWindows.Fans:
                FansTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
            case CustomWindows.Merchandising:
                MerchandisingTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
            case CustomWindows.BankAccount:
                BankAccountTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
            case CustomWindows.Sponsors:
                SponsorsTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
            case CustomWindows.KickerGoals:
                KickerGoalsTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
            case CustomWindows.KickerScorer:
                KickerScorerTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
            case CustomWindows.Visitors:
                VisitorsTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
            case CustomWindows.StadiumUpgrades:
                StadiumUpgradesTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
            case CustomWindows.NextMatches:
                NextMatchesTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
            case CustomWindows.KickerMarketworths:
                KickerMarketworthsTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
            case CustomWindows.KickerTraining:
                KickerTrainingTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
            case CustomWindows.BestKickers:
                BestKickersTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
            case CustomWindows.MostValueKicker:
                MostValueKickersTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
            case CustomWindows.TopScorer:
                TopScorerTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
            case CustomWindows.AYouthKickers:
                AYouthKickersTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
            case CustomWindows.ReputationRanking:
                ReputationRankingTgl.onValueChanged.AddListener((x) => { ToggleDisplay(x, window); });
                break;
        }
    }

    /// <summary>
    /// Opens or closes one window, then updates toggle interactability so the MaxWindows limit is
    /// enforced either way.
    /// </summary>
    private void ToggleDisplay(bool state, CustomWindows window)
    {
        if (state)
        {
            // Spawning also adds the window to WindowLib; for BankAccount, the coroutine runs up
            // to its first yield at once, so its window is spawned and registered before this call
            // returns.
            DisplayCustomWindow(window);
            WindowCounter++;
        }
        else
        {
            // A kind that is not in WindowLib changes nothing here, so WindowCounter is only
            // lowered for a window that existed.
            if (WindowLib.ContainsKey(window))
            {
                // Destroys the spawned GameObject before its entry is removed, because the entry
                // is the only reference this class keeps to it.
                GUIUtilities.DestroyGUI(WindowLib[window]);
                WindowLib.Remove(window);
                WindowCounter--;
            }
        }

        // Called on both branches, so locking applies as soon as the limit is reached and is
        // lifted as soon as the count drops below it.
        CheckWindowAmount();
    }

    /// <summary>
    /// At the limit, toggles that are off become non-interactable while open ones stay usable so
    /// they can be closed; below the limit, every toggle is made interactable. Example: with 9
    /// open, the 11 remaining toggles lock, and closing one brings the counter to 8, which unlocks
    /// all 20.
    /// </summary>
    private void CheckWindowAmount()
    {
        List<SliderToggle> toggles = GetInternalToggles();

        // Uses greater-or-equal, so a counter above MaxWindows still counts as the limit being
        // reached.
        if (WindowCounter >= MaxWindows)
        {
            foreach (SliderToggle toggle in toggles)
            {
                if (!toggle.IsOn)
                {
                    toggle.Interactable = false;
                }
            }
        }
        else
        {
            for (int x = 0; x < toggles.Count; x++)
            {
                toggles[x].Interactable = true;
            }
        }
    }

    /// <summary>
    /// Returns a new list of all 20 toggle fields each call, in the same order as the enum without
    /// None.
    /// </summary>
    private List<SliderToggle> GetInternalToggles()
    {
        return new List<SliderToggle>()
        {
            ManagerTgl, FinancesTgl, EndingContractsTgl, TableTgl, FansTgl, MerchandisingTgl,
            BankAccountTgl, SponsorsTgl, KickerGoalsTgl, KickerScorerTgl, VisitorsTgl, StadiumUpgradesTgl,
            NextMatchesTgl, KickerMarketworthsTgl, KickerTrainingTgl, BestKickersTgl, MostValueKickersTgl, TopScorerTgl, AYouthKickersTgl,
            ReputationRankingTgl
        };
    }

    /// <summary>
    /// Maps a window kind to its toggle field; None and values outside the enum give null.
    /// </summary>
    private SliderToggle GetToggleByWindow(CustomWindows window)
    {
        switch (window)
        {
            case CustomWindows.None:
                return null;
            case CustomWindows.Manager:
                return ManagerTgl;
            case CustomWindows.Finances:
                return FinancesTgl;
            case CustomWindows.EndingContracts:
                return EndingContractsTgl;
            case CustomWindows.Table:
                return TableTgl;
            case CustomWindows.Fans:
                return FansTgl;
            case CustomWindows.Merchandising:
                return MerchandisingTgl;
            case CustomWindows.BankAccount:
                return BankAccountTgl;
            case CustomWindows.Sponsors:
                return SponsorsTgl;
            case CustomWindows.KickerGoals:
                return KickerGoalsTgl;
            case CustomWindows.KickerScorer:
                return KickerScorerTgl;
            case CustomWindows.Visitors:
                return VisitorsTgl;
            case CustomWindows.StadiumUpgrades:
                return StadiumUpgradesTgl;
            case CustomWindows.NextMatches:
                return NextMatchesTgl;
            case CustomWindows.KickerMarketworths:
                return KickerMarketworthsTgl;
            case CustomWindows.KickerTraining:
                return KickerTrainingTgl;
            case CustomWindows.BestKickers:
                return BestKickersTgl;
            case CustomWindows.MostValueKicker:
                return MostValueKickersTgl;
            case CustomWindows.TopScorer:
                return TopScorerTgl;
            case CustomWindows.AYouthKickers:
                return AYouthKickersTgl;
            case CustomWindows.ReputationRanking:
                return ReputationRankingTgl;
            default:
                return null;
        }
    }

    /// <summary>
    /// Spawns the shared window prefab under WindowArea, registers it in WindowLib under the given
    /// kind and returns its CustomPageView for filling.
    /// </summary>
    private CustomPageView SpawnCustomWindow(CustomWindows window)
    {
        GameObject customWindow = GUIUtilities.SpawnGUI(CustomWindow, true, WindowArea);

        // If the kind is already registered, only the stored reference is replaced, so WindowLib
        // keeps the newest instance for that kind.
        if (WindowLib.ContainsKey(window))
        {
            WindowLib[window] = customWindow;
        }
        else
        {
            WindowLib.Add(window, customWindow);
        }

        // Callers write PageTitle and EntryLib on the result, so the prefab must hold this
        // component.
        return customWindow.GetComponent<CustomPageView>();
    }

    /// <summary>
    /// Dispatches to the builder for one window kind; each builder spawns its own window through
    /// SpawnCustomWindow.
    /// </summary>
    private void DisplayCustomWindow(CustomWindows window)
    {
        switch (window)
        {
            case CustomWindows.None:
                break;
            case CustomWindows.Manager:
                DataCollectManager();
                break;
            case CustomWindows.Finances:
                DataCollectFinances();
                break;
            case CustomWindows.EndingContracts:
                DataCollectEndingContracts();
                break;
            case CustomWindows.Table:
                DataCollectLeagueTable();
                break;
            case CustomWindows.Fans:
                DataCollectFans();
                break;
            case CustomWindows.Merchandising:
                DataCollectMerchandising();
                break;
            case CustomWindows.BankAccount:
                // Bank statements load asynchronously, so this builder runs as a coroutine owned
                // by this MonoBehaviour.
                StartCoroutine(DataCollectBankStatements());
                break;
            case CustomWindows.Sponsors:
                DataCollectSponsors();
                break;
            case CustomWindows.KickerGoals:
                // Several builders receive the Data field as a parameter, while the rest read
                // their fields directly.
                DataCollectKickerGoals(Data);
                break;
            case CustomWindows.KickerScorer:
                DataCollectKickerScorer(Data);
                break;
            case CustomWindows.Visitors:
                DataCollectVisitors();
                break;
            case CustomWindows.StadiumUpgrades:
                DataCollectStadiumUpgrades();
                break;
            case CustomWindows.NextMatches:
                DataCollectNextMatches();
                break;
            case CustomWindows.KickerMarketworths:
                DataCollectKickerMarketworths();
                break;
            case CustomWindows.KickerTraining:
                DataCollectKickerTraining();
                break;
            case CustomWindows.BestKickers:
                DataCollectBestKickers();
                break;
            case CustomWindows.MostValueKicker:
                DataCollectMostValuableKicker();
                break;
            case CustomWindows.TopScorer:
                DataCollectTopScorer(Data);
                break;
            case CustomWindows.AYouthKickers:
                DataCollectAYouthKickers();
                break;
            case CustomWindows.ReputationRanking:
                DataCollectReputation();
                break;
        }
    }

    /// <summary>
    /// Looks up localized text in the Words category; headlines and labels use this one.
    /// </summary>
    private string GetLocaFromWord(string txt)
    {
        return SettingsService.GetLocalizedText(txt, LocalizationManager.Category.Words);
    }

    /// <summary>
    /// Looks up localized text in the Tokens category; header cells use it for short column
    /// captions, passing the full word separately as an extra argument.
    /// </summary>
    private string GetLocaFromTokens(string txt)
    {
        return SettingsService.GetLocalizedText(txt, LocalizationManager.Category.Tokens);
    }

    /// <summary>
    /// Opens the kicker spec sheet for the given list and index, which is why every row lambda
    /// passes the whole list and its own index.
    /// </summary>
    private void TriggerPlayerSpecSheetPopUp(List<Kicker> players, int index)
    {
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(players, index);
    }

    private void TriggerClubSpecSheetPopup(Club club)
    {
        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(club);
    }

    #region MyPage Display Windows

    /// <summary>
    /// Builds a four-row label/value card with the coach name, club, league and table position.
    /// Rows 1 and 3 are shaded gray by hand.
    /// </summary>
    private void DataCollectManager()
    {
        int LeftColWidth = 200;
        int RightColWidth = 530;

        CustomPageView window = SpawnCustomWindow(CustomWindows.Manager);

        window.PageTitle.text = GetLocaFromWord("Manager");

        Dictionary<int, CustomPageCellSettings> Data = new Dictionary<int, CustomPageCellSettings>();
        List<CustomCellContent> CellContent = new List<CustomCellContent>();

        string managerName = "";

        // When the coach's first name is empty, a fixed name from this method is shown instead of
        // first name plus last name.
        if (userClub.Coach.FirstName == "")
        {
            managerName = "Max Phillip Sergey Heinz Mustermann";
        }
        else
        {
            managerName = userClub.Coach.FirstName + " " + userClub.Coach.LastName;
        }

        // In this window the label cell carries true as its final flag and the value cell false,
        // matching the headline and data cells of the other tables.
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Name") + ": ", LeftColWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(managerName, RightColWidth, TextAlignmentOptions.MidlineRight, null, null, false));

        // A copy of CellContent is stored because the same list is cleared and refilled for the
        // next row; storing the list itself would empty this row.
        Data.Add(0, new CustomPageCellSettings(new List<CustomCellContent>(CellContent), false, true, false, true, null));
        CellContent.Clear();

        CellContent.Add(new CustomCellContent(GetLocaFromWord("Club") + ": ", LeftColWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        // Clicking the club name opens the club spec sheet for the user's club.
        CellContent.Add(new CustomCellContent(userClub.Name, RightColWidth, TextAlignmentOptions.MidlineRight, null, () => { TriggerClubSpecSheetPopup(userClub); }, false));
        Data.Add(1, new CustomPageCellSettings(new List<CustomCellContent>(CellContent), false, true, false, true, null));
        Data[1].CellColor = CellGray;
        CellContent.Clear();

        CellContent.Add(new CustomCellContent(GetLocaFromWord("League") + ": ", LeftColWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        // League label is the numeric value of the league type followed by the localized word, so
        // a type with value 2 reads as "2. League".
        CellContent.Add(new CustomCellContent(((int)userClub.CurrentLeague.Type).ToString() + ". " + GetLocaFromWord("League"), RightColWidth, TextAlignmentOptions.MidlineRight, null, null, false));
        Data.Add(2, new CustomPageCellSettings(new List<CustomCellContent>(CellContent), false, true, false, true, null));
        CellContent.Clear();

        CellContent.Add(new CustomCellContent(GetLocaFromWord("Position") + ": ", LeftColWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(userClub.CurrentLeague.GetPositionOfClub(userClub).ToString(), RightColWidth, TextAlignmentOptions.MidlineRight, null, null, false));
        Data.Add(3, new CustomPageCellSettings(new List<CustomCellContent>(CellContent), false, true, false, true, null));
        Data[3].CellColor = CellGray;
        CellContent.Clear();

        // The row dictionary is handed to the view only after it is complete; DisplayEntries then
        // renders it.
        window.EntryLib = Data;
        window.DisplayEntries();
    }

    /// <summary>
    /// Builds a two-column table of account balance, credit, limits, rates and daily interest, read
    /// from FinanceManager. Rows are keyed 0 to 7 by a running index, and odd rows are shaded.
    /// </summary>
    private void DataCollectFinances()
    {
        CustomPageView window = SpawnCustomWindow(CustomWindows.Finances);

        Dictionary<int, CustomPageCellSettings> Data = new Dictionary<int, CustomPageCellSettings>();

        int LeftColWidth = 350;
        int RightColWidth = 380;

        window.PageTitle.text = GetLocaFromWord("Finances");

        List<CustomCellContent> CellContent = new List<CustomCellContent>();
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Type"), LeftColWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Value"), RightColWidth, TextAlignmentOptions.MidlineRight, null, null, true));
        // Key -1 holds the column headline, so data rows can start at 0 in every window.
        Data.Add(-1, new CustomPageCellSettings(CellContent, false, true, false, true));

        int index = 0;

        CellContent = new List<CustomCellContent>();
        CellContent.Add(new CustomCellContent(GetLocaFromWord("AccountBalance") + ": ", LeftColWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
        // Amounts are formatted by GUIUtilities.ConvertDecimalToString with 0 as its second
        // argument, while the two rates are shown with ToString and a percent sign.
        CellContent.Add(new CustomCellContent(GUIUtilities.ConvertDecimalToString(finances.Balance, 0), RightColWidth, TextAlignmentOptions.MidlineRight, null, null, false));
        Data.Add(index, new CustomPageCellSettings(new List<CustomCellContent>(CellContent), false, true, false, true));

        index++;
        CellContent.Clear();

        CellContent.Add(new CustomCellContent(GetLocaFromWord("CurrentCredit") + ": ", LeftColWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
        CellContent.Add(new CustomCellContent(GUIUtilities.ConvertDecimalToString(finances.GetCurrentCredit(), 0), RightColWidth, TextAlignmentOptions.MidlineRight, null, null, false));
        Data.Add(index, new CustomPageCellSettings(new List<CustomCellContent>(CellContent), false, true, false, true));

        // The row just added is at index 1, so the gray stripe lands on odd rows, as in the
        // loop-built tables.
        Data[index].CellColor = CellGray;

        index++;

        CellContent.Clear();
        CellContent.Add(new CustomCellContent(GetLocaFromWord("CreditLimit") + ": ", LeftColWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
        CellContent.Add(new CustomCellContent(GUIUtilities.ConvertDecimalToString(finances.GetCreditLimit(), 0), RightColWidth, TextAlignmentOptions.MidlineRight, null, null, false));
        Data.Add(index, new CustomPageCellSettings(new List<CustomCellContent>(CellContent), false, true, false, true));

        index++;

        CellContent.Clear();
        CellContent.Add(new CustomCellContent(GetLocaFromWord("OverdraftRate") + ": ", LeftColWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
        CellContent.Add(new CustomCellContent(finances.GetDispoRate().ToString() + " %", RightColWidth, TextAlignmentOptions.MidlineRight, null, null, false));
        Data.Add(index, new CustomPageCellSettings(new List<CustomCellContent>(CellContent), false, true, false, true));

        Data[index].CellColor = CellGray;
        index++;

        CellContent.Clear();
        CellContent.Add(new CustomCellContent(GetLocaFromWord("CreditRate") + ": ", LeftColWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
        CellContent.Add(new CustomCellContent(finances.GetCreditRate().ToString() + " %", RightColWidth, TextAlignmentOptions.MidlineRight, null, null, false));
        Data.Add(index, new CustomPageCellSettings(new List<CustomCellContent>(CellContent), false, true, false, true));
        index++;

        CellContent.Clear();
        CellContent.Add(new CustomCellContent(GetLocaFromWord("DailyInterest") + ": ", LeftColWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
        CellContent.Add(new CustomCellContent(GUIUtilities.ConvertDecimalToString(finances.GetDailyInterest(), 0), RightColWidth, TextAlignmentOptions.MidlineRight, null, null, false));
        Data.Add(index, new CustomPageCellSettings(new List<CustomCellContent>(CellContent), false, true, false, true));

        Data[index].CellColor = CellGray;
        index++;

        CellContent.Clear();
        CellContent.Add(new CustomCellContent(GetLocaFromWord("DailyDispoInterest") + ": ", LeftColWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
        CellContent.Add(new CustomCellContent(GUIUtilities.ConvertDecimalToString(finances.GetDailyDispoInterest(), 0), RightColWidth, TextAlignmentOptions.MidlineRight, null, null, false));
        Data.Add(index, new CustomPageCellSettings(new List<CustomCellContent>(CellContent), false, true, false, true));
        index++;

        CellContent.Clear();
        CellContent.Add(new CustomCellContent(GetLocaFromWord("DailyCreditInterest") + ": ", LeftColWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
        CellContent.Add(new CustomCellContent(GUIUtilities.ConvertDecimalToString(finances.GetDailyCreditInterest(), 0), RightColWidth, TextAlignmentOptions.MidlineRight, null, null, false));
        Data.Add(index, new CustomPageCellSettings(new List<CustomCellContent>(CellContent), false, true, false, true));

        Data[index].CellColor = CellGray;
        index++;

        // Clearing here leaves the shared list empty; it is no longer used after the last row is
        // stored.
        CellContent.Clear();

        window.EntryLib = Data;
        window.DisplayEntries();
    }

    /// <summary>
    /// Lists every squad kicker with position, strength, name and days until contract end, soonest
    /// first.
    /// </summary>
    private void DataCollectEndingContracts()
    {
        int KickerPosWidth = 100;
        int KickerStrengthWidth = 70;
        int KickerNameWidth = 320;
        int ExpireDateWidth = 240;

        CustomPageView window = SpawnCustomWindow(CustomWindows.EndingContracts);
        Dictionary<int, CustomPageCellSettings> Data = new Dictionary<int, CustomPageCellSettings>();
        Dictionary<Kicker, int> UnsortedDict = new Dictionary<Kicker, int>();

        window.PageTitle.text = GetLocaFromWord("EndingContracts");

        List<CustomCellContent> CellContent = new List<CustomCellContent>();
        CellContent.Add(new CustomCellContent(GetLocaFromTokens("MainPosition"), KickerPosWidth, TextAlignmentOptions.MidlineLeft, null, null, true, GetLocaFromWord("MainPosition")));
        CellContent.Add(new CustomCellContent(GetLocaFromTokens("Strength"), KickerStrengthWidth, TextAlignmentOptions.MidlineLeft, null, null, true, GetLocaFromWord("Strength")));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Name"), KickerNameWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("ContractEnd"), ExpireDateWidth, TextAlignmentOptions.MidlineRight, null, null, true));
        Data.Add(-1, new CustomPageCellSettings(CellContent, false, true, false, true));

        for (int i = 0; i < userClub.Kickers.Count; i++)
        {
            // Stores days from the current calendar date to each kicker's contract end date; a
            // kicker present twice in Kickers would make Add throw on the repeated key.
            UnsortedDict.Add(userClub.Kickers[i], CalDate.GetDayDifference(calendarManager.GetCurrentDate(), userClub.Kickers[i].GetCurrentContract().GetEndDate()));
        }

        // Orders by day count ascending, so a contract ending in 30 days is listed before one
        // ending in 200; the keys read back below give the display order.
        UnsortedDict = UnsortedDict.OrderBy((i) => i.Value).ToDictionary((x) => x.Key, (y) => y.Value);
        List<Kicker> KickerKeys = UnsortedDict.Keys.ToList();
        for (int i = 0; i < KickerKeys.Count; i++)
        {
            // Copies the loop variable so that each click lambda keeps its own row index; the for
            // variable itself is a single variable for the whole loop, so without the copy every
            // lambda would see its final value.
            int index = i;

            CellContent = new List<CustomCellContent>();
            CellContent.Add(new CustomCellContent(LocalizationEnumExtensions.GetLocalizationKey(KickerKeys[i].newPosition).GetLocalizedText(), KickerPosWidth, TextAlignmentOptions.MidlineLeft, null, null, false));

            CellContent.Add(new CustomCellContent(KickerKeys[i].GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength), KickerStrengthWidth, TextAlignmentOptions.MidlineLeft, null, null, false));

            CellContent.Add(new CustomCellContent(KickerKeys[i].LastName + ", " + KickerKeys[i].FirstName, KickerNameWidth, TextAlignmentOptions.MidlineLeft, null, () => { TriggerPlayerSpecSheetPopUp(KickerKeys, index); }, false));
            
            // Shows the count between two localized words, e.g. a 30-day distance renders as the
            // words for "In", then 30, then "InDays".
            CellContent.Add(new CustomCellContent(GetLocaFromWord("In") + " " + UnsortedDict[KickerKeys[i]].ToString() + " " + GetLocaFromWord("InDays"), ExpireDateWidth, TextAlignmentOptions.MidlineRight, null, null, false));

            Data.Add(i, new CustomPageCellSettings(CellContent, false, true, false, true));

            // Odd row indices get the gray stripe, giving alternating shading from row 1.
            if (i % 2 != 0)
            {
                Data[i].CellColor = CellGray;
            }
        }

        window.EntryLib = Data;
        window.DisplayEntries();
    }

    /// <summary>
    /// Renders the user's league standings in ranked order with position, club, goals for and
    /// against, and points. The user's club is marked green.
    /// </summary>
    private void DataCollectLeagueTable()
    {
        int PositionColWidth = 100;
        int ClubNameWidth = 300;
        int GoalsWidth = 200;
        int PointsWidth = 140;

        CustomPageView window = SpawnCustomWindow(CustomWindows.Table);

        Dictionary<int, CustomPageCellSettings> Data = new Dictionary<int, CustomPageCellSettings>();
        // The ranked order from GetRankedClubs decides the numbers shown in the first column,
        // which are i + 1.
        List<Club> LeagueClubs = userClub.CurrentLeague.GetRankedClubs().ToList();

        window.PageTitle.text = GetLocaFromWord("LeagueTables");

        List<CustomCellContent> CellContent = new List<CustomCellContent>();
        CellContent.Add(new CustomCellContent(GetLocaFromTokens("Position"), PositionColWidth, TextAlignmentOptions.MidlineLeft, null, null, true, GetLocaFromWord("Position")));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Club"), ClubNameWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Goals"), GoalsWidth, TextAlignmentOptions.CaplineRight, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Points"), PointsWidth, TextAlignmentOptions.MidlineRight, null, null, true));
        Data.Add(-1, new CustomPageCellSettings(CellContent, false, true, false, true));

        for (int i = 0; i < LeagueClubs.Count; i++)
        {
            // Local copy used by the club-name lambda so it opens the club of its own row.
            int index = i;

            CellContent = new List<CustomCellContent>();
            CellContent.Add(new CustomCellContent((i + 1).ToString() + ".", PositionColWidth, TextAlignmentOptions.MidlineLeft, null, null, false));

            CellContent.Add(new CustomCellContent(LeagueClubs[i].Name, ClubNameWidth, TextAlignmentOptions.MidlineLeft, null, () => { TriggerClubSpecSheetPopup(LeagueClubs[index]); }, false));

            // Goals render as "for : against" from the latest league statistics of each club's own
            // league, e.g. "12 : 7".
            CellContent.Add(new CustomCellContent(LeagueClubs[i].CurrentLeague.LatestStatistics.GetStandings(LeagueClubs[i]).GoalsFor.ToString() + " : " + LeagueClubs[i].CurrentLeague.LatestStatistics.GetStandings(LeagueClubs[i]).GoalsAgainst.ToString(), GoalsWidth, TextAlignmentOptions.MidlineRight, null, null, false));
            CellContent.Add(new CustomCellContent(LeagueClubs[i].CurrentLeague.LatestStatistics.GetStandings(LeagueClubs[i]).Points.ToString(), PointsWidth, TextAlignmentOptions.MidlineRight, null, null, false));

            Data.Add(i, new CustomPageCellSettings(CellContent, false, true, false, true));

            if (i % 2 != 0)
            {
                Data[i].CellColor = CellGray;
            }

            // Set after the gray stripe, so green wins on the user's row whether it is odd or
            // even.
            if (LeagueClubs[i] == userClub)
            {
                Data[i].CellColor = GreenBackground;
            }
        }

        window.EntryLib = Data;
        window.DisplayEntries();
    }

    /// <summary>
    /// Shows a window titled Fans that holds one row built from an empty cell list.
    /// </summary>
    private void DataCollectFans()
    {
        CustomPageView window = SpawnCustomWindow(CustomWindows.Fans);

        Dictionary<int, CustomPageCellSettings> Data = new Dictionary<int, CustomPageCellSettings>();

        window.PageTitle.text = GetLocaFromWord("Fans");

        List<CustomCellContent> CellContent = new List<CustomCellContent>();

        Data.Add(0, new CustomPageCellSettings(new List<CustomCellContent>(CellContent), false, true, false, true));

        window.EntryLib = Data;
        window.DisplayEntries();
    }
    
    /// <summary>
    /// Lists each merchandise product with stock count and weekly income, walking the product enum
    /// by index.
    /// </summary>
    private void DataCollectMerchandising()
    {
        // -- Settings --
        int ProductWidth = 245;
        int StockWidth = 250;
        int IncomeWidth = 245;


        // -- Topic Window Setup --
        CustomPageView window = SpawnCustomWindow(CustomWindows.Merchandising);
        Dictionary<int, CustomPageCellSettings> Data = new Dictionary<int, CustomPageCellSettings>();

        window.PageTitle.text = GetLocaFromWord("Merchandising");


        // -- Headline --
        List<CustomCellContent> CellContent = new List<CustomCellContent>();
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Merch_Product"), ProductWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Merch_Storage"), StockWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Income"), IncomeWidth, TextAlignmentOptions.MidlineRight, null, null, true));
        Data.Add(-1, new CustomPageCellSettings(CellContent, false, true, false, true));


        // -- Entries --
        CellContent = new List<CustomCellContent>();

        for (int i = 0; i < Enum.GetValues(typeof(Enums.Finances.Merch.Products)).Length; i++)
        {
            Color color = Color.white;
            // The product is fetched through MerchandiseManager.Instance rather than the
            // merchandiseMgr field; a null result skips that product entirely.
            MerchandiseProduct product = MerchandiseManager.Instance.GetProduct((Enums.Finances.Merch.Products)i);

            if (product != null)
            {
                // A null product name is replaced by a single space so the cell still gets text.
                CellContent.Add(new CustomCellContent(product.Name == null ? " " : product.Name, ProductWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
                CellContent.Add(new CustomCellContent(product.StorageCount.ToString(), StockWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
                CellContent.Add(new CustomCellContent(GUIUtilities.ConvertDecimalToStringNoCents(product.WeeklyIncome), IncomeWidth, TextAlignmentOptions.MidlineRight, null, null, false));

                // Stripe and row key both follow the product index, not the number of rows shown,
                // so skipped products leave gaps in keys and shading.
                if (i % 2 != 0)
                {
                    color = CellGray;
                }

                // Color is passed straight to the settings constructor here instead of setting
                // CellColor afterwards; the list is copied because it is cleared for the next
                // product.
                Data.Add(i, new CustomPageCellSettings(new List<CustomCellContent>(CellContent), false, true, false, true, color));
                CellContent.Clear();
            }
        }


        // -- Show Data --
        window.EntryLib = Data;
        window.DisplayEntries();
    }

    /// <summary>
    /// Coroutine that spawns the window, waits for this season's account statements to load from
    /// the database, then lists the 20 newest by BookingID, newest first.
    /// </summary>
    private IEnumerator DataCollectBankStatements()
    {
        int DateColumnWidth = 200;
        int ValueColumnWidth = 300;
        int TitleColumnWidth = 230;

        // The window is spawned and registered before the first yield, so it is already in
        // WindowLib and can be closed while loading.
        CustomPageView View = SpawnCustomWindow(CustomWindows.BankAccount);

        Dictionary<int, CustomPageCellSettings> DataLib = new Dictionary<int, CustomPageCellSettings>();

        View.PageTitle.text = GetLocaFromWord("BankStatements");

        // Loads statements for the current SeasonCount; the table is built only after this inner
        // coroutine finishes.
        Coroutine<int> co = this.StartCoroutine<int>(GameManager.Instance.Finances.LoadAccountStatmentsFromDatabase(new List<object>() { GameManager.Instance.SeasonCount }));

        yield return co.coroutine;

        List<Booking> Statements = GameManager.Instance.Finances.GetAllCachedAccountStatments();
        // Sorting by ascending BookingID puts the newest bookings at the end, which the reverse
        // loop below reads first.
        Statements.Sort(delegate (Booking x, Booking y) { return x.BookingID.CompareTo(y.BookingID); });

        List<CustomCellContent> CellContent = new List<CustomCellContent>();
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Date"), DateColumnWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Value"), ValueColumnWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Title"), TitleColumnWidth, TextAlignmentOptions.MidlineRight, null, null, true));

        DataLib.Add(-1, new CustomPageCellSettings(CellContent, false, true, false, true));

        int count = Statements.Count;

        // This shows at most the last 20 statements by BookingID. With 50 statements, LowerBound
        // is 30 and UpperBound is 49. With 0 statements UpperBound is -1, so no row is read.
        int LowerBound = count - 20 < 0 ? 0 : count - 20;
        int UpperBound = count - 1;


        // Runs from the last statement down, so the newest booking comes first.
        for (int i = UpperBound; i >= LowerBound; i--)
        {
            CellContent = new List<CustomCellContent>();
            Color color = Color.white;

            CellContent.Add(new CustomCellContent(new CalDate(Statements[i].DateTimeStamp).ToString("d"), DateColumnWidth, TextAlignmentOptions.MidlineLeft, null, null, false));

            // Zero and positive values get a plus sign and GreenText, negative values keep their
            // own sign and use RedText; e.g. 500 shows as "+500" and -200 as "-200", in
            // ConvertDecimalToString's format.
            if (Statements[i].Value >= 0)
            {
                CellContent.Add(new CustomCellContent("+" + GUIUtilities.ConvertDecimalToString(Statements[i].Value, 0), ValueColumnWidth, TextAlignmentOptions.MidlineLeft, GreenText, null, false));
            }
            else
            {
                CellContent.Add(new CustomCellContent(GUIUtilities.ConvertDecimalToString(Statements[i].Value, 0), ValueColumnWidth, TextAlignmentOptions.MidlineLeft, RedText, null, false));
            }

            CustomCellContent titleElement = new CustomCellContent(Statements[i].Title.GetLocalizedText(), TitleColumnWidth, TextAlignmentOptions.MidlineRight, null, null, false);

            // Tooltip repeats the full localized title, the same text the cell displays.
            titleElement.ToolTipText = Statements[i].Title.GetLocalizedText();

            CellContent.Add(titleElement);

            // Shading follows the statement's position in the sorted list, not the displayed row
            // number.
            if (i % 2 != 0)
            {
                color = CellGray;
            }

            // Keys count up from 0 for the newest: with 50 statements, i = 49 becomes row 0 and i
            // = 30 becomes row 19.
            DataLib.Add((count - 1) - i, new CustomPageCellSettings(CellContent, false, true, false, true, color));
        }


        View.EntryLib = DataLib;
        View.DisplayEntries();
    }

    /// <summary>
    /// Lists the user's sponsors whose contracts are accepted, with name, contract end date and
    /// base pay.
    /// </summary>
    private void DataCollectSponsors()
    {
        int NameColWidth = 280;
        int DateColWidth = 220;
        int AmountColWidth = 230;

        CustomPageView window = SpawnCustomWindow(CustomWindows.Sponsors);

        Dictionary<int, CustomPageCellSettings> Data = new Dictionary<int, CustomPageCellSettings>();

        window.PageTitle.text = GetLocaFromWord("Sponsors");

        List<CustomCellContent> CellContent = new List<CustomCellContent>();
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Name"), NameColWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("ContractEnd"), DateColWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Amount"), AmountColWidth, TextAlignmentOptions.MidlineRight, null, null, true));

        Data.Add(-1, new CustomPageCellSettings(CellContent, false, true, false, true));

        // One running index spans all sponsor types, so row keys and shading continue across type
        // boundaries instead of restarting for each type.
        int index = 0;

        foreach (KeyValuePair<Sponsor.SponsorType, List<Sponsor>> sponsorList in SponsorManager.AllUserSponsors)
        {
            for (int x = 0; x < sponsorList.Value.Count; x++)
            {
                // Sponsors without an accepted contract are skipped and do not advance the index.
                if (sponsorList.Value[x].Contract.Accepted)
                {
                    CellContent = new List<CustomCellContent>();
                    CellContent.Add(new CustomCellContent(sponsorList.Value[x].Name, NameColWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
                    CellContent.Add(new CustomCellContent(sponsorList.Value[x].Contract.GetEndDate().ToString("d"), DateColWidth, TextAlignmentOptions.Midline, null, null, false));
                    CellContent.Add(new CustomCellContent(GUIUtilities.ConvertDecimalToString(sponsorList.Value[x].Contract.BasePay, 0), AmountColWidth, TextAlignmentOptions.MidlineRight, null, null, false));

                    Data.Add(index, new CustomPageCellSettings(CellContent, false, true, false, true));

                    if (index % 2 != 0)
                    {
                        Data[index].CellColor = CellGray;
                    }

                    index++;
                }
            }
        }

        window.EntryLib = Data;
        window.DisplayEntries();
    }

    /// <summary>
    /// Lists squad kickers by goals in their current league, most goals first.
    /// </summary>
    private void DataCollectKickerGoals(CoreData data)
    {
        int KickerPosWidth = 100;
        int KickerStrengthWidth = 100;
        int KickerNameWidth = 385;
        int GoalsWidth = 150;

        CustomPageView window = SpawnCustomWindow(CustomWindows.KickerGoals);

        Dictionary<int, CustomPageCellSettings> Data = new Dictionary<int, CustomPageCellSettings>();

        // Works on a copy of the squad so that removing null slots leaves the club's list
        // untouched.
        List<Kicker> Kickers = userClub.Kickers.ToList();

        // Removes from the end backwards so each RemoveAt shifts only entries that were already
        // checked.
        for (int i = Kickers.Count - 1; i >= 0; i--)
        {
            if (Kickers[i] == null)
            {
                Kickers.RemoveAt(i);
            }
        }

        window.PageTitle.text = GetLocaFromWord("KickerGoals");

        Dictionary<Kicker, int> UnsortedDict = new Dictionary<Kicker, int>();

        for (int i = 0; i < Kickers.Count; i++)
        {
            // Reads the stats of table 0 of KickerStatsPerLeague, at the slot for the league ID of
            // the kicker's current league; the kicker must have a club and league for this lookup.
            KickerStats stats = Kickers[i].Statistics.KickerStatsPerLeague[0][(int)Kickers[i].CurrentClub.CurrentLeague.GetLeagueID()];
            UnsortedDict.Add(Kickers[i], stats.Goals);
        }

        // Orders by goals descending; the keys list taken next fixes the display order and is also
        // passed to the spec sheet popup.
        UnsortedDict = UnsortedDict.OrderByDescending((x) => x.Value).ToDictionary((z) => z.Key, (y) => y.Value);

        List<CustomCellContent> CellContent = new List<CustomCellContent>();
        CellContent.Add(new CustomCellContent(GetLocaFromTokens("MainPosition"), KickerPosWidth, TextAlignmentOptions.MidlineLeft, null, null, true, GetLocaFromWord("MainPosition")));
        CellContent.Add(new CustomCellContent(GetLocaFromTokens("Strength"), KickerStrengthWidth, TextAlignmentOptions.MidlineLeft, null, null, true, GetLocaFromWord("Strength")));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Name"), KickerNameWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Goals"), GoalsWidth, TextAlignmentOptions.MidlineRight, null, null, true));
        Data.Add(-1, new CustomPageCellSettings(CellContent, false, true, false, true));

        List<Kicker> kList = UnsortedDict.Keys.ToList();

        for (int i = 0; i < kList.Count; i++)
        {
            CellContent = new List<CustomCellContent>();
            int index = i;

            CellContent.Add(new CustomCellContent(LocalizationEnumExtensions.GetLocalizationKey(kList[i].newPosition).GetLocalizedText(), KickerPosWidth, TextAlignmentOptions.MidlineLeft, null, null, false));

            CellContent.Add(new CustomCellContent(kList[i].GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength), KickerStrengthWidth, TextAlignmentOptions.MidlineLeft, null, null, false));

            CellContent.Add(new CustomCellContent(kList[i].LastName + ", " + kList[i].FirstName, KickerNameWidth, TextAlignmentOptions.MidlineLeft, null, () => { TriggerPlayerSpecSheetPopUp(kList, index); }, false));

            CellContent.Add(new CustomCellContent(UnsortedDict[kList[i]].ToString(), GoalsWidth, TextAlignmentOptions.MidlineRight, null, null, false));

            Data.Add(i, new CustomPageCellSettings(CellContent, false, true, false, true));

            if (i % 2 != 0)
            {
                Data[i].CellColor = CellGray;
            }
        }


        window.EntryLib = Data;
        window.DisplayEntries();
    }

    /// <summary>
    /// Same layout as the goals window, but ranked by scorer points instead of goals.
    /// </summary>
    private void DataCollectKickerScorer(CoreData data)
    {
        int PositionWidth = 100;
        int StrengthWidth = 100;
        int KickerNameWidth = 385;
        int KickerPointWidth = 145;

        CustomPageView window = SpawnCustomWindow(CustomWindows.KickerScorer);

        Dictionary<int, CustomPageCellSettings> Data = new Dictionary<int, CustomPageCellSettings>();

        List<Kicker> Kickers = userClub.Kickers.ToList();

        // Remove empty slots
        for (int i = Kickers.Count - 1; i >= 0; i--)
        {
            if (Kickers[i] == null)
            {
                Kickers.RemoveAt(i);
            }
        }

        window.PageTitle.text = GetLocaFromWord("Scorerpoints");

        Dictionary<Kicker, int> UnsortedDict = new Dictionary<Kicker, int>();

        for (int i = 0; i < Kickers.Count; i++)
        {
            // Uses the same stats lookup as the goals window, reading ScorerPoints instead of
            // Goals.
            KickerStats stats = Kickers[i].Statistics.KickerStatsPerLeague[0][(int)Kickers[i].CurrentClub.CurrentLeague.GetLeagueID()];
            UnsortedDict.Add(Kickers[i], stats.ScorerPoints);
        }

        UnsortedDict = UnsortedDict.OrderByDescending((x) => x.Value).ToDictionary((z) => z.Key, (y) => y.Value);

        List<CustomCellContent> CellContent = new List<CustomCellContent>();
        CellContent.Add(new CustomCellContent(GetLocaFromTokens("MainPosition"), PositionWidth, TextAlignmentOptions.MidlineLeft, null, null, true, GetLocaFromWord("MainPosition")));
        CellContent.Add(new CustomCellContent(GetLocaFromTokens("Strength"), StrengthWidth, TextAlignmentOptions.MidlineLeft, null, null, true, GetLocaFromWord("Strength")));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Name"), KickerNameWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Points"), KickerPointWidth, TextAlignmentOptions.MidlineRight, null, null, true));
        Data.Add(-1, new CustomPageCellSettings(CellContent, false, true, false, true));

        List<Kicker> kList = UnsortedDict.Keys.ToList();

        for (int i = 0; i < kList.Count; i++)
        {
            CellContent = new List<CustomCellContent>();
            int index = i;
            CellContent.Add(new CustomCellContent(LocalizationEnumExtensions.GetLocalizationKey(kList[i].newPosition).GetLocalizedText(), PositionWidth, TextAlignmentOptions.MidlineLeft, null, null, false));

            CellContent.Add(new CustomCellContent(kList[i].GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength), StrengthWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
            CellContent.Add(new CustomCellContent(kList[i].LastName + ", " + kList[i].FirstName, KickerNameWidth, TextAlignmentOptions.MidlineLeft, null, () => { TriggerPlayerSpecSheetPopUp(kList, index); }, false));

            CellContent.Add(new CustomCellContent(UnsortedDict[kList[i]].ToString(), KickerPointWidth, TextAlignmentOptions.MidlineRight, null, null, false));

            Data.Add(i, new CustomPageCellSettings(CellContent, false, true, false, true));

            if (i % 2 != 0)
            {
                Data[i].CellColor = CellGray;
            }
        }

        window.EntryLib = Data;
        window.DisplayEntries();
    }

    /// <summary>
    /// Shows how many visitors each seat type had at the last match, worked out from seat totals
    /// and filling rates.
    /// </summary>
    private void DataCollectVisitors()
    {
        int TypeWidth = 200;
        int AmountWidth = 540;

        // Combined width of both columns, used by the single headline cell that spans the table.
        int columnWidth = TypeWidth + AmountWidth; 

        // -- Spawn --
        CustomPageView window = SpawnCustomWindow(CustomWindows.Visitors);
        Dictionary<int, CustomPageCellSettings> Data = new Dictionary<int, CustomPageCellSettings>();
        window.PageTitle.text = GetLocaFromWord("Visitors");

        
        // -- Gather Info --
        IReadOnlyList<float> seatTypeFillingRates = ticketManager.TicketDataHolder.GetLastMatchCapacity(false);

        #region Headline Construction
        List<CustomCellContent> CellContent = new List<CustomCellContent>();

        CellContent.Add(new CustomCellContent(GetLocaFromWord("VisitorsBySeatType"), columnWidth, TextAlignmentOptions.Midline, null, null, true));

        Data.Add(-1, new CustomPageCellSettings(CellContent, false, true, false, true));
        #endregion

        #region Entries Construction
        CellContent = new List<CustomCellContent>();
        // Recounts seats before reading the per-type totals, so the figures match the stadium's
        // current state.
        ticketManager.UpdateTotalNumberOfSeats();
        IReadOnlyList<int> SeatsPerType = ticketManager.TicketDataHolder.GetTotalNumberOfSeatsPerSeatType();

        for (int seatTypeIndex = 0; seatTypeIndex < seatTypeFillingRates.Count; seatTypeIndex++)
        {
            // Index is cast to the seat type enum, so rate and total lists must follow that enum's
            // order.
            TicketManager.TicketSeatType seatType = (TicketManager.TicketSeatType)seatTypeIndex;

            CellContent.Add(new CustomCellContent(LocalizationEnumExtensions.GetLocalizationKey(seatType).GetLocalizedWord(), TypeWidth, TextAlignmentOptions.MidlineLeft, null, null, false));

            int seatAmount = SeatsPerType[seatTypeIndex];

            // Treats the rate as a percentage: 1000 seats at 75 gives 750 visitors. The int cast
            // truncates, so 333 seats at 50 gives 166, not 166.5.
            CellContent.Add(new CustomCellContent(GUIUtilities.ConvertIntToStringWithoutComma((int)((seatAmount / 100f) * seatTypeFillingRates[seatTypeIndex])), AmountWidth, TextAlignmentOptions.MidlineRight, null, null, false));

            // Data rows start at key 1 here, not 0, and shading goes on odd keys, so the first
            // seat type row is gray.
            Data.Add(seatTypeIndex + 1, new CustomPageCellSettings(new List<CustomCellContent>(CellContent), false, true, false, true));

            if ((seatTypeIndex + 1) % 2 != 0)
            {
                Data[seatTypeIndex + 1].CellColor = CellGray;
            }

            CellContent.Clear();
        }
        #endregion

        window.EntryLib = Data;
        window.DisplayEntries();
    }

    /// <summary>
    /// Lists stadium upgrades that still have days left, in three passes: buildings, then each
    /// sector and component pair, then interior items.
    /// </summary>
    private void DataCollectStadiumUpgrades()
    {
        // -- Column Width Settings -- 

        int UpgradeWidth = 300;
        int DurationWidth = 405;


        // -- Create Window --

        CustomPageView window = SpawnCustomWindow(CustomWindows.StadiumUpgrades);
        Dictionary<int, CustomPageCellSettings> Data = new Dictionary<int, CustomPageCellSettings>();

        window.PageTitle.text = GetLocaFromWord("StadiumUpgrades");


        // -- Create Headline --

        List<CustomCellContent> CellContent = new List<CustomCellContent>();

        List<CustomCellContent> HeadlineContent = new List<CustomCellContent>();
        HeadlineContent.Add(new CustomCellContent(GetLocaFromWord("BuildingContract"), UpgradeWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        HeadlineContent.Add(new CustomCellContent(GetLocaFromWord("Duration"), DurationWidth, TextAlignmentOptions.Midline, null, null, true));
        Data.Add(-1, new CustomPageCellSettings(HeadlineContent, false, true, false, true));

        List<StadiumUpgrade> steps;

        StadiumUpgrader Scheduler = GameManager.Instance.StadiumMgr.stadiumUpgrader;

        #region Get Data / Add to Datalib
        // One index is shared by all three passes, so row keys and gray stripes continue without
        // restarting between them.
        int index = 0;

        for (int i = 0; i < Enum.GetValues(typeof(Stadium.BuildingID)).Length; i++)
        {
            // A null list means nothing is scheduled for that building, and the building is
            // skipped.
            steps = Scheduler.GetScheduledUpgradeList((Stadium.BuildingID)i);

            if (steps != null)
            {
                for (int x = 0; x < steps.Count; x++)
                {
                    // Only steps with a positive remaining duration are listed; finished or
                    // zero-length steps are left out.
                    if (steps[x].UpgradeDuration > 0)
                    {
                        // Widths 300 and 405 are written out here and equal UpgradeWidth and
                        // DurationWidth.
                        CellContent.Add(new CustomCellContent(LocalizationEnumExtensions.GetLocalizationKey((Stadium.BuildingID)i).GetLocalizedWord(), 300, TextAlignmentOptions.MidlineLeft, null, null, false));
                        CellContent.Add(new CustomCellContent(steps[x].UpgradeDuration.ToString() + " " + GetLocaFromWord("DaysRemain"), 405, TextAlignmentOptions.MidlineRight, null, null, false));

                        Data.Add(index, new CustomPageCellSettings(new List<CustomCellContent>(CellContent), false, true, false, true));

                        if (index % 2 != 0)
                        {
                            Data[index].CellColor = CellGray;
                        }

                        index++;
                        CellContent.Clear();
                    }
                }
            }
        }

        for (int i = 0; i < Enum.GetValues(typeof(Stadium.SectorID)).Length; i++)
        {
            for (int x = 0; x < Enum.GetValues(typeof(Stadium.SectorComponentID)).Length; x++)
            {
                // Every sector is checked with every component ID; the row label names only the
                // sector, so two components of one sector give two rows with the same label.
                steps = Scheduler.GetScheduledUpgradeList((Stadium.SectorID)i, (Stadium.SectorComponentID)x);

                if (steps != null)
                {
                    for (int y = 0; y < steps.Count; y++)
                    {
                        if (steps[y].UpgradeDuration > 0)
                        {
                            CellContent.Add(new CustomCellContent(LocalizationEnumExtensions.GetLocalizationKey((Stadium.SectorID)i).GetLocalizedWord(), 300, TextAlignmentOptions.MidlineLeft, null, null, false));
                            CellContent.Add(new CustomCellContent(steps[y].UpgradeDuration.ToString() + " " + GetLocaFromWord("DaysRemain"), 405, TextAlignmentOptions.MidlineRight, null, null, false));

                            Data.Add(index, new CustomPageCellSettings(new List<CustomCellContent>(CellContent), false, true, false, true));

                            if (index % 2 != 0)
                            {
                                Data[index].CellColor = CellGray;
                            }

                            index++;
                            CellContent.Clear();
                        }
                    }
                }
            }
        }

        for (int i = 0; i < Enum.GetValues(typeof(Stadium.InteriorID)).Length; i++)
        {
            steps = Scheduler.GetScheduledUpgradeList((Stadium.InteriorID)i);

            if (steps != null)
            {
                for (int x = 0; x < steps.Count; x++)
                {
                    if (steps[x].UpgradeDuration > 0)
                    {
                        CellContent.Add(new CustomCellContent(LocalizationEnumExtensions.GetLocalizationKey((Stadium.InteriorID)i).GetLocalizedWord(), 300, TextAlignmentOptions.MidlineLeft, null, null, false));
                        CellContent.Add(new CustomCellContent(steps[x].UpgradeDuration.ToString() + " " + GetLocaFromWord("DaysRemain"), 405, TextAlignmentOptions.MidlineRight, null, null, false));

                        Data.Add(index, new CustomPageCellSettings(new List<CustomCellContent>(CellContent), false, true, false, true));

                        if (index % 2 != 0)
                        {
                            Data[index].CellColor = CellGray;
                        }

                        index++;
                        CellContent.Clear();
                    }
                }
            }
        }
        #endregion

        window.EntryLib = Data;
        window.DisplayEntries();
    }

    /// <summary>
    /// Lists the user's league matches, pairing the i-th matchday in key order with the i-th league
    /// match date found in the calendar.
    /// </summary>
    private void DataCollectNextMatches()
    {
        // -- Settings --
        int MatchCountWidth = 90;
        int MatchDateWidth = 160;
        int HostTeamWidth = 215;
        int HostTeamWidthSymbol = 30;
        int AwayTeamWidth = 215;

        // -- Setup GUI Element --
        CustomPageView window = SpawnCustomWindow(CustomWindows.NextMatches);
        Dictionary<int, CustomPageCellSettings> Data = new Dictionary<int, CustomPageCellSettings>();

        // -- Prepare Data --
        Dictionary<int, List<LeaguesV2.IMatch>> AllPairings = userClub.CurrentLeague.GetAllPairings();
        // Orders matchdays by their key so that position i lines up with the i-th match date
        // collected below.
        AllPairings = AllPairings.OrderBy((i) => i.Key).ToDictionary((x) => x.Key, (y) => y.Value);

        List<int> PairingKeys = AllPairings.Keys.ToList();
        List<CalDate> MatchEvents = new List<CalDate>();

        #region Fetch Games from Future
        // Scans calendar dates in array order and keeps non-null dates whose event is a league
        // match; that order decides which date each matchday gets.
        for (int i = 0; i < calendarManager.Dates.Length; i++)
        {
            if (calendarManager.Dates[i] != null && calendarManager.Dates[i].Event == EventDefinitions.Season.MatchLeague)
            {
                MatchEvents.Add(calendarManager.Dates[i]);
            }
        }
        #endregion

        // -- Table Header -- 
        window.PageTitle.text = GetLocaFromWord("NextMatches");

        List<CustomCellContent> CellContent = new List<CustomCellContent>();
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Match"), MatchCountWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Date"), MatchDateWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        // Empty narrow cells in the headline keep column positions aligned with the spacer and
        // colon cells of each data row.
        CellContent.Add(new CustomCellContent("", HostTeamWidthSymbol, TextAlignmentOptions.MidlineLeft, null, null, false));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Home"), HostTeamWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent("", HostTeamWidthSymbol, TextAlignmentOptions.MidlineLeft, null, null, false));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Away"), AwayTeamWidth, TextAlignmentOptions.MidlineRight, null, null, true));
        Data.Add(-1, new CustomPageCellSettings(CellContent, false, true, false, true));

        for (int i = 0; i < PairingKeys.Count; i++)
        {
            // GUI Element for each pairing
            for (int j = 0; j < AllPairings[PairingKeys[i]].Count; j++)
            {
                // Only pairings where the user's club plays at home or away become rows.
                if (AllPairings[PairingKeys[i]][j].HomeClub == userClub || AllPairings[PairingKeys[i]][j].AwayClub == userClub)
                {
                    CellContent = new List<CustomCellContent>();
                    // Copies both loop indices so each lambda opens the home or away club of its
                    // own pairing.
                    int key = i;
                    int value = j;


                    // Match number is the matchday position plus one, e.g. the first matchday
                    // reads "1.".
                    CellContent.Add(new CustomCellContent((i + 1) + ".", MatchCountWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
                    CellContent.Add(new CustomCellContent(MatchEvents[i].ToString("d"), MatchDateWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
                    CellContent.Add(new CustomCellContent("  ", HostTeamWidthSymbol, TextAlignmentOptions.Midline, null, null, false));
                    CellContent.Add(new CustomCellContent(AllPairings[PairingKeys[i]][j].HomeClub.Name, HostTeamWidth, TextAlignmentOptions.MidlineLeft, null, () => { TriggerClubSpecSheetPopup(AllPairings[PairingKeys[key]][value].HomeClub); }, false));
                    CellContent.Add(new CustomCellContent(" : ", HostTeamWidthSymbol, TextAlignmentOptions.Midline, null, null, false));
                    CellContent.Add(new CustomCellContent(AllPairings[PairingKeys[i]][j].AwayClub.Name, AwayTeamWidth, TextAlignmentOptions.MidlineRight, null, () => { TriggerClubSpecSheetPopup(AllPairings[PairingKeys[key]][value].AwayClub); }, false));

                    // Row key is the matchday position, so matchdays without a user match leave
                    // gaps in the keys.
                    Data.Add(i, new CustomPageCellSettings(CellContent, false, true, false, true));

                    if (i % 2 != 0)
                    {
                        Data[i].CellColor = CellGray;
                    }
                }
            }

            // Assigned on every outer pass with the same dictionary, so the view ends up holding
            // the finished set before DisplayEntries.
            window.EntryLib = Data;
        }

        window.DisplayEntries();
    }

    /// <summary>
    /// Lists squad kickers by market value, highest first.
    /// </summary>
    private void DataCollectKickerMarketworths()
    {
        // -- Settings --
        int PosWidth = 75;
        int StrengthWidth = 75;
        int NameWidth = 325;
        int MarketValueWidth = 265;

        // -- Setup GUI Element --
        CustomPageView window = SpawnCustomWindow(CustomWindows.KickerMarketworths);
        Dictionary<int, CustomPageCellSettings> Data = new Dictionary<int, CustomPageCellSettings>();

        // -- Get Data --
        List<Kicker> Kickers = userClub.Kickers.ToList();

        for (int i = Kickers.Count - 1; i >= 0; i--)
        {
            if (Kickers[i] == null)
            {
                Kickers.RemoveAt(i);
            }
        }

        window.PageTitle.text = GetLocaFromWord("KickerMarketValue");
        // Sorting the cleaned copy directly decides the display order; no dictionary is needed
        // here.
        Kickers = Kickers.OrderByDescending(x => x.MarketWorth).ToList();

        // -- Setup Header --
        List<CustomCellContent> CellContent = new List<CustomCellContent>();
        CellContent.Add(new CustomCellContent(GetLocaFromTokens("MainPosition"), PosWidth, TextAlignmentOptions.MidlineLeft, null, null, true, GetLocaFromWord("MainPosition")));
        CellContent.Add(new CustomCellContent(GetLocaFromTokens("Strength"), StrengthWidth, TextAlignmentOptions.MidlineLeft, null, null, true, GetLocaFromWord("Strength")));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Name"), NameWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("MarketValue"), MarketValueWidth, TextAlignmentOptions.MidlineRight, null, null, true));
        Data.Add(-1, new CustomPageCellSettings(CellContent, false, true, false, true));

        // -- Setup Entries --
        List<Kicker> kList = Kickers;

        for (int i = 0; i < Kickers.Count; i++)
        {
            CellContent = new List<CustomCellContent>();
            int index = i;

            CellContent.Add(new CustomCellContent(LocalizationEnumExtensions.GetLocalizationKey(kList[i].newPosition).GetLocalizedText(), PosWidth, TextAlignmentOptions.MidlineLeft, null, null, false));

            CellContent.Add(new CustomCellContent(kList[i].GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength), StrengthWidth, TextAlignmentOptions.MidlineLeft, null, null, false));

            CellContent.Add(new CustomCellContent(kList[i].LastName + ", " + kList[i].FirstName, NameWidth, TextAlignmentOptions.MidlineLeft, null, () => { TriggerPlayerSpecSheetPopUp(kList, index); }, false));

            // Market value shown with ConvertDecimalToString and 0 as its second argument, as in
            // the finance window.
            CellContent.Add(new CustomCellContent(GUIUtilities.ConvertDecimalToString(kList[i].MarketWorth, 0), MarketValueWidth, TextAlignmentOptions.MidlineRight, null, null, false));

            Data.Add(i, new CustomPageCellSettings(CellContent, false, true, false, true));

            if (i % 2 != 0)
            {
                Data[i].CellColor = CellGray;
            }
        }


        window.EntryLib = Data;
        window.DisplayEntries();
    }

    /// <summary>
    /// Lists every kicker in the user's club with this week's training target and that kicker's
    /// training intensity.
    /// </summary>
    private void DataCollectKickerTraining()
    {
        int NameWidth = 330;
        int TargetWidth = 185;
        int IntensityWidth = 175;

        CustomPageView window = SpawnCustomWindow(CustomWindows.KickerTraining);
        Dictionary<int, CustomPageCellSettings> Data = new Dictionary<int, CustomPageCellSettings>();

        // -- Table Header --
        window.PageTitle.text = GetLocaFromWord("KickerTraining");

        List<CustomCellContent> CellContent = new List<CustomCellContent>();
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Name"), NameWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Target"), TargetWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Intensity"), IntensityWidth, TextAlignmentOptions.MidlineRight, null, null, true));

        Data.Add(-1, new CustomPageCellSettings(CellContent, false, true, false, true));

        // Reads the club from GameManager each time rather than from userClub, and does not remove
        // null slots as the other squad windows do.
        for (int i = 0; i < GameManager.Instance.GetClubOfCurrentUser().Kickers.Count; i++)
        {
            Kicker currentKicker = GameManager.Instance.GetClubOfCurrentUser().Kickers[i];
            int index = i;

            CellContent = new List<CustomCellContent>();

            // Popup receives the club's own kicker list, so row index i matches the kicker shown
            // here.
            CellContent.Add(new CustomCellContent(currentKicker.LastName + ", " + currentKicker.FirstName, NameWidth, TextAlignmentOptions.MidlineLeft, null, () => { TriggerPlayerSpecSheetPopUp(GameManager.Instance.GetClubOfCurrentUser().Kickers, index); }, false));
            // Target column repeats the name of the current training week, so every row shows the
            // same value.
            CellContent.Add(new CustomCellContent(trainingManager.CurrentTrainingPlan.GetCurrentTrainingWeek().WeekNameLocaKey.GetLocalizedWord(), TargetWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
            // Intensity is looked up by kicker ID, and the enum name is localized as a word.
            CellContent.Add(new CustomCellContent(GameManager.Instance.TrainingMgr2.TrainingIntensityPerKicker[currentKicker.ID].ToString().GetLocalizedWord(), IntensityWidth, TextAlignmentOptions.MidlineRight, null, null, false));

            Data.Add(i, new CustomPageCellSettings(CellContent, false, true, false, true));

            if (i % 2 != 0)
            {
                Data[i].CellColor = CellGray;
            }
        }

        window.EntryLib = Data;
        window.DisplayEntries();
    }

    /// <summary>
    /// Lists up to 100 kickers from the first league of the user's nation, ordered by ListOrderers
    /// on strength, with the user's players marked green.
    /// </summary>
    private void DataCollectBestKickers()
    {
        int PosWidth = 100;
        int StrengthWidth = 100;
        int NameWidth = 405;

        CustomPageView window = SpawnCustomWindow(CustomWindows.BestKickers);
        Dictionary<int, CustomPageCellSettings> Data = new Dictionary<int, CustomPageCellSettings>();

        List<Club> firstLeagueClubs = new List<Club>();

        // -- Get First League --
        for (int i = 0; i < userClub.Nation.leagues.Length; i++)
        {
            // Stops at the first league whose Type is FirstLeague; if none matches, the list stays
            // empty and only the headline is shown.
            if (userClub.Nation.leagues[i].Type == RulesStore.LeagueID.FirstLeague)
            {
                firstLeagueClubs = userClub.Nation.leagues[i].Group;
                break;
            }
        }

        // -- Extract Kickers from First League --
        List<Kicker> FirstLeagueKickers = new List<Kicker>();

        for (int i = 0; i < firstLeagueClubs.Count; i++)
        {
            for (int x = 0; x < firstLeagueClubs[i].Kickers.Count; x++)
            {
                FirstLeagueKickers.Add(firstLeagueClubs[i].Kickers[x]);
            }
        }

        // Take(100) caps the list, so a league with fewer kickers shows all of them.
        FirstLeagueKickers = ListOrderers.Kickers.GetOrderedList(FirstLeagueKickers, ListOrderers.Kickers.OrderAttribute.Strength, true).Take(100).ToList();

        window.PageTitle.text = GetLocaFromWord("TransfermarketBestKickers");

        List<CustomCellContent> CellContent = new List<CustomCellContent>();
        CellContent.Add(new CustomCellContent(GetLocaFromTokens("MainPosition"), PosWidth, TextAlignmentOptions.MidlineLeft, null, null, true, GetLocaFromWord("MainPosition")));
        CellContent.Add(new CustomCellContent(GetLocaFromTokens("Strength"), StrengthWidth, TextAlignmentOptions.MidlineLeft, null, null, true, GetLocaFromWord("Strength")));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Name"), NameWidth, TextAlignmentOptions.MidlineLeft, null, null, true));

        Data.Add(-1, new CustomPageCellSettings(CellContent, false, true, false, true));

        for (int i = 0; i < FirstLeagueKickers.Count; i++)
        {
            CellContent = new List<CustomCellContent>();

            int index = i;

            CellContent.Add(new CustomCellContent(LocalizationEnumExtensions.GetLocalizationKey(FirstLeagueKickers[i].newPosition).GetLocalizedText(), PosWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
            CellContent.Add(new CustomCellContent(FirstLeagueKickers[i].GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength), StrengthWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
            CellContent.Add(new CustomCellContent(FirstLeagueKickers[i].LastName + ", " + FirstLeagueKickers[i].FirstName, NameWidth, TextAlignmentOptions.MidlineLeft, null, () => { TriggerPlayerSpecSheetPopUp(FirstLeagueKickers, index); }, false));

            Data.Add(i, new CustomPageCellSettings(CellContent, false, true, false, true));

            if (i % 2 != 0)
            {
                Data[i].CellColor = CellGray;
            }

            // Green replaces the stripe for kickers playing at the user's club.
            if (FirstLeagueKickers[i].CurrentClub == userClub)
            {
                Data[i].CellColor = GreenBackground;
            }
        }

        window.EntryLib = Data;
        window.DisplayEntries();
    }

    /// <summary>
    /// Lists the 25 most valuable kickers across every league of every country in CoreData, with
    /// club and market value.
    /// </summary>
    private void DataCollectMostValuableKicker()
    {
        int PosWidth = 60;
        int ClubWidth = 165;
        int NameWidth = 250;
        int MarketValueWidth = 260;

        CustomPageView window = SpawnCustomWindow(CustomWindows.MostValueKicker);
        Dictionary<int, CustomPageCellSettings> Data = new Dictionary<int, CustomPageCellSettings>();

        // -- Topic Window Label --
        window.PageTitle.text = GetLocaFromWord("MostValuablePlayers");

        // -- Gather Kicker Market Value Data --
        Dictionary<Kicker, decimal> UnsortedValueDictionary = new Dictionary<Kicker, decimal>();
        // this.Data is needed because the local row dictionary named Data hides the field in this
        // method.
        Dictionary<int, Country> Countries = this.Data.Countries;

        // Every country key is probed.
        foreach (int i in Countries.Keys)
        {
            // Keys come from the same dictionary, so this check is true on each pass.
            if (Countries.ContainsKey(i))
            {
                for (int x = 0; x < Countries[i].leagues.Length; x++)
                {
                    if (Countries[i].leagues[x] != null)
                    {
                        List<Club> league = Countries[i].leagues[x].Group;

                        for (int y = 0; y < league.Count; y++)
                        {
                            for (int z = 0; z < league[y].Kickers.Count; z++)
                            {
                                // Adds every kicker once with his market value; a kicker listed in
                                // two clubs would make Add throw on the repeated key.
                                UnsortedValueDictionary.Add(league[y].Kickers[z], league[y].Kickers[z].MarketWorth);
                            }
                        }
                    }
                }
            }
        }

        // Orders by market value descending so the first 25 keys are the most valuable kickers.
        UnsortedValueDictionary = UnsortedValueDictionary.OrderByDescending((x) => x.Value).ToDictionary((z) => z.Key, (y) => y.Value);

        List<CustomCellContent> CellContent = new List<CustomCellContent>();
        CellContent.Add(new CustomCellContent(GetLocaFromTokens("MainPosition"), PosWidth, TextAlignmentOptions.MidlineLeft, null, null, true, GetLocaFromWord("MainPosition")));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Club"), ClubWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Name"), NameWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("MarketValue"), MarketValueWidth, TextAlignmentOptions.MidlineRight, null, null, true));

        Data.Add(-1, new CustomPageCellSettings(CellContent, false, true, false, true));

        // -- Show TopList --
        List<Kicker> ValueKeys = UnsortedValueDictionary.Keys.ToList();

        // Exactly 25 rows are built from the sorted keys.
        for (int i = 0; i < 25; i++)
        {
            CellContent = new List<CustomCellContent>();
            CellContent.Add(new CustomCellContent(LocalizationEnumExtensions.GetLocalizationKey(ValueKeys[i].newPosition).GetLocalizedText(), PosWidth, TextAlignmentOptions.MidlineLeft, null, null, false));

            int index = i;

            // A kicker with no current club shows " - " and gets no club click action.
            if (ValueKeys[i].CurrentClub == null)
            {
                CellContent.Add(new CustomCellContent(" - ", ClubWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
            }
            else
            {
                CellContent.Add(new CustomCellContent(ValueKeys[i].CurrentClub.Name, ClubWidth, TextAlignmentOptions.MidlineLeft, null, () => { TriggerClubSpecSheetPopup(ValueKeys[index].CurrentClub); }, false));
            }

            CellContent.Add(new CustomCellContent(ValueKeys[i].LastName + ", " + ValueKeys[i].FirstName, NameWidth, TextAlignmentOptions.MidlineLeft, null, () => { TriggerPlayerSpecSheetPopUp(ValueKeys, index); }, false));
            CellContent.Add(new CustomCellContent(GUIUtilities.ConvertDecimalToString(ValueKeys[i].MarketWorth, 0), MarketValueWidth, TextAlignmentOptions.MidlineRight, null, null, false));

            Data.Add(i, new CustomPageCellSettings(CellContent, false, true, false, true));

            if (i % 2 != 0)
            {
                Data[i].CellColor = CellGray;
            }

            if (ValueKeys[i].CurrentClub == userClub)
            {
                Data[i].CellColor = GreenBackground;
            }
        }

        window.EntryLib = Data;
        window.DisplayEntries();
    }

    /// <summary>
    /// Lists the kickers of every club in the user's league by scorer points, skipping those with
    /// zero points, with the user's players marked green.
    /// </summary>
    private void DataCollectTopScorer(CoreData data)
    {
        int PositionWidth = 100;
        int ClubNameWidth = 200;
        int KickerNameWidth = 250;
        int PointsWidth = 190;

        CustomPageView window = SpawnCustomWindow(CustomWindows.TopScorer);
        Dictionary<int, CustomPageCellSettings> Data = new Dictionary<int, CustomPageCellSettings>();

        window.PageTitle.text = GetLocaFromWord("League") + " " + GetLocaFromWord("TopScorer");

        // -- Prepare Data --
        Dictionary<Kicker, int> Kickers = new Dictionary<Kicker, int>();
        List<Club> LeagueClubs = userClub.CurrentLeague.Group;

        for (int i = 0; i < LeagueClubs.Count; i++)
        {
            for (int x = 0; x < LeagueClubs[i].Kickers.Count; x++)
            {
                // Stats come from each kicker's own club's league slot, in the same way as in the
                // squad scorer window.
                KickerStats stats = LeagueClubs[i].Kickers[x].Statistics.KickerStatsPerLeague[0][(int)LeagueClubs[i].Kickers[x].CurrentClub.CurrentLeague.GetLeagueID()];
                Kickers.Add(LeagueClubs[i].Kickers[x], stats.ScorerPoints);
            }
        }

        Kickers = Kickers.OrderByDescending((x) => x.Value).ToDictionary((z) => z.Key, (y) => y.Value);
        List<Kicker> ScorerKeys = Kickers.Keys.ToList();

        // -- Create Topic Header --
        List<CustomCellContent> CellContent = new List<CustomCellContent>();
        CellContent.Add(new CustomCellContent(GetLocaFromTokens("MainPosition"), PositionWidth, TextAlignmentOptions.MidlineLeft, null, null, true, GetLocaFromWord("MainPosition")));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Club"), ClubNameWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Name"), KickerNameWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Points"), PointsWidth, TextAlignmentOptions.MidlineRight, null, null, true));

        Data.Add(-1, new CustomPageCellSettings(CellContent, false, true, false, true));

        // -- Create Visualization --
        for (int i = 0; i < ScorerKeys.Count; i++)
        {
            // ScorerKeys come from Kickers' own keys, so this lookup finds each of them.
            if (Kickers.ContainsKey(ScorerKeys[i]))
            {
                // Zero-point kickers get no row; their index is still used up, so row keys keep
                // their sorted position.
                if (Kickers[ScorerKeys[i]] != 0)
                {
                    int index = i;
                    CellContent = new List<CustomCellContent>();
                    CellContent.Add(new CustomCellContent(LocalizationEnumExtensions.GetLocalizationKey(ScorerKeys[i].newPosition).GetLocalizedText(), PositionWidth, TextAlignmentOptions.MidlineLeft, null, null, false));

                    // Null check reads CurrentClub, while the shown name and the click action use
                    // the club of the current contract.
                    if (ScorerKeys[i].CurrentClub == null)
                    {
                        CellContent.Add(new CustomCellContent(" - ", ClubNameWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
                    }
                    else
                    {
                        CellContent.Add(new CustomCellContent(ScorerKeys[i].GetCurrentContract().CurrentClub.Name, ClubNameWidth, TextAlignmentOptions.MidlineLeft, null, () => { TriggerClubSpecSheetPopup(ScorerKeys[index].GetCurrentContract().CurrentClub); }, false));
                    }

                    CellContent.Add(new CustomCellContent(ScorerKeys[i].LastName + ", " + ScorerKeys[i].FirstName, KickerNameWidth, TextAlignmentOptions.MidlineLeft, null, () => { TriggerPlayerSpecSheetPopUp(ScorerKeys, index); }, false));
                    CellContent.Add(new CustomCellContent(Kickers[ScorerKeys[i]].ToString(), PointsWidth, TextAlignmentOptions.MidlineRight, null, null, false));

                    Data.Add(i, new CustomPageCellSettings(CellContent, false, true, false, true));

                    if (i % 2 != 0)
                    {
                        Data[i].CellColor = CellGray;
                    }

                    if (ScorerKeys[i].CurrentClub == userClub)
                    {
                        Data[i].CellColor = GreenBackground;
                    }
                }
            }
        }

        window.EntryLib = Data;
        window.DisplayEntries();
    }

    /// <summary>
    /// Lists the club's A youth kickers grouped by Position, oldest first within a position, with
    /// strength, talent and age.
    /// </summary>
    private void DataCollectAYouthKickers()
    {
        int PositionWidth = 100;
        int StrengthWidth = 85;
        int KickerNameWidth = 350;
        int TalentWidth = 85;
        int LastColumnWidth = 115;

        CustomPageView window = SpawnCustomWindow(CustomWindows.AYouthKickers);
        Dictionary<int, CustomPageCellSettings> Data = new Dictionary<int, CustomPageCellSettings>();

        // -- Prepare Data --
        List<Kicker> Kickers = GameManager.Instance.GetClubOfCurrentUser().YouthKickersA.OrderBy((x) => x.Position).ThenByDescending((x) => x.Age).ToList();

        window.PageTitle.text = GetLocaFromWord("YouthKickers");

        // -- Create Topic Header --
        List<CustomCellContent> CellContent = new List<CustomCellContent>();
        CellContent.Add(new CustomCellContent(GetLocaFromTokens("MainPosition"), PositionWidth, TextAlignmentOptions.MidlineLeft, null, null, true, GetLocaFromWord("MainPosition")));
        CellContent.Add(new CustomCellContent(GetLocaFromTokens("Strength"), StrengthWidth, TextAlignmentOptions.MidlineLeft, null, null, true, GetLocaFromWord("Strength")));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Name"), KickerNameWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Talent"), TalentWidth, TextAlignmentOptions.MidlineLeft, null, null, true, GetLocaFromWord("Talent")));

        CellContent.Add(new CustomCellContent(GetLocaFromWord("Age"), LastColumnWidth, TextAlignmentOptions.MidlineRight, null, null, true));

        Data.Add(-1, new CustomPageCellSettings(CellContent, false, true, false, true));

        // -- Create Visualization --
        for (int i = 0; i < Kickers.Count; i++)
        {
            CellContent = new List<CustomCellContent>();
            CellContent.Add(new CustomCellContent(LocalizationEnumExtensions.GetLocalizationKey(Kickers[i].Position).GetLocalizedText(), PositionWidth, TextAlignmentOptions.MidlineLeft, null, null, false));

            CellContent.Add(new CustomCellContent(Kickers[i].GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength), StrengthWidth, TextAlignmentOptions.MidlineLeft, null, null, false));

            // Youth names carry no click action, unlike the squad windows.
            CellContent.Add(new CustomCellContent(Kickers[i].LastName + ", " + Kickers[i].FirstName, KickerNameWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
            CellContent.Add(new CustomCellContent(Kickers[i].Talent.ToString(), TalentWidth, TextAlignmentOptions.Midline, null, null, false));

            CellContent.Add(new CustomCellContent(Kickers[i].Age.ToString(), LastColumnWidth, TextAlignmentOptions.MidlineRight, null, null, false));

            Data.Add(i, new CustomPageCellSettings(CellContent, false, true, false, true));

            if (i % 2 != 0)
            {
                Data[i].CellColor = CellGray;
            }
        }

        window.EntryLib = Data;
        window.DisplayEntries();
    }

    /// <summary>
    /// Lists the 100 clubs with the highest reputation, with rank, league and reputation value, and
    /// the user's club marked green.
    /// </summary>
    private void DataCollectReputation()
    {
        int RankColWidth = 100;
        int ClubNameWidth = 310;
        int PosWidth = 180;
        int ReputationWidth = 155;

        CustomPageView window = SpawnCustomWindow(CustomWindows.ReputationRanking);
        Dictionary<int, CustomPageCellSettings> Data = new Dictionary<int, CustomPageCellSettings>();
        Dictionary<Club, decimal> ranking = reputationManager.GetReputationRanking();

        window.PageTitle.text = GetLocaFromWord("ReputationRanking");

        List<CustomCellContent> CellContent = new List<CustomCellContent>();
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Rank"), RankColWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Name"), ClubNameWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("League"), PosWidth, TextAlignmentOptions.MidlineLeft, null, null, true));
        CellContent.Add(new CustomCellContent(GetLocaFromWord("Reputation"), ReputationWidth, TextAlignmentOptions.MidlineRight, null, null, true));

        Data.Add(-1, new CustomPageCellSettings(CellContent, false, true, false, true));

        // Sorts by reputation descending and keeps the first 100 clubs; their values are looked up
        // again from the ranking dictionary below.
        List<Club> RankingKeys = ranking.OrderByDescending(entry => entry.Value).Take(100).Select(x => x.Key).ToList();

        for (int i = 0; i < RankingKeys.Count; i++)
        {
            int index = i;

            CellContent = new List<CustomCellContent>();

            CellContent.Add(new CustomCellContent((i + 1).ToString() + ".", RankColWidth, TextAlignmentOptions.MidlineLeft, null, null, false));
            CellContent.Add(new CustomCellContent(RankingKeys[i].Name, ClubNameWidth, TextAlignmentOptions.MidlineLeft, null, () => { TriggerClubSpecSheetPopup(RankingKeys[index]); }, false));
            // League text is built as in the manager card, e.g. a league type of value 3 reads as
            // "3. League".
            CellContent.Add(new CustomCellContent(((int)RankingKeys[i].CurrentLeague.Type).ToString() + ". " + GetLocaFromWord("League"), PosWidth, TextAlignmentOptions.MidlineLeft, null, null, false));

            // N0 formats with group separators and no decimals in the current culture, e.g.
            // 12345.6 becomes "12,346" under en-US.
            CellContent.Add(new CustomCellContent(ranking[RankingKeys[i]].ToString("N0"), ReputationWidth, TextAlignmentOptions.MidlineRight, null, null, false));

            Data.Add(i, new CustomPageCellSettings(CellContent, false, true, false, true));

            if (i % 2 != 0)
            {
                Data[i].CellColor = CellGray;
            }

            if (RankingKeys[i] == userClub)
            {
                Data[i].CellColor = GreenBackground;
            }
        }

        window.EntryLib = Data;
        window.DisplayEntries();
    }

    #endregion

    /// <summary>
    /// Saving on destroy keeps the open window kinds for the next visit; SaveMyPageSettings leaves
    /// the saved list alone when no window is open.
    /// </summary>
    private void OnDestroy()
    {
        SaveMyPageSettings();
    }

    /// <summary>
    /// Maps the four position groups to one-letter abbreviations; any other value falls through and
    /// returns null.
    /// </summary>
    private string GetClusterAbbreviation(Kicker.Positions pos)
    {
        switch (pos)
        {
            case Kicker.Positions.Defense:
                return "A";
            case Kicker.Positions.Midfield:
                return "M";
            case Kicker.Positions.Forward:
                return "S";
            case Kicker.Positions.Goalkeeper:
                return "T";
        }

        return null;
    }
}
