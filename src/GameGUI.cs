/*
 * Drives the main in-game HUD for the user's club: the header texts, the next-match panel, the
 * league table, the Next and Start Match Day buttons, the week-cycle overlay and the manager
 * office. Each main navigation button runs a per-view queue of actions inside a fading coroutine.
 * Other code appends steps to a view's queue with EnqBtnAction and then invokes that view's
 * button, so the extra steps run after the base state switch. Awake must run before Start, because
 * Start's queue and button wiring rely on the queue dictionary created in Awake. Update polls game
 * state every frame. It refreshes cached texts when SetDirty or Invalidate raise a flag, and it
 * re-enables Next once no turn, match, navigation or database work is pending.
 */
using StateMachines;
using StateMachines.GameMenuStates;
using StateMachines.GameMenuStates.MatchDayStates;
using StateMachines.GameMenuStates.MatchDayStates.EndScreenStates;
using StateMachines.GameMenuStates.TeamViewStates.LineUpStates;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using GameMenuStates = StateMachines.GameMenuStates;
using EndScreenStates = StateMachines.GameMenuStates.MatchDayStates.EndScreenStates;

public class GameGUI : MonoBehaviour
{
    [Header("Hidable References For PreseasonView")]
    public CanvasGroup MainMenuCanvasGroup;

    public CanvasGroup TopMenuCanvasGroup;
    public CanvasGroup RightInformationCanvasGroup;
    public GameObject RightColumnBackground;
    public GameObject RightColumnPreseason;
    public GameObject LeftColumnBackground;
    public Image ManagerImage;

    [Header("GameGUI References")]
    public CanvasGroup LeftPanelTextCanvasGroup;

    public GameObject WeekRoutine;
    public GameObject WeeklyScheduleBtn;
    public GameObject PalinoTip;
    public TextMeshProUGUI TxtTrainerName, DateText, TxtNGClubA, TxtNGClubB;
    public UIHoverToolTip logosToolTipComponent;
    public TextMeshProUGUI TxtNGClubAPosition, TxtNGClubBPosition;
    public TextMeshProUGUI TxtNGDate, TxtNGAdditionalData, TxtNGLeagueLevel;
    public TextMeshProUGUI TxtAccountBalance, TxtClubName, TxtTablePointsHeader, TxtDaysUntilNextGame;
    public MainNavigationControl NavigationControl;
    public SubMenuButtonControl SubMenuControl;
    public Button BtnOffice,
        BtnHome,
        BtnTeam,
        BtnTransfer,
        BtnClub,
        BtnStadium,
        BtnFinances,
        BtnCareer,
        BtnStatistics,
        BtnOptions,
        BtnNationalTeam,
        BtnQuit,
        BtnNextTurn,
        BtnWeekCycleGoToOffice,
        BtnStopWeekRoutine,
        BtnStartMatchDay,
        BtnLineUpView;

    public GameObject LeftColumn, BottomRow, LeagueTableCell;
    public Transform LeagueContainer;
    public ScrollRect leagueScrollView;
    public Button UpArrows, DownArrows;
    public Transform SubNavAnchor, MiddleAnchor;

    [Header("Crests")]
    public Image CrestLeftSide;

    public ClubLogoWithRanking CrestAway, CrestHome;
    public GameObject logos;

    [Header("CrestButtons")]
    public Button BtnUserClubCrest;

    public Button BtnHomeClubCrest;
    public Button BtnAwayClubCrest;

    /// <summary>
    /// Cached in Start from GameManager.Instance; Update and most methods read it, so they assume
    /// Start has already run.
    /// </summary>
    private GameManager gameManager;
    private NextMatchDataHelper nextMatch;
    /// <summary>
    /// Row objects spawned by the last UpdateLeagueTable call; each rebuild destroys and clears
    /// them before spawning new ones.
    /// </summary>
    private List<GameObject> LeagueElements = new List<GameObject>();
    /// <summary>
    /// currentDateID holds the calendar day last seen by SetStaticTexts; lastcurrentDateID starts
    /// at -1 so that the first call always counts as a new date.
    /// </summary>
    private int currentDateID, lastcurrentDateID = -1;
    /// <summary>
    /// When set, the next Update with a calendar and finances rebuilds the dynamic texts and the
    /// league table once, then clears the flag.
    /// </summary>
    private bool updateOnce;
    private UserSettings userSettings;
    /// <summary>
    /// Consumed by Update: when raised, the next frame checks whether today is the next match day
    /// and, if so, swaps Next for Start Match Day.
    /// </summary>
    public bool Invalidated { get; private set; }

    [Header("Controls")]
    public bool isNavigationInProcess;

    public bool isNextAnimationInProgress;
    /// <summary>
    /// TriggerMachine shifts MachineToTrigger into LastTriggeredMachine; MyCoroutine fades the main
    /// canvas only when the two differ.
    /// </summary>
    public SMID LastTriggeredMachine, MachineToTrigger;
    /// <summary>
    /// Set on every Next click before the turn checks run; nothing in this class clears it.
    /// </summary>
    public bool hasClickedNext;

    public GameObject PallinoWorkaround, PallinoLeftWorkaround;
    public PallinoAnimation PalinoAnimation;

    public Canvas CanvasBtnNext;

    /// <summary>
    /// One FIFO queue of actions per navigable view, keyed through StatemachineIDComparer; each
    /// entry's button runs its whole queue when clicked.
    /// </summary>
    private Dictionary<SMID, Queue<Action>> ButtonActionQueues { get; set; }

    /// <summary>
    /// Cleared on each accepted Next click.
    /// </summary>
    public bool TriggerWeekCycleOfficeButtonOnce = false;
    private MatchDayGUIProcessor matchDayGuiProcessor;

    /// <summary>
    /// One-shot request read by PreseasonActiveCheck: when true, the next frame rearranges the HUD
    /// for the current screen and then clears it.
    /// </summary>
    public bool ShouldHUDCanvasGroupsBeAdjusted;

    private void Awake()
    {
        // Raised at once so the first Update checks whether today is a match day.
        Invalidate();
        // Registers this instance on the GameGUIProcessor owner; other code, including this
        // class's own lambdas, reaches the HUD through that GUIRef.
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef = this;
        matchDayGuiProcessor = SMUtils.Select<MatchDayGUIProcessor>().Owner;
        // The queues must exist before Start calls ResetButtonQueues and ActivateButtons.
        SetupActionQueues();
    }

    // Use this for initialization
    private void Start()
    {
        // Forces a full text and league table refresh in the first Update that has a calendar and
        // finances.
        updateOnce = true;
        userSettings = GameManager.Instance.GetCurrentUser().userSettings;
        WeeklyScheduleBtn.gameObject.SetActive(false);
        gameManager = GameManager.Instance;
        nextMatch = gameManager.NextMatchHelper;
        var tProc = SMUtils.Select<TurnProcessor>().Owner;
        var gProc = SMUtils.Select<GameGUIProcessor>().Owner;
        // Keeps the manager office active but invisible until loading completes; see
        // InitializeManagerOffice.
        this.StartCoroutine<int>(InitializeManagerOffice());

        SetupNextButton(gProc, tProc);

        SetupGoToOfficeButton();

        SetupGoToLineUpviewButton();

        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(GameManager.Instance.GetClubOfCurrentUser(), BtnUserClubCrest);

        // Builds NavigationControl.Navigation, which ActivateButtons and FillActionQueue index by
        // SMID, so it has to come before them.
        ButtonSetup();

        // Fills every view's queue with its base state switch and button highlight, then
        // ActivateButtons hooks each nav button to run its queue.
        ResetButtonQueues();
        ActivateButtons();

        UpdateLeagueTable();

        // The Next button's canvas sorts on its own on the Foreground layer with order 5, so it
        // draws above canvases on that layer with lower orders.
        CanvasBtnNext.overrideSorting = true;
        CanvasBtnNext.sortingLayerName = "Foreground";
        CanvasBtnNext.sortingOrder = 5;

        // Shows the current coach's portrait, looked up by the coach's icon ID.
        ManagerImage.overrideSprite = SettingsService.Instance.StaffPicUtils.GetManagerSprite(gameManager.GetCoachOfCurrentUser().iconID);
        PalinoAnimation.StartPlayingRandomAnimations(30f);
    }

