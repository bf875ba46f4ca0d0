using System;
using System.Collections.Generic;
using UnityEngine.UI;
using StateMachines;

/// <summary>
/// Class is for helper stuff like IDs for the game
/// </summary>
public static class SMUtils
{
    #region <color=green> --- Construct --- </color>
    /// <summary>
    /// Create and Add a state machine with the given ID and add it to the dictionary
    /// </summary>
    /// <typeparam name="T"> A generic type which will be used from our statemachine </typeparam>
    /// <param name="Machines">Dictionary where we want put the machine and access it</param>
    /// <param name="Owner">The state machine owner which gets passed to our statemachine constructor</param>
    /// <param name="id">The ID of the state machine</param>
    public static void CreateAndAddStateMachine<T>(Dictionary<SMID, IStateMachine> Machines, IStateMachineOwner<T> Owner, SMID id)
    {
        //We create a new state machine, define its master
        StateMachine<T> machine = new StateMachine<T>(Owner.Value, id);

        //We set the state machine on the owner. This will replace the three way communication on States in an easy way.
        Owner.stateMachine = machine;

        //Now save the machine in the machines dictionary
        Machines.Add(id, machine);
    }

    #endregion
    #region <color=green> --- Public Methods --- </color>

    /// <summary>
    /// Every processor type used with Select needs an entry here, or Select throws.
    /// </summary>
    public static Dictionary<Type, SMID> TypeToSMID = new Dictionary<Type, SMID>()
    {
        {typeof(GameGUIProcessor), SMID.GameView},
        {typeof(StartMenuProcessor), SMID.StartView},
        {typeof(HomeGUIProcessor), SMID.HomeView},
        {typeof(TeamGUIProcessor), SMID.TeamView},
        {typeof(TransferGUIProcessor), SMID.TransferView},
        {typeof(ClubGUIProcessor), SMID.ClubView},
        {typeof(StadiumGUIProcessor), SMID.StadiumView},
        {typeof(FinancesGUIProcessor), SMID.FinancesView},
        {typeof(CareerGUIProcessor), SMID.CareerView},
        {typeof(NationalTeamGUIProcessor), SMID.NationalTeamView},
        {typeof(StatisticsGUIProcessor), SMID.StatisticsView},
        {typeof(OptionsGUIProcessor), SMID.OptionView},
        {typeof(MatchDayGUIProcessor), SMID.MatchDayView},
        {typeof(MerchTradeGUIProcessor), SMID.MerchTradeView},
        {typeof(MerchandisingGUIProcessor), SMID.MerchandiseView},
        {typeof(CupCompGUIProcessor), SMID.CupCompStatsView},
        {typeof(LeagueStatsGUIProcessor), SMID.LeagueStatsView},
        {typeof(RankingsGUIProcessor), SMID.RankingsView},
        {typeof(LineUpGUIProcessor), SMID.LineUpView},
        {typeof(U23GUIProcessor), SMID.U23View},
        {typeof(RecordsGUIProcessor), SMID.RecordsView},
        {typeof(HistoryGUIProcessor), SMID.HistoryView},
        {typeof(TacticsGUIProcessor), SMID.TacticsView},
        {typeof(TrainingGUIProcessor), SMID.TrainingView},
        {typeof(YouthTeamGUIProcessor), SMID.YouthView},
        {typeof(ScoutingGUIProcessor), SMID.ScoutingView},
        {typeof(SquadGUIProcessor), SMID.SquadView},
        {typeof(MatchEngineProcessor), SMID.MatchEngineProcessor},
        {typeof(NewGameProcessor), SMID.NewGameView},
        {typeof(TurnProcessor), SMID.TurnProcessor},
        {typeof(MatchLiveFeedGUIProcessor), SMID.MatchLiveFeedView},
        {typeof(MatchDayEndScreensGUIProcessor), SMID.MatchDayEndScreenView},
        {typeof(GameMenuSettingsGUIProcessor), SMID.GameMenuSettingsView},
        {typeof(AchievementsGUIProcessor), SMID.AchievementsView},
        {typeof(PreseasonPreparationProcessor), SMID.PreseasonPreparationView },
        {typeof(TrainingCampGUIProcessor), SMID.TrainingCampView}

    };

    /// <summary>
    /// Return our state machine from the dictionary
    /// </summary>
    /// <typeparam name="T">State Machine type we want to return</typeparam>
    /// <returns> The state machine </returns>
    public static StateMachine<T> Select<T>()
    {
        // A type missing from the map keeps SMID.None and leads to the exception below.
        SMID tSMID = SMID.None;
        if (TypeToSMID.ContainsKey(typeof(T)))
            tSMID = TypeToSMID[typeof(T)];

        if (tSMID == SMID.None)
            throw new System.Exception(typeof(T) + " IS NOT DEFINED IN SMUTILS ");

        return SelectCorrectMachine<T>(tSMID);
    }

    public static StateMachine<T> SelectCorrectMachine<T>(SMID smID)
    {
        // While a StartMenuControl instance exists, its machines are used instead of SMControl's;
        // a wrong T makes the cast return null rather than throw.
        return (StartMenuControl.Instance != null ? ((StartMenuControl.Instance.Machines[smID]) as StateMachine<T>)
                                                          : ((SMControl.Instance.Machines[smID]) as StateMachine<T>));
    }

    /// <summary>
    /// Does nothing if the machine is already in the given state; otherwise it leaves the current
    /// state and then clicks the sub navigation button, so the normal button path performs the
    /// switch.
    /// </summary>
    public static void ReverseSwitchToState<Tone>(StateMachine<Tone> stateMachine, State<Tone> state, StateIDs targetState)
    {
        if (stateMachine.currentState != state)
        {
            if (stateMachine.currentState != null)
                StateControl.Switch(stateMachine, null, true, true);

            // The sub navigation has to be set up for this machine before its button dictionary
            // can hold targetState.
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.SubMenuControl.SetupSubNavigationWindow(stateMachine);
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.SubMenuControl.ButtonDict[targetState].onClick.Invoke();
        }
    }

    public static void ReverseNestedSwitchToState<Tone>(StateMachine<Tone> stateMachine, State<Tone> state, StateIDs targetState, SubSubMenuButtonControl control)
    {
        if (stateMachine.currentState != state)
        {
            if (stateMachine.currentState != null)
                StateControl.Switch(stateMachine, null, true, true);

            // The nested control must already contain a button for targetState, or the dictionary
            // lookup throws.
            control.ButtonDict[targetState].GetComponent<Button>().onClick.Invoke();
        }
    }
    #endregion

}
