/*
 * Shows the knockout stage. InitSemiFinal creates two match rows under the semi-final anchor and
 * InitFinal creates one row under the final anchor. The Refresh methods put a match result into
 * whichever row holds that club pair. Each Init call replaces its list, so the matching Refresh
 * must come after it, and rows from an earlier call stay in the scene but are no longer updated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUITournamentExecuteSemiFinal : MonoBehaviour
{
    [SerializeField]
    private Transform _semiFinalAnchor;

    [SerializeField]
    private Transform _finalAnchor;

    [SerializeField]
    private TournamentExecuteMatchElement _prefab;

    private bool _semiFinalFinished = false;
    private bool _couroutineFinishd = true;

    public bool CouroutineFinished { get { return _couroutineFinishd; } }

    public bool SemiFinalFinished { get { return _semiFinalFinished; } }


    /// <summary>
    /// This list is null until InitSemiFinal runs, so RefreshSemiFinalStats needs that call first;
    /// the same holds for _finalList and InitFinal.
    /// </summary>
    private List<TournamentExecuteMatchElement> _semiFinalList;

    private List<TournamentExecuteMatchElement> _finalList;

    public void InitSemiFinal(KeyValuePair<Club, Club> firstMatch, KeyValuePair<Club, Club> secondMatch)
    {
        _semiFinalList = new List<TournamentExecuteMatchElement>();

        var firstMatchElement = Instantiate(_prefab, _semiFinalAnchor);
        firstMatchElement.Init(firstMatch.Key, firstMatch.Value);

        var secondMatchElement = Instantiate(_prefab, _semiFinalAnchor);
        secondMatchElement.Init(secondMatch.Key, secondMatch.Value);

        _semiFinalList.Add(firstMatchElement);
        _semiFinalList.Add(secondMatchElement);
    }

    public void RefreshSemiFinalStats(KeyValuePair<Club, Club> clubs, MatchData firstStats)
    {
        RefreshGivenList(_semiFinalList, clubs, firstStats);
    }

    public void RefreshFinalStats(KeyValuePair<Club, Club> clubs, MatchData firstStats)
    {
        RefreshGivenList(_finalList, clubs, firstStats);
    }

    public void InitFinal(KeyValuePair<Club, Club> firstMatch)
    {
        _finalList = new List<TournamentExecuteMatchElement>();

        var finalElement = Instantiate(_prefab, _finalAnchor);
        finalElement.Init(firstMatch.Key, firstMatch.Value);

        _finalList.Add(finalElement);
    }

    private void RefreshGivenList(List<TournamentExecuteMatchElement> list, KeyValuePair<Club, Club> clubs, MatchData firstStats)
    {
        // Every row whose club pair matches is updated, not just the first; CheckClubs decides the
        // match.
        foreach (var element in list)
        {
            if (element.CheckClubs(clubs.Key, clubs.Value))
            {
                element.SetStats(firstStats);
            }
        }
    }

}
