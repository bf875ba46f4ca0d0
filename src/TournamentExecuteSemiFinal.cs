/*
 * Runs the knockout stage after the groups: two semi-finals, a final and a final ranking. The
 * first SemiFinal call shows both pairings and computes both results immediately, with
 * kicker-health saves around each match. Each later call reveals one result, or all remaining ones
 * when time is 0. Final must then be called twice: the first call pairs the two semi-final winners
 * and shows them, and the second computes the final and fills WinnerList. ProcessFinished is
 * raised after each of these steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class TournamentExecuteSemiFinal : MonoBehaviour
{
    [SerializeField] private List<Image> _backgroundImages = new List<Image>();
    private List<Club> _winnerList = new List<Club>();
    [SerializeField] private GUITournamentExecuteSemiFinal _guiSemiFinal;
    /// <summary>
    /// The two semi-final results in order: index 0 belongs to _semiFinal[0] and index 1 to
    /// _semiFinal[1]. They are read both for revealing and for ranking the losers.
    /// </summary>
    private List<MatchData> _tmpSecondWinnerList = new List<MatchData>();
    private bool _finishedSemiFinalPhase;
    private bool _finishedFinalPhase;
    public bool FinishedSemiFinalPhase => _finishedSemiFinalPhase;
    public bool FinishedFinalPhase => _finishedFinalPhase;
    public List<Club> WinnerList => _winnerList;

    private bool _isInitSemiFinal;
    private bool _isInitFinal;
    /// <summary>
    /// Next semi-final to reveal, 0 or 1; it advances only on timed calls.
    /// </summary>
    private int _index;

    private Color _defaultColor = default;
    private Color _selectedColor = default;

    private KeyValuePair<Club, Club> _final;
    public delegate void FinishedProcess(object source, EventArgs args);
    public event FinishedProcess ProcessFinished;

    private MatchData firstStats;
    private MatchData secondStats;

    private Dictionary<int, KeyValuePair<Club, Club>> _semiFinal;

    public void SetColor(Color defaultColor, Color selectedColor)
    {
        _defaultColor = defaultColor;
        _selectedColor = selectedColor;
    }
    public void SemiFinal(KeyValuePair<Club, Club> firstMatch, KeyValuePair<Club, Club> secondMatch, TournamentExecute_KickerHealth kickerHealth, float time = 1f)
    {
        if (!_isInitSemiFinal)
        {
            // InitSemiFinal raises ProcessFinished before the results below are computed, so
            // handlers run while this call's firstStats and secondStats are not yet set.
            InitSemiFinal(firstMatch, secondMatch, time);

            SetKickersValuesToDefault(kickerHealth, firstMatch);
            firstStats = GameManager.Instance.MatchMgr.ComputeMatch(firstMatch, 0, false, RulesStore.LeagueID.ForeignLeague, null, false, null);
            SaveKickersAfterMatchTmpValues(kickerHealth, firstMatch);

            SetKickersValuesToDefault(kickerHealth, secondMatch);
            secondStats = GameManager.Instance.MatchMgr.ComputeMatch(secondMatch, 0, false, RulesStore.LeagueID.ForeignLeague, null, false, null);
            SaveKickersAfterMatchTmpValues(kickerHealth, secondMatch);

            _tmpSecondWinnerList.Add(firstStats);
            _tmpSecondWinnerList.Add(secondStats);
        }
        else
        {
            // With time 0, all unrevealed results from _index on are shown at once and the phase
            // is marked finished. For example, after one timed reveal (_index 1) only the second
            // result is shown.
            if (time == 0)
            {
                for (int i = _index; i < 2; i++)
                {
                    SetSemiFinalStats(_semiFinal[i], _tmpSecondWinnerList[i]);
                }
                _finishedSemiFinalPhase = true;
                OnCouroutineFinished();
                return;
            }
            SetSemiFinalStats(_semiFinal[_index], _tmpSecondWinnerList[_index]);
            OnCouroutineFinished();
            _index++;

            if (_index > 1)
            {
                _finishedSemiFinalPhase = true;
            }
        }
    }
    private void SetKickersValuesToDefault(TournamentExecute_KickerHealth health, KeyValuePair<Club, Club> args)
    {
        health.SaveKickerBeforeMatch(args.Key);
        health.SaveKickerBeforeMatch(args.Value);
    }    
    
    private void SaveKickersAfterMatchTmpValues(TournamentExecute_KickerHealth health, KeyValuePair<Club, Club> args)
    {
        health.SaveKickerAfterMatch(args.Key);
        health.SaveKickerAfterMatch(args.Value);
    }
    public void Final(float time = 1f)
    {
        if (!_isInitFinal)
        {
            InitFinal();
        }
        else
        {
            // The final result is computed only now, on the second Final call, unlike the
            // semi-finals, which were computed up front.
            var stats = GameManager.Instance.MatchMgr.ComputeMatch(_final, 1, false, RulesStore.LeagueID.ForeignLeague, null, false, null);
            _guiSemiFinal.RefreshFinalStats(_final, stats);
            CalculateWinnerList(stats);
            ResetImageDefault();
            _finishedFinalPhase = true;
            OnCouroutineFinished();
        }
    }
    /// <summary>
    /// Background 0 is highlighted only for timed runs, and the GUI is set up only if a reference
    /// is assigned.
    /// </summary>
    private void InitSemiFinal(KeyValuePair<Club, Club> firstMatch, KeyValuePair<Club, Club> secondMatch, float time)
    {
        if (time != 0)
        {
            ColorImage(0);
        }

        _isInitSemiFinal = true;
        _semiFinal = new Dictionary<int, KeyValuePair<Club, Club>>();
        _semiFinal.Add(0, firstMatch);
        _semiFinal.Add(1, secondMatch);

        if(_guiSemiFinal != null)
        {
            _guiSemiFinal.InitSemiFinal(firstMatch, secondMatch);
        }

        OnCouroutineFinished();
    }
    private void SetSemiFinalStats(KeyValuePair<Club,Club> firstMatch, MatchData firstStats)
    {
        _guiSemiFinal.RefreshSemiFinalStats(firstMatch, firstStats);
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

    private void ResetImageDefault()
    {
        foreach (var image in _backgroundImages)
        {
            image.color = _defaultColor;
        }
    }

    /// <summary>
    /// WinnerList order is final winner, final loser, then the two semi-final losers ranked by
    /// their own goals. For example, semis of 3:1 and 0:2 give losers with 1 and 0 goals, so the
    /// first semi's loser is third. Equal goals put the second semi's loser third. The list is
    /// appended to, not cleared.
    /// </summary>
    private void CalculateWinnerList(MatchData stats)
    {
        // A drawn final counts as a win for Clubs[1].
        if (stats.Goals[0] > stats.Goals[1])
        {
            _winnerList.Add(stats.Clubs[0]);
            _winnerList.Add(stats.Clubs[1]);
        }
        else
        {
            _winnerList.Add(stats.Clubs[1]);
            _winnerList.Add(stats.Clubs[0]);
        }

        int firstGoals = 0;
        Club firstClub = null;

        int secondGoals = 0;
        Club secondClub = null;

        if (_tmpSecondWinnerList[0].Goals[0] > _tmpSecondWinnerList[0].Goals[1])
        {
            firstGoals = _tmpSecondWinnerList[0].Goals[1];
            firstClub = _tmpSecondWinnerList[0].Clubs[1];
        }
        else
        {
            firstGoals = _tmpSecondWinnerList[0].Goals[0];
            firstClub = _tmpSecondWinnerList[0].Clubs[0];
        }
        if (_tmpSecondWinnerList[1].Goals[0] > _tmpSecondWinnerList[1].Goals[1])
        {
            secondGoals = _tmpSecondWinnerList[1].Goals[1];
            secondClub = _tmpSecondWinnerList[1].Clubs[1];
        }
        else
        {
            secondGoals = _tmpSecondWinnerList[1].Goals[0];
            secondClub = _tmpSecondWinnerList[1].Clubs[0];
        }

        if (firstGoals > secondGoals)
        {
            _winnerList.Add(firstClub);
            _winnerList.Add(secondClub);
        }
        else
        {
            _winnerList.Add(secondClub);
            _winnerList.Add(firstClub);
        }
    }
    /// <summary>
    /// The finalists are the semi-final winners in order, so the first semi's winner becomes the
    /// final's Key. This step highlights background 1 regardless of time.
    /// </summary>
    private void InitFinal()
    {
        ColorImage(1);
        _isInitFinal = true;
        Club firstFinalist = GetBestClub(firstStats);
        Club secondFinalist = GetBestClub(secondStats);      

        _final = new KeyValuePair<Club, Club>(firstFinalist, secondFinalist);

        if (_guiSemiFinal)
        {
            _guiSemiFinal.InitFinal(_final);
        }
        OnCouroutineFinished();
    }
    /// <summary>
    /// Ties go to Clubs[1]: a 1:1 result returns Clubs[1].
    /// </summary>
    private Club GetBestClub(MatchData stats)
    {
        Club club = null;
        if (stats.Goals[0] > stats.Goals[1])
        {
            club = stats.Clubs[0];
        }
        else
        {
            club = stats.Clubs[1];
        }
        return club;
    }

    private KeyValuePair<Club, Club> CalculatePair(Club a, Club b)
    {
        return new KeyValuePair<Club, Club>(a, b);
    }

    protected virtual void OnCouroutineFinished()
    {
        if (ProcessFinished != null)
        {
            ProcessFinished(this, EventArgs.Empty);
        }
    }
}