    // Update is called once per frame
    private void Update()
    {
        // Acts only when ShouldHUDCanvasGroupsBeAdjusted was raised, so most frames skip it.
        PreseasonActiveCheck();
        if (gameManager.Calendar != null && gameManager.Finances != null && TxtAccountBalance != null)
        {
            var club = gameManager.GetClubOfCurrentUser();
            // Recomputes the user club's next match every frame, so nextMatch reflects the current
            // calendar before any text reads it.
            gameManager.NextMatchHelper.SetNextMatch(club);
            // The balance is pushed only when the club has finance data for the current season and
            // the balance text is visible in the hierarchy.
            if (gameManager.Finances != null && club.FinanceData.ContainsKey(gameManager.SeasonCount) && TxtAccountBalance.gameObject.activeInHierarchy)
            {
                TxtAccountBalance.GetComponent<NumberSpinningReelAnimation>().SetNumber(gameManager.Finances.Balance);
            }
            if (updateOnce)
            {
                updateOnce = false;
                UpdateDynamicDataText();
                UpdateLeagueTable();
            }
            // Cheap on most frames: SetStaticTexts only rewrites texts when the calendar day
            // changed.
            SetStaticTexts();
        }

        // A right mouse button release tries to open the manager office, subject to the same
        // checks as the office button.
        if (Input.GetKeyUp(KeyCode.Mouse1))
        {
            TryToOpenOffice();
        }

        // Next is re-enabled here once nothing is busy; the Next click handler disables it, and
        // this check is what turns it back on.
        if (!isNextAnimationInProgress
            && !isNavigationInProcess
            && !gameManager.TurnEventMgr.TurnInProcess
            && !matchDayGuiProcessor.IsMatchInProgress
            && !gameManager.Database.IsPendingForQueries()
            && !gameManager.Database.HasPendingDBQueries())
        {
            BtnNextTurn.interactable = true;
        }

        if (Invalidated)
        {
            Invalidated = false;
            // A null next match day means none is scheduled, so the buttons stay unchanged.
            if (nextMatch.GetNextMatchDay() != null && nextMatch.GetNextMatchDay() == gameManager.Calendar.Today)
            {
                SetupButtonsForNextDayMatchDayStart();
            }
        }
    }

    public void SetDirty()
    {
        // Same effect as UpdateFrameOnClubChange: the next qualifying Update rebuilds dynamic
        // texts and the league table.
        updateOnce = true;
    }

    public void Invalidate()
    {
        Invalidated = true;
    }

    /// <summary>
    /// toggle true means the week routine is running: Next is hidden, Stop is shown, and every
    /// button in the left column and bottom row is disabled.
    /// </summary>
    public void ToggleGUIForWeekRoutine(bool toggle)
    {
        BtnNextTurn.gameObject.SetActive(!toggle);
        BtnStopWeekRoutine.gameObject.SetActive(toggle);
        BtnStopWeekRoutine.interactable = toggle;

        // On a match day whose match data for the next pairing is not ready yet, the line-up
        // button replaces the office button whatever the toggle is.
        if (GameManager.Instance.TurnEventMgr.CheckForMatch(GameManager.Instance.Calendar.GetCurrentDate())
            && !GameManager.Instance.MatchMgr.IsMatchDataForNextPairingUIAvailable)
        {
            BtnLineUpView.gameObject.SetActive(true);
            BtnWeekCycleGoToOffice.gameObject.SetActive(false);
            BtnWeekCycleGoToOffice.interactable = false;
        }
        else
        {
            BtnWeekCycleGoToOffice.gameObject.SetActive(!toggle);
            BtnWeekCycleGoToOffice.interactable = !toggle;
        }

        foreach (var button in LeftColumn.GetComponentsInChildren<Button>())
        {
            button.interactable = !toggle;
        }
        foreach (var button in BottomRow.GetComponentsInChildren<Button>())
        {
            button.interactable = !toggle;
        }
    }

    public void SetupButtonsForNextDayMatchDayStart()
    {
        SetMatchDayStartAndNextButtonActiveState(false, true);
        // With the developer override active, the Next button is clicked automatically from a
        // coroutine.
        if (DevOptions.OverrideAutomatedWeekRoutine)
        {
            this.StartCoroutine<int>(DevOptions.ClickNextButton());
        }
    }

    private void InitStartMatchDayButton()
    {
        // Start Match Day first closes the week cycle, then decides between auto-filling the
        // lineup, asking the user, or validating the lineup as it stands.
        BtnStartMatchDay.onClick.AddListener(() =>
        {
            var formation = GameManager.Instance.GetCoachOfCurrentUser().PlayStyle.SelectedLineUp;

            HideWeekCycle();

            // Only field positions that have a player assigned are counted; empty slots have a
            // null key.
            var fieldKickers = formation.GetAllFieldKickers().Where(x => x.Key != null).Select(x => x.Key).ToList();

            // Counts every non-injured player of the user's club, with no regard to position.
            var availableKickerCount = GameManager.Instance.GetClubOfCurrentUser().Kickers.Where(x => !x.Injured).ToList().Count;

            var lineUpContainsEmptyPositions = formation.HasLineUpEmptyPositions();

            // Filling is offered only when there are empty slots and spare healthy players; for
            // example 9 placed field players with 14 healthy players leads to a fill, while 9
            // placed with 9 healthy goes straight to validation.
            if (lineUpContainsEmptyPositions && fieldKickers.Count < availableKickerCount)
            {
                if (SettingsService.Instance.ActivateAutomaticGameplay)
                {
                    CoTrainerFillUp();
                    // The lineup is read again rather than reusing formation, because
                    // CoTrainerFillUp stores a new lineup through SetSelectedLineUp.
                    LineUpValidation(GameManager.Instance.GetCoachOfCurrentUser().PlayStyle.SelectedLineUp);
                }
                else
                {
                    LineUpFillUpPopupHandlingSetup();
                }
            }
            else
            {

                LineUpValidation(formation);
            }
        });
    }

         /// <summary>
         /// Accepts the lineup only when a goalkeeper is set and IsKickerCountValid passes;
         /// otherwise a popup lets the user start anyway with the lineup marked invalid.
         /// </summary>
         private void LineUpValidation(LineUp lineup)
    {
        bool goalkeeperIsSet = lineup.Goalkeeper.Key != null;
        bool lineupContainsEnoughKickersInTotal = lineup.IsKickerCountValid();

        if (lineupContainsEnoughKickersInTotal && goalkeeperIsSet)
        {
            GameManager.Instance.MatchMgr.IsLineUpValid = true;
            // Field player data is stored before the match starts, and only on the valid path.
            GameManager.Instance.TrainingMgr2.SaveKickerDataBeforeTraining(lineup.GetAllFieldKickers().Select(x => x.Key).ToList());
            StartMatchDay();
        }
        else
        {
            LineUpValidationPopUpHandlingSetup(goalkeeperIsSet);
        }
    }

