/*
 * State machine owner for the league stats screen; Value returns this instance, Type returns its
 * class, and GUIRef holds the view that LeagueStatsGUI assigns.
 */
using System;
using StateMachines;
using UnityEngine;

public class LeagueStatsGUIProcessor : MonoBehaviour, IStateMachineOwner<LeagueStatsGUIProcessor>
{
    public StateMachine<LeagueStatsGUIProcessor> stateMachine { get; set; }

    public LeagueStatsGUI GUIRef;

    public LeagueStatsGUIProcessor Value
    {
        get
        {
            return this;
        }
    }

    public Type Type()
    {
        return typeof(LeagueStatsGUIProcessor);
    }
}
