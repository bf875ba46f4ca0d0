/*
 * Runs a live football match simulation as a Unity component. It owns a state machine, which
 * FixedUpdate advances, and a set of helper modules built in Start. StartAgain and
 * StopBeforeNewCalculationCycle start and pause the calculation cycle by switching states and the
 * IsCalculating flag, and a settings switch chooses between the new engine's states and the legacy
 * ones. Match state such as the current minute, action slot, scheduled action slots and latest
 * match records is kept in public fields, and most modules are given this instance through Value.
 * GUI requests are forwarded to the live feed GUI processor, and queued action modules are pushed
 * to registered observers. Awake must run before ResetCaches and Initialize, and Start must run
 * before Initialize.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using StateMachines.MatchStates;
using UnityEngine;
using UnityEngine.Networking;

public class MatchEngineProcessor : MonoBehaviour, IStateMachineOwner<MatchEngineProcessor>, IMatchEngineSubject
{
    private bool halftimeBreak;
    public float DefaultThreshold = 0.79f; // How much % is needed until an action happens
    public float SpeedMultiplicator = 1; // Used to speed up the Calculation Process. Disable if independent Text Animation Clips are available

    public int MatchEndingMinute = 90; // The Ending Minute. In Other cases it has to be Instantiated with a Variable from the Configs Object.
    public int ExtraTimeDuration = 30; // The Occuring Minute of extra time. Note that the game is only simulated in Integer Minutes.
    public int MatchHalfTimeMinute = 45; // The Break Minute. The Announcing of the Half Time, is happening one Minute before the actual half time
    public int SlotsPerMinute = 4; // This Integer shows how many Slots are calculated per Minute depicted by this engine. E.g.  4 Slots means 4 times a second =>  Changes in ActionNumber to .25 &  TextModeNumber  to 15;

    public Dictionary<int, ME_Action> MatchActions =
        new Dictionary<int, ME_Action>(); // used to process the Text itself after all Actions have been decided

    public List<int>
        TimeOfAction = new List<int>(); // used to trace back at which key of matchactions which action is happening

    public Dictionary<Enums.MatchEngine.MatchHalf, List<ME_Action>>
        OvertimeMatchActions =
            new Dictionary<Enums.MatchEngine.MatchHalf, List<ME_Action>>(); //Next to the Normal Actions there are also actions that happen in Overtime

    /// <summary>
    /// Slot numbers of overtime actions. While CacheContainer.IsInOvertime is set,
    /// StopBeforeNewCalculationCycle compares the first entry with CurrentActionSlot, in the same
    /// way it uses TimeOfAction outside overtime.
    /// </summary>
    public List<int> OvertimeOfAction = new List<int>();

    [HideInInspector]
    public int
        CheckForOvertimeMinute =
            45; // they have their own variables with cache list etc etc this variable checks at which minute overtime stats are checked for
    /// <summary>
    /// Action modules added through AddActionToActionQueue. The queue object itself is handed to
    /// each observer on a push, so ClearActionQueue also empties what an observer holds unless it
    /// made its own copy.
    /// </summary>
    Queue<ME_ActionModule> _currentActionQueue = new Queue<ME_ActionModule>();
    /// <summary>
    /// Holds each observer at most once, because RegisterAsListener checks for it before adding.
    /// </summary>
    List<IMatchEngineObserver> _listeners = new List<IMatchEngineObserver>();

    public MatchLiveFeedGUIProcessor MatchLiveFeedGUIProcessor { get; set; }
    public LiveMatchDataHandling LiveMatchDataHandler;
    public MatchEngineProbabilityConfigs ProbabilityConfigs; // Stores all current Probabilities and Events
    public ME_TacticalChangeModule TacticalChangeModule;

    public ME_TacticalSettingsClusterModificationModule
        TacticalSettingsClusterModificationModule; // Holds all Current Tactic Settings Props and Funcs

    public ME_KickerPositionModule KickerPositionModule; // Calculates the Position an Action will take place
    public TextModeConfig TextModeNodesConfig; // Contains all the function words that can be used for the text generator
    public ME_TextSelectionModule TextSelectionModule;
    public ME_SkillsAndTraitsModule SkillTraitModule;
    public ME_StatusUpdateModule StatusUpdateModule;

    public ProbabilityCanvasAccessor CanvasAccessor;
    public MatchProbabilitiesAndValues MatchprobabilitiesAndValuesObject;
    public ME_OvertimeModule OvertimeModule;
    public ME_ActionSlotOccupationModule ActionSlotOccupationModule;
    public ME_CacheContainer CacheContainer;

    [Header("Variables")] public int CurrentMinute;
    public bool IsAbortRequested;


    [Header("VariablesForNewMatchEngine")] public GoalChanceRecord LatestGoalChance;
    public FoulRecord LatestFoul;
    public InjuryRecord LatestInjury;
    /// <summary>
    /// Picks the most recent record by fixed precedence: a goal chance wins over a foul, and a foul
    /// wins over an injury. It throws when all three are null, so callers must set at least one
    /// record first.
    /// </summary>
    public ME_Action LatestAction
    {
        get
        {
            if (this.LatestGoalChance != null)
            {
                return this.LatestGoalChance;
            }
            else if (this.LatestFoul != null)
            {
                return this.LatestFoul;
            }
            else if (LatestInjury != null)
            {
                return LatestInjury;
            }
            else
            {
                throw new Exception("None of the latest Actions have a value. This should not be possible");
            }
        }
    }

    public MatchSegment CurrentMatchSegment;
    public Enums.MatchEngine.MatchHalf CurrentHalfTime;
    public bool IsKickerInjuredOrRedCarded;
    public bool IsAutomatedSubstitutionCall;
    public bool DidSubstitutionOrTacticsChangeHappen;
    public bool AreNewKickersOnPitch;
    /// <summary>
    /// Compared with the first entry of TimeOfAction or OvertimeOfAction to decide whether a pause
    /// request can take effect.
    /// </summary>
    public int CurrentActionSlot;
    public bool IsCalculating { get; private set; }
    public bool IsEngineRunning { get; set; }

    [HideInInspector] public InstructionSlider CommitmentSlider;
    public List<IMatchEngineObserver> Listeners { get; set; }
    public bool FirstHalftimeBreak { get; set; }


    public MatchEngineProcessor Value => this;
    public StateMachines.StateMachine<MatchEngineProcessor> stateMachine { get; set; }

    public Type Type()
    {
        return typeof(MatchEngineProcessor);
    }

    /// <summary>
    /// Resets the per-match flags and places the match at the first half's opening segment. It
    /// reads ProbabilityConfigs, set in Awake, and CacheContainer and ActionSlotOccupationModule,
    /// created in Start, so it must run after both. Setting IsEngineRunning to false makes the next
    /// StartAgain take its first-start branch.
    /// </summary>
    public void Initialize()
    {
        CacheContainer.ResetBools();
        CurrentHalfTime = Enums.MatchEngine.MatchHalf.FirstHalf;
        CurrentMatchSegment = ProbabilityConfigs.MatchSectionsConfig.MatchSegmentProbabilityHolder
            .FirstHalfBeginning;
        ActionSlotOccupationModule.PassedSegments = new List<MatchSegment>();
        // Initiate for first Calculation
        IsEngineRunning = false;
        IsKickerInjuredOrRedCarded = false;
        IsAutomatedSubstitutionCall = false;
        DidSubstitutionOrTacticsChangeHappen = false;
        MatchLiveFeedGUIProcessor = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner;
    }

    /// <summary>
    /// Indexes the four overtime lists directly, so Awake must have created each key beforehand.
    /// The lists are emptied rather than replaced, so any reference held elsewhere also sees them
    /// empty.
    /// </summary>
    public void ResetCaches()
    {
        CacheContainer.ResetCaches();
        MatchActions.Clear();
        OvertimeMatchActions[Enums.MatchEngine.MatchHalf.FirstHalf].Clear();
        OvertimeMatchActions[Enums.MatchEngine.MatchHalf.SecondHalf].Clear();
        OvertimeMatchActions[Enums.MatchEngine.MatchHalf.ExtraTimeFirstHalf].Clear();
        OvertimeMatchActions[Enums.MatchEngine.MatchHalf.ExtraTimeSecondHalf].Clear();
    }

    public void ResetPenalties()
    {
        ME_PenaltyCalculationState.Instance.ResetPenalties();
    }

    public void StopCalculation()
    {
        IsCalculating = false;
    }

    /// <summary>
    /// Switches the live feed to its timeline update only when the GUI reference and the timeline
    /// state both exist and the match stats carry no abort flag. Otherwise it does nothing.
    /// </summary>
    public void UpdateGUI()
    {
        if (MatchLiveFeedGUIProcessor.GUIRef != null && StateMachines.MatchViewStates.UpdateTimeLine.Instance != null &&
            !LiveMatchDataHandler.MatchStats.MatchAbort.Key)
        {
            MatchLiveFeedGUIProcessor.stateMachine.ChangeState(StateMachines.MatchViewStates.UpdateTimeLine.Instance, true, true);
        }
    }

    public void AbortMatchGUI(MatchClubCache loser)
    {
        SetGUIData(loser, StateMachines.MatchViewStates.UpdateLiveFeed.ActionType.MatchAbort, CurrentMinute, null, null, null);
    }

    public void SetGUIData(MatchClubCache team, StateMachines.MatchViewStates.UpdateLiveFeed.ActionType action, int currentTime,
        MatchKickerCache actor = null, Kicker assitant = null, GridCell actionCell = null)
    {
        MatchLiveFeedGUIProcessor.UpdateMatchLiveFeedGUI(team, action, currentTime, actor, assitant, actionCell);
    }

    public void RemoveKickerGUIFromField(MatchKickerCache kicker)
    {
        if (MatchLiveFeedGUIProcessor.gameObject.activeInHierarchy)
            MatchLiveFeedGUIProcessor.GUIRef.RemoveKickerFromField(kicker);
    }

    public void CallUpdateCurrentLivePositionOfAllKicker(MatchClubCache home, MatchClubCache away)
    {
        MatchLiveFeedGUIProcessor.GUIRef.UpdateCurrentLivePositionOfAllKicker(home, away);
    }

    /// <summary>
    /// A substitution counts as a change only when new kickers are already on the pitch. Either
    /// way, the GUI's pause button is then pressed remotely.
    /// </summary>
    public void VirtualPauseButtonPress(bool isComingFromSubstitution = false)
    {
        if (isComingFromSubstitution && AreNewKickersOnPitch)
        {
            DidSubstitutionOrTacticsChangeHappen = true;
        }

        MatchLiveFeedGUIProcessor.GUIRef.RemotePauseButtonClick();
    }

    /// <summary>
    /// Writes the abort into the match data before adding the abort entry to the live feed, and
    /// only then switches to the end-of-match state.
    /// </summary>
    public void AbortMatch(MatchClubCache abortingClub)
    {
        LiveMatchDataHandler.SetDataToAbortMatch(abortingClub);
        AbortMatchGUI(abortingClub);
        stateMachine.ChangeState(ME_EndOfMatchCalclation.Instance, true, true);
    }

    /// <summary>
    /// Moves both the match state machine and the match day GUI at once, so the report view opens
    /// as the match ends.
    /// </summary>
    public void StateChangeOnMatchAbortion()
    {
        stateMachine.ChangeState(StateMachines.MatchStates.EndOfMatchCalculation.Instance, true, true);
        SMUtils.Select<MatchDayGUIProcessor>().ChangeState(StateMachines.GameMenuStates.MatchDayStates.MatchDayReportView
            .Instance, true, true);
    }

    public KickerInMatch GetKickerInMatch(Kicker kicker)
    {
        return MatchLiveFeedGUIProcessor.GUIRef.KickerToKickerInMatch[kicker];
    }

    public KickerInMatch CreateGUIKickerInMatch(Kicker kicker, Vector2 position, Transform parent, bool isEnemy,
        Color TrikotColor, Kicker.NewPositions kickerShouldPlayAt, bool WithOffset = true)
    {
        return MatchLiveFeedGUIProcessor.GUIRef.CreateKickerInMatch(kicker, position, parent, isEnemy, TrikotColor,
            kickerShouldPlayAt, WithOffset);
    }

    public Color GetJerseyColor(bool isEnemy)
    {
        return MatchLiveFeedGUIProcessor.GUIRef.GetJerseyColor(isEnemy);
    }

    public void StartPassAndShot(MatchKickerCache shot, MatchKickerCache pass, MatchKickerCache goalkeeper,
        bool resultIsGoal = false)
    {
        MatchLiveFeedGUIProcessor.GUIRef.StartPassAndShot(shot, pass, goalkeeper, resultIsGoal);
    }

    /// <summary>
    /// Does nothing while a cycle is calculating or the user has paused. With the new engine there
    /// are three paths. The first start reads the speed setting, initializes tactics and begins at
    /// probability calculation. A restart after a substitution plays the audio reaction, clears
    /// AreNewKickersOnPitch and recalculates kicker status. Any other restart resumes at the time
    /// update. The legacy engine always resumes at its own time update. The method yields one frame
    /// at the end.
    /// </summary>
    public IEnumerator StartAgain()
    {
        if (!IsCalculating && !CacheContainer.IsPausedByUser)
        {
            Debug.Log("Start MatchEngine");
            if (SettingsService.Instance.UsingNewMatchEngine)
            {
                if (!IsEngineRunning)
                {
                    IsEngineRunning = true;
                    IsCalculating = true;
                    // The simulation speed setting is rounded to the nearest integer and used as
                    // an index into the fade speed levels, so a setting of 1.6 reads index 2.
                    SpeedMultiplicator = GameDesignData.TacticsBoardConfig.TextFadeSpeedLevels[
                        Mathf.RoundToInt(SettingsService.AppSettings.GetTacticBoardSimulationSpeed())];
                    TacticalChangeModule.InitializeTacticalSettings();
                    stateMachine.ChangeState(ME_ProbabilityCalculation.Instance, true, true);
                }
                else if (AreNewKickersOnPitch)
                {
                    PlaySubstitutionAudioReactions();
                    AreNewKickersOnPitch = false;
                    IsCalculating = true;
                    stateMachine.ChangeState(ME_KickerStatusPreCalculation.Instance, true, true);
                }
                else
                {
                    IsCalculating = true;
                    stateMachine.ChangeState(ME_TimeUpdate.Instance, true, true);
                }
            }
            else
            {
                IsCalculating = true;
                stateMachine.ChangeState(StateMachines.MatchStates.TimeUpdate.Instance, true, true);

            }
        }

        yield return null;
    }

    /// <summary>
    /// When the user's club is the home side, a substitution clip is always played. Otherwise a
    /// clip is played only late in the match, under the condition below.
    /// </summary>
    public void PlaySubstitutionAudioReactions()
    {
        var goalDifference = LiveMatchDataHandler.MatchStats.GetGoalDifferenceHomePerspective();
        if (GameManager.Instance.GetClubOfCurrentUser() == LiveMatchDataHandler.Home.Club)
        {
            SettingsService.SoundMgr.PlaySubstitutionClip(true);
        }
        else
        {
            // The goal difference is taken from the home side's view. A value below 0 and above
            // -2, such as -1, means the home side is losing, so the away side leads by under two
            // goals.
            if (CurrentMinute > 75 && goalDifference < 0 && goalDifference > -2)
            {
                SettingsService.SoundMgr.PlaySubstitutionClip(false);
            }
        }
    }

    /// <summary>
    /// Pause request. The new-engine branch finishes without yielding, while the legacy branch
    /// waits inside the coroutine until the goal and grades calculations have been left.
    /// </summary>
    public IEnumerator StopBeforeNewCalculationCycle()
    {
        if (SettingsService.Instance.UsingNewMatchEngine)
        {
            // Pauses only when nothing is scheduled or the next scheduled slot differs from
            // CurrentActionSlot. For example, with TimeOfAction [12, 20] and CurrentActionSlot 12,
            // slot 12 is being processed, so the pause is refused. The overtime list is used
            // instead whenever IsInOvertime is set.
            if (!CacheContainer.IsInOvertime && (TimeOfAction.Count != 0 && TimeOfAction[0] != CurrentActionSlot ||
                                                 TimeOfAction.Count == 0) || CacheContainer.IsInOvertime &&
                (OvertimeOfAction.Count != 0 && OvertimeOfAction[0] != CurrentActionSlot ||
                 OvertimeOfAction.Count == 0))
            {
                Debug.Log("PausingEngine");
                stateMachine.ChangeState(StateMachines.MatchStates.Idle.Instance, true, true);
                IsCalculating = false;
            }
            else
            {
                // Because the pause was refused, the user pause flag is cleared so that
                // StartAgain's guard does not block the next start.
                CacheContainer.IsPausedByUser = false;
                Debug.Log("Cant pause while current Segment is processed");
            }
        }
        else
        {
            Debug.Log("Waiting for MatchEngine");
            // Two waits so that a grades calculation that begins right after the goal calculation
            // is also allowed to finish before going idle.
            yield return new WaitUntil(() => stateMachine.currentState != StateMachines.MatchStates.GoalCalculation.Instance);
            yield return new WaitUntil(() =>
                stateMachine.currentState != StateMachines.MatchStates.GradesCalculation.Instance &&
                stateMachine.currentState != StateMachines.MatchStates.GoalCalculation.Instance);
            Debug.Log("End of Cycle reached");
            stateMachine.ChangeState(StateMachines.MatchStates.Idle.Instance, true, true);
            IsCalculating = false;
        }
    }


    /// <summary>
    /// Converts an absolute match minute into the minute of added time within the given half. It
    /// returns 0 outside overtime, and throws for an unknown half.
    /// </summary>
    public int ReturnCurrentOvertimeMinute(int currentMinute, Enums.MatchEngine.MatchHalf half)
    {
        if (CacheContainer.IsInOvertime)
        {
            switch (half)
            {
                case Enums.MatchEngine.MatchHalf.FirstHalf:

                    // With the defaults, minute 47 of the first half gives 47 - 45 = 2.
                    return currentMinute = currentMinute - MatchHalfTimeMinute;


                case Enums.MatchEngine.MatchHalf.SecondHalf:

                    return currentMinute = currentMinute - MatchEndingMinute;


                case Enums.MatchEngine.MatchHalf.ExtraTimeFirstHalf:

                    // Integer division gives a midpoint of 90 + 30 / 2 = 105 with the defaults, so
                    // minute 107 gives 2.
                    return currentMinute = currentMinute - (MatchEndingMinute + ExtraTimeDuration / 2);


                case Enums.MatchEngine.MatchHalf.ExtraTimeSecondHalf:

                    // The second half of extra time ends at 90 + 30 = 120 with the defaults, so
                    // minute 121 gives 1.
                    return currentMinute = currentMinute - (MatchEndingMinute + ExtraTimeDuration);

                default:
                    throw new Exception("No such HalfTime: " + half);
            }
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Index 0 of the strength cache is always the home team and index 1 the away team, with each
    /// strength adjusted by its tactic settings.
    /// </summary>
    public void RecalculateTeamStrengths()
    {
        CacheContainer.TeamStrengthCache[0] =
            TacticalSettingsClusterModificationModule.GetTeamStrengthModifiedByTacticSettings(LiveMatchDataHandler.Home);
        CacheContainer.TeamStrengthCache[1] =
            TacticalSettingsClusterModificationModule.GetTeamStrengthModifiedByTacticSettings(LiveMatchDataHandler.Away);
    }

    /// <summary>
    /// Index 0 is home and index 1 is away. The user's club gets its selected roughness. The other
    /// side gets a random level, because Random.Range with int arguments returns 0 to 4 inclusive,
    /// which is then cast to the enum.
    /// </summary>
    public Enums.Tactics.RoughnessLevels[] GetRoughnessSettings()
    {
        var result = new Enums.Tactics.RoughnessLevels[2];

        if (GameManager.Instance.GetClubOfCurrentUser() == LiveMatchDataHandler.Home.Club)
        {
            result[0] = LiveMatchDataHandler.Data.SelectedRoughness;
            result[1] = (Enums.Tactics.RoughnessLevels) UnityEngine.Random.Range(0, 5);
        }
        else
        {
            result[0] = (Enums.Tactics.RoughnessLevels) UnityEngine.Random.Range(0, 5);
            result[1] = LiveMatchDataHandler.Data.SelectedRoughness;
        }

        return result;
    }

    /// <summary>
    /// Lowers the user's commitment by one level, so AllOut becomes AboveAverage and Less becomes
    /// None. None is the floor and stays unchanged.
    /// </summary>
    public void DetermineAndSetNewReducedCommitment()
    {
        switch (LiveMatchDataHandler.Data.SelectedCommitment)
        {
            case Enums.Tactics.Commitments.Less:
                LiveMatchDataHandler.Data.SelectedCommitment = Enums.Tactics.Commitments.None;
                break;
            case Enums.Tactics.Commitments.Normal:
                LiveMatchDataHandler.Data.SelectedCommitment = Enums.Tactics.Commitments.Less;
                break;
            case Enums.Tactics.Commitments.AboveAverage:
                LiveMatchDataHandler.Data.SelectedCommitment = Enums.Tactics.Commitments.Normal;
                break;
            case Enums.Tactics.Commitments.AllOut:
                LiveMatchDataHandler.Data.SelectedCommitment = Enums.Tactics.Commitments.AboveAverage;
                break;
            case Enums.Tactics.Commitments.None:
                break;
        }

        // Keeps the slider in step with the enum's numeric value, so the slider is always updated
        // even when the level was already None.
        CommitmentSlider.slider.value = (float) LiveMatchDataHandler.Data.SelectedCommitment;
    }

    /// <summary>
    /// Advances the match state machine once per fixed physics step, so the simulation pace follows
    /// the fixed timestep rather than the frame rate.
    /// </summary>
    private void FixedUpdate()
    {
        stateMachine.Update();
    }

    /// <summary>
    /// Loads the design configs and creates one empty action list per half, including both
    /// extra-time halves. ResetCaches and later code rely on these four keys existing.
    /// </summary>
    private void Awake()
    {
        TextModeNodesConfig = GameDesignData.TextModeConfig;
        ProbabilityConfigs = GameDesignData.MatchEngineProbabilityConfigs;
        OvertimeMatchActions[Enums.MatchEngine.MatchHalf.FirstHalf] = new List<ME_Action>();
        OvertimeMatchActions[Enums.MatchEngine.MatchHalf.SecondHalf] = new List<ME_Action>();
        OvertimeMatchActions[Enums.MatchEngine.MatchHalf.ExtraTimeFirstHalf] = new List<ME_Action>();
        OvertimeMatchActions[Enums.MatchEngine.MatchHalf.ExtraTimeSecondHalf] = new List<ME_Action>();
    }

    /// <summary>
    /// Creates the modules, most of which receive this instance through Value. CacheContainer is
    /// created here, so Initialize, StartAgain and anything else that touches it must come after
    /// Start.
    /// </summary>
    private void Start()
    {
        OvertimeModule = new ME_OvertimeModule();
        TextSelectionModule = new ME_TextSelectionModule();
        SkillTraitModule = new ME_SkillsAndTraitsModule(Value);
        StatusUpdateModule = new ME_StatusUpdateModule(Value);
        ActionSlotOccupationModule = new ME_ActionSlotOccupationModule(Value);
        KickerPositionModule = new ME_KickerPositionModule(Value);
        TacticalChangeModule = new ME_TacticalChangeModule(Value);
        CacheContainer = new ME_CacheContainer();
        TacticalSettingsClusterModificationModule =
            new ME_TacticalSettingsClusterModificationModule(Value);
    }

    #region Observer

    /// <summary>
    /// Starts the pause request, marks text mode as active and then hands the current action queue
    /// to every observer.
    /// </summary>
    public void PushQueueAndPauseEngine()
    {
        MonoBehaviorExtensions.StartCoroutine<int>(this, StopBeforeNewCalculationCycle());
        CacheContainer.IsTextModeActive = true;
        PushActionQueueToListeners();
    }

    public void PushActionQueueToListeners()
    {
        if (_listeners.Count > 0)
        {
            foreach (var observer in _listeners)
            {
                observer.OnPushUpdate(_currentActionQueue);
            }
        }
    }

    /// <summary>
    /// Ignores duplicates, so an observer that registers twice is notified only once per push.
    /// </summary>
    public void RegisterAsListener(IMatchEngineObserver observer)
    {
        if (!_listeners.Contains(observer))
        {
            _listeners.Add(observer);
        }
    }

    /// <summary>
    /// Does nothing for an observer that was never registered.
    /// </summary>
    public void UnregisterAsListener(IMatchEngineObserver observer)
    {
        if (_listeners.Contains(observer))
        {
            _listeners.Remove(observer);
        }
    }

    public void AddActionToActionQueue(ME_ActionModule action)
    {
        _currentActionQueue.Enqueue(action);
    }

    public void ClearActionQueue()
    {
        _currentActionQueue.Clear();
    }

    #endregion
}
