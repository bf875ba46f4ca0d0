/*
 * Calendar entry for a cup match that always allows animation. On link, unless cup competitions
 * are disabled, it queues a switch to the cup-competitions state and a nested switch to the
 * national cup view. It then triggers the statistics navigation button so that the queued routing
 * applies.
 */
using UnityEngine;
using System.Linq;
using StateMachines;

public class CalendarEventElCupMatch : MonoBehaviour, ICalendarAnimation, ICalendarEventLinker
{
    public bool AllowAnimation()
    {
        return true;
    }

    public void LinkToWindow()
    {
        // Without a DisabledStatesSettings instance, the disabled check is skipped and navigation
        // goes ahead.
        if (DisabledStatesSettings.Instance != null)
        {
            if (DisabledStatesSettings.Instance.IsDisabled(StateIDs.CupCompetitions))
            {
                return;
            }
        }

        GameGUI gameGUI = SMUtils.Select<GameGUIProcessor>().Owner.GUIRef;

        //routing schwarz magie

        var postRouteClCup = new System.Action(() =>
        {
            SMUtils.ReverseSwitchToState(
            SMUtils.Select<StatisticsGUIProcessor>(),
            StateMachines.GameMenuStates.StatisticsStates.ShowCupCompetitions.Instance,
            StateIDs.CupCompetitions);
        });

        var postRouteClCupMatch = new System.Action(() =>
        {
            SMUtils.ReverseNestedSwitchToState(
                SMUtils.Select<CupCompGUIProcessor>(),
                StateMachines.GameMenuStates.StatisticsStates.CupCompetitionStates.ShowNatCup.Instance,
                StateIDs.StatsNatCup,
                SMUtils.Select<CupCompGUIProcessor>().Owner.GUIRef.NestedSubMenuControl);
        });

        // The actions are enqueued on the statistics view in order, outer state first, and the
        // button click follows.
        gameGUI.EnqBtnAction(SMID.StatisticsView, postRouteClCup);
        gameGUI.EnqBtnAction(SMID.StatisticsView, postRouteClCupMatch);

        gameGUI.NavigationControl.Navigation[SMID.StatisticsView].onClick.Invoke();
    }
}