    private void InitWeekRoutineButton()
    {
        // Stop only sets HaltButtonWasHit while a turn is running and the flag is not set yet;
        // clicks at other times do nothing.
        BtnStopWeekRoutine.onClick.AddListener(() =>
        {
            if (gameManager.TurnEventMgr.TurnInProcess && !gameManager.TurnEventMgr.HaltButtonWasHit)
            {
                gameManager.TurnEventMgr.HaltButtonWasHit = true;
            }
        });
    }
    /// <summary>
    /// Opens the match view, selects its Match sub-menu entry without a button click, then shows
    /// Next again in place of Start Match Day.
    /// </summary>
    private void StartMatchDay()
    {
        var stateMachine = SMUtils.Select<GameGUIProcessor>();
        // Leaves the current state and enters the match view; nothing happens if the match view
        // is already shown.
        StateControl.Switch(stateMachine, GameMenuStates.ShowMatchView.Instance);
        stateMachine.Owner.GUIRef.SubMenuControl.TriggerStateWithoutButton(StateIDs.Match);
        SetMatchDayStartAndNextButtonActiveState(true, false);
    }

    /// <summary>
    /// Sets the two buttons independently; the callers pass opposite values so that only one of the
    /// two is visible.
    /// </summary>
    private void SetMatchDayStartAndNextButtonActiveState(bool nextBtnActive, bool startMatchDayBtnActive)
    {
        BtnStartMatchDay.gameObject.SetActive(startMatchDayBtnActive);
        BtnNextTurn.gameObject.SetActive(nextBtnActive);
    }

