using Enums.Users.Settings;
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Class to hold all user related settings
/// </summary>
public class UserSettings
{
    /// <summary>
    /// Setting the speed also pushes it to the turn processor when the state machine exists.
    /// Without it, the value is only stored.
    /// </summary>
    public int WeekroutineSpeed
    {
        get { return weekRoutineSpeed; }
        set {
            weekRoutineSpeed = value;
            if (SMControl.Instance != null)
            {
                SMUtils.Select<TurnProcessor>().Owner.SetWeekRoutineSpeed(value);
            }
        }
    }
    public bool LineUpCoTrainerShouldKeepFormation
    {
        get;
        private set;
    }
    public decimal SquadWinPremium //Team win pay premium (TWPP) to motivate the player.
    {
        get;
        private set;
    }
    public int SquadWinPremiumIndex
    {
        get;
        private set;
    }
    public bool PaySquadWinPremium
    {
        get;
        private set;
    }
    public int CommitmentIndex
    {
        get;
        private set;
    }

    public bool AutomaticCommitmentReduction
    {
        get;
        private set;
    }

    public float BonusStrengthTeamEffort
    {
        get;
        private set;
    }

    public float ConditionEffectTeamEffort
    {
        get;
        private set;
    }

    public bool LineUpViewPositionVisualization
    {
        get;
        private set;
    }

    /// <summary>
    /// The array has six slots, one per lineup view index, and resets to all zeros.
    /// </summary>
    public float[] ActiveLineUpUsageBonus
    {
        get { return activeLineUpUsageBonus; }
        private set { activeLineUpUsageBonus = value; }
    }
    public SquadFilterSettings SquadFilters = new SquadFilterSettings();
    public TransferSearchFilterSettings TransferSearchFilters = new TransferSearchFilterSettings();
    public TransferFilterSettings TransferFilters = new TransferFilterSettings();
    public ScoutingFilterSettings ScoutingFilters = new ScoutingFilterSettings();
    public Dictionary<int, LineUp> IndividualLineUps = new Dictionary<int, LineUp>();
    
    public Dictionary<Enums.Users.Settings.DrawPopups, bool> DrawPopupOptions;
    public List<MyPageView.CustomWindows> MyPageSettings;
    public bool TrainingDisplaySetting;
    public Enums.Users.Settings.ReplayCameraSetting ReplayCameraSetting;
    public MoveEditor.MoveEditorSettings MoveEditorSettings;
    public TrainingAutomationSettings TrainingAutomationSettings = new TrainingAutomationSettings();
    public TrainingAutomationSettings U23TrainingAutomationSettings = new TrainingAutomationSettings();
    public Dictionary<Enums.LineUp.TeamTasks, Dictionary<Kicker, int>> TeamTaskSettings;
    public string LastUsedPlanName;
    public string LastUsedWeekSetName;
    public CoreSystem.SalaryTypes weeklySalary;
    public CoreSystem.SalaryTypes lastSalaryType;
    public int lastCurrency;
    /// <summary>
    /// The default intensity pattern is four entries.
    /// </summary>
    public int[] IntensityButtonSettings = new int[] { 0, 1, 1, 2 };
    public bool InactiveScoutsScoutWatchlist = true;
    public bool ShowPallinosHints = true;
    public CoreSystem.DeleteMailAutomatically mailDeletionType = CoreSystem.DeleteMailAutomatically.Monthly;
    public Dictionary<CoreSystem.InboxCategory, bool> InboxCategoryFilters = new Dictionary<CoreSystem.InboxCategory, bool>()
    {
        { CoreSystem.InboxCategory.None, true },
        { CoreSystem.InboxCategory.Team, true },
        { CoreSystem.InboxCategory.Training, true },
        { CoreSystem.InboxCategory.TrainingCamp, true },
        { CoreSystem.InboxCategory.Transfermarket, true },
        { CoreSystem.InboxCategory.Scouting, true },
        { CoreSystem.InboxCategory.Club, true },
        { CoreSystem.InboxCategory.Stadium, true },
        { CoreSystem.InboxCategory.Finances, true },
        { CoreSystem.InboxCategory.Marketing, true },
        { CoreSystem.InboxCategory.Personal, true },
        { CoreSystem.InboxCategory.Sport, true },
        { CoreSystem.InboxCategory.Other, true }
    };
    /// <summary>
    /// InitializeTeamTaskSettings reads this many kickers per task, so the club needs at least 8
    /// kickers or indexing throws.
    /// </summary>
    private int maxKickersPerTask = 8;
    public TrainingCampUserSettings TrainingCampSettings = new TrainingCampUserSettings();
    private int weekRoutineSpeed = 1;
    private float[] activeLineUpUsageBonus = new float[6];
    public Dictionary<WeekRoutine, bool> WeekRoutineOptions;
    public Dictionary<Enums.Users.Settings.TransferDisplaySettings, bool> TransferDisplayOptions;
    public Dictionary<Enums.Users.Settings.TacticsBoard, bool> MatchDaySettings;
    public bool ShowReplayChances;
    public bool ShowReplayGoals;
    public Dictionary<MatchDayWindows, bool> MatchDayWindowOptions;

