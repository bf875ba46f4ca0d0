using GamePlay;
using System.Collections.Generic;
using StateMachines;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using Enums.Users.Settings;

/// <summary>
/// Holds the settings toggles and maps each option enum to its toggle, so code elsewhere can read
/// and write settings by key.
/// </summary>
public class GameViewSettingsLib : MonoBehaviour
{

    [Header("Transfer Period")]
    [SerializeField] public Toggle DisplayDailyTransfers;
    [SerializeField] public Toggle IgnoreTransfernegotiations;

    [Header("Matchday")]
    [SerializeField] public Toggle Match;
    [SerializeField] public Toggle DisplayReplays;
    [SerializeField] public Toggle DisplayChances;
    [SerializeField] public Toggle DisplayGoals;

    [Header("Matchday Screens")]
    [SerializeField] public Toggle MatchAnnouncement;
    [SerializeField] public Toggle MatchReport;
    [SerializeField] public Toggle MatchEvaluation;
    [SerializeField] public Toggle Training;

    [Header("Draw Toggles")]
    [SerializeField] public Toggle AmCupDraw;
    [SerializeField] public Toggle NatCupDraw;
    [SerializeField] public Toggle WmCupDraw;
    
    [Header("Week Routine")]
    [SerializeField] public Toggle StartWeekInManagerOffice;
    [SerializeField] public Toggle AutoVisitOffice;
    [SerializeField] public Slider WeekRoutineSlider;  

    [Header("Accessibility")]
    [SerializeField] public Toggle PallinoHints;
    [SerializeField] public Toggle MoodAndPatience;
    [SerializeField] public Toggle WeeklySalary;
    [SerializeField] public TMP_Dropdown CurrencyType;
    [SerializeField] public TMP_Dropdown DeleteMailAutomatically;

    [Header("GameState")]
    [SerializeField] public Button MainMenuBtn;
    [SerializeField] public Button QuitGameBtn;

    /// <summary>
    /// These maps are built in Awake, so they are null before this object has woken.
    /// </summary>
    public Dictionary<MatchDayWindows, Toggle> MatchDayWindowsOptions;
    public Dictionary<WeekRoutine, Toggle> WeekRoutineOptions;
    public Dictionary<TransferDisplaySettings, Toggle> TransferDisplayOptions;
    public Dictionary<TacticsBoard, Toggle> TacticsBoardOptions;
    public Dictionary<DrawPopups, Toggle> DrawPopupOptions;

    public void Awake()
    {

        // Each enum value points to exactly one toggle. An option left out of a map has no toggle
        // to bind.
        MatchDayWindowsOptions = new Dictionary<MatchDayWindows, Toggle>()
        {
            { MatchDayWindows.MatchAnnouncement, MatchAnnouncement },
            { MatchDayWindows.MatchReport, MatchReport },
            { MatchDayWindows.MatchEvaluation, MatchEvaluation },
            { MatchDayWindows.Training, Training },
            { MatchDayWindows.Match, Match },
        };

        WeekRoutineOptions = new Dictionary<WeekRoutine, Toggle>()
        {
            { WeekRoutine.StartWeekInManagerOffice, StartWeekInManagerOffice },
            { WeekRoutine.AutoVisitOffice, AutoVisitOffice },
        };

        TransferDisplayOptions = new Dictionary<TransferDisplaySettings, Toggle>()
        {
            { TransferDisplaySettings.DisplayDaily, DisplayDailyTransfers },
            { TransferDisplaySettings.DisplayClubOfferings, IgnoreTransfernegotiations },
        };

        DrawPopupOptions = new Dictionary<DrawPopups, Toggle>()
        {
            { DrawPopups.AmCup, AmCupDraw },
            { DrawPopups.NatCup, NatCupDraw },
            { DrawPopups.WMCup, WmCupDraw },
        };

        TacticsBoardOptions = new Dictionary<TacticsBoard, Toggle>()
        {
            { TacticsBoard.DisplayReplays, DisplayReplays }
        };


        // Preview mode hides the whole draw group. The parent's parent is taken to be the group
        // container, so the hierarchy depth matters.
        if (SettingsService.IsPreviewModeOn)
        {
            AmCupDraw.transform.parent.parent.gameObject.SetActive(false);
        }


        QuitGameBtn.onClick.AddListener(() => StateControl.QuitGame());
        MainMenuBtn.onClick.AddListener(() => StartCoroutine(SettingsService.GoToMainMenu(GUIManager.Instance.RefLib.MainCanvas.GetComponent<CanvasGroup>())));
    }
}
