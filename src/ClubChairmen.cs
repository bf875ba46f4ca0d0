using System;
using System.Collections.Generic;
using System.Data;
using Enums.Club;
using UnityEngine;

/// <summary>
/// The chairman of a club: his character, his trust in the coach in percent (0 to 100) and the
/// trust at each monthly checkup of the last twelve months, oldest first, which the club views show
/// as a bar graph.
/// </summary>
public class ClubChairmen : ISaveGame
{
    private const int TrustHistoryLength = 12;

    public int ID;
    public int ClubID;
    public ChairmenType ChairmenCharacter;
    public int ChairmenTrust;
    public List<int> TrustHistory = new List<int>();

    /// <summary>
    /// The month of the last checkup; -1 until the calendar is known.
    /// </summary>
    private int currentMonth = -1;

    /// <summary>
    /// Keeps the trust between 0 and 100. The source only shows up in the log.
    /// </summary>
    public void AddValueToChairmenTrust(int value, string source)
    {
        ChairmenTrust = Mathf.Clamp(ChairmenTrust + value, 0, 100);
        Debug.Log("Chairmen trust of club " + ClubID + " changed by " + value + " (" + source + ") to " + ChairmenTrust);
    }

    /// <summary>
    /// After a league match: a place at or above the placement of the season objective raises the
    /// trust by one, a place below it lowers the trust by one.
    /// </summary>
    public void ComputeLeagueTrustChange(User user)
    {
        SeasonLeagueQuest objective = GameManager.Instance.QuestMgr.GetUserSeasonLeaguePlacementQuest(user);
        if (objective == null || objective.WinCondition <= 0)
            return;

        int placement = user.currentClub.CurrentLeague.GetPositionOfClub(user.currentClub);
        AddValueToChairmenTrust(placement <= objective.WinCondition ? 1 : -1, "League");
    }

    /// <summary>
    /// After a national cup match: a win raises the trust by one, a defeat lowers it by one.
    /// </summary>
    public void ComputeNatCupTrustChange(User user, MatchData matchData)
    {
        int userIndex = matchData.Clubs[0] == user.currentClub ? 0 : matchData.Clubs[1] == user.currentClub ? 1 : -1;
        if (userIndex == -1)
            return;

        int goalDifference = matchData.Goals[userIndex] - matchData.Goals[1 - userIndex];
        if (goalDifference != 0)
        {
            AddValueToChairmenTrust(goalDifference > 0 ? 1 : -1, "NatCup");
        }
    }

    /// <summary>
    /// Runs once a week. At the first checkup of a new month the trust is added to the history; the
    /// first checkup after a start with an unknown month (-1) only takes the month.
    /// </summary>
    public void MonthlyCheckupOnChairmenTrustDevelopment()
    {
        int month = GameManager.Instance.Calendar.GetCurrentMonth();
        if (month == currentMonth)
            return;

        if (currentMonth != -1)
        {
            AddToTrustHistory(ChairmenTrust);
        }
        currentMonth = month;
    }

    /// <summary>
    /// A new coach starts a new history that holds only the current trust.
    /// </summary>
    public void SetInitialTrustHistory(int month = -1)
    {
        TrustHistory.Clear();
        TrustHistory.Add(ChairmenTrust);
        currentMonth = month;
    }

    /// <summary>
    /// A loaded game keeps its saved history and only needs the month of the saved date.
    /// </summary>
    public void SetMonthOnLoading(int month)
    {
        currentMonth = month;
    }

    private void AddToTrustHistory(int trust)
    {
        TrustHistory.Add(trust);
        if (TrustHistory.Count > TrustHistoryLength)
        {
            TrustHistory.RemoveRange(0, TrustHistory.Count - TrustHistoryLength);
        }
    }

    /// <summary>
    /// The trust history is stored as one text joined with ", ".
    /// </summary>
    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        ID = Convert.ToInt32(dataRow["ID"]);
        ClubID = Convert.ToInt32(dataRow["ClubID"]);
        ChairmenCharacter = (ChairmenType)Convert.ToInt32(dataRow["type"]);
        ChairmenTrust = Convert.ToInt32(dataRow["trust"]);
        TrustHistory.Clear();
        foreach (string entry in Convert.ToString(dataRow["trustHistory"]).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            TrustHistory.Add(Convert.ToInt32(entry.Trim()));
        }
        return true;
    }

    /// <summary>
    /// Parameters in the order @id, @clubid, @type, @trust, @trustHistory.
    /// </summary>
    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        DBBase.SetParameterValue(parameters[0], ID);
        DBBase.SetParameterValue(parameters[1], ClubID);
        DBBase.SetParameterValue(parameters[2], (int)ChairmenCharacter);
        DBBase.SetParameterValue(parameters[3], ChairmenTrust);
        DBBase.SetParameterValue(parameters[4], string.Join(", ", TrustHistory));
        dbcmd.ExecuteNonQuery();
    }
}
