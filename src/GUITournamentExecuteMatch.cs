/*
 * Lays out the group-stage fixture list. Each CreatePrefabs call adds two fixtures to the Group A
 * or Group B column, and SetTournamentElement finds the fixture for a club pair and shows its
 * match result. Each column has its own counter, so spacing is decided per group.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GUITournamentExecuteMatch : MonoBehaviour
{
    [SerializeField]
    private TournamentExecuteMatchElement _elementPrefab;

    [SerializeField]
    private GameObject _placerHolder;

    [SerializeField]
    private Transform _anchorA;

    [SerializeField]
    private Transform _anchorB;

    /// <summary>
    /// Per-column count of fixtures created so far; the post-increment passes the value before the
    /// fixture is added.
    /// </summary>
    private int _counterA = 0;
    private int _counterB = 0;
    private List<TournamentExecuteMatchElement> _elementsList = new List<TournamentExecuteMatchElement>();
    public void SetTournamentElement(KeyValuePair<Club, Club> clubs, MatchData stats)
    {
        var element = _elementsList.Find(x => x.CheckClubs(clubs.Key, clubs.Value));

        foreach (var v in _elementsList)
        {
            if(v.CheckClubs(clubs.Key, clubs.Value))
            {
                element.SetStats(stats);
                break;
            }
        }
        
        
    }

    internal void CreatePrefabs(KeyValuePair<Club, Club> groupFirst, KeyValuePair<Club, Club> groupSecond, TournamentExecuteController.EGroupTyp type)
    {
        if(type == TournamentExecuteController.EGroupTyp.GroupA)
        {
            CreateInstanceWithoutStats(groupFirst, _anchorA, _counterA++);
            CreateInstanceWithoutStats(groupSecond, _anchorA, _counterA++);
        }
        else
        {
            CreateInstanceWithoutStats(groupFirst, _anchorB, _counterB++);
            CreateInstanceWithoutStats(groupSecond, _anchorB, _counterB++);
        }

    }

    private void CreateInstanceWithoutStats(KeyValuePair<Club, Club> clubs, Transform anchor, int counter)
    {
        // A spacer goes before every even-numbered fixture except the first, so fixtures sit in
        // pairs: counters 0 and 1, then a spacer, 2 and 3, a spacer, 4 and 5.
        if (counter%2 == 0 && counter != 0)
        {
            Instantiate(_placerHolder, anchor);
        }

        var element = Instantiate(_elementPrefab, anchor);
        element.Init(clubs.Key, clubs.Value);
        _elementsList.Add(element);
    }
}
