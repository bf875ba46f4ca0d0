/*
 * Builds a two-column table of one per-kicker stat, comparing the user's club with the opponent in
 * the current match. CalculateGUI returns the old cells to the pool and then fills new rows. To
 * fill them, it gathers each side's kickers that have a positive stat into a queue and pairs the
 * two queues row by row. It then rescales the scroll table, passes the same Task to an optional
 * team bar and recalculates that bar. userData is read in OnEnable, so the component must have
 * been enabled before the table is built. UpdateKickers only rebuilds after the first
 * CalculateGUI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MatchboardStastisticsTable : MonoBehaviour, IMatchboardItem
{
    
    /// <summary>
    /// Picks the stat that the table and its linked team bar show. With None, GetStat returns 0 for
    /// every kicker, so no rows are created.
    /// </summary>
    public enum ETask {None, Motivation, Freshness, Strength, Stamina, Card, Tackles, Goals, Fouls, FreeKick}
    
    [SerializeField]  Transform TableRect;
    [SerializeField]  MatchboardStastisticsTableCell CellTemplate;

    /// <summary>
    /// Counts the rows spawned since the last clear. Its parity decides which rows get the gray
    /// background.
    /// </summary>
    int TableRowCount;

    [SerializeField]  DataTable _dataTable;

    public MatchboardTeamValue TeamValue;
    public ETask Task = ETask.None;

    /// <summary>
    /// Set after the first full build. UpdateKickers ignores calls until then, so a minute tick
    /// cannot build a table that was never opened.
    /// </summary>
    bool _isCreated;

    List<Kicker> userKickers = new List<Kicker>();
    List<Kicker> enemyKickers = new List<Kicker>();

    MatchData userData;
    
    public List<MatchboardStastisticsTableCell> objs = new List<MatchboardStastisticsTableCell>();
    
    /// <summary>
    /// Triggers the rebuilding process
    /// </summary>
    public void CalculateGUI()
    {
        // Clearing before filling keeps old rows from staying next to new ones. Scaling after
        // filling lets the scroll table measure the new row count.
        DestroyAllTableEntries();
        FillTable();
        _dataTable.ScaleScrollTable();

        if (TeamValue != null)
        {
            TeamValue.Task = Task;
            TeamValue.CalculateGUI();
        }

        _isCreated = true;
    }

    /// <summary>
    /// Destroys all table entries currently in the GUI
    /// </summary>
    void DestroyAllTableEntries()
    {
        // Cells go back to the pool. DetachChildren then unparents anything still under TableRect,
        // so the next fill starts from an empty container.
        foreach (var c in TableRect.GetComponentsInChildren<MatchboardStastisticsTableCell>())
        {
            Pool.Destroy(c.gameObject);
        }
        TableRect.DetachChildren();
        TableRowCount = 0;
    }

    /// <summary>
    /// Sorts all participating kickers by stat amount and displays them in the table
    /// </summary>
    void FillTable()
    {
        MatchClubCache me = userData.MatchTeams[userData.GetUserClubIndex()];
        MatchClubCache enemy = userData.GetEnemyMatchDataTeam();

        Queue<Tuple<string, int>> ourStats = GatherTableEntries(userData, me, Task, out List<Kicker> userKickers);
        Queue<Tuple<string, int>> enemyStats = GatherTableEntries(userData, enemy, Task, out List<Kicker> opponentKickers);

        // Rows continue until both queues are empty. For example, with 3 user entries and 1 enemy
        // entry, 3 rows are made and only the first row gets enemy text; the other rows keep
        // whatever the template shows on that side.
        while (ourStats.Count > 0 || enemyStats.Count > 0)
        {
            MatchboardStastisticsTableCell c =
                GUIUtilities.SpawnGUI(CellTemplate.gameObject, true, TableRect).GetComponent<MatchboardStastisticsTableCell>();
                
            //color others grey (table is a bit confusing)
            if ((TableRowCount % 2) == 0)
            {
                c.GetComponent<UnityEngine.UI.Image>().color = GameDesignData.Colors.GuiBase.Gray;
            }
            TableRowCount++;
                
            if (ourStats.Count > 0)
            {
                Tuple<string, int> dq = ourStats.Dequeue();
                c.PlayerKicker.SetText(dq.Item1);
                c.PlayerStat.SetText(dq.Item2.ToString());
                // The popup button gets the side's kicker list and an index found by name. The
                // list holds only the queued kickers, in queue order, so the index normally
                // matches this side's row position.
                GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(userKickers,   GetKickerIndexByName(userKickers, dq.Item1), c.PlayerKickerBtn);
            }
            if (enemyStats.Count > 0)
            {
                Tuple<string, int> eq = enemyStats.Dequeue();
                c.EnemyKicker.SetText(eq.Item1);
                c.EnemyStat.SetText(eq.Item2.ToString());
                GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(opponentKickers, GetKickerIndexByName(opponentKickers, eq.Item1), c.EnemyKickerBtn);
            }
        }
    }

    /// <summary>
    /// Linear search by formatted name. Two kickers with the same name resolve to the first one,
    /// and a name that is not found falls back to index 0.
    /// </summary>
    int GetKickerIndexByName(List<Kicker> kickers, string name)
    {
        for (int i = 0; i < kickers.Count; i++)
        {
            if (kickers[i].GetFullFormattedName() == name)
                return i;
        }
        return 0;
    }
    
    /// <summary>
    /// Fills out a queue for us and returns it.
    /// </summary>
    static Queue<Tuple<string, int>> GatherTableEntries(MatchData match, MatchClubCache club, ETask task, out List<Kicker> clubKickers)
    {
        // Capacity is sized to the whole club, but only positive values are enqueued. Entries
        // follow the enumeration order of the MatchKickers dictionary.
        Queue<Tuple<string, int>> kickerQueue = new Queue<Tuple<string, int>>(club.MatchKickers.Count);
        clubKickers = new List<Kicker>();
        
        foreach (MatchKickerCache kicker in club.MatchKickers.Values)
        {
            int value = GetStat(match, kicker, task);
            // Zero and negative values are skipped, so a kicker without tackles, fouls and so on
            // gets no row. The queue and clubKickers are filled together and stay parallel.
            if (value > 0)
            {
                kickerQueue.Enqueue(new Tuple<string, int>(kicker.Kicker.GetFullFormattedName(), value));
                clubKickers.Add(kicker.Kicker);
            }
        }

        return kickerQueue;
    }

    /// <summary>
    /// Gets the table task specific stat of a kicker.
    /// </summary>
    static int GetStat(MatchData match, MatchKickerCache kicker, ETask task)
    {
        // Shared counter for the three counting cases. Each of those cases returns it directly.
        int stat = 0;
        
        switch (task)
        {
            case ETask.None:
                break;
            case ETask.Motivation:
                return kicker.Kicker.Motivation;
            case ETask.Freshness:
                return kicker.Kicker.Freshness;
            case ETask.Strength:
                return kicker.Kicker.Strength;
            case ETask.Stamina:
                return kicker.Kicker.Stamina;
            case ETask.Card:
                return kicker.YellowCards;
            case ETask.Tackles:
                foreach (MatchData.Tackle tackle in match.Tackles)
                {
                    if (tackle.Winner == kicker.Kicker)
                        stat++;
                }
                return stat;
            case ETask.Goals:
                return kicker.Goals;
            case ETask.Fouls:
                foreach (MatchData.Foul foul in match.Fouls)
                {
                    if (foul.Causer == kicker.Kicker)
                        stat++;
                }
                return stat;
            case ETask.FreeKick:
                foreach (MatchData.FreeKick freeKick in match.FreeKicks)
                {
                    if (freeKick.FreeKicker == kicker.Kicker)
                        stat++;
                }
                return stat;
        }
        return 0;
    }

    /// <summary>
    /// Callback when kickers do change
    /// </summary>
    public void UpdateKickers()
    {
        if (!_isCreated) return;
        CalculateGUI();
    }

    /// <summary>
    /// Reads the current match data on every enable, so the table uses the match that is running
    /// when the panel is shown.
    /// </summary>
    void OnEnable()
    {
        userData = GameManager.Instance.MatchMgr.UserMatchData;
    }
}
