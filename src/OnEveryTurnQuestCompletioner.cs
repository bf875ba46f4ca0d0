using System;
using System.Collections.Generic;

using Career.Quest;

/// <summary>
/// Class for on every turn quest completions. Every turn see: After every turn played. 
/// </summary>
public class OnEveryTurnQuestCompletioner
{
    #region Fields

    private readonly QuestCompletioner _questCompl;
    private readonly CoreData _coreDataRef;
    private readonly QuestDataHelper _questDataHelper;

    #endregion // END Fields


    #region Constructor

    public OnEveryTurnQuestCompletioner(QuestCompletioner qc, CoreData data, QuestDataHelper qdh)
    {
        // When qc is null the constructor returns early, so the data and helper references stay
        // null.
        if (qc == null) { UnityEngine.Debug.LogError("Error: Can' create season objective quest completioner object! Given quest completioner main object is empty!"); return; }
        _questCompl = qc;
        _coreDataRef = data;
        _questDataHelper = qdh;
    }

    #endregion // END Constructor


    #region Season league quests

    /// <summary>
    /// Checks all season league quests.
    /// </summary>
    /// <param name="userID"></param>
    public void CheckSeasonLeagueQuests(int userID)
    {
        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.SeasonLeague];
        User user = _coreDataRef.Users[userID];


