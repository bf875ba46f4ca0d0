/*
 * Decides, at season end, whether each of a user's season objective quests is completed or failed.
 * Each public check reads the user's quest list for one content type from CoreData and picks the
 * quest with one fixed ID. If that quest is not already completed, a private predicate compares
 * current club or finance state with the quest's WinCondition and then calls CompleteQuest or
 * FailQuest. The predicates cover league rank, national cup round, UEFA tournament progress,
 * finance balance and professional squad market worth. QuestCompletioner creates this object,
 * passing itself in, and runs all five public checks in a fixed order.
 */
using System.Collections.Generic;
using UnityEngine;
using Career.Quest;
public class OnSeasonEndQuestCompletioner
{
    /// <summary>
    /// Owning completioner; the league check reads its cached strength-sorted club list.
    /// </summary>
    private readonly QuestCompletioner _questCompl;
    private QuestConfigs _questConfig;
    private readonly CoreData _coreDataRef;
    private readonly QuestDataHelper _questDataHelper;
    /// <summary>
    /// When qc is null this logs and returns before assigning any field, so every reference stays
    /// null and no check can run on the object.
    /// </summary>
    public OnSeasonEndQuestCompletioner(QuestCompletioner qc, CoreData data, QuestDataHelper qdh)
    {
        if(qc == null)
        {
            Debug.LogError($"Error: Can' create season objective quest completioner object! Given quest completioner main object is empty!");
            return;
        }

        // Read once from the global GameDesignData when the object is built.
        _questConfig = GameDesignData.QuestConfigurations;
        _questCompl = qc;
        _coreDataRef = data;
        _questDataHelper = qdh;
    }

    #region Season Objective Quests
    /// <summary>
    /// Resolves the league quest for userID from its SeasonLeague list and settles it from the
    /// club's current league rank.
    /// </summary>
    public void CheckSeasonLeagueObjectiveQuest(int userID)
    {
        //Get user defined quests of type season league
        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.SeasonLeague];

        //get user object
        User userData = _coreDataRef.Users[userID];

        //get current league ranking
        var AverageClubRanking = _questCompl.GetSortedLeagueClubsByAverageStrength();
        // The sorted list is whatever QuestCompletioner cached on its last
        // UpdateSortedClubsByAverageStrength call, since this method does not refresh it.
        int userClubRanking = QuestDataHelper.GetUserClubAverageStrengthRanking(userData, AverageClubRanking);

        //the bundeslliga-meisterschnaft quest is currently the only league season quest
        SeasonLeagueQuest bundesligaMeisterschaftQuest = null;
        // The foreach casts each entry to SeasonLeagueQuest, so any other quest type in this list
        // throws InvalidCastException; if several entries share the ID, the last one wins.
        foreach (SeasonLeagueQuest quest in questList)
        {
            if(quest.ID == QuestData.QuestID.SL_Quest1)
            {
                bundesligaMeisterschaftQuest = quest;
            }
        }