    private void LineUpValidationPopUpHandlingSetup(bool IsGoalkeeperSet)
    {
        var invalidLineup = SettingsService.GetLocalizedWord("InvalidLineup");

        // If the goalkeeper is missing, that message is shown even when the player count is also
        // too low.
        var popUpText = IsGoalkeeperSet
            ? SettingsService.GetLocalizedText("MatchDayLineup_NotEnoughPlayersPopUpMessage", LocalizationManager.Category.Phrases)
            : SettingsService.GetLocalizedText("MatchDayLineup_NoGoalKeeperPopUpMessage", LocalizationManager.Category.Phrases);

        // Confirming starts the match with IsLineUpValid false; cancelling closes the popup and
        // leaves the user where they are.
        Action positiveAction = () => { GameManager.Instance.MatchMgr.IsLineUpValid = false; StartMatchDay(); };
        Action negativeAction = () => { };

        GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(invalidLineup, popUpText, positiveAction, negativeAction,
            PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
    }

    private void LineUpFillUpPopupHandlingSetup()
    {
        var warning = SettingsService.GetLocalizedText("Warning", LocalizationManager.Category.Words);

        var popUpText = SettingsService.GetLocalizedText("LineUpFillUp", LocalizationManager.Category.Phrases);

        // Accepting lets the co-trainer fill the lineup, then validates the lineup that is now
        // stored on the coach.
        Action positiveAction = () => { CoTrainerFillUp(); LineUpValidation(GameManager.Instance.GetCoachOfCurrentUser().PlayStyle.SelectedLineUp); };
        Action negativeAction = () =>
        {
            // Declining sends the user to the line-up screen: the switch to ShowLineUp is queued
            // on TeamView and runs after that view's base ShowTeam switch once the Team button is
            // invoked.
            Action action = () =>
             {
                 SMUtils.ReverseSwitchToState<TeamGUIProcessor>(SMUtils.Select<TeamGUIProcessor>(), GameMenuStates.TeamViewStates.ShowLineUp.Instance, StateIDs.Lineup);
             };
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.EnqBtnAction(SMID.TeamView, action);
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.TeamView].onClick.Invoke();
        };

        GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(warning, popUpText, positiveAction, negativeAction,
            PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
    }

    private void CoTrainerFillUp()
    {
        // These three states together mean the line-up squad screen is open, which can hold edits
        // not yet stored on the coach.
        if (SMUtils.Select<LineUpGUIProcessor>().currentState == GameMenuStates.TeamViewStates.LineUpStates.ShowLineUpSquad.Instance
            && SMUtils.Select<TeamGUIProcessor>().currentState == GameMenuStates.TeamViewStates.ShowLineUp.Instance
            && SMUtils.Select<GameGUIProcessor>().currentState == GameMenuStates.ShowTeam.Instance)
        {
            // Stores the open screen's edits first so the fill starts from them, then sets
            // SkipSaving on that state.
            GameMenuStates.TeamViewStates.LineUpStates.ShowLineUpSquad.Instance.SaveLineUpFromState();
            GameMenuStates.TeamViewStates.LineUpStates.ShowLineUpSquad.Instance.SkipSaving = true;
        }

        // FillLineUpWithBestRest gets the current lineup and all club players; its result replaces
        // the coach's selected lineup.
        var fittingLineup = Utils.LineUpHelper.FillLineUpWithBestRest(
        GameManager.Instance.GetCoachOfCurrentUser().PlayStyle.SelectedLineUp,
        GameManager.Instance.GetClubOfCurrentUser().Kickers);

        GameManager.Instance.GetCoachOfCurrentUser().PlayStyle.SetSelectedLineUp(fittingLineup);
    }

    public void ReloadLocalizedText()
    {
        // Disabling and re-enabling each LocalizedText component runs its OnDisable and OnEnable
        // again, then the texts set from code are rebuilt for the new language.
        foreach (var localizedText in gameObject.GetComponentsInChildren<LocalizedText>())
        {
            var behaviour = (Behaviour)localizedText;
            behaviour.enabled = false;
            behaviour.enabled = true;
        }
        UpdateDynamicDataText();
        SetStaticTexts();
        UpdateLeagueTable();
        SubMenuControl.ReloadLocalizedTextForButtons();
    }

    public void UpdateFrameOnClubChange()
    {
        updateOnce = true;
    }

    /// <summary>
    /// Rebuilds the whole league table for the user's current league: old rows are destroyed and
    /// one row is spawned per ranked club, top to bottom.
    /// </summary>
    public void UpdateLeagueTable()
    {
        var userClub = gameManager.GetClubOfCurrentUser();
        var currentLeague = userClub.CurrentLeague;
        var clubs = currentLeague.GetRankedClubs();
        // The user's next opponent; its row is drawn in the enemy colour.
        var currClub = gameManager.NextMatchHelper.GetNextEnemyForClub(userClub);

        var tableCellRect = new RectTransform();

        foreach (var element in LeagueElements)
        {
            Destroy(element);
        }
        LeagueElements.Clear();

        LeagueTableCell tableCell = null;
        for (int i = 0; i < clubs.Count; ++i)
        {
            var club = clubs[i];
            var tableCellObject = GUIUtilities.SpawnGUI(LeagueTableCell, true, LeagueContainer);
            tableCell = tableCellObject.GetComponent<LeagueTableCell>();
            tableCellObject.GetComponent<Image>().enabled = true;
            // Rows alternate backgrounds by index: even indexes (1st, 3rd, ...) use
            // AlternateGreyOne and odd ones use AlternateGreyTwo.
            tableCellObject.GetComponent<Image>().color = (i % 2 != 0) ? GameDesignData.Colors.GuiBase.AlternateGreyTwo : GameDesignData.Colors.GuiBase.AlternateGreyOne;
            tableCell.Marker.color = new Color(0, 0, 0, 0);

            foreach (var text in tableCellObject.GetComponentsInChildren<TextMeshProUGUI>())
            {
                text.color = new Color(0.38f, 0.38f, 0.38f, 1);
            }

            // Position is the zero-based rank plus one with a trailing dot, so index 0 shows "1.".
            tableCell.ClubPosition.text = (i + 1) + ".";
            tableCell.ClubName.text = club.Name;
            tableCell.ClubLeaguePoints.text = currentLeague.LatestStatistics.GetStandings(club).Points.ToString();
            tableCell.ClubGoals.text = currentLeague.LatestStatistics.GetStandings(club).GoalsFor + " : " + currentLeague.LatestStatistics.GetStandings(club).GoalsAgainst;
            // The opponent check comes first, so a row gets at most one of the two highlights.
            if (club == currClub)
            {
                tableCellObject.GetComponent<Image>().enabled = true;
                tableCell.ClubName.fontStyle |= FontStyles.Bold;
                tableCell.ClubName.color = GUIUtilities.GetEnemyOrUserColor(true);
                tableCell.ClubLeaguePoints.color = GUIUtilities.GetEnemyOrUserColor(true);
                tableCell.ClubGoals.color = GUIUtilities.GetEnemyOrUserColor(true);
                tableCell.ClubPosition.color = GUIUtilities.GetEnemyOrUserColor(true);
            }
            else if (club == userClub)
            {
                var positionText = SettingsService.GetLocalizedText("Position", LocalizationManager.Category.Words);
                tableCellObject.GetComponent<Image>().enabled = true;
                tableCell.ClubName.fontStyle |= FontStyles.Bold;
                tableCell.ClubName.color = GUIUtilities.GetEnemyOrUserColor(false);
                tableCell.ClubLeaguePoints.color = GUIUtilities.GetEnemyOrUserColor(false);
                tableCell.ClubGoals.color = GUIUtilities.GetEnemyOrUserColor(false);
                tableCell.ClubPosition.color = GUIUtilities.GetEnemyOrUserColor(false);
                tableCellRect = tableCellObject.GetComponent<RectTransform>();
                var currentClubLeagueText = SettingsService.GetLocalizedText(gameManager.GetClubOfCurrentUser().CurrentLeague.GetLeagueID().ToString(), LocalizationManager.Category.Words);
            }

            // Overwrites the transparent marker set above with the qualification colour for this
            // league and rank index.
            tableCell.Marker.color = GameDesignData.Colors.GuiBase.GetQualificationColor(currentLeague, i);

            // Each row acts as a button that opens that club's spec sheet.
            GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(club, tableCellObject.GetComponent<Button>());

            LeagueElements.Add(tableCellObject);
        }

        // The listener is removed before it may be added again, so the scrollbar never calls
        // HandleScrollArrows more than once per change.
        leagueScrollView.verticalScrollbar.onValueChanged.RemoveListener(HandleScrollArrows);

        // Arrows are used only when the scrollbar is smaller than the track, meaning the rows
        // overflow the view, and the table has more than 18 rows.
        if (leagueScrollView.verticalScrollbar.size < 1f && LeagueElements.Count > 18)
        {
            HandleScrollArrows(leagueScrollView.verticalScrollbar.value);
            leagueScrollView.verticalScrollbar.onValueChanged.AddListener(HandleScrollArrows);
            UpArrows.onClick.AddListener(ClickUp);
            DownArrows.onClick.AddListener(ClickDown);
        }
        else
        {
            // Null hides both arrows.
            HandleScrollArrows(null);
        }
    }

    /// <summary>
    /// Jumps straight to the bottom of the table; both the scroll rect and its scrollbar are set so
    /// they agree at once.
    /// </summary>
    private void ClickDown()
    {
        leagueScrollView.verticalNormalizedPosition = 0;
        leagueScrollView.verticalScrollbar.value = 0;
    }

    /// <summary>
    /// Jumps straight to the top of the table, keeping the scrollbar value in step.
    /// </summary>
    private void ClickUp()
    {
        leagueScrollView.verticalNormalizedPosition = 1;
        leagueScrollView.verticalScrollbar.value = 1;
    }

    ///The parameter, val, is just here to be able to use listeners. Doesn't matter what it is.
    private void HandleScrollArrows(float val)
    {
        HandleScrollArrows(new float?(val));
    }

    /// <summary>
    /// Picks the arrows from the vertical scrollbar value, where 1 is the top: at 0.995 only the
    /// down arrow shows, at 0.005 only the up arrow, at 0.5 both.
    /// </summary>
    private void HandleScrollArrows(float? scrollbarPos)
    {
        ///scrollbarPos == null is intended to be an "isn't in use" confirmation.
        if (scrollbarPos == null)
        {
            UpArrows.gameObject.SetActive(false);
            DownArrows.gameObject.SetActive(false);
        }
        else if (scrollbarPos >= .99f)
        {
            UpArrows.gameObject.SetActive(false);
            DownArrows.gameObject.SetActive(true);
        }
        else if (scrollbarPos <= .01f)
        {
            UpArrows.gameObject.SetActive(true);
            DownArrows.gameObject.SetActive(false);
        }
        else
        {
            UpArrows.gameObject.SetActive(true);
            DownArrows.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Runs from Start: the manager UI is switched on behind other cameras with its office
    /// invisible and unclickable, and is switched off again once loading has completed.
    /// </summary>
    private IEnumerator InitializeManagerOffice()
    {
        var managerUI = GUIManager.Instance.RefLib.ManagerUI;
        var cam = managerUI.GetComponentInChildren<Camera>();
        float InitialDepth = cam.depth;
        // A depth of -2 makes this camera render before cameras with higher depth, so others draw
        // over it while it is active.
        cam.depth = -2f;

        managerUI.SetActive(true);
        var currentOffice = managerUI.GetComponent<ManagerOfficeSelector>().GetActiveOffice();
        var canvasGroup = currentOffice.GetComponent<CanvasGroup>();
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.alpha = 0;

        // Polled once per frame at end of frame until GameManager reports loading complete.
        while (!gameManager.LoadingCompleted)
        {
            yield return new WaitForEndOfFrame();
        }

        managerUI.SetActive(false);

        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        canvasGroup.alpha = 1;
        // The camera gets back the depth it had before, so later office openings render as usual.
        cam.depth = InitialDepth;
    }

    private void SetupNextButton(GameGUIProcessor gProc, TurnProcessor tProc)
    {
        BtnNextTurn.onClick.AddListener(() =>
        {
            // The animation plays on every click, even when the turn does not start.
            PalinoAnimation.PlayButtonNextAnimation();

            hasClickedNext = true;
            // The turn starts only when no navigation or turn is in progress and the match view is
            // not the current state.
            if (!isNavigationInProcess && hasClickedNext && !gameManager.TurnEventMgr.TurnInProcess && gProc.stateMachine.currentState != GameMenuStates.ShowMatchView.Instance)
            {
                // Raised before the navigation to Home; GoToHomeTickerState queues the step that
                // clears it again.
                GameMenuStates.ShowHome.Instance.wasNextButtonHit = true;
                GoToHomeTickerState();
                if (!GUIManager.Instance.RefLib.WeekCycleCanvas.activeInHierarchy)
                {
                    GUIManager.Instance.RefLib.WeekCycleCanvas.SetActive(true);
                }
                // Stays disabled until Update finds no turn, match, navigation or database work
                // pending.
                BtnNextTurn.interactable = false;
                gameManager.TurnEventMgr.OverrideStop = false;
                Debug.Log($"<color=orange>Next Click triggered." + (Time.time * 1000) + " HasClickedNext: " + hasClickedNext + " IsMatchInProgress:" + matchDayGuiProcessor.IsMatchInProgress + " </color>");

                GameManager.Instance.StartDBCollectQueries();
                tProc.ActivateTurnCycle();

                // The week routine runs as its own coroutine; CoroutineExceptionHandling is handed
                // the routine and this component.
                Coroutine<int> weekCycleRoutine = this.StartCoroutine<int>(tProc.StartWeekRoutine());
                CoreUtils.CoroutineExceptionHandling("", weekCycleRoutine, this);

                ShowWeekCycle();
                // Reset on each Next click that starts a turn.
                TriggerWeekCycleOfficeButtonOnce = false;
            }
        });
    }

    private void SetupGoToOfficeButton()
    {
        BtnWeekCycleGoToOffice.onClick.AddListener(() =>
        {
            StartCoroutine(WeekCycleOffice());
        });
    }

    /// <summary>
    /// The week cycle is hidden first because IsOpenOfficeAllowed requires its canvas alpha to be
    /// 0; the office then opens only if the user's StartWeekInManagerOffice option is on.
    /// </summary>
    public IEnumerator WeekCycleOffice()
    {
        HideWeekCycle();
        yield return new WaitForEndOfFrame();
        if (userSettings.WeekRoutineOptions[Enums.Users.Settings.WeekRoutine.StartWeekInManagerOffice])
        {
            TryToOpenOffice();
        }
    }

    private void SetupGoToLineUpviewButton()
    {
        BtnLineUpView.onClick.AddListener(() =>
        {
            HideWeekCycle();
            // The queued action first returns the nested line-up machine to the squad view if it
            // has a state, then moves the team machine to the line-up state.
            var action = new Action(() =>
            {
                if (SMUtils.Select<LineUpGUIProcessor>().currentState != null)
                {
                    SMUtils.ReverseNestedSwitchToState<LineUpGUIProcessor>(SMUtils.Select<LineUpGUIProcessor>(), GameMenuStates.TeamViewStates.LineUpStates.ShowLineUpSquad.Instance,
                     StateIDs.LineUpSquad, SMUtils.Select<LineUpGUIProcessor>().Owner.GUIRef.NestedSubMenuControl);
                }
                SMUtils.ReverseSwitchToState<TeamGUIProcessor>(SMUtils.Select<TeamGUIProcessor>(), GameMenuStates.TeamViewStates.ShowLineUp.Instance, StateIDs.Lineup);
            });
            // Queued on TeamView so it runs after that view's base ShowTeam switch when the Team
            // button is invoked next.
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.EnqBtnAction(SMID.TeamView, action);
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.TeamView].onClick.Invoke();
            BtnLineUpView.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Adds a Next listener that opens the preview-mode popup through the popup stack.
    /// </summary>
    private void SetupNextButtonPreviewMode()
    {
        BtnNextTurn.onClick.AddListener(()
            => GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(
                () => GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.PreviewModeNextButtonPopUp)));
    }

    /// <summary>
    /// Opens the beta-end popup through the popup stack.
    /// </summary>
    private void ShowBetaEndPopUp()
    {
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(
            () => GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.BetaEndPopUp));
    }

    /// <summary>
    /// Goes to Home and then to its ticker state; the second queued step clears wasNextButtonHit
    /// after the ShowHome switch and the ticker switch have run.
    /// </summary>
    private void GoToHomeTickerState()
    {
        Action HomeViewAction = () =>
        {
            SMUtils.ReverseSwitchToState<HomeGUIProcessor>(SMUtils.Select<HomeGUIProcessor>(), GameMenuStates.HomeStates.ShowTicker.Instance, StateIDs.Ticker);
        };
        EnqBtnAction(SMID.HomeView, HomeViewAction);
        EnqBtnAction(SMID.HomeView, () =>
        {
            ShowHome.Instance.wasNextButtonHit = false;
        });
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.HomeView].onClick.Invoke();
    }

    #region StateMachine
    /// <summary>
    /// Example: clicking Home then Team leaves Last=Home and To=Team, so the canvas fades; clicking
    /// Team again gives Team and Team, so it does not.
    /// </summary>
    private void TriggerMachine(SMID current)
    {
        LastTriggeredMachine = MachineToTrigger;
        MachineToTrigger = current;
    }

    private void SetupActionQueues()
    {
        // Only these ten views get a queue; Leave has a navigation button but no queue, so
        // ActivateButtons does not hook it.
        ButtonActionQueues = new Dictionary<SMID, Queue<Action>>(new StatemachineIDComparer());
        ButtonActionQueues.Add(SMID.HomeView, new Queue<Action>());
        ButtonActionQueues.Add(SMID.TeamView, new Queue<Action>());
        ButtonActionQueues.Add(SMID.TransferView, new Queue<Action>());
        ButtonActionQueues.Add(SMID.ClubView, new Queue<Action>());
        ButtonActionQueues.Add(SMID.StadiumView, new Queue<Action>());
        ButtonActionQueues.Add(SMID.FinancesView, new Queue<Action>());
        ButtonActionQueues.Add(SMID.CareerView, new Queue<Action>());
        ButtonActionQueues.Add(SMID.NationalTeamView, new Queue<Action>());
        ButtonActionQueues.Add(SMID.StatisticsView, new Queue<Action>());
        ButtonActionQueues.Add(SMID.OptionView, new Queue<Action>());
    }

    /// <summary>
    /// Each queue first gets its state switch on the main GUI machine, then a step that highlights
    /// that view's navigation button; actions queued later run after both.
    /// </summary>
    private void FillActionQueue()
    {
        var stateMachine = SMUtils.Select<GameGUIProcessor>();
        EnqBtnAction(SMID.HomeView, () => { StateControl.Switch(stateMachine, GameMenuStates.ShowHome.Instance); });
        EnqBtnAction(SMID.TeamView, () => { StateControl.Switch(stateMachine, GameMenuStates.ShowTeam.Instance); });
        EnqBtnAction(SMID.TransferView, () => { StateControl.Switch(stateMachine, GameMenuStates.ShowTransfer.Instance); });
        EnqBtnAction(SMID.ClubView, () => { StateControl.Switch(stateMachine, GameMenuStates.ShowClub.Instance); });
        EnqBtnAction(SMID.StadiumView, () => { StateControl.Switch(stateMachine, GameMenuStates.ShowStadium.Instance); });
        EnqBtnAction(SMID.FinancesView, () => { StateControl.Switch(stateMachine, GameMenuStates.ShowFinances.Instance); });
        EnqBtnAction(SMID.CareerView, () => { StateControl.Switch(stateMachine, GameMenuStates.ShowCareer.Instance); });
        EnqBtnAction(SMID.NationalTeamView, () => { StateControl.Switch(stateMachine, GameMenuStates.ShowNationalTeam.Instance); });
        EnqBtnAction(SMID.StatisticsView, () => { StateControl.Switch(stateMachine, GameMenuStates.ShowStatistics.Instance); });
        EnqBtnAction(SMID.OptionView, () => { StateControl.Switch(stateMachine, GameMenuStates.ShowOptions.Instance); });

        foreach (var Entry in ButtonActionQueues)
        {
            Entry.Value.Enqueue(() =>
            {
                // The loop variable is captured per iteration, so each queue highlights its own
                // button.
                NavigationControl.SetActiveButton(NavigationControl.Navigation[Entry.Key]);
            });
        }
    }

    /// <summary>
    /// Runs once at Start and after each finished navigation, so every queue starts again from its
    /// base actions.
    /// </summary>
    public void ResetButtonQueues()
    {
        foreach (var ActionQueue in ButtonActionQueues.Values)
        {
            ActionQueue.Clear();
        }
        FillActionQueue();
    }

    public void ActivateButtons()
    {
        foreach (var Entry in ButtonActionQueues)
        {
            SetWrapperMethod(Entry.Key);
        }
    }

    /// <summary>
    /// Adds a listener each time it is called; ActivateButtons calls it once per view from Start.
    /// </summary>
    public void SetWrapperMethod(SMID stateMachineID)
    {
        NavigationControl.Navigation[stateMachineID].onClick.AddListener(() => Wrapper(ButtonActionQueues[stateMachineID], stateMachineID));
    }

    /// <summary>
    /// Actions passed in while a navigation is running are dropped, not kept for later.
    /// </summary>
    public void EnqBtnAction(SMID stateMachineID, Action s)
    {
        if (!isNavigationInProcess)
        {
            ButtonActionQueues[stateMachineID].Enqueue(s);
        }
    }

    /// <summary>
    /// TriggerMachine runs before any check, so a click that is ignored because a navigation is
    /// running still shifts LastTriggeredMachine and MachineToTrigger.
    /// </summary>
    public void Wrapper(Queue<Action> ActionQueue, SMID triggered)
    {
        Debug.Log($"<color=yellow>GameGUI: Menu " + triggered.ToString() + " triggered.</color>");
        TriggerMachine(triggered);
        if (gameManager.LoadingCompleted)
        {
            if (!isNavigationInProcess)
            {
                isNavigationInProcess = true;
                StartCoroutine(MyCoroutine(ActionQueue));
            }
        }
        else
        {
            // Before loading completes, the actions run at once with no fades and the queue is
            // emptied.
            foreach (var Action in ActionQueue)
            {
                Action.Invoke();
            }
            ActionQueue.Clear();
        }
    }

    /// <summary>
    /// The fade out and fade in are used only when the view changes; between them every queued
    /// action runs, and afterwards the flag is cleared and the queues refilled.
    /// </summary>
    private IEnumerator MyCoroutine(Queue<Action> ActionQueue)
    {
        if (LastTriggeredMachine != MachineToTrigger)
        {
            var fadeOut = this.StartCoroutine<int>(GUIManager.Instance.MainCanvasAnim.FadeOutMainCanvas(GUIManager.Instance.MainCanvasAnim.SelectDirection(LastTriggeredMachine, MachineToTrigger)));
            yield return fadeOut.coroutine;
        }

        StopWatchHelper swatch = new StopWatchHelper();
        swatch.StartStopwatch();

        var helperCoroutine = this.StartCoroutine<int>(HelperRoutine(ActionQueue));
        yield return helperCoroutine.coroutine;

        // Times the queued actions only; the result is not used here.
        swatch.ReturnTotalMiliseconds();
        yield return new WaitForEndOfFrame();

        if (LastTriggeredMachine != MachineToTrigger)
        {
            var fadeIn = this.StartCoroutine<int>(GUIManager.Instance.MainCanvasAnim.FadeInMainCanvas(GUIManager.Instance.MainCanvasAnim.SelectDirection(LastTriggeredMachine, MachineToTrigger)));
            SettingsService.SoundMgr.PlayTransitionWoosh();
            yield return fadeIn.coroutine;
        }

        isNavigationInProcess = false;
        ResetButtonQueues();
    }

    /// <summary>
    /// Runs all queued actions within one frame, in the order they were queued, then yields once.
    /// </summary>
    private IEnumerator HelperRoutine(Queue<Action> ActionQueue)
    {
        foreach (var Action in ActionQueue)
        {
            Action.Invoke();
        }
        yield return null;
    }
    #endregion

    private void ButtonSetup()
    {
        // Home through Quit, in the order they are listed here, becomes NavigationControl's
        // DebugList.
        NavigationControl.DebugList = new List<Button>()
        {
            BtnHome,
            BtnTeam,
            BtnTransfer,
            BtnClub,
            BtnStadium,
            BtnFinances,
            BtnCareer,
            BtnNationalTeam,
            BtnStatistics,
            BtnOptions,
            BtnQuit
        };

        // Maps each view to its navigation button; other methods invoke these buttons through this
        // dictionary to trigger navigation from code.
        NavigationControl.Navigation = new Dictionary<SMID, Button>();
        NavigationControl.Navigation.Add(SMID.HomeView, BtnHome);
        NavigationControl.Navigation.Add(SMID.TeamView, BtnTeam);
        NavigationControl.Navigation.Add(SMID.TransferView, BtnTransfer);
        NavigationControl.Navigation.Add(SMID.ClubView, BtnClub);
        NavigationControl.Navigation.Add(SMID.StadiumView, BtnStadium);
        NavigationControl.Navigation.Add(SMID.FinancesView, BtnFinances);
        NavigationControl.Navigation.Add(SMID.CareerView, BtnCareer);
        NavigationControl.Navigation.Add(SMID.NationalTeamView, BtnNationalTeam);
        NavigationControl.Navigation.Add(SMID.StatisticsView, BtnStatistics);
        NavigationControl.Navigation.Add(SMID.OptionView, BtnOptions);
        NavigationControl.Navigation.Add(SMID.Leave, BtnQuit);
        NavigationControl.UpgradeButtons();

        // Quit opens the quit-game popup through the popup stack instead of leaving at once.
        BtnQuit.onClick.AddListener(() => GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() => GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.QuitGamePopup).GetComponent<QuitGamePopUp>()));

        BtnOffice.onClick.AddListener(() => TryToOpenOffice());

        InitWeekRoutineButton();

        InitStartMatchDayButton();
    }

