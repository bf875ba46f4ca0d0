using UnityEngine;
using StateMachines;
using System;

public class CalendarEventQualificationWmCup : MonoBehaviour, ICalendarAnimation, ICalendarEventLinker
{
    /// <summary>
    /// Returns whether this calendar event may be animated.
    /// </summary>
    /// <remarks>Defined by the ICalendarAnimation interface.</remarks>
    public bool AllowAnimation()
    {
        return true;
    }

    /// <summary>
    /// Will be called by the EventsControl script to link to the linked window.
    /// </summary>
    /// <remarks>Defined by the ICalendarEventLinker interface.</remarks>
    public void LinkToWindow()
    {
        // Nothing is queued and no tab is clicked when the cup competitions state is disabled, so
        // the click does nothing.
        if (DisabledStatesSettings.Instance != null && DisabledStatesSettings.Instance.IsDisabled(StateIDs.CupCompetitions)) { return; }
        GameGUI gameGUI = SMUtils.Select<GameGUIProcessor>().Owner.GUIRef;

        // The first queued action switches the statistics view to the cup competitions state.
        Action a = () => SMUtils.ReverseSwitchToState<StatisticsGUIProcessor>(SMUtils.Select<StatisticsGUIProcessor>(), StateMachines.GameMenuStates.StatisticsStates.ShowCupCompetitions.Instance, StateIDs.CupCompetitions);
        // The second queued action switches the nested cup menu to the national cup page, so it
        // has to run after the first one.
        Action b = () => SMUtils.ReverseNestedSwitchToState<CupCompGUIProcessor>(SMUtils.Select<CupCompGUIProcessor>(),
            StateMachines.GameMenuStates.StatisticsStates.CupCompetitionStates.ShowNatCup.Instance, StateIDs.StatsNatCup, SMUtils.Select<CupCompGUIProcessor>().Owner.GUIRef.NestedSubMenuControl);

        // Both actions are queued on the statistics view button in this order, because the nested
        // switch relies on the outer state.
        gameGUI.EnqBtnAction(SMID.StatisticsView, a);
        gameGUI.EnqBtnAction(SMID.StatisticsView, b);

        // Simulate selecting a tab in the UI
        gameGUI.NavigationControl.Navigation[SMID.StatisticsView].onClick.Invoke();
    }
}