        // Quests that are already completed are left alone, so a quest completed earlier in the
        // season is never failed here.
        if(!bundesligaMeisterschaftQuest.IsQuestCompleted())
        {
            if(CheckLeagueObjectiveQuest(bundesligaMeisterschaftQuest, userClubRanking, userData.currentClub))
            {
                bundesligaMeisterschaftQuest.CompleteQuest();
            }
            else
            {
                bundesligaMeisterschaftQuest.FailQuest();
            }
        }
    }

    /// <summary>
    /// Passes when the rank number is at most WinCondition, where a lower number is a better place;
    /// for example rank 2 against WinCondition 3 passes and rank 4 fails.
    /// </summary>
    private bool CheckLeagueObjectiveQuest(SeasonLeagueQuest quest, int userClubRanking, Club userClub)
    {
        
        if(userClub.CurrentRankInLeague <= quest.WinCondition)
        {
            return true;
        }

        return false;
    }

    //Function for checking nationalcup quests
    public void CheckSeasonNationalObjectiveQuest(int userID)
    {
        //Get user defined quests of type season national
        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.SeasonNational];

        //get user object
        User userData = _coreDataRef.Users[userID];

        //get current league ranking
        var AverageClubRanking = _questCompl.GetSortedLeagueClubsByAverageStrength();

        //the DFB Pokal quest is currently the only national season quest
        SeasonNationalQuest DFBPokalQuest = null;
        // Each entry is cast to SeasonNationalQuest, and the last entry with SN_Quest1 is the one
        // used.
        foreach (SeasonNationalQuest quest in questList)
        {
            if (quest.ID == QuestData.QuestID.SN_Quest1)
            {
                DFBPokalQuest = quest;
            }
        }

        if (!DFBPokalQuest.IsQuestCompleted())
        {
            if (CheckNationalObjectiveQuest(DFBPokalQuest, userData.currentClub))
            {
                DFBPokalQuest.CompleteQuest();
            }
            else
            {
                DFBPokalQuest.FailQuest();
            }
        }
    }

    /// <summary>
    /// Passes when the club has reached at least the cup round given by WinCondition; for example
    /// round 4 reached against WinCondition 3 passes.
    /// </summary>
    private bool CheckNationalObjectiveQuest(SeasonNationalQuest quest, Club userClub)
    {
        // skip particpation in national cup
        if(userClub.CurrentNatCup == null)
        {
            // A club with no national cup this season cannot meet the quest, so the quest is
            // failed.
            return false;
        }

        // achieved condition
        if(userClub.CurrentNatCup.ClubReachedRound[userClub] >= ((int)quest.WinCondition))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Unlike the other checks, this one tests the quest for null, so a user without SI_Quest1 is
    /// skipped instead of being settled.
    /// </summary>
    public void CheckSeasonInternationalObjectiveQuest(int userID)
    {
        //Get user defined quests of type season international
        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.SeasonInternational];

        //get user object
        User userData = _coreDataRef.Users[userID];

        //get current league ranking
        var AverageClubRanking = _questCompl.GetSortedLeagueClubsByAverageStrength();

        //the CL/EL quest is currently the only international season quest
        SeasonInternationalQuest ClELQuest = null;
        foreach (SeasonInternationalQuest quest in questList)
        {
            if (quest.ID == QuestData.QuestID.SI_Quest1)
            {
                ClELQuest = quest;
            }
        }

        if(ClELQuest != null && !ClELQuest.IsQuestCompleted())
        {
            if (CheckInternationalObjectiveQuest(ClELQuest, userData))
            {
                ClELQuest.CompleteQuest();
            }
            else
            {
                ClELQuest.FailQuest();
            }
        }
    }

    /// <summary>
    /// Turns the club's UEFA progression into a shared round scale from 1 to 7 and compares it with
    /// WinCondition.
    /// </summary>
    private bool CheckInternationalObjectiveQuest(SeasonInternationalQuest quest, User user)
    {
        // get user club ref
        Club userClub = user.currentClub;

        // Stays at -1 when the progression value has no case below, which fails any non-negative
        // WinCondition.
        int currentRoundInTournament = -1;
        bool hasChampionsLeagueQualification = false;

        // when not qualified for CL and not qualified for EL -> no check 
        if(!_questDataHelper.CheckChampionsLeagueQualification(userClub))
        {
            // Europa League qualification is only checked after Champions League qualification
            // fails, so a club with both is judged on the Champions League.
            if(!_questDataHelper.CheckEuropeLeagueQualification(userClub))
                return false;
        }
        // but when qual for cl
        else
        {
            hasChampionsLeagueQualification = true;
        }

        // get progression enum from user club in belonging tournament
        if(hasChampionsLeagueQualification)
        {
            // The Champions League scale starts at 2 for the group stage, so it lines up with the
            // Europa League round of 32; the semi-final, final and winner reach 5, 6 and 7 in both
            // tournaments.
            switch(GameManager.Instance.CLEL.cLeague[userClub])
            {
                case Uefa.Progression.CL_GroupStage:
                    currentRoundInTournament = 2;
                    break;
                case Uefa.Progression.CL_Ro16:
                    currentRoundInTournament = 3;
                    break;
                case Uefa.Progression.CL_Ro8:
                    currentRoundInTournament = 4;
                    break;
                case Uefa.Progression.CL_Semi:
                    currentRoundInTournament = 5;
                    break;
                case Uefa.Progression.CL_Finale:
                    currentRoundInTournament = 6;
                    break;
                case Uefa.Progression.CL_Winner:
                    currentRoundInTournament = 7;
                    break;
            }
        }
        else
        {
            // The Europa League group stage is 1, the lowest value on the scale.
            switch (GameManager.Instance.CLEL.eLeague[userClub])
            {
                case Uefa.Progression.EL_GroupStage:
                    currentRoundInTournament = 1;
                    break;
                case Uefa.Progression.EL_Ro32:
                    currentRoundInTournament = 2;
                    break;
                case Uefa.Progression.EL_Ro16:
                    currentRoundInTournament = 3;
                    break;
                case Uefa.Progression.EL_Ro8:
                    currentRoundInTournament = 4;
                    break;
                case Uefa.Progression.EL_Semi:
                    currentRoundInTournament = 5;
                    break;
                case Uefa.Progression.EL_Finale:
                    currentRoundInTournament = 6;
                    break;
                case Uefa.Progression.EL_Winner:
                    currentRoundInTournament = 7;
                    break;
            }
        }


        // For example CL_Semi gives 5, which passes a WinCondition of 4 but fails one of 6.
        return (currentRoundInTournament >= (int)quest.WinCondition);
    }

    #endregion

    /// <summary>
    /// Settles the CF_Quest1 balance quest for userID from the current finances; the quest's own
    /// WinCondition is not used.
    /// </summary>
    public void CheckClubAndFinancesBilanceQuest(int userID)
    {
        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.ClubAndFinances];
        ClubAndFinancesQuest clubAndFinancesBilanceQuest = null;
        foreach (ClubAndFinancesQuest quest in questList)
        {
            if (quest.ID == QuestData.QuestID.CF_Quest1)
            {
                clubAndFinancesBilanceQuest = quest;
            }
        }

        if (!clubAndFinancesBilanceQuest.IsQuestCompleted())
        {
            if (CheckBilanceQuest())
            {
                clubAndFinancesBilanceQuest.CompleteQuest();
            }
            else
            {
                clubAndFinancesBilanceQuest.FailQuest();
            }
        }
    }

    private bool CheckBilanceQuest()
    {
        // Reads the global finance balance rather than a per-user value; a balance of exactly zero
        // still passes.
        if(GameManager.Instance.Finances.Balance >= 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Settles the SY_Quest1 quest for userID by comparing the professional squad's market worth
    /// with the quest target.
    /// </summary>
    public void CheckSquadAndYouthClubWorthSeasonObjectiveQuest(int userID)
    {
        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.SquadAndYouth];

        User userData = _coreDataRef.Users[userID];

        SquadAndYouthQuest clubWorthQuest = null;
        foreach (SquadAndYouthQuest quest in questList)
        {
            if (quest.ID == QuestData.QuestID.SY_Quest1)
            {
                clubWorthQuest = quest;
            }
        }

        if (!clubWorthQuest.IsQuestCompleted())
        {
            if (CheckIncreaseClubWorthQuest(clubWorthQuest, userData))
            {
                clubWorthQuest.CompleteQuest();
            }
            else
            {
                clubWorthQuest.FailQuest();
            }
        }
    }

    /// <summary>
    /// Both values are compared as decimal; for example a worth of 50,000,000 against a
    /// WinCondition of 45,000,000 passes.
    /// </summary>
    private bool CheckIncreaseClubWorthQuest(SquadAndYouthQuest quest, User user)
    {
        decimal winCondition = (decimal)quest.WinCondition;
        decimal clubWorth = user.currentClub.GetClubKickerMarketworth(Club.SquadType.Professional);
        
        return (clubWorth >= winCondition);
    }

}