    /// <summary>
    /// FirstLeague uses the Rich office, SecondLeague Solid, ThirdLeague Minimal, and every other
    /// league falls back to the Home office.
    /// </summary>
    private void SelectOfficeBasedOnLeague()
    {
        var officeSelector = GUIManager.Instance.RefLib.ManagerUI.GetComponent<ManagerOfficeSelector>();
        switch (gameManager.GetClubOfCurrentUser().CurrentLeague.GetLeagueID())
        {
            case RulesStore.LeagueID.FirstLeague:
                officeSelector.SelectOffice(ManagerOfficeSelector.ManagerOfficeID.Rich);
                break;

            case RulesStore.LeagueID.SecondLeague:
                officeSelector.SelectOffice(ManagerOfficeSelector.ManagerOfficeID.Solid);
                break;

            case RulesStore.LeagueID.ThirdLeague:
                officeSelector.SelectOffice(ManagerOfficeSelector.ManagerOfficeID.Minimal);
                break;

            default:
                officeSelector.SelectOffice(ManagerOfficeSelector.ManagerOfficeID.Home);
                break;
        }
    }

    /// <summary>
    /// Rearranges the HUD once per ShouldHUDCanvasGroupsBeAdjusted request: preseason preparation
    /// and the match-day GUI swap in the preseason right column and hide the main, top and right
    /// groups, and announcement or report views also hide the left column.
    /// </summary>
    private void PreseasonActiveCheck()
    {
        if (ShouldHUDCanvasGroupsBeAdjusted)
        {
            if (GUIManager.Instance.MainCanvasAnim.IsPreseasonPreparationActive)
            {
                BtnOffice.gameObject.SetActive(false);

                RightColumnBackground.SetActive(false);
                RightColumnPreseason.SetActive(true);

                HideMainTopAndRightInformation();
                BtnNextTurn.gameObject.SetActive(false);

                LeftColumn.SetActive(true);
                LeftColumnBackground.SetActive(true);
            }
            else if (SMUtils.Select<MatchDayGUIProcessor>().currentState == GameMenuStates.MatchDayStates.MDES_ShowGUI.Instance)
            {
                BtnOffice.gameObject.SetActive(false);

                RightColumnBackground.SetActive(false);
                RightColumnPreseason.SetActive(true);

                HideMainTopAndRightInformation();
                BtnNextTurn.gameObject.SetActive(false);

                // On the cup results end screen the left column is hidden as well.
                if (SMUtils.Select<MatchDayEndScreensGUIProcessor>().currentState == EndScreenStates.MDES_ShowCupResults.Instance)
                {
                    LeftColumn.gameObject.SetActive(false);
                    LeftColumnBackground.gameObject.SetActive(false);
                }
                else
                {
                    LeftColumn.SetActive(true);
                    LeftColumnBackground.SetActive(true);
                }
            }
            else if (SMUtils.Select<MatchDayGUIProcessor>().currentState == GameMenuStates.MatchDayStates.MatchDayAnnouncementView.Instance || SMUtils.Select<MatchDayGUIProcessor>().currentState == GameMenuStates.MatchDayStates.MatchDayReportView.Instance)
            {
                RightColumnPreseason.SetActive(true);
                RightColumnBackground.SetActive(false);
                LeftColumnBackground.gameObject.SetActive(false);
                LeftColumn.SetActive(false);

                HideMainTopAndRightInformation();
                BtnOffice.gameObject.SetActive(false);
                BtnNextTurn.gameObject.SetActive(false);
                BtnStartMatchDay.gameObject.SetActive(false);
            }
            else if (GameManager.Instance.GUIMgr.RefLib.WeekCycleCanvas.GetComponent<CanvasGroup>().alpha == 0f)
            {
                var currentState = SMUtils.Select<GameGUIProcessor>().currentState;
                var match = StateMachines.GameMenuStates.ShowMatchView.Instance;
            }
            ShouldHUDCanvasGroupsBeAdjusted = false;
        }
    }

