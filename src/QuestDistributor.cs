/*
 * Fills each user's stored quests with targets, rewards and description keys taken from the quest
 * configurations in GameDesignData. GenerateQuests picks a content type and hands the matching
 * list from CoreData.Quests to a per-category generator, which switches on each quest's ID. Season
 * league, national cup and international quests choose a config by the user club's place in
 * strength-sorted club lists. UpdateSortedClubsByAverageStrength caches those lists in this
 * object, so it runs before GenerateQuests for these quests. Next-enemy match quests compare the
 * two clubs' top strengths, and most other quests pick a config at random. Quests are mostly
 * edited in place, but next-enemy sportiness and fairness entries are replaced with new objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Career.Quest;
using LeaguesV2;

/// <summary>
/// Generates different type of quests
/// </summary>
public class QuestDistributor
{
    /// <summary>
    /// Quest configuration source, read once from GameDesignData in the constructor; every
    /// generator looks up its config lists here.
    /// </summary>
    QuestConfigs                                    _questConfigs;
    /// <summary>
    /// Shared store whose Quests table, indexed by user ID and then by content type, holds the
    /// quest objects that the generators edit.
    /// </summary>
    CoreData                                        _coreDataRef;
    /// <summary>
    /// Supplies the strength-sorted club lists, the ranking of a club inside them, international
    /// qualification checks and cluster strengths.
    /// </summary>
    QuestDataHelper                                 _questDataHelper;

    /// <summary>
    /// Strength-sorted clubs of the current user's league, as returned by QuestDataHelper. It is
    /// refreshed by UpdateSortedClubsByAverageStrength and overwritten by
    /// GenerateQuestForCoachContract. League quests rank the user in it and divide by its count.
    /// </summary>
    List<Tuple<int, Club, float>>                   _sortedLeagueClubsByAverageStrength;
    /// <summary>
    /// Strength-sorted clubs of the current user's national cup; national cup quests rank the user
    /// in it and divide by its count.
    /// </summary>
    List<Tuple<int, Club, float>>                   _sortedNatCupClubsByAverageStrength;
    /// <summary>
    /// Strength-sorted Champions League clubs; read only when the user's club qualifies for that
    /// cup.
    /// </summary>
    List<Tuple<int, Club, float>>                   _sortedChampionsLeagueClubsByAverageStrength;
    /// <summary>
    /// Strength-sorted Europe League clubs; read only when the user's club fails the Champions
    /// League check but passes the Europe League one.
    /// </summary>
    List<Tuple<int, Club, float>>                   _sortedEuropeLeagueClubsByAverageStrength;

    /// <summary>
    /// The four lists start empty, so they are never null, even before the first
    /// UpdateSortedClubsByAverageStrength call fills them.
    /// </summary>
    public QuestDistributor(CoreData data, QuestDataHelper questDataHelper)
    {
        _questConfigs           = GameDesignData.QuestConfigurations;
        _coreDataRef            = data;
        _questDataHelper        = questDataHelper;
        
        _sortedLeagueClubsByAverageStrength             = new List<Tuple<int, Club, float>>();
        _sortedNatCupClubsByAverageStrength             = new List<Tuple<int, Club, float>>();
        _sortedChampionsLeagueClubsByAverageStrength    = new List<Tuple<int, Club, float>>();
        _sortedEuropeLeagueClubsByAverageStrength       = new List<Tuple<int, Club, float>>();
    }

    /// <summary>
    /// Refreshes all four cached rankings. League and national cup lists come from the club of
    /// GameManager's current user, and both international lists are fetched without a club. Call
    /// this before GenerateQuests so that the ranking-based generators see the current lists.
    /// </summary>
    public void UpdateSortedClubsByAverageStrength(int userID)
    {
        _sortedLeagueClubsByAverageStrength             = _questDataHelper.GetSortedAverageLeagueClubStrength(GameManager.Instance.GetClubOfCurrentUser().CurrentLeague, true);
        _sortedNatCupClubsByAverageStrength             = _questDataHelper.GetSortedAverageNatCupClubStrength(GameManager.Instance.GetClubOfCurrentUser().CurrentNatCup, true);
        _sortedChampionsLeagueClubsByAverageStrength    = _questDataHelper.GetSortedAverageChampionsLeagueClubStrength(true);
        _sortedEuropeLeagueClubsByAverageStrength       = _questDataHelper.GetSortedAverageEuropeLeagueClubStrength(true);
    }

    /// <summary>
    /// userID only selects the quest list in CoreData, while the user object always comes from
    /// GameManager's current user. A content type without a case leaves every quest untouched.
    /// </summary>
    public void GenerateQuests(int userID, QuestContentTypes questContentType)
    {
        User user = GameManager.Instance.GetCurrentUser();

        switch (questContentType)
        {
            case QuestContentTypes.SeasonLeague:
                GenerateSeasonLeagueQuests(userID, user);
                break;

            case QuestContentTypes.SeasonNational:
                GenerateSeasonNationalQuests(userID, user);
                break;

            case QuestContentTypes.SeasonInternational:
                GenerateSeasonInternationalQuests(userID, user);
                break;

            case QuestContentTypes.NextEnemy:
                GenerateSeasonNextEnemyQuests(userID, user);
                break;

            case QuestContentTypes.ClubAndFinances:
                GenerateClubAndFinancesQuests(userID, user);
                break;

            case QuestContentTypes.StadiumAndInfrastructure:
                GenerateStadiumAndInfrastructureQuests(userID, user);
                break;

            case QuestContentTypes.SquadAndYouth:
                GenerateSquadAndYouthQuests(userID, user);
                break;
        }
    }

    /// <summary>
    /// Builds a fresh season objective quest for a club the user might coach, using the same
    /// ranking and threshold lookup as the user's own league objective. The quest starts with zero
    /// values and a placeholder text, and it keeps them if no config fits.
    /// </summary>
    public SeasonLeagueQuest GenerateQuestForCoachContract(User user, Club clubForPotentialQuest)
    {
        SeasonLeagueQuest       seasonObjective                 = new SeasonLeagueQuest(SeasonLeagueQuestIDs.SeasonObjective, QuestTypes.SeasonObjectiveQuest, 0, 0, "SomeQuest", "");

        // Stores the candidate club's league in the shared league cache. A later league quest
        // generation without UpdateSortedClubsByAverageStrength would rank the user against this
        // league.
        _sortedLeagueClubsByAverageStrength                     = _questDataHelper.GetSortedAverageLeagueClubStrength(clubForPotentialQuest.CurrentLeague, true);
        int                     userClubRanking                 = QuestDataHelper.GetClubAverageStrengthRanking(clubForPotentialQuest, _sortedLeagueClubsByAverageStrength);

        // The config list is narrowed by the candidate club's nation and league ID, so different
        // leagues can carry different objective thresholds.
        List<SeasonLeagueQuestConfigObject>     seasonObjectiveQuests       = _questConfigs.GetSeasonalLeagueQuestsByID(SeasonLeagueQuestIDs.SeasonObjective, clubForPotentialQuest.NationID, clubForPotentialQuest.CurrentLeague.GetLeagueID());
        int                                     seasonObjectiveQuestIndex   = GetLeagueQuestIndexByRanking(clubForPotentialQuest.CurrentLeague, userClubRanking, seasonObjectiveQuests);

        // GetLeagueQuestIndexByRanking returns -1 when no config threshold fits. The quest then
        // keeps its default values.
        if (seasonObjectiveQuestIndex < 0 || seasonObjectiveQuestIndex >= seasonObjectiveQuests.Count)
        {
            Debug.LogError("Can't get quest index for generating coach contract quest. Quest index: '" + seasonObjectiveQuestIndex + "' is invalid!");
            return seasonObjective;
        }

        SetSeasonalQuestDataByConfigQuestData(seasonObjectiveQuests[seasonObjectiveQuestIndex], seasonObjective);
        
        return seasonObjective;
    }

    #region Season Quests

#region League Quests

    /// <summary>
    /// The user's ranking is computed once and reused for every quest in the list. Each entry must
    /// be a SeasonLeagueQuest, and Points and Goals entries must be SeasonLeagueGradedQuest, or the
    /// casts throw InvalidCastException.
    /// </summary>
    private void GenerateSeasonLeagueQuests(int userID, User user)
    {
        List<Quest>             questList                   = _coreDataRef.Quests[userID][QuestContentTypes.SeasonLeague];
        int                     userClubRanking             = QuestDataHelper.GetUserClubAverageStrengthRanking(user, _sortedLeagueClubsByAverageStrength);

        for (int i = 0; i < questList.Count; i++)
        {
            SeasonLeagueQuest   currentQuest = (SeasonLeagueQuest)questList[i];

            switch (currentQuest.ID)
            {
                case SeasonLeagueQuestIDs.SeasonObjective:
                    GenerateLeagueSeasonObjectiveQuest(user.currentClub, currentQuest, userClubRanking);
                    break;

                case SeasonLeagueQuestIDs.Points:
                    GenerateLeaguePointsGradedQuest((SeasonLeagueGradedQuest)currentQuest, userClubRanking);
                    break;

                case SeasonLeagueQuestIDs.Goals:
                    GenerateLeagueGoalsGradedQuest((SeasonLeagueGradedQuest)currentQuest, userClubRanking);
                    break;
            }
        }
    }

    /// <summary>
    /// Chooses the objective config from the user club's nation and league, then takes the first
    /// entry whose threshold the ranking meets.
    /// </summary>
    private void GenerateLeagueSeasonObjectiveQuest(Club userClub, SeasonLeagueQuest quest, int userClubRanking)
    {
        List<SeasonLeagueQuestConfigObject>             seasonObjectiveQuests       = _questConfigs.GetSeasonalLeagueQuestsByID(SeasonLeagueQuestIDs.SeasonObjective, userClub.NationID, userClub.CurrentLeague.GetLeagueID());
        int                                             seasonObjectiveQuestIndex   = GetLeagueQuestIndexByRanking(userClub.CurrentLeague, userClubRanking, seasonObjectiveQuests);
        
        // A -1 result, from no threshold met or from an empty config list, ends here with an error
        // log, and the quest keeps whatever it held before.
        if (seasonObjectiveQuestIndex < 0 || seasonObjectiveQuestIndex >= seasonObjectiveQuests.Count)
        {
            Debug.LogError("Can't get quest index for generating league quest. Quest index: '" + seasonObjectiveQuestIndex + "' is invalid!");
            return;
        }
        
        SetSeasonalQuestDataByConfigQuestData(seasonObjectiveQuests[seasonObjectiveQuestIndex], quest);
    }

    /// <summary>
    /// Copies the first win condition, experience value and description key from the chosen config.
    /// Target holds the config object's ToString text, whereas the graded quests store the config
    /// index.
    /// </summary>
    private void SetSeasonalQuestDataByConfigQuestData(SeasonLeagueQuestConfigObject questConfigObj, SeasonLeagueQuest quest)
    {
        quest.WinCondition              = questConfigObj.WinConditions[0];
        quest.QuestGroup                = questConfigObj.QuestGroup;
        quest.ExperienceReward          = Mathf.RoundToInt(questConfigObj.ExperiencePoints[0]);
        quest.DescriptionLocaKey        = questConfigObj.DescriptionLocaKeys[0];
        quest.Target                    = questConfigObj.ToString();

        quest.ResetQuest();
    }

    /// <summary>
    /// Returns the first config, in list order, whose first win condition is at or below ranking +
    /// 1. Example: thresholds 10, 6 and 1 with ranking 4 give 5; 5 &gt;= 10 and 5 &gt;= 6 fail and
    /// 5 &gt;= 1 holds, so the index is 2. When no threshold is met, or the list is empty, it
    /// returns -1.
    /// </summary>
    private int GetLeagueQuestIndexByRanking(ILeague league, int ranking, List<SeasonLeagueQuestConfigObject> quests)
    {
        // Compares on a scale one higher than the ranking, so a ranking of 0 matches a threshold
        // of 1.
        ranking++;

        for (int i = 0; i < quests.Count; i++)
        {
            if (ranking >= quests[i].WinConditions[0])
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The Points config list is fetched with nation -1 and the foreign league ID, so every league
    /// reads the same list.
    /// </summary>
    private void GenerateLeaguePointsGradedQuest(SeasonLeagueGradedQuest quest, int userClubRanking)
    {
        List<SeasonLeagueQuestConfigObject> seasonQuestConfigObjs = _questConfigs.GetSeasonalLeagueQuestsByID(SeasonLeagueQuestIDs.Points, -1, RulesStore.LeagueID.ForeignLeague);
        // With a single bucket, the bucket size equals the club count, so the index is ranking /
        // count. Example: 18 clubs and ranking 7 give 7 / 18 = 0.
        int numberOfQuests = 1;
        int quoteOfPlacements = _sortedLeagueClubsByAverageStrength.Count / numberOfQuests;
        int seasonQuestConfigListIndex = userClubRanking / quoteOfPlacements;

        // AddRange copies the floats into a list owned by the quest, so the rounding below changes
        // only the quest's values and not the config's.
        quest.AllWinConditions = new List<float>();
        quest.AllWinConditions.AddRange(seasonQuestConfigObjs[seasonQuestConfigListIndex].WinConditions);
        for (int i = 0; i < quest.AllWinConditions.Count; i++)
        {
            quest.AllWinConditions[i] = Mathf.Round(quest.AllWinConditions[i]);
        }

        quest.AllExperienceRewards = new List<int>();
        quest.AllExperienceRewards.AddRange(seasonQuestConfigObjs[seasonQuestConfigListIndex].ExperiencePoints);
        for (int i = 0; i < quest.AllExperienceRewards.Count; i++)
        {
            quest.AllExperienceRewards[i] = Mathf.RoundToInt(quest.AllExperienceRewards[i]);
        }

        // Assigned by reference, so the quest and the config share one key list.
        quest.AllDescriptionLocaKeys = seasonQuestConfigObjs[seasonQuestConfigListIndex].DescriptionLocaKeys;
        // Target records which config index was used, as text.
        quest.Target = seasonQuestConfigListIndex.ToString();

        // Grading starts at the first grade.
        quest.CurGrade = 0;
        // TotalGradesCount is the last grade index, one less than the number of win conditions.
        // Four conditions give 3.
        quest.TotalGradesCount = seasonQuestConfigObjs[seasonQuestConfigListIndex].WinConditions.Count - 1;
        quest.ResetQuest();
    }

    /// <summary>
    /// Same steps as the Points quest, but with the Goals config list: one bucket, rounded
    /// thresholds, and the config index stored in Target.
    /// </summary>
    private void GenerateLeagueGoalsGradedQuest(SeasonLeagueGradedQuest quest, int userClubRanking)
    {
        List<SeasonLeagueQuestConfigObject> seasonQuestConfigObjs = _questConfigs.GetSeasonalLeagueQuestsByID(SeasonLeagueQuestIDs.Goals, -1, RulesStore.LeagueID.ForeignLeague);
        int numberOfQuests = 1;
        int quoteOfPlacements = _sortedLeagueClubsByAverageStrength.Count / numberOfQuests;
        int seasonQuestConfigListIndex = userClubRanking / quoteOfPlacements;

        quest.AllWinConditions = new List<float>();
        quest.AllWinConditions.AddRange(seasonQuestConfigObjs[seasonQuestConfigListIndex].WinConditions);
        for (int i = 0; i < quest.AllWinConditions.Count; i++)
        {
            quest.AllWinConditions[i] = Mathf.Round(quest.AllWinConditions[i]);
        }

        quest.AllExperienceRewards = new List<int>();
        quest.AllExperienceRewards.AddRange(seasonQuestConfigObjs[seasonQuestConfigListIndex].ExperiencePoints);
        for (int i = 0; i < quest.AllExperienceRewards.Count; i++)
        {
            quest.AllExperienceRewards[i] = Mathf.RoundToInt(quest.AllExperienceRewards[i]);
        }

        quest.AllDescriptionLocaKeys = seasonQuestConfigObjs[seasonQuestConfigListIndex].DescriptionLocaKeys;
        quest.Target = seasonQuestConfigListIndex.ToString();

        quest.CurGrade = 0;
        quest.TotalGradesCount = seasonQuestConfigObjs[seasonQuestConfigListIndex].WinConditions.Count - 1;
        quest.ResetQuest();
    }

    #endregion

#region Nat Cup Quests

    /// <summary>
    /// A club without a current national cup leaves the whole national category unchanged,
    /// including the quests from before.
    /// </summary>
    private void GenerateSeasonNationalQuests(int userID, User user)
    {
        // Returning here also skips the ranking, which would otherwise read the national cup list.
        if (user.currentClub.CurrentNatCup == null) return;

        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.SeasonNational];
        int userClubRanking = QuestDataHelper.GetUserClubAverageStrengthRanking(user, _sortedNatCupClubsByAverageStrength);

        for (int i = 0; i < questList.Count; i++)
        {
            SeasonNationalQuest currentQuest = (SeasonNationalQuest)questList[i];

            switch (currentQuest.ID)
            {
                case SeasonNationalCupQuestIDs.SeasonObjective:
                    GenerateNationalSeasonObjectiveQuest(currentQuest, userClubRanking);
                    break;

                case SeasonNationalCupQuestIDs.CupRound:
                    GenerateNationalCupRoundGradedQuest((SeasonNationalGradedQuest)currentQuest, userClubRanking);
                    break;
            }
        }
    }

    /// <summary>
    /// Splits the national cup clubs into config count minus one equal buckets and picks the bucket
    /// that holds the user's ranking.
    /// </summary>
    private void GenerateNationalSeasonObjectiveQuest(SeasonNationalQuest quest, int userClubRanking)
    {
        List<SeasonNationalQuestConfigObject>   seasonQuestConfigObjs       = _questConfigs.GetSeasonalNatCupQuestsByID(SeasonNationalCupQuestIDs.SeasonObjective);
        // Example: 5 configs and 16 clubs give 4 buckets of 16 / 4 = 4 clubs, so ranking 9 gives
        // index 9 / 4 = 2.
        int                                     numberOfQuests              = seasonQuestConfigObjs.Count - 1;
        int                                     quoteOfPlacements           = _sortedNatCupClubsByAverageStrength.Count / numberOfQuests;
        int                                     seasonQuestConfigListIndex  = userClubRanking / quoteOfPlacements;

        quest.WinCondition              = seasonQuestConfigObjs[seasonQuestConfigListIndex].WinConditions[0];
        quest.QuestGroup                = seasonQuestConfigObjs[seasonQuestConfigListIndex].QuestGroup;
        quest.ExperienceReward          = Mathf.RoundToInt(seasonQuestConfigObjs[seasonQuestConfigListIndex].ExperiencePoints[0]);
        quest.DescriptionLocaKey        = seasonQuestConfigObjs[seasonQuestConfigListIndex].DescriptionLocaKeys[0];
        // Target stores the config index as text, as the league graded quests do.
        quest.Target                    = seasonQuestConfigListIndex.ToString();

        quest.ResetQuest();
    }

    /// <summary>
    /// Uses one bucket, so any ranking below the club count selects config 0. Win conditions are
    /// copied as configured and not rounded, and Target is not set.
    /// </summary>
    private void GenerateNationalCupRoundGradedQuest(SeasonNationalGradedQuest quest, int userClubRanking)
    {
        List<SeasonNationalQuestConfigObject> seasonQuestConfigObjs = _questConfigs.GetSeasonalNatCupQuestsByID(SeasonNationalCupQuestIDs.CupRound);
        int numberOfQuests = 1;
        int quoteOfPlacements = _sortedNatCupClubsByAverageStrength.Count / numberOfQuests;
        int seasonQuestConfigListIndex = userClubRanking / quoteOfPlacements;

        quest.AllWinConditions = new List<float>();
        quest.AllWinConditions.AddRange(seasonQuestConfigObjs[seasonQuestConfigListIndex].WinConditions);
        for (int i = 0; i < quest.AllWinConditions.Count; i++)
        {
            quest.AllWinConditions[i] = quest.AllWinConditions[i];
        }

        quest.AllExperienceRewards = new List<int>();
        quest.AllExperienceRewards.AddRange(seasonQuestConfigObjs[seasonQuestConfigListIndex].ExperiencePoints);
        for (int i = 0; i < quest.AllExperienceRewards.Count; i++)
        {
            quest.AllExperienceRewards[i] = Mathf.RoundToInt(quest.AllExperienceRewards[i]);
        }

        // Shared by reference with the config, like the league graded quests.
        quest.AllDescriptionLocaKeys = seasonQuestConfigObjs[seasonQuestConfigListIndex].DescriptionLocaKeys;

        quest.CurGrade = 0;
        quest.TotalGradesCount = seasonQuestConfigObjs[seasonQuestConfigListIndex].WinConditions.Count - 1;
        quest.ResetQuest();
    }

    #endregion

#region International Cup Quests

    /// <summary>
    /// Each international quest is filled from whichever cup the user's club qualifies for, or
    /// reset to neutral values when it qualifies for neither.
    /// </summary>
    private void GenerateSeasonInternationalQuests(int userID, User user)                                                                                                                                                
    {
        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.SeasonInternational];                                                                                                                    

        for (int i = 0; i < questList.Count; i++)
        {
            SeasonInternationalQuest currentQuest = (SeasonInternationalQuest)questList[i];

            switch (currentQuest.ID)
            {
                // The Champions League is checked first, so a club that passes both checks gets
                // the Champions League quest. The Europe League is tried only when the first check
                // fails.
                case SeasonInternationalQuestIDs.SeasonObjective:
                    if (GenerateChampionsLeagueSeasonObjectiveQuest(user, currentQuest, SeasonInternationalCupType.ChampionsLeague))
                        break;
                    if (GenerateEuropeLeagueSeasonObjectiveQuest(user, currentQuest, SeasonInternationalCupType.EuropeLeague))
                        break;
                    // no season objectives for club quests set quest object to default
                    currentQuest.Target             = "";
                    // Neutral values: no reward, a "-" description and a zero condition.
                    currentQuest.ExperienceReward   = 0;
                    currentQuest.DescriptionLocaKey = "-";
                    currentQuest.WinCondition       = 0;
                    currentQuest.QuestGroup         = 0;
                    break;

                case SeasonInternationalQuestIDs.CupRound:
                    if (GenerateChampionsLeagueCupRoundGradedQuest(user, (SeasonInternationalGradedQuest)currentQuest, SeasonInternationalCupType.ChampionsLeague))
                        break;
                    if (GenerateEuropeLeagueCupRoundGradedQuest(user, (SeasonInternationalGradedQuest)currentQuest, SeasonInternationalCupType.EuropeLeague))
                        break;
                    // no cup round quests for club, set quest object to default
                    SeasonInternationalGradedQuest gradedQuest  = (SeasonInternationalGradedQuest)currentQuest;
                    // Each of the three lists gets exactly one neutral entry, matching grade 0 of
                    // a total of 0.
                    gradedQuest.CurGrade                        = 0;
                    gradedQuest.TotalGradesCount                = 0;
                    gradedQuest.AllWinConditions                = new List<float>();
                    gradedQuest.AllWinConditions.Add(0);
                    gradedQuest.AllExperienceRewards            = new List<int>();
                    gradedQuest.AllExperienceRewards.Add(0);
                    gradedQuest.AllDescriptionLocaKeys          = new List<string>();
                    gradedQuest.AllDescriptionLocaKeys.Add("-");
                    break;
            }
        }
    }

    /// <summary>
    /// Returns false only when the club fails the qualification check. Once the club qualifies it
    /// returns true, even if GenerateInternationalQuest leaves the quest unchanged because of a bad
    /// index.
    /// </summary>
    private bool GenerateChampionsLeagueSeasonObjectiveQuest(User user, SeasonInternationalQuest quest, SeasonInternationalCupType cupType)              
    {
        if (false == _questDataHelper.CheckChampionsLeagueQualification(user.currentClub))
        {
            return false;
        }

        GenerateInternationalQuest(user, quest, cupType, _sortedChampionsLeagueClubsByAverageStrength);

        return true;
    }

    /// <summary>
    /// Same as the Champions League variant, but checks and ranks against the Europe League.
    /// </summary>
    private bool GenerateEuropeLeagueSeasonObjectiveQuest(User user, SeasonInternationalQuest quest, SeasonInternationalCupType cupType)
    {
        if (false == _questDataHelper.CheckEuropeLeagueQualification(user.currentClub))
        {
            return false;
        }

        GenerateInternationalQuest(user, quest, cupType, _sortedEuropeLeagueClubsByAverageStrength);

        return true;
    }

    /// <summary>
    /// Ranks the user inside the given cup's club list and maps that ranking to a config through
    /// fixed bands. Only WinCondition, ExperienceReward and DescriptionLocaKey are set, so Target
    /// and QuestGroup keep their earlier values.
    /// </summary>
    private void GenerateInternationalQuest(User user, SeasonInternationalQuest quest, SeasonInternationalCupType cupType, 
                                            List<Tuple<int, Club, float>> sortedClubsByAverageStrength)
    {
        List<SeasonInternationalQuestConfigObject>  seasonQuestConfigObjs       = _questConfigs.GetSeasonInternationalCupQuestsByID(cupType);
        int                                         userClubRanking             = QuestDataHelper.GetUserClubAverageStrengthRanking(user, sortedClubsByAverageStrength);
        int                                         seasonQuestConfigListIndex  = GetInternationalQuestIndexByRanking(userClubRanking, seasonQuestConfigObjs.Count);

        // A negative index occurs when the config list has fewer entries than the ranking band
        // subtracts. The quest then stays unchanged and only an error is logged.
        if (seasonQuestConfigListIndex < 0 || seasonQuestConfigListIndex >= seasonQuestConfigObjs.Count)
        {
            Debug.LogError("Can't get quest index fopr generating international quest. Quest index: '" + seasonQuestConfigListIndex + "' is invalid!");
            return;
        }

        quest.WinCondition              = seasonQuestConfigObjs[seasonQuestConfigListIndex].WinConditions[0];
        quest.ExperienceReward          = Mathf.RoundToInt(seasonQuestConfigObjs[seasonQuestConfigListIndex].ExperiencePoints[0]);
        quest.DescriptionLocaKey        = seasonQuestConfigObjs[seasonQuestConfigListIndex].DescriptionLocaKeys[0];

        quest.ResetQuest();
    }

    /// <summary>
    /// Maps a ranking in doubling bands to a position counted back from the end of the list: up to
    /// 1 gives the last config, 2–3 the second last, 4–7 the third last, 8–15 the fourth last,
    /// 16–31 the fifth last, and 32 or more the sixth last. Example: 6 configs and ranking 5 give 6
    /// - 3 = 3. With 4 configs, ranking 20 gives -1.
    /// </summary>
    private int GetInternationalQuestIndexByRanking(int ranking, int questCount)
    {
        if (ranking <= 1)
        {
            return questCount - 1;
        }
        else if (ranking >= 2 && ranking <= 3)
        {
            return questCount - 2;
        }
        else if (ranking >= 4 && ranking <= 7)
        {
            return questCount - 3;
        }
        else if (ranking >= 8 && ranking <= 15)
        {
            return questCount - 4;
        }
        else if (ranking >= 16 && ranking <= 31)
        {
            return questCount - 5;
        }
        else if (ranking >= 32)
        {
            return questCount - 6;
        }
        return -1;
    }

    /// <summary>
    /// The boolean works as in the season objective pair: false only when the club does not
    /// qualify.
    /// </summary>
    private bool GenerateChampionsLeagueCupRoundGradedQuest(User user, SeasonInternationalGradedQuest quest, SeasonInternationalCupType cupType)
    {
        if (false == _questDataHelper.CheckChampionsLeagueQualification(user.currentClub))
        {
            return false;
        }

        GenerateInternationalCupRoundGradedQuest(user, quest, cupType, _sortedChampionsLeagueClubsByAverageStrength);

        return true;
    }

    private bool GenerateEuropeLeagueCupRoundGradedQuest(User user, SeasonInternationalGradedQuest quest, SeasonInternationalCupType cupType)
    {
        if (false == _questDataHelper.CheckEuropeLeagueQualification(user.currentClub))
        {
            return false;
        }

        GenerateInternationalCupRoundGradedQuest(user, quest, cupType, _sortedEuropeLeagueClubsByAverageStrength);

        return true;
    }

    /// <summary>
    /// Always reads the first config of the cup type, whatever the ranking. Win conditions are
    /// copied unrounded and Target is not set.
    /// </summary>
    private void GenerateInternationalCupRoundGradedQuest(User user, SeasonInternationalGradedQuest quest, SeasonInternationalCupType cupType,
                                                        List<Tuple<int, Club, float>> sortedClubsByAverageStrength)
    {
        List<SeasonInternationalQuestConfigObject>  seasonQuestConfigObjs       = _questConfigs.GetSeasonInternationalCupQuestsByID(cupType);
        QuestDataHelper.GetUserClubAverageStrengthRanking(user, sortedClubsByAverageStrength);
        int                                         seasonQuestConfigListIndex  = 0;

        quest.AllWinConditions = new List<float>();
        quest.AllWinConditions.AddRange(seasonQuestConfigObjs[seasonQuestConfigListIndex].WinConditions);
        for (int i = 0; i < quest.AllWinConditions.Count; i++)
        {
            quest.AllWinConditions[i] = quest.AllWinConditions[i];
        }

        quest.AllExperienceRewards = new List<int>();
        quest.AllExperienceRewards.AddRange(seasonQuestConfigObjs[seasonQuestConfigListIndex].ExperiencePoints);
        for (int i = 0; i < quest.AllExperienceRewards.Count; i++)
        {
            quest.AllExperienceRewards[i] = Mathf.RoundToInt(quest.AllExperienceRewards[i]);
        }

        quest.AllDescriptionLocaKeys = seasonQuestConfigObjs[seasonQuestConfigListIndex].DescriptionLocaKeys;

        quest.CurGrade          = 0;
        // The last grade index, one less than the configured win conditions.
        quest.TotalGradesCount  = seasonQuestConfigObjs[seasonQuestConfigListIndex].WinConditions.Count - 1;

        quest.ResetQuest();
    }

    #endregion

    #endregion

    #region NextEnemy Quests

    /// <summary>
    /// Match result quests are edited in place, while sportiness and fairness quests are swapped
    /// for newly built objects of the subclass that their random config names.
    /// </summary>
    private void GenerateSeasonNextEnemyQuests(int userID, User user)                                                                                                                                               
    {
        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.NextEnemy];                                                                                                                              
        Club nextLeagueMatchClub = Utils.ClubHelper.GetNextLeagueMatchClub(user);

        // no enemy from the next match, e.g. at the end of season
        if (nextLeagueMatchClub == null)
        {
            // Without a next league opponent, every entry gets -1 condition and reward markers and
            // a "-" key. ResetQuest is not called, and the existing objects, including sportiness
            // and fairness ones from earlier, stay in the list.
            for (int i = 0; i < questList.Count; i++)
            {
                NextEnemyQuest currentQuest = (NextEnemyQuest)questList[i];
                currentQuest.WinCondition           = -1;
                currentQuest.ExperienceReward       = -1;
                currentQuest.DescriptionLocaKey     = "-";
            }
        }
        else
        {
            for (int i = 0; i < questList.Count; i++)
            {
                NextEnemyQuest currentQuest = (NextEnemyQuest)questList[i];

                switch (currentQuest.ID)
                {
                    case NextEnemyQuestIDs.MatchResult:
                        // Passes the opponent's club so that the config index can reflect relative
                        // strength.
                        GenerateNextEnemyMatchResultQuest(currentQuest, user.currentClub, nextLeagueMatchClub);
                        break;

                    case NextEnemyQuestIDs.Sportiness:
                        // The returned instance replaces the entry in CoreData's list. Code that
                        // still holds the old object keeps the old one.
                        questList[i] = GenerateNextEnemySportinessQuest();
                        break;

                    case NextEnemyQuestIDs.Fairness:
                        questList[i] = GenerateNextEnemyFairnessQuest();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Config index grows with the user's share of the two clubs' combined top strength. Example: 4
    /// configs, user 60 and opponent 40 give a share of 0.6, and 0.6 / 0.25 = 2.4 rounds to index
    /// 2. Equal strengths give index 2 of 4. A share that would round to n is held at the last
    /// index, n - 1. Two zero strengths give NaN.
    /// </summary>
    private void GenerateNextEnemyMatchResultQuest(NextEnemyQuest quest, Club userClub, Club enemyClub)
    {
        List<NextEnemyQuestConfigObject> questConfigObjs    = _questConfigs.GetNextEnemyQuestsByID(NextEnemyQuestIDs.MatchResult);
        int                              numberOfQuests     = questConfigObjs.Count;
        float                            userClubStrength   = Utils.ClubHelper.GetTopStrengthOfClub(userClub, CoreSystem.StrengthTypes.DefaultStrength);
        float                            enemyClubStrength  = Utils.ClubHelper.GetTopStrengthOfClub(enemyClub, CoreSystem.StrengthTypes.DefaultStrength);
        float                            userStrengthInPercentOfEnemyStrength = userClubStrength / (userClubStrength + enemyClubStrength);
        float                            strengthPercentage = 1.0f / numberOfQuests;
        // Mathf.RoundToInt rounds halves to the even integer. Example: with 4 configs a share of
        // 0.625 gives 2.5, which rounds to 2 and not 3.
        int                              questConfigObjIndex = Mathf.Min(Mathf.RoundToInt(userStrengthInPercentOfEnemyStrength / strengthPercentage), numberOfQuests - 1);

        quest.WinCondition          = questConfigObjs[questConfigObjIndex].WinConditions[0];
        quest.ExperienceReward      = Mathf.RoundToInt(questConfigObjs[questConfigObjIndex].ExperiencePoints[0]);
        quest.DescriptionLocaKey    = questConfigObjs[questConfigObjIndex].DescriptionLocaKeys[0];
        // Target records the chosen config index as text.
        quest.Target                = questConfigObjIndex.ToString();

        quest.ResetQuest();
    }

    /// <summary>
    /// Picks one Sportiness config uniformly at random and builds the quest subclass that its Type
    /// names, with the same ID, the match-day quest type and the config's first values.
    /// </summary>
    private NextEnemyQuest GenerateNextEnemySportinessQuest()
    {
        List<NextEnemyQuestConfigObject>    questConfigObjs     = _questConfigs.GetNextEnemyQuestsByID(NextEnemyQuestIDs.Sportiness);
        // The integer Random.Range excludes its upper bound, so every index from 0 to Count - 1
        // can be drawn.
        NextEnemyQuestConfigObject          randomConfigObj     = questConfigObjs[UnityEngine.Random.Range(0, questConfigObjs.Count)];
        NextEnemyQuest                      questInstance       = null;
        float                               winCondition        = randomConfigObj.WinConditions[0];
        int                                 expReward           = randomConfigObj.ExperiencePoints[0];
        string                              descriptionKey      = randomConfigObj.DescriptionLocaKeys[0];

        // Only these two types produce a quest. Any other type falls through to the null check,
        // which logs an error and returns null.
        if (randomConfigObj.Type == NextEnemyQuestType.DontConcedeAGoal)
        {
            questInstance       = new NextEnemyDontConcedeAGoalQuest(NextEnemyQuestIDs.Sportiness, QuestTypes.MatchDayQuest, winCondition, expReward, descriptionKey, "");
        }
        if (randomConfigObj.Type == NextEnemyQuestType.SubstitutionGoal)
        {
            questInstance       = new NextEnemySubstitutionGoalQuest(NextEnemyQuestIDs.Sportiness, QuestTypes.MatchDayQuest, winCondition, expReward, descriptionKey, "");
        }

        if (questInstance == null)
        {
            Debug.LogError("Error: No quest generated for next enemy sportiness category!");
            return null;
        }

        return questInstance;
    }

    /// <summary>
    /// Works like the sportiness generator, but reads Fairness configs and builds no-punishments or
    /// no-injuries quests.
    /// </summary>
    private NextEnemyQuest GenerateNextEnemyFairnessQuest()
    {
        List<NextEnemyQuestConfigObject>    questConfigObjs     = _questConfigs.GetNextEnemyQuestsByID(NextEnemyQuestIDs.Fairness);
        NextEnemyQuestConfigObject          randomConfigObj     = questConfigObjs[UnityEngine.Random.Range(0, questConfigObjs.Count)];
        NextEnemyQuest                      questInstance       = null;
        float                               winCondition        = randomConfigObj.WinConditions[0];
        int                                 expReward           = randomConfigObj.ExperiencePoints[0];
        string                              descriptionKey      = randomConfigObj.DescriptionLocaKeys[0];

        // Types other than these two leave questInstance null, which is logged and returned as
        // null.
        if (randomConfigObj.Type == NextEnemyQuestType.NoPunishments)
        {
            questInstance       = new NextEnemyNoPunishmentsQuest(NextEnemyQuestIDs.Fairness, QuestTypes.MatchDayQuest, winCondition, expReward, descriptionKey, "");
        }
        if (randomConfigObj.Type == NextEnemyQuestType.NoInjuries)
        {
            questInstance       = new NextEnemyNoInjuriesQuest(NextEnemyQuestIDs.Fairness, QuestTypes.MatchDayQuest, winCondition, expReward, descriptionKey, "");
        }

        if (questInstance == null)
        {
            Debug.LogError("Error: No quest generated for next enemy fairness category!");
            return null;
        }

        return questInstance;
    }

    #endregion

    #region ClubAndFinances Quests

    /// <summary>
    /// Each quest takes a random config for its category. The transfer quest computes its target
    /// from the squad instead of the config.
    /// </summary>
    private void GenerateClubAndFinancesQuests(int userID, User user)                                                                                                                        
    {
        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.ClubAndFinances];

        for (int i = 0; i < questList.Count; i++)
        {
            ClubAndFinancesQuest currentQuest = (ClubAndFinancesQuest)questList[i];

            switch (currentQuest.ID)
            {
                case ClubAndFinancesQuestIDs.Bilance:
                    GenerateClubAndFinancesBilanceQuest(currentQuest);
                    break;

                case ClubAndFinancesQuestIDs.Sponsoring:
                    GenerateClubAndFinancesSponsoringQuest(currentQuest);
                    break;

                case ClubAndFinancesQuestIDs.Transfer:
                    GenerateClubAndFinancesTransferQuest(currentQuest, user);
                    break;
            }
        }
    }

    /// <summary>
    /// Copies the first condition, reward and key of a randomly drawn balance config.
    /// </summary>
    private void GenerateClubAndFinancesBilanceQuest(ClubAndFinancesQuest quest)                                                                                                             
    {
        List<ClubAndFinancesQuestConfigObject> questConfigObjs = _questConfigs.GetClubAndFinancesQuestByID(ClubAndFinancesQuestIDs.Bilance);
        ClubAndFinancesQuestConfigObject randomConfigObj = questConfigObjs[UnityEngine.Random.Range(0, questConfigObjs.Count)];

        quest.WinCondition = randomConfigObj.WinConditions[0];
        quest.ExperienceReward = randomConfigObj.ExperiencePoints[0];
        quest.DescriptionLocaKey = randomConfigObj.DescriptionLocaKeys[0];

        quest.ResetQuest();
    }

    /// <summary>
    /// Copies the first condition, reward and key of a randomly drawn sponsoring config.
    /// </summary>
    private void GenerateClubAndFinancesSponsoringQuest(ClubAndFinancesQuest quest)                                                                                                         
    {
        List<ClubAndFinancesQuestConfigObject> questConfigObjs = _questConfigs.GetClubAndFinancesQuestByID(ClubAndFinancesQuestIDs.Sponsoring);
        ClubAndFinancesQuestConfigObject randomConfigObj = questConfigObjs[UnityEngine.Random.Range(0, questConfigObjs.Count)];

        quest.WinCondition = randomConfigObj.WinConditions[0];
        quest.ExperienceReward = randomConfigObj.ExperiencePoints[0];
        quest.DescriptionLocaKey = randomConfigObj.DescriptionLocaKeys[0];

        quest.ResetQuest();
    }

    /// <summary>
    /// The random config supplies only the reward and description, and the win condition comes from
    /// the club's professional squad.
    /// </summary>
    private void GenerateClubAndFinancesTransferQuest(ClubAndFinancesQuest quest, User user)                                                                                            
    {
        List<ClubAndFinancesQuestConfigObject> questConfigObjs = _questConfigs.GetClubAndFinancesQuestByID(ClubAndFinancesQuestIDs.Transfer);
        ClubAndFinancesQuestConfigObject randomConfigObj = questConfigObjs[UnityEngine.Random.Range(0, questConfigObjs.Count)];

        // The average professional kicker worth, divided by one million, becomes the win
        // condition.
        quest.WinCondition = (float)(ClubCalculator.GetAverageClubKickersWorth(user.currentClub, Club.SquadType.Professional) / 1000000);
        quest.ExperienceReward = randomConfigObj.ExperiencePoints[0];
        quest.DescriptionLocaKey = randomConfigObj.DescriptionLocaKeys[0];

        quest.ResetQuest();
    }

    #endregion

    #region StadiumAndInfrastructure Quests

    /// <summary>
    /// Stadium and club grounds quests target the next stage of an upgradeable interior or building
    /// and keep any quest still in progress. Merchandise quests come from a random config.
    /// </summary>
    private void GenerateStadiumAndInfrastructureQuests(int userID, User user)
    {
        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.StadiumAndInfrastructure];

        for (int i = 0; i < questList.Count; i++)
        {
            StadiumAndInfrastructureQuest currentQuest = (StadiumAndInfrastructureQuest)questList[i];

            switch (currentQuest.ID)
            {
                case StadiumAndInfrastructureQuestIDs.Stadium:
                    GenerateStadiumAndInfrastructureStadionQuest(currentQuest, user);
                    break;

                case StadiumAndInfrastructureQuestIDs.ClubGrounds:
                    GenerateStadiumAndInfrastructureClubGroundsQuest(currentQuest, user);
                    break;

                case StadiumAndInfrastructureQuestIDs.Merchandise:
                    GenerateStadiumAndInfrastructureMerchandiseQuest(currentQuest);
                    break;
            }
        }
    }

    /// <summary>
    /// Targets the next stage of an interior chosen by QuestHelper and bases the reward on that
    /// interior's current-stage construction cost.
    /// </summary>
    private void GenerateStadiumAndInfrastructureStadionQuest(StadiumAndInfrastructureQuest quest, User user)
    {
        List<StadiumAndInfrastructureQuestConfigObject> questConfigObjs    = _questConfigs.GetStadiumAndInfrastructureQuestsByID(StadiumAndInfrastructureQuestIDs.Stadium);
        // The random draw happens before the in-progress check, so a quest that is kept still uses
        // up one value from Unity's random sequence.
        StadiumAndInfrastructureQuestConfigObject       randomConfigObj     = questConfigObjs[UnityEngine.Random.Range(0, questConfigObjs.Count)];
        
        // don't populate stadium quest if there was already generated and is still ongoing
        if (quest.GetQuestEndDate() > 0 && !quest.IsQuestCompleted())
        {
            return;
        }

        StadiumSpace.Interior maxLevelInterior;
        if (QuestHelper.TryGetUpgradeableInterior(user.currentClub.Stadium, out maxLevelInterior))
        {
            // The goal is one stage above the interior's current stage.
            quest.WinCondition          = maxLevelInterior.CurrentStage + 1;
            // XP is the rounded current-stage cost divided by the cost factor, plus the base XP.
            // Example: a cost of 50000, a factor of 1000 and a base of 20 give 50 + 20 = 70.
            float xp                    = Mathf.RoundToInt(maxLevelInterior.GetInteriorConfig().GetStage<BuildingConfig>(maxLevelInterior.CurrentStage).ConstructionCost / _questConfigs.ConstructionUpgradeQuestCostEXPFactor);
            xp                          += _questConfigs.ConstructionUpgradeQuestBaseEXP;
            quest.ExperienceReward      = (int)xp;
            quest.DescriptionLocaKey    = randomConfigObj.DescriptionLocaKeys[0];
            // Target is the interior's ID, as the integer value of its enum, in text.
            quest.Target                = ((int)maxLevelInterior.InteriorID).ToString();

            quest.ResetQuest();
        }
        else
        {
            // Without an upgradeable interior the quest gets neutral values, and ResetQuest is not
            // called.
            quest.Target                = 0.ToString();
            quest.ExperienceReward      = 0;
            quest.DescriptionLocaKey    = "-";
            quest.WinCondition          = 0;
        }
    }

    /// <summary>
    /// Mirrors the stadium quest for buildings: the next building stage is the goal, and the reward
    /// is scaled from that building's current-stage construction cost.
    /// </summary>
    private void GenerateStadiumAndInfrastructureClubGroundsQuest(StadiumAndInfrastructureQuest quest, User user)
    {
        List<StadiumAndInfrastructureQuestConfigObject> questConfigObjs    = _questConfigs.GetStadiumAndInfrastructureQuestsByID(StadiumAndInfrastructureQuestIDs.ClubGrounds);
        StadiumAndInfrastructureQuestConfigObject       randomConfigObj     = questConfigObjs[UnityEngine.Random.Range(0, questConfigObjs.Count)];

        // don't populate club grounds quest if there was already generated and is still ongoing
        if (quest.GetQuestEndDate() > 0 && !quest.IsQuestCompleted())
        {
            return;
        }

        StadiumSpace.Building maxLevelBuilding;

        if (QuestHelper.TryGetUpgradeableBuilding(user.currentClub.Stadium, out maxLevelBuilding))
        {
            quest.DescriptionLocaKey    = randomConfigObj.DescriptionLocaKeys[0];
            quest.WinCondition          = maxLevelBuilding.CurrentStage + 1;
            // Reads the cost through the building's ConfigContainer, with the same factor and base
            // XP as the interior case.
            float xp                    = Mathf.RoundToInt(maxLevelBuilding.ConfigContainer.GetBuildingConfig<BuildingConfig>(maxLevelBuilding.CurrentStage).ConstructionCost / _questConfigs.ConstructionUpgradeQuestCostEXPFactor);
            xp                          += _questConfigs.ConstructionUpgradeQuestBaseEXP;
            quest.ExperienceReward      = (int)xp;
            quest.ExperienceReward      = (int)xp;
            // Target is the building's ID, as the integer value of its enum, in text.
            quest.Target                = ((int)maxLevelBuilding.BuildingID).ToString();

            quest.ResetQuest();
        }
        else
        {
            // Without an upgradeable building the quest gets neutral values, and ResetQuest is not
            // called.
            quest.Target                    = 0.ToString();
            quest.ExperienceReward          = 0;
            quest.DescriptionLocaKey        = "-";
            quest.WinCondition              = 0;
        }
    }

    /// <summary>
    /// Copies the first condition, reward and key of a randomly drawn merchandise config.
    /// </summary>
    private void GenerateStadiumAndInfrastructureMerchandiseQuest(StadiumAndInfrastructureQuest quest)
    {
        List<StadiumAndInfrastructureQuestConfigObject> questConfigObjs = _questConfigs.GetStadiumAndInfrastructureQuestsByID(StadiumAndInfrastructureQuestIDs.Merchandise);
        StadiumAndInfrastructureQuestConfigObject randomConfigObj = questConfigObjs[UnityEngine.Random.Range(0, questConfigObjs.Count)];

        quest.WinCondition = randomConfigObj.WinConditions[0];
        quest.ExperienceReward = randomConfigObj.ExperiencePoints[0];
        quest.DescriptionLocaKey = randomConfigObj.DescriptionLocaKeys[0];

        quest.ResetQuest();
    }

    #endregion

    #region SquadAndYouth Quests

    /// <summary>
    /// Squad quests grow the market worth, youth quests come from a random config, and team quests
    /// target the first position in the sorted cluster strengths.
    /// </summary>
    private void GenerateSquadAndYouthQuests(int userID, User user)
    {
        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.SquadAndYouth];

        for (int i = 0; i < questList.Count; i++)
        {
            SquadAndYouthQuest currentQuest = (SquadAndYouthQuest)questList[i];

            switch (currentQuest.ID)
            {
                case SquadAndYouthQuestIDs.Squad:
                    GenerateSquadAndYouthClubWorthSeasonObjectiveQuest(currentQuest, user);
                    break;

                case SquadAndYouthQuestIDs.Youth:
                    GenerateSquadAndYouthYouthQuest(currentQuest);
                    break;

                case SquadAndYouthQuestIDs.Team:
                    GenerateSquadAndYouthTeamQuest(currentQuest, user);
                    break;
            }
        }
    }

    /// <summary>
    /// The config's win condition is treated as a growth fraction, and Target is the professional
    /// squad worth grown by that fraction.
    /// </summary>
    private void GenerateSquadAndYouthClubWorthSeasonObjectiveQuest(SquadAndYouthQuest quest, User user)
    {
        List<SquadAndYouthQuestConfigObject> questConfigObjs = _questConfigs.GetSquadAndYouthQuestsByID(SquadAndYouthQuestIDs.Squad);
        SquadAndYouthQuestConfigObject randomConfigObj = questConfigObjs[UnityEngine.Random.Range(0, questConfigObjs.Count)];
        
        decimal clubKickerWorth = user.currentClub.GetClubKickerMarketworth(Club.SquadType.Professional);

        quest.WinCondition             = randomConfigObj.WinConditions[0];
        quest.ExperienceReward         = randomConfigObj.ExperiencePoints[0];
        quest.DescriptionLocaKey       = randomConfigObj.DescriptionLocaKeys[0];
        // Example: a worth of 10,000,000 and a win condition of 0.2 give 10,000,000 + 2,000,000 =
        // 12,000,000. Convert.ToDecimal keeps the sum in decimal before it becomes text.
        quest.Target                   = (clubKickerWorth + clubKickerWorth * Convert.ToDecimal(quest.WinCondition)).ToString();

        quest.ResetQuest();
    }

    /// <summary>
    /// Copies the first condition, reward and key of a randomly drawn youth config.
    /// </summary>
    private void GenerateSquadAndYouthYouthQuest(SquadAndYouthQuest quest)
    {
        List<SquadAndYouthQuestConfigObject> questConfigObjs = _questConfigs.GetSquadAndYouthQuestsByID(SquadAndYouthQuestIDs.Youth);
        SquadAndYouthQuestConfigObject randomConfigObj = questConfigObjs[UnityEngine.Random.Range(0, questConfigObjs.Count)];

        quest.WinCondition = randomConfigObj.WinConditions[0];
        quest.ExperienceReward = randomConfigObj.ExperiencePoints[0];
        quest.DescriptionLocaKey = randomConfigObj.DescriptionLocaKeys[0];

        quest.ResetQuest();
    }

    /// <summary>
    /// Sets the goal slightly above the strength of the first position cluster in the sorted list
    /// and records that position in Target.
    /// </summary>
    private void GenerateSquadAndYouthTeamQuest(SquadAndYouthQuest quest, User user)
    {
        List<SquadAndYouthQuestConfigObject> questConfigObjs = _questConfigs.GetSquadAndYouthQuestsByID(SquadAndYouthQuestIDs.Team);
        SquadAndYouthQuestConfigObject randomConfigObj = questConfigObjs[UnityEngine.Random.Range(0, questConfigObjs.Count)];

        Club currentClub = user.currentClub;
        List<KeyValuePair<Kicker.Positions, float>> clusterStrenghtsSorted = _questDataHelper.GetSortedClusterStrength(currentClub);
        // Up to 5% of the cluster strength can be added at random to the goal.
        float randomQuestWinConditionPercentage = 0.05f;

        // A null list logs an error and leaves the quest unchanged, without ResetQuest.
        if (clusterStrenghtsSorted == null)
        {
            Debug.LogError("Error: Tried to generate hire player quest, but sorted cluster strength is empty!");
            return;
        }

        // The integer Random.Range excludes its upper bound. Example: a strength of 80 gives
        // RoundToInt(4.0) = 4, so 0 to 3 is added and the goal is 80 to 83. A strength below 10
        // rounds the bound to 0 or less, and the goal equals the strength.
        quest.WinCondition = clusterStrenghtsSorted[0].Value + UnityEngine.Random.Range(0, Mathf.RoundToInt(clusterStrenghtsSorted[0].Value * randomQuestWinConditionPercentage));
        quest.ExperienceReward      = randomConfigObj.ExperiencePoints[0];
        quest.DescriptionLocaKey    = randomConfigObj.DescriptionLocaKeys[0];
        // Target holds the position enum's integer value as text.
        quest.Target                = ((int)clusterStrenghtsSorted[0].Key).ToString();

        quest.ResetQuest();
    }
    #endregion
}
