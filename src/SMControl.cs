/*
 * Builds and owns the registry of GUI and game-logic state machines for a Unity scene, and exposes
 * itself through a static Instance. Awake creates one SMID-keyed dictionary, registers five
 * top-level processors into it and passes that same dictionary to nested processors through
 * AddMachines. Start runs after Awake and fetches typed machine references with SMUtils.Select.
 * Each frame, Update advances the game menu machine and nothing else, while the public CheckGUIRef
 * sweep switches any running machine whose GUIRef has gone null or been destroyed. The two
 * comparers at the end give SMID and StateIDs keys an FNV-style hash.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using StateMachines;

/// <summary>
/// The typed machine references are private and stay null until Start fills them, while Instance,
/// Machines, the processor fields and the debug strings are public.
/// </summary>
public class SMControl : MonoBehaviour
{
    // Settings
    public static SMControl Instance = null;
    /// <summary>
    /// These processors are public serialized fields, so they can be set in the inspector. Awake
    /// hands GameGuiProc, MatchDayProc, MatchEngineProc, TurnProc and PreseasonProc to
    /// SMUtils.CreateAndAddStateMachine and then reads nested processors off GameGuiProc and
    /// MatchDayProc, so all of them must be assigned before the component wakes.
    /// </summary>
    public GameGUIProcessor GameGuiProc = null;
    public MatchDayGUIProcessor MatchDayProc = null;
    public MatchEngineProcessor MatchEngineProc = null;
    public TurnProcessor TurnProc = null;
    public PreseasonPreparationProcessor PreseasonProc = null;

    /// <summary>
    /// Every AddMachines call in Awake receives this one dictionary instance, so an entry added by
    /// any caller is visible through this field. The field is null until Awake runs and uses
    /// StatemachineIDComparer for key equality and hashing.
    /// </summary>
    public Dictionary<SMID, IStateMachine> Machines = null;

    // GameView + Children
    StateMachines.StateMachine<GameGUIProcessor> GameMenuMachine = null;
    // MatchDayView
    StateMachines.StateMachine<MatchDayGUIProcessor> MatchDayMachine = null;
    /// <summary>
    /// Awake's explicit CreateAndAddStateMachine calls cover only five processor types, and this
    /// reference is not one of them. Start obtains it the same way as every other field in this
    /// group, through SMUtils.Select.
    /// </summary>
    StateMachines.StateMachine<MatchDayEndScreensGUIProcessor> MatchDayEndScreensMachine = null;
    // Match Engine
    StateMachines.StateMachine<MatchEngineProcessor> MatchEngineMachine = null;
    StateMachines.StateMachine<TurnProcessor> TurnMachine = null;
    // TeamView + Children
    StateMachines.StateMachine<TeamGUIProcessor> TeamMachine = null;
    // FinancesView + Children
    StateMachines.StateMachine<FinancesGUIProcessor> FinancesMachine = null;
    // StadiumView + Children
    StateMachines.StateMachine<StadiumGUIProcessor> StadiumMachine = null;
    // StatisticsView + Children
    StateMachines.StateMachine<StatisticsGUIProcessor> StatisticsMachine = null;
    // YouthView + Children
    StateMachines.StateMachine<YouthTeamGUIProcessor> YouthMachine = null;
    // TacticsView + Children
    StateMachines.StateMachine<TacticsGUIProcessor> TacticsMachine = null;
    // LineUpView + Children
    StateMachines.StateMachine<LineUpGUIProcessor> LineUpMachine = null;
    // U23View + Children
    StateMachines.StateMachine<U23GUIProcessor> U23Machine = null;
    // RecordsView + Children
    StateMachines.StateMachine<RecordsGUIProcessor> RecordsMachine = null;
    // HistoryView + Children
    StateMachines.StateMachine<HistoryGUIProcessor> HistoryMachine = null;
    // TrainingView + Children
    StateMachines.StateMachine<TrainingGUIProcessor> TrainingMachine = null; 
    // TransferView + Children
    StateMachines.StateMachine<TransferGUIProcessor> TransferMachine = null;
    // SquadView + Children
    StateMachines.StateMachine<SquadGUIProcessor> SquadMachine = null;
    // ScoutView + Children
    StateMachines.StateMachine<ScoutingGUIProcessor> ScoutMachine = null;
    // ClubView + Children
    StateMachines.StateMachine<ClubGUIProcessor> ClubMachine = null;
    // MerchandiseView + Children
    StateMachines.StateMachine<MerchandisingGUIProcessor> MerchandiseMachine = null;
    // AchievementView + Children
    StateMachines.StateMachine<AchievementsGUIProcessor> AchievementsMachine = null;
    // LeagueStatsView + Children
    StateMachines.StateMachine<LeagueStatsGUIProcessor> LeagueStatsMachine = null;
    // CupModeView + Children
    StateMachines.StateMachine<CupCompGUIProcessor> CupsStatsMachine = null;
    // RankingsView + Children
    StateMachines.StateMachine<RankingsGUIProcessor> RankingStatsMachine = null;
    // Central/Home + Children
    StateMachines.StateMachine<HomeGUIProcessor> HomeStateMachine = null;
    // NationalTeam + Children
    StateMachines.StateMachine<NationalTeamGUIProcessor> NationalTeamMachine = null;
    // Options + Children
    StateMachines.StateMachine<OptionsGUIProcessor> OptionsStateMachine = null;
    // GameMenuSettings + Children
    StateMachines.StateMachine<GameMenuSettingsGUIProcessor> GameMenuSettingsMachine = null;
    // PreseasonPreparation + Children
    StateMachines.StateMachine<PreseasonPreparationProcessor> PreseasonMachine;
    // TrainingCamp +Children
    StateMachines.StateMachine<TrainingCampGUIProcessor> TrainingCampMachine = null;

    // Debug
    [Header("GameGUI")]
    public string CurrentState=string.Empty;
    /// <summary>
    /// Each Current/Last pair below is an inspector-visible string grouped under its Header, and
    /// each holds string.Empty until something assigns it. GetStateString and GetLastStateString
    /// produce text of the matching kind, with "null State" standing in for a missing state.
    /// </summary>
    public string LastState = string.Empty;

    [Header("Central")]
    public string CurrentStateHome = string.Empty;
    public string LastStateHome = string.Empty;

    [Header("MatchDay")]
    public string CurrentStateMatchDay = string.Empty;
    public string LastStateMatchDay = string.Empty;

    [Header("MatchDay/EndScreens")]
    public string CurrentStateMatchDayEndScreens = string.Empty;
    public string LastStateMatchDayEndScreens = string.Empty;

    [Header("TurnManager")]
    public string CurrentStateTurn = string.Empty;
    public string LastStateTurn = string.Empty;

    [Header("PreseasonPreparation")]
    public string CurrentStatePreseason = string.Empty;
    public string LastStatePreseason = string.Empty;

    [Header("PreseasonPreparation/TrainingCamp")]
    public string CurrentStateTrainingCamp = string.Empty;
    public string LastStateTrainingCamp = string.Empty;

    [Header("Team")]
    public string CurrentStateTeam = string.Empty;
    public string LastStateTeam = string.Empty;

    [Header("Team/LineUp")]
    public string CurrentStateLineUp = string.Empty;
    public string LastStateLineUp = string.Empty;

    [Header("Team/Tactics")]
    public string CurrentStateTactics = string.Empty;
    public string LastStateTactics = string.Empty;

    [Header("Team/YouthTeam")]
    public string CurrentStateYouthTeam = string.Empty;
    public string LastStateYouthTeam = string.Empty;

    [Header("Team/Training")]
    public string CurrentStateTraining = string.Empty;
    public string LastStateTraining = string.Empty;

    [Header("Team/U23")]
    public string CurrentStateU23 = string.Empty;
    public string LastStateU23 = string.Empty;

    [Header("Transfer")]
    public string CurrentStateTransfer = string.Empty;
    public string LastStateTransfer = string.Empty;
    
    [Header("Transfer/Squad")]
    public string CurrentStateSquad = string.Empty;
    public string LastStateSquad = string.Empty;

    [Header("Transfer/Market")]
    public string CurrentStateMarket = string.Empty;
    public string LastStateMarket = string.Empty;

    [Header("Transfer/Scouting")]
    public string CurrentStateScout = string.Empty;
    public string LastStateScout = string.Empty;

    [Header("Club")]
    public string CurrentStateClub = string.Empty;
    public string LastStateClub = string.Empty;

    [Header("Stadium")]
    public string CurrentStateStadium = string.Empty;
    public string LastStateStadium = string.Empty;

    [Header("Finances")]
    public string CurrentStateFinances = string.Empty;
    public string LastStateFinances = string.Empty;

    [Header("Finances/Merchandise")]
    public string CurrentStateMerch = string.Empty;
    public string LastStateMerch = string.Empty;

    [Header("Career/Achievements")]
    public string CurrentStateAchievements = string.Empty;
    public string LastStateAchievements = string.Empty;

    [Header("NationalTeam")]
    public string CurrentStateNationalTeam = string.Empty;
    public string LastStateNationalTeam = string.Empty;

    [Header("MatchEngine")]
    public string CurrentStateMatchEngine = string.Empty;
    public string LastStateMatchEngine = string.Empty;

    [Header("Statistics")]
    public string CurrentStateStatistics = string.Empty;
    public string LastStateStatistics = string.Empty;

    [Header("Statistics/Leagues")]
    public string CurrentStateLeagueStats = string.Empty;
    public string LastStateLeagueStats = string.Empty;

    [Header("Statistics/Cups")]
    public string CurrentStateCupsStats = string.Empty;
    public string LastStateCupsStats = string.Empty;

    [Header("Statistics/Rankings")]
    public string CurrentStateRankingStats = string.Empty;
    public string LastStateRankingStats = string.Empty;

    [Header("Statistics/Records")]
    public string CurrentStateRecordsStats = string.Empty;
    public string LastStateRecordsStats = string.Empty;

    [Header("Statistics/History")]
    public string CurrentStateHistoryStats = string.Empty;
    public string LastStateHistoryStats = string.Empty;

    [Header("Options")]
    public string CurrentStateOptions = string.Empty;
    public string LastStateOptions = string.Empty;

    [Header("Options/Settings")]
    public string CurrentStateOptionSettings = string.Empty;
    public string LastStateOptionSettings = string.Empty;

    /// <summary>
    /// Unity calls Awake once when the component loads, and before Start on objects active in the
    /// scene, so Machines is fully built by the time Start queries machines.
    /// </summary>
    private void Awake()
    {
        // The first SMControl to wake becomes Instance. A later one leaves Instance pointing at
        // the first, yet still builds its own Machines dictionary and registers its own processors
        // into it.
        if (Instance == null)
        {
            Instance = this;
        }
        // The comparer supplies the hash used for SMID keys. Without it the dictionary would fall
        // back to the default equality comparer for SMID.
        Machines = new Dictionary<SMID, IStateMachine>(new StatemachineIDComparer());
        // Each call takes the shared dictionary, one processor and the SMID under which its
        // machine is stored. All five top-level registrations happen before any AddMachines call
        // receives the dictionary.
        SMUtils.CreateAndAddStateMachine<GameGUIProcessor>(Machines, GameGuiProc, SMID.GameView);
        SMUtils.CreateAndAddStateMachine<MatchDayGUIProcessor>(Machines, MatchDayProc, SMID.MatchDayView);
        SMUtils.CreateAndAddStateMachine<MatchEngineProcessor>(Machines, MatchEngineProc, SMID.MatchEngineProcessor);
        SMUtils.CreateAndAddStateMachine<TurnProcessor>(Machines, TurnProc, SMID.TurnProcessor);
        SMUtils.CreateAndAddStateMachine<PreseasonPreparationProcessor>(Machines, PreseasonProc, SMID.PreseasonPreparationView);
        // The nested processors are reached through GameGuiProc, FinanceProc and MatchDayProc
        // fields with no null checks. An unassigned one throws a NullReferenceException, and every
        // remaining line of Awake is then skipped, including resetting Pool.IsBlocked.
        GameGuiProc.AddMachines(Machines);

        GameGuiProc.TeamProc.AddMachines(Machines);
        GameGuiProc.TransferProc.AddMachines(Machines);
        GameGuiProc.FinanceProc.AddMachines(Machines);
        GameGuiProc.FinanceProc.mercProc.AddMachines(Machines);
        GameGuiProc.StatsProc.AddMachines(Machines);
        GameGuiProc.CareerProc.AddMachines(Machines);
        GameGuiProc.OptionsProc.AddMachines(Machines);
        MatchDayProc.AddMachines(Machines);
        // This runs only after every registration and AddMachines call above has completed without
        // throwing.
        Pool.IsBlocked = false;
    }

    // Use this for initialization
	void Start ()
    {
        // Select takes only a type argument, so the declared processor type of each field is what
        // picks the machine it receives. The order of these calls does not depend on the field
        // order above.
        GameMenuMachine = SMUtils.Select<GameGUIProcessor>();
        MatchDayMachine = SMUtils.Select<MatchDayGUIProcessor>();
        MatchDayEndScreensMachine = SMUtils.Select<MatchDayEndScreensGUIProcessor>();
        MatchEngineMachine = SMUtils.Select<MatchEngineProcessor>();
        TurnMachine = SMUtils.Select<TurnProcessor>();
        PreseasonMachine = SMUtils.Select<PreseasonPreparationProcessor>();
        HomeStateMachine = SMUtils.Select<HomeGUIProcessor>();
        TeamMachine = SMUtils.Select<TeamGUIProcessor>();
        StadiumMachine = SMUtils.Select<StadiumGUIProcessor>();
        FinancesMachine = SMUtils.Select<FinancesGUIProcessor>();
        ClubMachine = SMUtils.Select<ClubGUIProcessor>();
        StatisticsMachine = SMUtils.Select<StatisticsGUIProcessor>();
        YouthMachine = SMUtils.Select<YouthTeamGUIProcessor>();
        TrainingCampMachine = SMUtils.Select<TrainingCampGUIProcessor>();
        TacticsMachine = SMUtils.Select<TacticsGUIProcessor>();
        LineUpMachine = SMUtils.Select<LineUpGUIProcessor>();
        U23Machine = SMUtils.Select<U23GUIProcessor>();
        RecordsMachine = SMUtils.Select<RecordsGUIProcessor>();
        HistoryMachine = SMUtils.Select<HistoryGUIProcessor>();
        TrainingMachine = SMUtils.Select<TrainingGUIProcessor>();
        TransferMachine = SMUtils.Select<TransferGUIProcessor>();
        SquadMachine = SMUtils.Select<SquadGUIProcessor>();
        ScoutMachine = SMUtils.Select<ScoutingGUIProcessor>();
        MerchandiseMachine = SMUtils.Select<MerchandisingGUIProcessor>();
        LeagueStatsMachine = SMUtils.Select<LeagueStatsGUIProcessor>();
        CupsStatsMachine = SMUtils.Select<CupCompGUIProcessor>();
        RankingStatsMachine = SMUtils.Select<RankingsGUIProcessor>();
        AchievementsMachine = SMUtils.Select<AchievementsGUIProcessor>();
        OptionsStateMachine = SMUtils.Select<OptionsGUIProcessor>();
        NationalTeamMachine = SMUtils.Select<NationalTeamGUIProcessor>();
        GameMenuSettingsMachine = SMUtils.Select<GameMenuSettingsGUIProcessor>();
    }

    /// <summary>
    /// Only the game menu machine is advanced per frame here. GameMenuMachine is null before Start,
    /// but Unity runs Start before the first Update, so the reference is set by the time this first
    /// executes.
    /// </summary>
    void Update()
    {
        GameMenuMachine.Update();
    }
    /// <summary>
    /// Turns the machine's last state into printable text using the state object's ToString. It
    /// returns "null State" when lastState is null, but the machine argument itself is dereferenced
    /// unchecked and must not be null.
    /// </summary>
    string GetLastStateString<T>(StateMachines.StateMachine<T> machine)
    {
        if (machine.lastState != null)
            return machine.lastState.ToString();
        else
            return "null State";
    }
    /// <summary>
    /// Works like GetLastStateString but reads currentState. For example, a machine whose
    /// currentState is null yields "null State" rather than an empty string.
    /// </summary>
    string GetStateString<T>(StateMachines.StateMachine<T> machine)
    {
        if (machine.currentState != null)
            return machine.currentState.ToString();
        else
            return "null State";
    }
    /// <summary>
    /// Pairs each processor's stateMachine with that same processor's GUIRef, covering top-level
    /// views first and their child processors after the dashed line. It then adds the preseason
    /// screen and the match-day end screens. Each call inspects one machine, and nothing here runs
    /// on a schedule, so the sweep happens only when this method is invoked.
    /// </summary>
    public void CheckGUIRef()
    {
        //Home
        CheckProcessorGUIRef(GameGuiProc.HomeProc.stateMachine, GameGuiProc.HomeProc.GUIRef);
        //Team
        CheckProcessorGUIRef(GameGuiProc.TeamProc.stateMachine, GameGuiProc.TeamProc.GUIRef);
        //Transfer
        CheckProcessorGUIRef(GameGuiProc.TransferProc.stateMachine, GameGuiProc.TransferProc.GUIRef);
        //Club
        CheckProcessorGUIRef(GameGuiProc.ClubProc.stateMachine, GameGuiProc.ClubProc.GUIRef);
        //Stadium
        CheckProcessorGUIRef(GameGuiProc.StadiumProc.stateMachine, GameGuiProc.StadiumProc.GUIRef);
        //Finance
        CheckProcessorGUIRef(GameGuiProc.FinanceProc.stateMachine, GameGuiProc.FinanceProc.GUIRef);
        //Career
        CheckProcessorGUIRef(GameGuiProc.CareerProc.stateMachine, GameGuiProc.CareerProc.GUIRef);
        //NationalTeam
        CheckProcessorGUIRef(GameGuiProc.NationalTeamProc.stateMachine, GameGuiProc.NationalTeamProc.GUIRef);
        //Statistics
        CheckProcessorGUIRef(GameGuiProc.StatsProc.stateMachine, GameGuiProc.StatsProc.GUIRef);
        //Options
        CheckProcessorGUIRef(GameGuiProc.OptionsProc.stateMachine, GameGuiProc.OptionsProc.GUIRef);
        //-------------------------------------------------------------------------------------------
        //Youth
        CheckProcessorGUIRef(GameGuiProc.TeamProc.yTeamProc.stateMachine, GameGuiProc.TeamProc.yTeamProc.GUIRef);
        //Training
        CheckProcessorGUIRef(GameGuiProc.TeamProc.trainingProc.stateMachine, GameGuiProc.TeamProc.trainingProc.GUIRef);
        //Tactics
        CheckProcessorGUIRef(GameGuiProc.TeamProc.tacticsProc.stateMachine, GameGuiProc.TeamProc.tacticsProc.GUIRef);
        //LineUpGUI
        CheckProcessorGUIRef(GameGuiProc.TeamProc.lineUpProc.stateMachine, GameGuiProc.TeamProc.lineUpProc.GUIRef);
        //U23GUI
        CheckProcessorGUIRef(GameGuiProc.TeamProc.u23Proc.stateMachine, GameGuiProc.TeamProc.u23Proc.GUIRef);
        //TrainingCamp
        CheckProcessorGUIRef(GameGuiProc.TrainingCampProc.stateMachine, GameGuiProc.TrainingCampProc.GUIRef);
        //Squad
        CheckProcessorGUIRef(GameGuiProc.TransferProc.sqProc.stateMachine, GameGuiProc.TransferProc.sqProc.GUIRef);
        //Scout
        CheckProcessorGUIRef(GameGuiProc.TransferProc.scProc.stateMachine, GameGuiProc.TransferProc.scProc.GUIRef);
        //Merchandise
        CheckProcessorGUIRef(GameGuiProc.FinanceProc.mercProc.stateMachine, GameGuiProc.FinanceProc.mercProc.GUIRef);
        //Achiev
        CheckProcessorGUIRef(GameGuiProc.CareerProc.trainerAchievProc.stateMachine, GameGuiProc.CareerProc.trainerAchievProc.GUIRef);
        //LeagueStats
        CheckProcessorGUIRef(GameGuiProc.StatsProc.lStatsProc.stateMachine, GameGuiProc.StatsProc.lStatsProc.GUIRef);
        //Ranking
        CheckProcessorGUIRef(GameGuiProc.StatsProc.rankStatsProc.stateMachine, GameGuiProc.StatsProc.rankStatsProc.GUIRef);
        //Cups
        CheckProcessorGUIRef(GameGuiProc.StatsProc.cupProc.stateMachine, GameGuiProc.StatsProc.cupProc.GUIRef);
        //Records
        CheckProcessorGUIRef(GameGuiProc.StatsProc.recordsStatsProc.stateMachine, GameGuiProc.StatsProc.recordsStatsProc.GUIRef);
        //History
        CheckProcessorGUIRef(GameGuiProc.StatsProc.historyStatsProc.stateMachine, GameGuiProc.StatsProc.historyStatsProc.GUIRef);
        //GameMenuSettings
        CheckProcessorGUIRef(GameGuiProc.OptionsProc.gMSettingsProcessor.stateMachine, GameGuiProc.OptionsProc.gMSettingsProcessor.GUIRef);
        //Preseason Screen
        CheckProcessorGUIRef(PreseasonProc.stateMachine, PreseasonProc.GUIRef);
        //MatchDayEndScreens
        CheckProcessorGUIRef(MatchDayProc.mDayEndScreensProc.stateMachine, MatchDayProc.mDayEndScreensProc.GUIRef);
    }
    /// <summary>
    /// Both the processor type and the GUIRef type are generic, so one helper serves processors
    /// whose GUIRef fields differ in type. On an unconstrained Ttwo, GUIRef == null is a plain
    /// reference check that cannot see Unity's destroyed state, which is why the UnityEngine.Object
    /// pattern test follows it. Switch receives null as its second argument along with the three
    /// flags shown.
    /// </summary>
    private void CheckProcessorGUIRef<Tone, Ttwo>(StateMachines.StateMachine<Tone> stateMachine, Ttwo GUIRef)
    {
        // Only a machine that is in some state and whose GUIRef is null is switched; an idle
        // machine is left alone. A destroyed but still referenced Unity object counts as null
        // through UnityEngine.Object's overloaded ==. A value-type Ttwo can never be null, so it
        // never triggers a switch.
        if (stateMachine.currentState != null && (GUIRef == null || (GUIRef is UnityEngine.Object unityGUIRef && unityGUIRef == null)))
            StateMachines.StateControl.Switch<Tone>(stateMachine, null, true, true, false);
    }
}
// Dictionary comperator

public class StatemachineIDComparer : IEqualityComparer<SMID>
{
    /// <summary>
    /// Two SMID values are equal exactly when the type's own == operator says so.
    /// </summary>
    public bool Equals(SMID x, SMID y)
    {
        return x == y;
    }

    /// <summary>
    /// XORs the value's own hash with FNVConstants.OffsetBasis, then multiplies by
    /// FNVConstants.Prime. Equal SMIDs feed in the same value and so get the same result, which
    /// keeps this consistent with Equals. In C#'s default unchecked context the multiplication
    /// wraps on overflow instead of throwing.
    /// </summary>
    public int GetHashCode(SMID obj)
    {
        return (FNVConstants.OffsetBasis ^ obj.GetHashCode()) * FNVConstants.Prime;
    }
}
/// <summary>
/// Applies the same equality and hash formula as StatemachineIDComparer, but to StateIDs keys, so
/// dictionaries keyed by state identifiers hash them identically.
/// </summary>
public class StateIDComparer : IEqualityComparer<StateIDs>
{
    public bool Equals(StateIDs x, StateIDs y)
    {
        return x == y;
    }

    public int GetHashCode(StateIDs obj)
    {
        return (FNVConstants.OffsetBasis ^ obj.GetHashCode()) * FNVConstants.Prime;
    }
}