    /// <summary>
    /// Turns the HUD back on; the expressions below leave the main group at alpha 1 (unless it is
    /// already above 1), interactable and blocking raycasts, and the top and right groups copy it.
    /// </summary>
    public void ResetCanvasGroups()
    {
        Debug.Log("GameGUI Canvas Groups reset.");
        BtnOffice.gameObject.SetActive(true);
        RightColumnBackground.SetActive(true);
        RightColumnPreseason.SetActive(false);
        BtnNextTurn.gameObject.SetActive(true);
        LeftColumn.SetActive(true);
        LeftColumnBackground.SetActive(true);

        MainMenuCanvasGroup.alpha = MainMenuCanvasGroup.alpha <= 1 ? 1 : MainMenuCanvasGroup.alpha;
        MainMenuCanvasGroup.interactable = !MainMenuCanvasGroup.interactable || MainMenuCanvasGroup.interactable;
        MainMenuCanvasGroup.blocksRaycasts = !MainMenuCanvasGroup.blocksRaycasts || MainMenuCanvasGroup.blocksRaycasts;

        TopMenuCanvasGroup.alpha = MainMenuCanvasGroup.alpha;
        TopMenuCanvasGroup.interactable = MainMenuCanvasGroup.interactable;
        TopMenuCanvasGroup.blocksRaycasts = MainMenuCanvasGroup.blocksRaycasts;

        RightInformationCanvasGroup.alpha = MainMenuCanvasGroup.alpha;
        RightInformationCanvasGroup.interactable = MainMenuCanvasGroup.interactable;
        RightInformationCanvasGroup.blocksRaycasts = MainMenuCanvasGroup.blocksRaycasts;
    }