        for (int i = 0; i < questList.Count; i++)
        {
            SeasonLeagueQuest quest = (SeasonLeagueQuest)questList[i];
            switch (quest.ID)
            {
                // Update quest value every turn
                // Complete quest automatically once win condition is met
                case SeasonLeagueQuestIDs.Points:
                    {
                        SeasonLeagueGradedQuest q = (SeasonLeagueGradedQuest)quest;
                        if (!q.IsQuestCompleted())
                        {
                            if (CheckSeasonLeaguePointsQuest(q, user.currentClub))
                            {
                                q.CompleteQuest();
                            }
                        }
                    }
                    break;
                    
                case SeasonLeagueQuestIDs.Goals:
                    {
                        SeasonLeagueGradedQuest q = (SeasonLeagueGradedQuest)quest;
                        if (!q.IsQuestCompleted())
                        {
                            if (CheckSeasonLeagueGoalsQuest(q, user.currentClub))
                            {
                                q.CompleteQuest();
                            }
                        }
                    }
                    break;
            }
        }
    }

    private bool CheckSeasonLeaguePointsQuest(SeasonLeagueGradedQuest quest, Club userClub)
    {
        if (string.IsNullOrEmpty(quest.Target)) { return false; }
        // The win condition is a float and is compared with >=, so reaching exactly the target
        // completes the quest.
        float targetPointsMadeUntilNow = quest.WinCondition;

        ContestStatistics lastMatchDayStatistics;
        // Get points made in end time of calendar use second to last statistic,
        // because user wants to see points he made during season and not after season
        if (GameManager.Instance.Calendar.GetCurrentDate().Event == EventDefinitions.Season.EndOfCalendar)
        {
            // At the end of the calendar the second-to-last statistics are used, which needs at
            // least two entries; with fewer, the index is out of range.
            lastMatchDayStatistics = userClub.CurrentLeague.Statistics[userClub.CurrentLeague.Statistics.Count - 2];
        }
        else
        {
            // This already works from second match day onwards
            lastMatchDayStatistics = userClub.CurrentLeague.LatestStatistics;
        }

        if (lastMatchDayStatistics == null) { UnityEngine.Debug.LogError("Error: Cant find contest statistics for user club: " + userClub.Name + "!"); return false; }
        ContenderStats standings = lastMatchDayStatistics.GetStandings(userClub);
        if (standings == null) { UnityEngine.Debug.LogError("Error: Can't find contender statistics for user club: " + userClub.Name + "!"); return false; }

        // Target made by user in current market
        if (standings.Points >= targetPointsMadeUntilNow)
        {
            return true;
        }
        return false;
    }

    private bool CheckSeasonLeagueGoalsQuest(SeasonLeagueGradedQuest quest, Club userClub)
    {
        if (string.IsNullOrEmpty(quest.Target)) { return false; }
        float targetGoalsMadeUntilNow = quest.WinCondition;

        ContestStatistics lastMatchDayStatistics;
        // Get points made in end time of calendar use second to last statistic,
        // because user wants to see points he made during season and not after season
        if (GameManager.Instance.Calendar.GetCurrentDate().Event == EventDefinitions.Season.EndOfCalendar)
        {
            // At the end of the calendar the second-to-last statistics are used, which needs at
            // least two entries; with fewer, the index is out of range.
            lastMatchDayStatistics = userClub.CurrentLeague.Statistics[userClub.CurrentLeague.Statistics.Count - 2];
        }
        else
        {
            // This already works from second match day onwards
            lastMatchDayStatistics = userClub.CurrentLeague.LatestStatistics;
        }


        if (lastMatchDayStatistics == null) { UnityEngine.Debug.LogError("Error: Cant find contest statistics for user club: " + userClub.Name + "!"); return false; }
        ContenderStats standings = lastMatchDayStatistics.GetStandings(userClub);
        if (standings == null) { UnityEngine.Debug.LogError("Error: Can't find contender statistics for user club: " + userClub.Name + "!"); return false; }

        // Target made by user in current market
        if (standings.GoalsFor >= targetGoalsMadeUntilNow)
        {
            return true;
        }
        return false;
    }
    #endregion // END SeasonLeague quests


    #region Season national quests

    /// <summary>
    /// Checks all season national quests.
    /// </summary>
    /// <param name="userID"></param>
    public void CheckSeasonNationalQuests(int userID)
    {
        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.SeasonNational];
        User user = _coreDataRef.Users[userID];


        for (int i = 0; i < questList.Count; i++)
        {
            SeasonNationalQuest quest = (SeasonNationalQuest)questList[i];
            switch (quest.ID)
            {
                // Update quest value every turn
                // Complete quest automatically once win condition is met
                case SeasonNationalCupQuestIDs.CupRound:
                {
                    SeasonNationalGradedQuest q = (SeasonNationalGradedQuest)quest;
                    if (!q.IsQuestCompleted())
                    {
                        if (CheckSeasonNationalCupRoundQuest(q, user.currentClub))
                        {
                            q.CompleteQuest();
                        }
                    }
                }
                break;
            }
        }
    }


    private bool CheckSeasonNationalCupRoundQuest(SeasonNationalGradedQuest quest, Club userClub)
    {
        // Let's check if the club has any cup action taking place
        // If the quest state is 'not started' the winCondition is not met
        if (userClub.CurrentNatCup != null || userClub.CurrentAMCup != null)
        {
            // Which round is user currently in? All other clubs are left out
            var currentLevel = userClub.CurrentNatCup != null ? userClub.CurrentNatCup.ClubReachedRound[userClub] : userClub.CurrentAMCup.ClubReachedRound[userClub];

            // Complete is level is equal to set quest round.
            if (currentLevel == (int)quest.WinCondition)
            {
                return true;
            }
            return false;
        }

        return false;
    }

    #endregion // END SeasonNational quests


    #region Season international quests

    /// <summary>
    /// Checks all season international quests.
    /// </summary>
    /// <param name="userID"></param>
    public void CheckSeasonInternationalQuests(int userID)
    {
        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.SeasonInternational];
        User user = _coreDataRef.Users[userID];


        for (int i = 0; i < questList.Count; i++)
        {
            SeasonInternationalQuest quest = (SeasonInternationalQuest)questList[i];
            switch (quest.ID)
            {
                // Update quest value every turn
                // Complete quest automatically once win condition is met
                case SeasonInternationalQuestIDs.CupRound:
                    {
                        SeasonInternationalGradedQuest q = (SeasonInternationalGradedQuest)quest;
                        if (!q.IsQuestCompleted())
                        {
                            if (CheckSeasonInternationalCupRoundQuest(q, user))
                            {
                                q.CompleteQuest();
                            }
                        }
                    }
                    break;
            }
        }
    }


    private bool CheckSeasonInternationalCupRoundQuest(SeasonInternationalGradedQuest quest, User user)
    {
        Club userClub = user.currentClub;
        int currentLevel = -1;

        // Check CL/EL qualification
        bool inCL = false;
        // Champions League qualification is checked first, and the Europa League only when it
        // fails.
        if (!_questDataHelper.CheckChampionsLeagueQualification(userClub))
        {
            if (!_questDataHelper.CheckEuropeLeagueQualification(userClub))
            {
                return false;
            }
        }
        else
        {
            inCL = true;
        }

        // Actually check which CL/EL level
        if (inCL)
        {
            switch (GameManager.Instance.CLEL.cLeague[userClub])
            {
                // Champions League stages map to levels 2 to 7; any stage without a case leaves
                // the level at -1.
                case Uefa.Progression.CL_GroupStage:
                    currentLevel = 2;
                    break;
                case Uefa.Progression.CL_Ro16:
                    currentLevel = 3;
                    break;
                case Uefa.Progression.CL_Ro8:
                    currentLevel = 4;
                    break;
                case Uefa.Progression.CL_Semi:
                    currentLevel = 5;
                    break;
                case Uefa.Progression.CL_Finale:
                    currentLevel = 6;
                    break;
                case Uefa.Progression.CL_Winner:
                    currentLevel = 7;
                    break;
            }
        }
        // If not in Champions League level - we look at Evropa League then.
        else
        {
            switch (GameManager.Instance.CLEL.eLeague[userClub])
            {
                // The Europa League group stage is level 1, and its later rounds reuse levels 2 to
                // 7, so reaching the same round in either competition gives the same level.
                case Uefa.Progression.EL_GroupStage:
                    currentLevel = 1;
                    break;
                case Uefa.Progression.EL_Ro32:
                    currentLevel = 2;
                    break;
                case Uefa.Progression.EL_Ro16:
                    currentLevel = 3;
                    break;
                case Uefa.Progression.EL_Ro8:
                    currentLevel = 4;
                    break;
                case Uefa.Progression.EL_Semi:
                    currentLevel = 5;
                    break;
                case Uefa.Progression.EL_Finale:
                    currentLevel = 6;
                    break;
                case Uefa.Progression.EL_Winner:
                    currentLevel = 7;
                    break;
            }
        }


        // Complete is level is equal to set quest round.
        return currentLevel == (int)quest.WinCondition;
    }

    #endregion // END SeasonInternational quests


    #region Stadium & infrastructure quests

    /// <summary>
    /// Checks all stadium & infrastructure quests.
    /// </summary>
    /// <param name="userID"></param>
    public void CheckStadiumAndInfrastructureQuests(int userID)
    {
        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.StadiumAndInfrastructure];
        User user = _coreDataRef.Users[userID];


        for (int i = 0; i < questList.Count; i++)
        {
            StadiumAndInfrastructureQuest quest = (StadiumAndInfrastructureQuest)questList[i];

            // Quests without a target are skipped before any ID is parsed, since the parse would
            // fail.
            if (!string.IsNullOrWhiteSpace(quest.Target))
            {
                switch (quest.ID)
                {
                    // Update quest value every turn
                    // Complete quest automatically once win condition is met
                    case StadiumAndInfrastructureQuestIDs.Stadium:                  
                        if (!quest.IsQuestCompleted())
                        {
                            if (StadiumAndInfrastructureStadiumQuest(quest, user))
                            {
                                quest.CompleteQuest();
                            }
                        }
                        break;

                    case StadiumAndInfrastructureQuestIDs.ClubGrounds:
                        if (!quest.IsQuestCompleted())
                        {
                            if (StadiumAndInfrastructureClubGroundQuest(quest, user))
                            {
                                quest.CompleteQuest();
                            }
                        }
                        break;

                    case StadiumAndInfrastructureQuestIDs.Merchandise:
                        if (!quest.IsQuestCompleted())
                        {
                            // StadiumAndInfrastructureMerchandiseQuest always returns false, so
                            // merchandise quests never complete here.
                            if (StadiumAndInfrastructureMerchandiseQuest())
                            {
                                quest.CompleteQuest();
                            }
                        }
                        break;
                }
            }
        }
    }


    private bool StadiumAndInfrastructureStadiumQuest(StadiumAndInfrastructureQuest quest, User user)
    {
        // The target string holds the integer value of a stadium InteriorID.
        var targetID = (StadiumSpace.Stadium.InteriorID)Convert.ToInt32(quest.Target);

        // Check quest target to current club status
        return user.currentClub.Stadium.Interior.ContainsKey(targetID) 
            && user.currentClub.Stadium.Interior[targetID].CurrentStage == quest.WinCondition;
    }


    private bool StadiumAndInfrastructureClubGroundQuest(StadiumAndInfrastructureQuest quest, User user)
    {
        var targetID = (StadiumSpace.Stadium.BuildingID)Convert.ToInt32(quest.Target);

        // Check quest target to current club status
        return user.currentClub.Stadium.Buildings.ContainsKey(targetID) 
            && user.currentClub.Stadium.Buildings[targetID].CurrentStage == quest.WinCondition;
    }


    private bool StadiumAndInfrastructureMerchandiseQuest()
    {
        return false;
    }

    #endregion // END Stadium & infrastructure quests
}