    public bool ShowMoodAndPatienceDuringNegotiation;

    public UserSettings()
    {
        WeekRoutineOptions = new Dictionary<WeekRoutine, bool>()
        {
            { WeekRoutine.StartWeekInManagerOffice, true },
            { WeekRoutine.AutoVisitOffice, false }
        };
        MatchDayWindowOptions = new Dictionary<MatchDayWindows, bool>()
        {
            { MatchDayWindows.MatchAnnouncement, true },
            { MatchDayWindows.MatchReport, true },
            { MatchDayWindows.MatchEvaluation, true },
            { MatchDayWindows.Training, true },
            {MatchDayWindows.Match, true }
        };
        TransferDisplayOptions = new Dictionary<TransferDisplaySettings, bool>()
        {
            { TransferDisplaySettings.DisplayDaily, true},
            { TransferDisplaySettings.DisplayClubOfferings, true}
        };
        DrawPopupOptions = new Dictionary<DrawPopups, bool>()
        {
            { DrawPopups.AmCup, true},
            { DrawPopups.NatCup, true },
            { DrawPopups.WMCup, true }
        };
        MatchDaySettings = new Dictionary<TacticsBoard, bool>()
        {
           { TacticsBoard.DisplayReplays, true }
        };

        ShowReplayChances = false;
        ShowReplayGoals = true;
        ReplayCameraSetting = Enums.Users.Settings.ReplayCameraSetting.IntegratedDisplay;
        MyPageSettings = new List<MyPageView.CustomWindows>();
        TrainingDisplaySetting = false;
        // Every play style ID needs a default, and the cast assumes the enum values run 0 to count
        // - 1.
        int playStyleCount = Enum.GetNames(typeof(Enums.Tactics.PlayStyle.ID)).Length;
        PlayStyles = new Dictionary<Enums.Tactics.PlayStyle.ID, PlayStyle>();
        for (int i = 0; i < playStyleCount; i++)
        {
            PlayStyles.Add((Enums.Tactics.PlayStyle.ID)i, GameDesignData.PlayStyleSettings.GetDefaultPlayStyle((Enums.Tactics.PlayStyle.ID)i));
        }
        // Picks the middle value. For example, with 5 names Round(2.5) = 2, and Unity rounds half
        // to even.
        SelectedCommitment = (Enums.Tactics.Commitments)(int)Mathf.Round(Enum.GetNames(typeof(Enums.Tactics.Commitments)).Length / 2.0f);
        SelectedPlayingTechnique = (Enums.Tactics.PlayingTechniques)(int)Mathf.Round(Enum.GetNames(typeof(Enums.Tactics.PlayingTechniques)).Length / 2.0f);
        SelectedRoughness = (Enums.Tactics.RoughnessLevels)(int)Mathf.Round(Enum.GetNames(typeof(Enums.Tactics.RoughnessLevels)).Length / 2.0f);
        SelectedHoldingPosition = (Enums.Tactics.HoldingPositions)(int)Mathf.Round(Enum.GetNames(typeof(Enums.Tactics.HoldingPositions)).Length / 2.0f);
        // An unset youth formation falls back to the first long-balls formation.
        if (selectedFormationYouth.ID == 0)
        {
            selectedFormationYouth = GUIManager.Instance.RefLib.FormationLibraryScript.GetPlayStyleFormations(Enums.Tactics.PlayStyle.ID.LongBalls)[0];
        }
        MoveEditorSettings = new MoveEditor.MoveEditorSettings(true, true, 0, 0);
    }

    /// <summary>
    /// Sets the commitment for the currently active user. Gets called when commitment level gets changed on a matchday. Data can be used on following matchdays
    /// </summary>
    /// <param name="conditionEffectTeamEffort">Condition effect for this commitment. Gets drawn from commitment station.</param>
    /// <param name="bonusStrengthTeamEffort">Bonus strength for this commitment. Gets drawn from commitment station.</param>
    /// <param name="commitmentIndex">Index of this commitment type in GameDesignData.Commitment data.</param>
    public void SetCommitment(float conditionEffectTeamEffort, float bonusStrengthTeamEffort, int commitmentIndex)
    {
        this.CommitmentIndex = commitmentIndex;
        this.BonusStrengthTeamEffort = bonusStrengthTeamEffort;
        this.ConditionEffectTeamEffort = conditionEffectTeamEffort;
    }