    /// <summary>
    /// Closes the week-cycle overlay, moves Next and Stop back on screen, restores the HUD, then
    /// shows Start Match Day or Next depending on today's match.
    /// </summary>
    public void HideWeekCycle()
    {
        WeeklyScheduleBtn.gameObject.SetActive(false);
        PallinoLeftWorkaround.gameObject.SetActive(false);
        BtnWeekCycleGoToOffice.gameObject.SetActive(false);

        GameManager.Instance.GUIMgr.RefLib.WeekCycleCanvas.GetComponent<CanvasGroup>().alpha = 0f;
        GameManager.Instance.GUIMgr.RefLib.WeekCycleCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
        GameManager.Instance.GUIMgr.RefLib.WeekCycleCanvas.GetComponent<CanvasGroup>().interactable = false;

        // x = 9.8 is the on-screen spot; ShowWeekCycle moves both buttons to x = -3441. Both take
        // their y from the Next button.
        BtnNextTurn.transform.localPosition = new Vector3(9.8f, BtnNextTurn.transform.localPosition.y);
        BtnStopWeekRoutine.transform.localPosition = new Vector3(9.8f, BtnNextTurn.transform.localPosition.y);

        ResetCanvasGroups();

        // Start Match Day replaces Next only when today has a match whose data for the next
        // pairing is not ready yet.
        if (GameManager.Instance.TurnEventMgr.CheckForMatch(GameManager.Instance.Calendar.GetCurrentDate())
        && !GameManager.Instance.MatchMgr.IsMatchDataForNextPairingUIAvailable)
        {
            SetMatchDayStartAndNextButtonActiveState(false, true);
        }
        else
        {
            SetMatchDayStartAndNextButtonActiveState(true, false);
        }

        PalinoTip.GetComponent<CanvasGroup>().alpha = 1f;
    }

    /// <summary>
    /// The expressions below leave alpha at 0 (unless it is already negative), interactable false
    /// and raycasts off; the top and right groups copy the main group.
    /// </summary>
    private void HideMainTopAndRightInformation()
    {
        MainMenuCanvasGroup.alpha = MainMenuCanvasGroup.alpha >= 0 ? 0 : MainMenuCanvasGroup.alpha;
        MainMenuCanvasGroup.interactable = !MainMenuCanvasGroup.interactable && MainMenuCanvasGroup.interactable;
        MainMenuCanvasGroup.blocksRaycasts = !MainMenuCanvasGroup.blocksRaycasts && MainMenuCanvasGroup.blocksRaycasts;

        TopMenuCanvasGroup.alpha = MainMenuCanvasGroup.alpha;
        TopMenuCanvasGroup.interactable = MainMenuCanvasGroup.interactable;
        TopMenuCanvasGroup.blocksRaycasts = MainMenuCanvasGroup.blocksRaycasts;

        RightInformationCanvasGroup.alpha = MainMenuCanvasGroup.alpha;
        RightInformationCanvasGroup.interactable = MainMenuCanvasGroup.interactable;
        RightInformationCanvasGroup.blocksRaycasts = MainMenuCanvasGroup.blocksRaycasts;
    }

    /// <summary>
    /// Shows the week-cycle overlay in place of the columns and HUD, and moves Next and Stop off
    /// screen to x = -3441.
    /// </summary>
    public void ShowWeekCycle()
    {
        WeeklyScheduleBtn.gameObject.SetActive(true);
        PallinoLeftWorkaround.gameObject.SetActive(true);
        RightColumnBackground.SetActive(false);
        LeftColumn.gameObject.SetActive(false);
        LeftColumnBackground.gameObject.SetActive(false);
        HideMainTopAndRightInformation();
        GameManager.Instance.GUIMgr.RefLib.WeekCycleCanvas.GetComponent<CanvasGroup>().alpha = 1f;
        GameManager.Instance.GUIMgr.RefLib.WeekCycleCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
        GameManager.Instance.GUIMgr.RefLib.WeekCycleCanvas.GetComponent<CanvasGroup>().interactable = true;

        BtnNextTurn.transform.localPosition = new Vector3(-3441, BtnNextTurn.transform.localPosition.y);
        BtnStopWeekRoutine.transform.localPosition = new Vector3(-3441, BtnNextTurn.transform.localPosition.y);

        // On Sundays, and on match days, while the Stop button is not active, a button to the
        // office or to the line-up is shown instead of Start Match Day, unless the AutoVisitOffice
        // option is on.
        if ((GameManager.Instance.Calendar.GetCurrentDate().GetDayOfWeek() == DayOfWeek.Sunday)
            && !BtnStopWeekRoutine.gameObject.activeInHierarchy)
        {
            if (!userSettings.WeekRoutineOptions[Enums.Users.Settings.WeekRoutine.AutoVisitOffice])
            {
                BtnWeekCycleGoToOffice.gameObject.SetActive(true);
                BtnStartMatchDay.gameObject.SetActive(false);
            }
        }
        else if (GameManager.Instance.TurnEventMgr.CheckForMatch(GameManager.Instance.Calendar.GetCurrentDate())
            && !BtnStopWeekRoutine.gameObject.activeInHierarchy)
        {
            if (!userSettings.WeekRoutineOptions[Enums.Users.Settings.WeekRoutine.AutoVisitOffice])
            {
                BtnLineUpView.gameObject.SetActive(true);
                BtnStartMatchDay.gameObject.SetActive(false);
            }
        }

        PalinoTip.GetComponent<CanvasGroup>().alpha = 0f;
    }

