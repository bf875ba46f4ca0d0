/*
 * Splits the tournament clubs into two groups and keeps their standings. Init puts the player's
 * club in Group A first, then sends each other club to a random group, switching to the other
 * group once the chosen one holds _groupTeamLimit clubs; each placement also creates a GUI row.
 * RefreshStats adds one club's for and against values from a match event, awards points, re-sorts
 * both data lists by score and updates that club's row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class TournamentExecuteGroups : MonoBehaviour
{
    [SerializeField]
    private List<TempTournamentData> _groupA = new List<TempTournamentData>();

    [SerializeField]
    private List<TempTournamentData> _groupB = new List<TempTournamentData>();

    [SerializeField]
    private GUITournamentExecuteGroups _guiInstance;

    [SerializeField]
    private int _groupTeamLimit = 4;

    private int _groupACount = 0;

    private int _groupBCount = 0;

    private Club _playerClub;

    /// <summary>
    /// Counts RefreshStats calls. From the eighth call on, every refresh also re-sorts the GUI rows
    /// of both groups.
    /// </summary>
    private int _swapInterCounter = 0;
    private int _swapMaxCounter = 8;

    public List<Club> GetGroupA() { return GetListOfClubs(_groupA); }
    public List<Club> GetGroupB() { return GetListOfClubs(_groupB); }
    public void Init(TournamentData data, Club playerClub)
    {
        _playerClub = playerClub;
        CreatePrefabs(data);
    }

    public void RefreshStats(TournamentExecuteMatch.TournamentExecuteEventArgs args)
    {
        // args.Club must belong to one of the groups, because the search returns null otherwise.
        var data = SearchTournamentData(args.Club);
        data.Points.PosPoints += args.PosValue;
        data.Points.NegPoints += args.Negvalue;

        // A win adds 3 points, a draw 1 and a loss 0. For example, values 2 and 1 add 3, and
        // values 1 and 1 add 1.
        if (args.PosValue > args.Negvalue)
        {
            data.Points.Score += 3;
        }

        if (args.PosValue == args.Negvalue)
        {
            data.Points.Score += 1;
        }

        Sort(_groupA);
        Sort(_groupB);

        _guiInstance.RefreshStats(data);


        _swapInterCounter++;


        if (_swapInterCounter >= _swapMaxCounter)
        {
            _guiInstance.Sort(TournamentExecuteController.EGroupTyp.GroupA);
            _guiInstance.Sort(TournamentExecuteController.EGroupTyp.GroupB);
        }
    }

    private void Sort(List<TempTournamentData> list)
    {
        // List.Sort is not stable, so clubs level on score may swap places between calls; only
        // Score is compared. Rank then becomes the 0-based position.
        list.Sort((x, y) => y.Points.Score.CompareTo(x.Points.Score));

        for (int a = 0; a < list.Count; a++)
        {
            list[a].Rank = a;
        }
    }

    private List<Club> GetListOfClubs(List<TempTournamentData> groups)
    {
        List<Club> clubList = new List<Club>();
        foreach (var v in groups)
        {
            clubList.Add(v.Club);
        }
        return clubList;
    }

    private TempTournamentData SearchTournamentData(Club club)
    {
        foreach (var v in _groupA)
        {
            if (v.Club == club)
                return v;
        }
        foreach (var v in _groupB)
        {
            if (v.Club == club)
                return v;
        }
        return null;
    }

    private void CreatePrefabs(TournamentData data)
    {
        CreatePrefabInstance(_playerClub, TournamentExecuteController.EGroupTyp.GroupA);
        foreach (var v in data.Clubs)
        {
            if (v != _playerClub)
                CreatePrefabInstance(v, CalculateGroupType());
        }
    }

    private void CreatePrefabInstance(Club club, TournamentExecuteController.EGroupTyp type)
    {
        var tempdata = new TempTournamentData(club, new TournamentExecuteGroupElement.Points(0, 0, 0));

        if (type == TournamentExecuteController.EGroupTyp.GroupA)
        {
            // A full Group A sends the club to Group B without checking B's count. With a limit of
            // 4 and eight clubs, whichever group fills first takes no more, so both end with four.
            if (_groupACount >= _groupTeamLimit)
            {
                _groupBCount++;
                _groupB.Add(tempdata);
                // Counts rise before the GUI row is made, so start ids and rank labels begin at 1.
                CreateGUI(tempdata, _groupBCount, TournamentExecuteController.EGroupTyp.GroupB);
                return;
            }
            _groupACount++;
            _groupA.Add(tempdata);
            CreateGUI(tempdata, _groupACount, TournamentExecuteController.EGroupTyp.GroupA);
        }
        else
        {
            // The reverse overflow: a full Group B sends the club to Group A.
            if (_groupBCount >= _groupTeamLimit)
            {
                _groupACount++;
                _groupA.Add(tempdata);
                CreateGUI(tempdata, _groupACount, TournamentExecuteController.EGroupTyp.GroupA);
            }
            else
            {
                _groupBCount++;
                _groupB.Add(tempdata);
                CreateGUI(tempdata, _groupBCount, TournamentExecuteController.EGroupTyp.GroupB);
            }
        }
    }

    private void CreateGUI(TempTournamentData data, int groupCount, TournamentExecuteController.EGroupTyp type)
    {
        if (_guiInstance != null)
        {
            _guiInstance.CreatePrefabType(data, groupCount, type);
        }

    }

    private TournamentExecuteController.EGroupTyp CalculateGroupType()
    {
        // Random.Range with int bounds excludes the maximum, so this yields 0 or 1 with equal
        // chance.
        if (Random.Range(0, 2) > 0)
        {
            return TournamentExecuteController.EGroupTyp.GroupA;
        }
        return TournamentExecuteController.EGroupTyp.GroupB;
    }
}

/// <summary>
/// Mutable standing for one club. Its Points object is shared with the GUI row created for it, and
/// Rank is the 0-based position set after each sort.
/// </summary>
public class TempTournamentData
{
    public Club Club;
    public TournamentExecuteGroupElement.Points Points;
    public int Rank;

    public TempTournamentData(Club club, TournamentExecuteGroupElement.Points getPoints)
    {
        Club = club;
        Points = getPoints;
    }

    public void SetRank(int rank)
    {
        Rank = rank;
    }
}
