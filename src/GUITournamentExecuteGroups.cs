/*
 * Displays the two group tables. One row per club is created under the Group A or Group B anchor,
 * rows are found by club to refresh their points, and Sort reorders the rows of one group by
 * score.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GUITournamentExecuteGroups : MonoBehaviour
{
    [SerializeField]
    private Transform _anchorGroupA;

    [SerializeField]
    private Transform _anchorGroupB;

    [SerializeField]
    private TournamentExecuteGroupElement _elementPrefab;

    private List<TournamentExecuteGroupElement> _elements = new List<TournamentExecuteGroupElement>();

    public void CreatePrefabType(TempTournamentData data, int startId, TournamentExecuteController.EGroupTyp type)
    {
        Transform anchor = type == TournamentExecuteController.EGroupTyp.GroupA ? _anchorGroupA : _anchorGroupB;
        var element = Instantiate(_elementPrefab, anchor);
        element.Init(data, type, startId);
        _elements.Add(element);
    }

    public void RefreshStats(TempTournamentData data)
    {
        var element = _elements.Find(x => x.Club == data.Club);
        element.RefreshStats(data);
    }

    public void Sort(TournamentExecuteController.EGroupTyp type)
    {
        List<TournamentExecuteGroupElement> elementList = _elements.FindAll(x => x.Type == type);
        // Sort moves no row objects. It copies club and points out of each row of the group,
        // orders the copies by descending score, and writes them back in that order, so each row
        // keeps its rank label while its contents change: scores 1, 4, 3 in rows 1 to 3 become 4,
        // 3, 1.
        List<TempTournamentData> dataList = new List<TempTournamentData>();
        for (int a = 0; a < elementList.Count; a++)
        {
            dataList.Add(new TempTournamentData(elementList[a].Club, elementList[a].GetPoints));
        }
        dataList.Sort((x, y) => y.Points.Score.CompareTo(x.Points.Score));
        for (int a = 0; a < dataList.Count; a++)
        {
            elementList[a].Copy(dataList[a].Club, dataList[a].Points);
        }
    }
}