    /// <summary>
    /// forceOpen skips every IsOpenOfficeAllowed check and logs that the opening was forced.
    /// </summary>
    public void TryToOpenOffice(bool forceOpen = false)
    {
        if (forceOpen || IsOpenOfficeAllowed())
        {
            if (forceOpen)
            {
                Debug.Log("Open Office was forced.");
            }

            OpenOffice();
        }
        else
        {
            Debug.Log("<color=red> GameGUI: Try To Open Office FAILED </color>");
        }
    }

    /// <summary>
    /// The office may open only when nothing is animating, navigating, simulating a turn, running a
    /// match or waiting on database queries, when no preseason screen is registered and no popup is
    /// busy, and when the week cycle is hidden and the match-day machine has no state or has
    /// finished.
    /// </summary>
    public bool IsOpenOfficeAllowed()
    {
        if (!isNextAnimationInProgress
            && !isNavigationInProcess
            && !gameManager.TurnEventMgr.TurnInProcess
            && !matchDayGuiProcessor.IsMatchInProgress
            && !gameManager.Database.IsPendingForQueries()
            && !gameManager.Database.HasPendingDBQueries()
            && SMUtils.Select<PreseasonPreparationProcessor>().Owner.GUIRef == null
            && !GUIManager.Instance.PopUpMgr.IsPopUpManagerBusy()
            && GUIManager.Instance.RefLib.WeekCycleCanvas.GetComponent<CanvasGroup>().alpha == 0f
            && ((SMUtils.Select<MatchDayGUIProcessor>().currentState == null
            || SMUtils.Select<MatchDayGUIProcessor>().currentState == GameMenuStates.MatchDayStates.MatchDayFinished.Instance)))
        {
            return true;
        }

        return false;
    }

    public void OpenOffice()
    {
        // Does nothing if the manager UI is already active.
        if (!GUIManager.Instance.RefLib.ManagerUI.activeInHierarchy)
        {
            GUIManager.Instance.RefLib.ManagerUI.SetActive(true);
            GUIManager.Instance.ManagerOfficeIsOpen = true;

            var canvasGroup = GUIManager.Instance.RefLib.ManagerUI.GetComponent<ManagerOfficeSelector>().GetActiveOffice().GetComponent<CanvasGroup>();
            canvasGroup.alpha = 1f;
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;

            foreach (var spriteRenderer in GUIManager.Instance.RefLib.ManagerUI.GetComponent<ManagerOfficeSelector>().GetSpriteRenderers())
            {
                // Each office sprite keeps its colour but gets full opacity.
                spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1f);
            }

            if (SettingsService.IsPreviewModeOn)
            {
                SelectOfficeBasedOnLeague();
            }
            else
            {
                SelectOfficeBasedOnLeague();
            }
        }
    }

    public void UpdateDynamicDataText()
    {
        // A coach with no first name shows a fixed fallback name instead of first and last name.
        if (gameManager.GetCoachOfCurrentUser().FirstName == "")
        {
            TxtTrainerName.text = "Max Phillip Sergey Heinz Mustermann";
        }
        else
        {
            TxtTrainerName.text = gameManager.GetCoachOfCurrentUser().FirstName + " " +
                                  gameManager.GetCoachOfCurrentUser().LastName;
        }

        CrestLeftSide.overrideSprite = gameManager.GetClubOfCurrentUser().TeamLogo;
        TxtClubName.text = gameManager.GetClubOfCurrentUser().Name;
        SetNextMatchupTexts();
    }

    /// <summary>
    /// Fills the next-match panel: days left, crests, club names, tooltip, crest links and the
    /// round or matchday line.
    /// </summary>
    public void SetNextMatchupTexts()
    {
        //Sets the NextGame-Texts
        if (nextMatch.GetNextMatchDay() != null)
        {
            // For example, a next match three days after today shows "3"; with no next match the
            // text is blank and the crests are hidden.
            var daysUntilNextGame = (DateTime)nextMatch.GetNextMatchDay() - gameManager.Calendar.Today;
            TxtDaysUntilNextGame.text = daysUntilNextGame.Days.ToString();
            logos.SetActive(true);
        }
        else
        {
            TxtDaysUntilNextGame.text = "";
            logos.SetActive(false);
        }

        // League matches show both clubs' table positions on the crests; other match types show
        // the logos only.
        if (nextMatch.MatchType == EventDefinitions.Season.MatchLeague)
        {
            CrestHome.Set(nextMatch.HomeClub.TeamLogo, nextMatch.GetLeaguePositionHomeClub());
            CrestAway.Set(nextMatch.AwayClub.TeamLogo, nextMatch.GetLeaguePositionAwayClub());
        }
        else
        {
            CrestHome.Set(nextMatch.HomeClub.TeamLogo);
            CrestAway.Set(nextMatch.AwayClub.TeamLogo);
        }

        nextMatch.SetClubNameStrings(TxtNGClubA, TxtNGClubB);
        logosToolTipComponent.UpdateToolTipText(nextMatch.GetClubNameString());

        // Old listeners are removed before SetClubCrestLinks adds new ones, so the crest buttons
        // do not pile up listeners across refreshes.
        BtnHomeClubCrest.onClick.RemoveAllListeners();
        BtnAwayClubCrest.onClick.RemoveAllListeners();

        nextMatch.SetClubCrestLinks(BtnHomeClubCrest, BtnAwayClubCrest);

        SetAdditonalDataText();
    }

    #region DataSetMethods

    /// <summary>
    /// Rewrites the date, the points header and the Next label only when the calendar day differs
    /// from the one last seen.
    /// </summary>
    private void SetStaticTexts()
    {
        var newDate = false;
        currentDateID = currentDateID != gameManager.Calendar.GetCurrentDay() ? gameManager.Calendar.GetCurrentDay() : currentDateID;
        if (lastcurrentDateID != currentDateID)
        {
            lastcurrentDateID = currentDateID;
            newDate = true;
        }
        if (newDate)
        {
            // "d" is the current culture's short date pattern. A dotted form such as "3.4" becomes
            // "3 / 4" after the first replace; the second replace also pads that slash, giving "3
            // /  4".
            string date = gameManager.Calendar.GetCurrentDate().ToString("d");
            date = date.Replace(".", " / ");
            date = date.Replace("/", " / ");
            DateText.text = date;

            TxtTablePointsHeader.text = SettingsService.GetLocalizedText("Points", LocalizationManager.Category.Tokens);
            BtnNextTurn.GetComponentInChildren<TextMeshProUGUI>().text = SettingsService.GetLocalizedText("Next", LocalizationManager.Category.Words);
        }
    }

    /// <summary>
    /// A national cup match shows its round name; otherwise a match count above -1 shows the
    /// matchday word plus the count (count 12 gives "&lt;word&gt; 12"), and -1 shows the
    /// end-of-season word.
    /// </summary>
    private void SetAdditonalDataText()
    {
        string Text;
        if (nextMatch.GetNextMatchDay() != null && nextMatch.MatchType == EventDefinitions.Season.MatchNatCup)
        {
            Text = NatCupRoundWordingUtil.GetNatCupRoundName(nextMatch.GetMatchDayCountOfNextMatch(), GameManager.Instance.GetClubOfCurrentUser().Nation.ID);
        }
        else if (nextMatch.GetMatchDayCountOfNextMatch() > -1)
        {
            Text = nextMatch.GetMatchDayWord() +
                   " " + nextMatch.GetMatchDayCountOfNextMatch();
        }
        else
        {
            Text = SettingsService.GetLocalizedWord("EndOfSeason");
        }
        TxtNGAdditionalData.text = Text;
        // The league level line joins the match type and the league ID text with one space.
        TxtNGLeagueLevel.text = nextMatch.StringifyMatchType() + " " + nextMatch.StringifyLeagueID();
    }

    #endregion DataSetMethods
}
