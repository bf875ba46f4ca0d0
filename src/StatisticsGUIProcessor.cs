/*
 * Acts as the state-machine owner for the statistics screen and holds one processor for each of
 * its five sub-views. AddMachines gives each processor its own state machine under a fixed SMID,
 * and the view sets GUIRef.
 */
using System.Collections.Generic;
using UnityEngine;
using StateMachines;

public class StatisticsGUIProcessor : MonoBehaviour, IStateMachineOwner<StatisticsGUIProcessor>
{
    public GameObject StatisticsMenuPrefab;
    public StatisticsGUI GUIRef;
    public CupCompGUIProcessor cupProc;
    public LeagueStatsGUIProcessor lStatsProc;
    public RankingsGUIProcessor rankStatsProc;
    public RecordsGUIProcessor recordsStatsProc;
    public HistoryGUIProcessor historyStatsProc;

    public StateMachine<StatisticsGUIProcessor> stateMachine { get; set; }

    public StatisticsGUIProcessor Value => this;

    public System.Type Type()
    {
        return typeof(StatisticsGUIProcessor);
    }

    /// <summary>
    /// Pairs each processor field with its SMID in the shared map, so each sub-view can later be
    /// looked up by its ID.
    /// </summary>
    public void AddMachines(Dictionary<SMID, IStateMachine> machines)
    {
        SMUtils.CreateAndAddStateMachine(machines, cupProc, SMID.CupCompStatsView);
        SMUtils.CreateAndAddStateMachine(machines, lStatsProc, SMID.LeagueStatsView);
        SMUtils.CreateAndAddStateMachine(machines, rankStatsProc, SMID.RankingsView);
        SMUtils.CreateAndAddStateMachine(machines, recordsStatsProc, SMID.RecordsView);
        SMUtils.CreateAndAddStateMachine(machines, historyStatsProc, SMID.HistoryView);
    }
}
