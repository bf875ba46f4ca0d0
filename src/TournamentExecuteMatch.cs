/*
 * Runs the group phase of a tournament for two groups of four clubs and reveals it step by step.
 * The first StartNextProcess call builds a round-robin schedule of three match days per group,
 * computes every result at once through the match manager with kicker-health saves around each
 * match, and creates the GUI rows. Each later call reveals one match day for both groups, raising
 * ClubStatsChanged per club with goals for and against. ProcessFinished fires when a timed
 * coroutine completes, and FinishedGroupPhase turns true once the third day is reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TournamentExecuteMatch : MonoBehaviour
{
    [SerializeField] private List<Image> _backgroundImages = new List<Image>();
    [SerializeField] private GUITournamentExecuteMatch _guiMatch;
    private TournamentExecute_KickerHealth _kickerHealth;

    private Dictionary<int, MatchGroupDay> matchesGroupA = default;
    private Dictionary<int, MatchGroupDay> matchesGroupB = default;

    /// <summary>
    /// Both colours are all-zero (transparent black) until SetColor is called, so highlighting
    /// needs SetColor first.
    /// </summary>
    private Color _defaultColor = default;
    private Color _selectedColor = default;

    private bool _finishedGroupPhase;
    public bool FinishedGroupPhase => _finishedGroupPhase;

    /// <summary>
    /// Index of the next match day to reveal; it advances only on timed reveals.
    /// </summary>
    private int _counter = default;
    private bool _isInit = false;

    public delegate void TournamentStatsChangedHandler(object source, TournamentExecuteEventArgs args);
    public event TournamentStatsChangedHandler ClubStatsChanged;

    public delegate void FinishedProcess(object source, EventArgs args);
    public event FinishedProcess ProcessFinished;

    public void SetColor(Color defaultColor, Color selectedColor)
    {
        _defaultColor = defaultColor;
        _selectedColor = selectedColor;
    }
    /// <summary>
    /// All six results of each group are computed here before anything is shown, so later steps
    /// only reveal fixed outcomes.
    /// </summary>
    private void Init(List<Club> GroupA, List<Club> GroupB, float time, TournamentExecute_KickerHealth kickerHealth)
    {
        _kickerHealth = kickerHealth;
        _isInit = true;

        matchesGroupA = new Dictionary<int, MatchGroupDay>();
        matchesGroupB = new Dictionary<int, MatchGroupDay>();

        // Schedule for clubs 0 to 3: day 0 plays 0-1 and 2-3, day 1 plays 1-2 and 3-0, day 2 plays
        // 0-2 and 1-3, so every club meets each other club once. Each list needs at least four
        // clubs.
        matchesGroupA.Add(0, CreateMatch(GroupA, 0, 1, 2, 3, TournamentExecuteController.EGroupTyp.GroupA));
        matchesGroupA.Add(1, CreateMatch(GroupA, 1, 2, 3, 0, TournamentExecuteController.EGroupTyp.GroupA));
        matchesGroupA.Add(2, CreateMatch(GroupA, 0, 2, 1, 3, TournamentExecuteController.EGroupTyp.GroupA));

        matchesGroupB.Add(0, CreateMatch(GroupB, 0, 1, 2, 3, TournamentExecuteController.EGroupTyp.GroupB));
        matchesGroupB.Add(1, CreateMatch(GroupB, 1, 2, 3, 0, TournamentExecuteController.EGroupTyp.GroupB));
        matchesGroupB.Add(2, CreateMatch(GroupB, 0, 2, 1, 3, TournamentExecuteController.EGroupTyp.GroupB));

        // With time 0 the rows are created at once and no ProcessFinished is raised. Otherwise the
        // coroutine creates them with zero delay, because it is passed 0, and raises
        // ProcessFinished at its end.
        if (time == 0)
        {
            ShowAllClubsOnGUI();
        }
        else
        {
            StartCoroutine(ShowClubsOnGUI(0));
        }
    }

    /// <summary>
    /// The first call only sets up and reveals nothing. Later calls ignore the club lists and
    /// kicker health and go straight to UpdateStats.
    /// </summary>
    public void StartNextProcess(List<Club> groupA, List<Club> groupB, TournamentExecute_KickerHealth kickerHealth, float time = 1f)
    {
        if (!_isInit)
        {
            Init(groupA, groupB, time, kickerHealth);
            return;
        }
        UpdateStats(time);
    }
    public void ResetImageDefault()
    {
        foreach (var image in _backgroundImages)
        {
            image.color = _defaultColor;
        }
    }

    public IEnumerator ShowClubsOnGUI(float time)
    {
        for (int i = 0; i < 3; i++)
        {
            CreateGUIPrefaB(i);
            yield return new WaitForSeconds(time);
        }
        OnCouroutineFinished();
        yield return null;
    }

    public IEnumerator ShowStatsOnGUI(int i, float time)
    {
        SetPlayDay(i);
        yield return new WaitForSeconds(time);
        OnCouroutineFinished();
    }
    private void ColorImage(int index)
    {
        for (int i = 0; i < _backgroundImages.Count; i++)
        {
            if (i == index)
            {
                _backgroundImages[i].color = _selectedColor;
            }
            else
            {
                _backgroundImages[i].color = _defaultColor;
            }
        }
    }
    /// <summary>
    /// With time 0, every day from _counter up to 2 is revealed in one go, without highlighting,
    /// without advancing _counter and without ProcessFinished. Otherwise one day is highlighted,
    /// its coroutine started and _counter moved on. For example, the third timed call reveals day
    /// 2, sets _counter to 3 and marks the phase finished.
    /// </summary>
    public void UpdateStats(float time)
    {
        if (time == 0)
        {
            for (int i = _counter; i < 3; i++)
            {
                SetPlayDay(i);
                _finishedGroupPhase = true;
            }
            return;
        }
        ColorImage(_counter);
        StartCoroutine(ShowStatsOnGUI(_counter, time));
        _counter++;

        if (_counter > 2)
        {
            _finishedGroupPhase = true;
        }
    }
    private void ShowAllClubsOnGUI()
    {
        for (int i = 0; i < 3; i++)
        {
            CreateGUIPrefaB(i);
        }
    }
    private void CreateGUIPrefaB(int i)
    {
        MatchGroupDay groupA = matchesGroupA[i];
        _guiMatch.CreatePrefabs(groupA.GroupFirst, groupA.GroupSecond, groupA.Type);

        MatchGroupDay groupB = matchesGroupB[i];
        _guiMatch.CreatePrefabs(groupB.GroupFirst, groupB.GroupSecond, groupB.Type);
    }
    private void SetPlayDay(int i)
    {
        MatchGroupDay groupA = matchesGroupA[i];
        SetGUIMatch(groupA);

        MatchGroupDay groupB = matchesGroupB[i];
        SetGUIMatch(groupB);
    }
    /// <summary>
    /// Goals[0] is treated as the Key club's score. A 2:1 result raises Key with (2, 1) and Value
    /// with (1, 2), so each club receives its own goals first and conceded goals second.
    /// </summary>
    private void SetGUIMatch(MatchGroupDay group)
    {
        _guiMatch.SetTournamentElement(group.GroupFirst, group.StatsFirst);
        _guiMatch.SetTournamentElement(group.GroupSecond, group.StatsSecond);

        OnClubStatsChanged(group.GroupFirst.Key, group.StatsFirst.Goals[0], group.StatsFirst.Goals[1]);
        OnClubStatsChanged(group.GroupFirst.Value, group.StatsFirst.Goals[1], group.StatsFirst.Goals[0]);

        OnClubStatsChanged(group.GroupSecond.Key, group.StatsSecond.Goals[0], group.StatsSecond.Goals[1]);
        OnClubStatsChanged(group.GroupSecond.Value, group.StatsSecond.Goals[1], group.StatsSecond.Goals[0]);
    }
    private void ShowClubs(MatchGroupDay day)
    {
        _guiMatch.CreatePrefabs(day.GroupFirst, day.GroupSecond, day.Type);
    }
    /// <summary>
    /// Before each match the kickers of both clubs are restored to their stored baseline, or
    /// snapshotted on first sight. Afterwards their drop is added up, so every match starts from
    /// the same values.
    /// </summary>
    private MatchGroupDay CreateMatch(List<Club> list, int a, int b, int x, int y, TournamentExecuteController.EGroupTyp type)
    {
        var firstPair = CreateMatchClubs(list[a], list[b]);
        SetKickersValuesToDefault(firstPair);
        MatchData firstDayStats = GameManager.Instance.MatchMgr.ComputeMatch(firstPair, 0, false, RulesStore.LeagueID.ForeignLeague, null, true, null);
        SaveKickersTmpValues(firstPair);

        var secondPair = CreateMatchClubs(list[x], list[y]);
        SetKickersValuesToDefault(secondPair);
        MatchData secondDayStats = GameManager.Instance.MatchMgr.ComputeMatch(secondPair, 0, false, RulesStore.LeagueID.ForeignLeague, null, true, null);
        SaveKickersTmpValues(secondPair);

        return new MatchGroupDay(firstPair, secondPair, firstDayStats, secondDayStats, type);
    }

    private void SetKickersValuesToDefault(KeyValuePair<Club, Club> args)
    {
        _kickerHealth.SaveKickerBeforeMatch(args.Key);
        _kickerHealth.SaveKickerBeforeMatch(args.Value);
    }
    private void SaveKickersTmpValues(KeyValuePair<Club, Club> args)
    {
        _kickerHealth.SaveKickerAfterMatch(args.Key);
        _kickerHealth.SaveKickerAfterMatch(args.Value);
    }

    private KeyValuePair<Club, Club> CreateMatchClubs(Club a, Club b)
    {
        return new KeyValuePair<Club, Club>(a, b);
    }

    protected virtual void OnClubStatsChanged(Club club, int pos, int neg)
    {
        if (ClubStatsChanged != null)
        {
            ClubStatsChanged(this, new TournamentExecuteEventArgs(club, pos, neg));
        }
    }

    protected virtual void OnCouroutineFinished()
    {
        if (ProcessFinished != null)
        {
            ProcessFinished(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// One match day of a group: two pairings and their precomputed results, with StatsFirst
    /// belonging to GroupFirst and StatsSecond to GroupSecond.
    /// </summary>
    public class MatchGroupDay
    {
        public KeyValuePair<Club, Club> GroupFirst;
        public KeyValuePair<Club, Club> GroupSecond;
        public MatchData StatsFirst;
        public MatchData StatsSecond;
        public TournamentExecuteController.EGroupTyp Type;
        public MatchGroupDay(KeyValuePair<Club, Club> groupFirst, KeyValuePair<Club, Club> groupSecond, MatchData statsFirst, MatchData statsSecond, TournamentExecuteController.EGroupTyp type)
        {
            GroupFirst = groupFirst;
            GroupSecond = groupSecond;
            StatsFirst = statsFirst;
            StatsSecond = statsSecond;
            Type = type;
        }
    }

    public class TournamentExecuteEventArgs
    {
        public Club Club;
        public int PosValue;
        public int Negvalue;

        public TournamentExecuteEventArgs(Club club, int posValue, int negValue)
        {
            Club = club;
            PosValue = posValue;
            Negvalue = negValue;
        }
    }
}