    public void SetPremiere(decimal premium, int premiumIndex)
    {
        SquadWinPremium = premium;
        SquadWinPremiumIndex = premiumIndex;
    }

    public void SetPremiere(decimal premium, int premiumIndex, bool payPremium)
    {
        SquadWinPremium = premium;
        SquadWinPremiumIndex = premiumIndex;
        PaySquadWinPremium = payPremium;
    }

    public void SetCoTrainerShouldKeepFormationInLineUp(bool keep)
    {
        this.LineUpCoTrainerShouldKeepFormation = keep;
    }

    public void SetLineUpViewPositionVisualization(bool on)
    {
        this.LineUpViewPositionVisualization = on;
    }

    /// <summary>
    /// The index must be between 0 and 5, otherwise this throws.
    /// </summary>
    public void SetActiveLineUpUsageBonus(int IndexOfLineUpView)
    {
        this.ActiveLineUpUsageBonus[IndexOfLineUpView] = GameDesignData.ActiveLineUpUsageBonus.Value;
    }

    public void ResetActiveLineUpUsageBonus()
    {
        this.ActiveLineUpUsageBonus = new float[6];
    }

    public void SetAutomaticCommitmentReduction(bool value)
    {
        this.AutomaticCommitmentReduction = value;
    }
    
    #region PlayStyles
    /// <summary>
    /// Dictionary between ID of play styles and effect on physical/mental strengths. These effects are added to the players strengths for prediction and visulisation purposes.
    /// </summary>
    public Dictionary<Enums.Tactics.PlayStyle.ID, PlayStyle> PlayStyles;

    /// <summary>
    /// The ID of the currently selected play style. For GUI updates and tracking.
    /// </summary>
    public Enums.Tactics.PlayStyle.ID SelectedPlayStyle;

    /// <summary>
    /// The ID of the currently selected play style for U23 players GUI updates and tracking.
    /// </summary>
    public Enums.Tactics.PlayStyle.ID SelectedPlayStyleU23;

    /// <summary>
    /// Check if youth kicker should have a different playstyle assigned
    /// </summary>
    public bool isU23PlaystyleDifferent;

    public void SetPlayStyleSettings(PlayStyle newPlayStylesettings)
    {
        if(newPlayStylesettings != null)
        {
            // Keyed by the style's own type, so it replaces any existing entry for that ID.
            this.PlayStyles[newPlayStylesettings.PlayStyleType] = newPlayStylesettings;
        }
        else
        {
            Debug.LogError("Error: Tried to set new play style settings but play style parameter is null!");
        }
    }

    public PlayStyle GetSelectedPlayStyle()
    {
        // Throws if the selected ID has no entry. The constructor fills every ID.
        return PlayStyles[SelectedPlayStyle];
    }

    public PlayStyle GetSelectedPlayStyleU23()
    {
        return PlayStyles[SelectedPlayStyleU23];
    }
    #endregion
    #region TeamTasks
    /// <summary>
    /// The amount of kickers assigned to each team task.
    /// </summary>
    public int MaxKickersPerTask
    {
        get { return maxKickersPerTask; }
    }

    /// <summary>
    /// Assigns the strongest kickers of the current user's club to every team task.
    /// </summary>
    public void InitializeTeamTaskSettings()
    {
        // The dictionary is cleared before reassignment, so anyone holding the old reference sees
        // it empty.
        if (TeamTaskSettings != null)
        {
            TeamTaskSettings.Clear();
        }
        List<Kicker> kickers = GameManager.Instance.GetClubOfCurrentUser().Kickers;
        // Strongest first, so rank j (0 = first) goes to the j-th strongest kicker.
        kickers = ListOrderers.Kickers.GetOrderedList(kickers, ListOrderers.Kickers.OrderAttribute.ActualStrength, true);
        TeamTaskSettings = new Dictionary<Enums.LineUp.TeamTasks, Dictionary<Kicker, int>>();
        int taskCount = Enum.GetNames(typeof(Enums.LineUp.TeamTasks)).Length;
        for (int i = 0; i < taskCount; i++)
        {
            TeamTaskSettings.Add((Enums.LineUp.TeamTasks)i, new Dictionary<Kicker, int>());
            for (int j = 0; j < maxKickersPerTask; j++)
            {
                // Throws on fewer than maxKickersPerTask kickers.
                TeamTaskSettings[(Enums.LineUp.TeamTasks)i].Add(kickers[j], j);
            }
        }
    }

