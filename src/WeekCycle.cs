using System.Linq;
using Career;
using Enums.Settings.Controls;
using Enums.Users.Settings;
using StateMachines.GameMenuStates.HomeStates;
using TMPro;
using Tournaments;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Debug = UnityEngine.Debug;
using StateMachines;

public class WeekCycle : MonoBehaviour
{
    private GameGUI gameGUI;

    [SerializeField] private WeekGUIStatic TickerWeekGUI;
    private TurnProcessor turnProcessor;
    private UserSettings userSettings;

    [SerializeField] private WeeklySchedule weeklySchedule;

    [SerializeField] private WeekGUIStatic WeekCycleWeekGUI;

    /// <summary>
    /// Set back to false whenever the week view refreshes, so the hide below runs at most once
    /// between refreshes.
    /// </summary>
    private bool weekCycleHiddenBetweenTurn;

    /// <summary>
    /// The log text is never read. The office button fires only once until something else resets
    /// TriggerWeekCycleOfficeButtonOnce.
    /// </summary>
    private void OpenOffice(string loghelp)
    {
        if (!gameGUI.TriggerWeekCycleOfficeButtonOnce)
        {
            gameGUI.BtnWeekCycleGoToOffice.onClick.Invoke();
            gameGUI.TriggerWeekCycleOfficeButtonOnce = true;
            gameGUI.BtnNextTurn.gameObject.SetActive(true);
        }
    }

    private void RefillWeekWithoutAnimation()
    {
        // Start asks for one refresh right away. With LerpStyle.none, the first view draws without
        // a transition.
        turnProcessor.TheTurn.ShouldWeekGUIUpdate = true;
        turnProcessor.TheTurn.animationLerpStyle = GUIUtilities.LerpStyle.none;
    }

    private void Start()
    {
        userSettings = GameManager.Instance.GetCurrentUser().userSettings;
        gameGUI = SMUtils.Select<GameGUIProcessor>().Owner.GUIRef;
        turnProcessor = SMUtils.Select<TurnProcessor>().Owner;


        RefillWeekWithoutAnimation();
    }

    private void Update()
    {
        // The refresh branch handles one flagged update and then clears the flag. The else branch
        // runs on every other frame and polls for match day.
        if (turnProcessor.TheTurn.ShouldWeekGUIUpdate)
        {
            weekCycleHiddenBetweenTurn = false;

            UpdateTickerWeekGUI();
            WeekCycleWeekGUI.UpdateWeekView(GameManager.Instance.Calendar, GameManager.Instance.CompetitionMgr);
            weeklySchedule.InitializeGUI();

            // Match days and Sundays stop the normal flow, except while the stop-week-routine
            // button is showing.
            if ((GameManager.Instance.TurnEventMgr.CheckForMatch(GameManager.Instance.Calendar.GetCurrentDate()) ||
                 GameManager.Instance.Calendar.GetCurrentDate().GetDayOfWeek() == System.DayOfWeek.Sunday) &&
                !gameGUI.BtnStopWeekRoutine.gameObject.activeInHierarchy)
            {
                if (userSettings.WeekRoutineOptions[WeekRoutine.AutoVisitOffice])
                {
                    // The second check of the stop button is already covered by the outer
                    // condition. A Sunday with no match goes to the office instead of the line-up.
                    if (GameManager.Instance.TurnEventMgr.CheckForMatch(GameManager.Instance.Calendar.GetCurrentDate()) &&
                        !gameGUI.BtnStopWeekRoutine.gameObject.activeInHierarchy)
                    {
                        gameGUI.BtnLineUpView.onClick.Invoke();
                    }
                    else
                    {
                        OpenOffice("Weekgui should update, autovisitoffice");
                    }
                }
                else
                {
                    // Without auto-visit, the start-match-day button is hidden, so the user has to
                    // go on by hand.
                    gameGUI.BtnStartMatchDay.gameObject.SetActive(false);
                }

                // Next-turn is shown only while the week cycle canvas is fully transparent, that
                // is, hidden.
                gameGUI.BtnNextTurn.gameObject.SetActive(GameManager.Instance.GUIMgr.RefLib.WeekCycleCanvas
                    .GetComponent<CanvasGroup>().alpha == 0);
            }
            else
            {
                // While the week routine runs, next-turn keeps its current visibility.
                if (!turnProcessor.isWeekroutineRunning)
                    gameGUI.BtnNextTurn.gameObject.SetActive(true);
            }

            turnProcessor.TheTurn.ShouldWeekGUIUpdate = false;
        }
        else
        {
            // This case covers a match day with the manager UI closed and no pairing data for the
            // next match screen yet.
            if (GameManager.Instance.TurnEventMgr.CheckForMatch(GameManager.Instance.Calendar.GetCurrentDate())
                && 
                !GUIManager.Instance.RefLib.ManagerUI.activeInHierarchy
                &&
                !GameManager.Instance.MatchMgr.IsMatchDataForNextPairingUIAvailable)
            {
                if (userSettings.WeekRoutineOptions[WeekRoutine.AutoVisitOffice] && gameGUI.IsOpenOfficeAllowed())
                {
                    if (userSettings.WeekRoutineOptions[WeekRoutine.StartWeekInManagerOffice])
                    {
                        gameGUI.BtnLineUpView.onClick.Invoke();
                    }
                    else
                    {
                        // The flag stops HideWeekCycle from being called every frame until the
                        // next refresh.
                        if (!weekCycleHiddenBetweenTurn)
                        {
                            gameGUI.HideWeekCycle();
                            weekCycleHiddenBetweenTurn = true;
                        }
                    }
                }
            }
            else if(GameManager.Instance.TurnEventMgr.CheckForMatch(GameManager.Instance.Calendar.GetCurrentDate())
                    && !GUIManager.Instance.RefLib.ManagerUI.activeInHierarchy  
                    && GameManager.Instance.MatchMgr.IsMatchDataForNextPairingUIAvailable
                    && userSettings.WeekRoutineOptions[WeekRoutine.StartWeekInManagerOffice] && gameGUI.IsOpenOfficeAllowed())
            {
                OpenOffice("Weekgui should NOT update, State: Day is Matchday, Matchdayscreen are over.");
            }
        }
    }

    private void UpdateTickerWeekGUI()
    {
        // The ticker reference is looked up lazily, since the ticker object may not exist yet at
        // Start. It is cached after the first hit.
        if (TickerWeekGUI == null &&
            ShowTicker.Instance.tickerRef != null)
        {
            TickerWeekGUI = ShowTicker.Instance.tickerRef.GetComponentInChildren<WeekGUIStatic>();

            if (TickerWeekGUI != null)
            {
                TickerWeekGUI.UpdateWeekView(
                    GameManager.Instance.Calendar, GameManager.Instance.CompetitionMgr);
            }
        }
        else if(TickerWeekGUI != null)
        {
            TickerWeekGUI.UpdateWeekView(GameManager.Instance.Calendar, GameManager.Instance.CompetitionMgr);
        }
    }
}