    /// <summary>
    /// Removes the kicker from all team tasks.
    /// </summary>
    public void RemoveKickerFromTeamTasks(Kicker kicker)
    {
        int taskCount = Enum.GetNames(typeof(Enums.LineUp.TeamTasks)).Length;
        if (TeamTaskSettings != null)
        {
            for (int i = 0; i < taskCount; i++)
            {
                // Removing a kicker who is not in a task does nothing. A null dictionary skips the
                // whole operation.
                TeamTaskSettings[(Enums.LineUp.TeamTasks)i].Remove(kicker);
            }
        }
    }

    /// <summary>
    /// Adds the kicker at the end of all team tasks.
    /// </summary>
    public void AddKickerToTeamTasks(Kicker kicker)
    {
        int taskCount = Enum.GetNames(typeof(Enums.LineUp.TeamTasks)).Length;
        if (TeamTaskSettings != null)
        {
            for (int i = 0; i < taskCount; i++)
            {
                // New kickers get rank Count, placing them last. Adding a kicker already in a task
                // throws.
                TeamTaskSettings[(Enums.LineUp.TeamTasks)i].Add(kicker, TeamTaskSettings[(Enums.LineUp.TeamTasks)i].Count);
            }
        }
    }
    #endregion
    #region Youth Matches Settings
    //Lineups
    /// <summary>
    /// Defines the u23 part, which formation is used, if coTrainer is active.
    /// </summary>
    public FormationID selectedFormationYouth;

    /// <summary>
    /// Defines the youth training focus, so that the system knows, which method should be used to upgrade the kickers abilities (ONLY Used in youth team!).
    /// </summary>
    public Enums.Tactics.YouthTrainingFocus SelectedYouthTrainingFocus;

    /// <summary>
    /// The amount of lineups (=saveslots), which should be created for every lineup that is saved in the u23 team.
    /// </summary>
    public int U23LineUpPresets;
    #endregion
    #region YOUTH STAFF
    /// <summary>
    /// The date, when the user has scheduled a camp.
    /// </summary>
    public DateTime youthCampDate;

    /// <summary>
    /// The date, when the user has scheduled a youth day.
    /// </summary>
    public DateTime youthDayDate;
    #endregion

    #region BusinessWindow
    //Line up | Commitment
    /// <summary>
    /// Index for the commitment of currently selected commitment.
    /// </summary>
    public Enums.Tactics.Commitments SelectedCommitment;
    
    /// <summary>
    /// Index for the playing technique of currently selected technique
    /// </summary>
    public Enums.Tactics.PlayingTechniques SelectedPlayingTechnique;

    /// <summary>
    /// Index for the roughness of currently selected roughness
    /// </summary>
    public Enums.Tactics.RoughnessLevels SelectedRoughness;

    /// <summary>
    /// Index for the holding position of currently selected holding position
    /// </summary>
    public Enums.Tactics.HoldingPositions SelectedHoldingPosition;
    #endregion
    public LeaguesV2.ILeague lastSelectedLeague;
    public Club lastSelectedClub;
    public Country lastSelectedCountry { get; set; }
    public bool HasAtlantisOption
    {
        get
        {
            //Only give atlantis chance if the random chance was not yet determined. Otherwise the same result would be given over and over again.
            _atlantis = !_atlantis.HasValue ? UnityEngine.Random.Range(0f, 1f) <= 0.2f : _atlantis;
            return _atlantis.Value;
        }
    }

    /// <summary>
    /// Used to cache the result of the atlantis chance
    /// </summary>
    private bool? _atlantis;

    /// <summary>
    /// Resets the atlantis chance to allow for re-rolls
    /// </summary>
    public void ResetAtlantisChance()
    {
        _atlantis = null;
    }

    #region Connect Flags
    public bool userChangedDirectory;
    #endregion

    #region Main menu UI settings
    /// <summary>
    /// The selected screen resolution, as index of available resolutions.
    /// </summary>
    public int selectedResolution;
    /// <summary>
    /// The selected game mode (fullscreen vs. window).
    /// </summary>
    public int selectedScreenMode;
    /// <summary>
    /// The selected graphic quality.
    /// </summary>
    public int selectedQuality;
    /// <summary>
    /// The selected display monitor.
    /// </summary>
    public int selectedDisplayMonitor;
    /// <summary>
    /// Start screen main background color.
    /// </summary>
    public int selectedBackgroundColor;
    public int selectedLanguage;
    #endregion

    #region Misc. settings
    #region Audio Settings
    public int selectedAudioMaster;
    public int selectedAudioMusic;
    public int selectedAudioSoundEffects;
    public int selectedAudioStadium;
    public bool musicToggle;
    public bool soundEffectToggle;
    public bool stadiumToggle;
    public bool muteToggle;
    #endregion
    /// <summary>
    /// By checking whether this flag is set, the game knows, if for players, which have both home and away jerseys, the away jersey has been selected.
    /// </summary>
    public bool JerseyAwayWasSelected;
    #endregion


}
