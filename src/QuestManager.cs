/*
 * Coordinates quests for every user in the bound game data. SetDataRef must run first, since it
 * builds the distributor, the completion checker and the progress checker around one CoreData and
 * one shared QuestDataHelper. At season start, all quest kinds are generated for each user; at
 * season end, season objective quests are checked for each user. OnTurnStart handles only the
 * current user: it updates stadium and club ground quest end dates, runs the per-turn completion
 * check, and creates next enemy quests when a request is pending. The other methods look up a
 * user's season quests, pick the quest config that matches league placement or cup progress, and
 * build localized objective text.
 */
using UnityEngine;
using Career.Quest;

public class QuestManager : MonoBehaviour
{
    public QuestDistributor QuestDistr { get; private set; }
    public QuestCompletioner QuestCompl { get; private set; }
    public QuestProgressChecker QuestProgressCheck { get; private set; }

    CoreData _coreDataRef;
    QuestDataHelper _questDataHelper;
    /// <summary>
    /// Only checked for null. A non-null value marks a pending next enemy quest generation that the
    /// next OnTurnStart carries out and then clears.
    /// </summary>
    private CalDate _nextEnemyQuestGenerationDate;

    public void SetDataRef(CoreData data)
    {
        _coreDataRef = data;
        _questDataHelper = new QuestDataHelper();
        QuestDistr = new QuestDistributor(data, _questDataHelper);
        QuestCompl = new QuestCompletioner(data, _questDataHelper);
        QuestProgressCheck = new QuestProgressChecker(data, _questDataHelper);
        // Clears any pending next enemy request, so a request made before rebinding is not carried
        // out against the new data.
        _nextEnemyQuestGenerationDate = null;
    }

    public void OnSeasonStart()
    {
        // Runs the full quest generation for every user key in the core data, not only the current
        // user.
        foreach(int userID in _coreDataRef.Users.Keys)
        {
            GenerateUserQuests(userID);
        }
    }

    public void OnSeasonLoad()
    {
    }

    public void OnSeasonEnd()
    {
        foreach (int userID in _coreDataRef.Users.Keys)
        {
            QuestCompl.CheckSeasonObjectiveQuestsComplete(userID);
        }
    }

    public void OnTurnStart()
    {
        User user = GameManager.Instance.GetCurrentUser();
        // Quest end dates are brought in line with scheduled upgrades before the per-turn
        // completion check runs.
        CheckStadiumClubGroundQuestStatus(user);
        QuestCompl.CheckEveryTurnQuestComplete(user.userID);
        if(_nextEnemyQuestGenerationDate != null)
        {
            // Next enemy quests are created for the user whose turn is starting. The request is
            // then cleared, so each GenerateNextEnemyQuests call leads to one generation.
            QuestDistr.GenerateQuests(user.userID, QuestContentTypes.NextEnemy);
            _nextEnemyQuestGenerationDate = null;
        }
    }

    public void GenerateUserQuests(int userID)
    {
        // Refreshes the distributor's clubs sorted by average strength before any quest kind is
        // generated. The seven quest kinds then follow in a fixed order.
        QuestDistr.UpdateSortedClubsByAverageStrength(userID);
        QuestDistr.GenerateQuests(userID, QuestContentTypes.SeasonLeague);
        QuestDistr.GenerateQuests(userID, QuestContentTypes.SeasonNational);
        QuestDistr.GenerateQuests(userID, QuestContentTypes.SeasonInternational);
        QuestDistr.GenerateQuests(userID, QuestContentTypes.NextEnemy);        
        QuestDistr.GenerateQuests(userID, QuestContentTypes.ClubAndFinances);
        QuestDistr.GenerateQuests(userID, QuestContentTypes.StadiumAndInfrastructure);
        QuestDistr.GenerateQuests(userID, QuestContentTypes.SquadAndYouth);
    }

    public SeasonLeagueQuest GetUserSeasonLeaguePlacementQuest(User user)
    {
        // Reads quests through GameManager's data instead of the CoreData given to SetDataRef.
        // Returns the first season league quest with the SeasonObjective ID, or logs an error and
        // returns null.
        foreach (Quest quest in GameManager.Instance.Data.Quests[user.userID][QuestContentTypes.SeasonLeague])
        {
            SeasonLeagueQuest placementQuest = quest as SeasonLeagueQuest;
            if (placementQuest.ID == SeasonLeagueQuestIDs.SeasonObjective)
            {
                return placementQuest;

            }
        }
        Debug.LogError("No Quest Found");
        return null;
    }

    public SeasonNationalQuest GetUserNationalCupRoundQuest(User user)
    {
        // Returns the first national season quest with the CupRound ID, or logs an error and
        // returns null.
        foreach (Quest quest in GameManager.Instance.Data.Quests[user.userID][QuestContentTypes.SeasonNational])
        {
            SeasonNationalQuest cuproundQuest = quest as SeasonNationalQuest;
            if (cuproundQuest.ID == SeasonNationalCupQuestIDs.CupRound)
            {
                return cuproundQuest;

            }
        }
        Debug.LogError("No Quest Found");
        return null;
    }

    public SeasonInternationalQuest GetUserInternationalCupRoundQuest(User user)
    {
        // Returns the first international season quest with the CupRound ID, or logs an error and
        // returns null.
        foreach (Quest quest in GameManager.Instance.Data.Quests[user.userID][QuestContentTypes.SeasonInternational])
        {
            SeasonInternationalQuest cuproundQuest = quest as SeasonInternationalQuest;
            if (cuproundQuest.ID == SeasonInternationalQuestIDs.CupRound)
            {
                return cuproundQuest;

            }
        }
        Debug.LogError("No Quest Found");
        return null;
    }

    public SeasonLeagueQuestConfigObject GetCurrentlyHitSeasonLeagueQuestConfigObj(User user)
    {
        // The club's current league position is compared with each config's first win condition,
        // which holds the required placement.
        int currentPlacement = user.currentClub.CurrentLeague.GetPositionOfClub(user.currentClub);

        var questConfigObjects = GameDesignData.QuestConfigurations.GetSeasonalLeagueQuestsByID(SeasonLeagueQuestIDs.SeasonObjective,
                                                                                                    user.currentClub.NationID,
                                                                                                    user.currentClub.CurrentLeague.GetLeagueID());
        // Walks from the last config back and returns the first whose required placement is at
        // least the current one. With required placements 1, 4 and 10 in that order and placement
        // 3, the walk returns the config for 10 at once.
        for (int q = questConfigObjects.Count - 1; q >= 0; q--) 
        {
            if (currentPlacement <= questConfigObjects[q].WinConditions[0]) 
            {
                return questConfigObjects[q];
            }
        }
        Debug.Log("Placement of: " + currentPlacement.ToString() + " is below any QuestGoal");
        // When no config matches, a message is logged and the first config is returned instead of
        // null.
        return questConfigObjects[0];
    }

    public SeasonNationalQuestConfigObject GetCurrentlyHitSeasonNatCupQuestConfigObj(User user)
    {
        // The cup's last match day count serves as the round reached. It must exactly equal a
        // config's first win condition; if none does, an error is logged and null is returned.
        int reachedCupMatchDay = user.currentClub.CurrentNatCup.GetLastMatchDayCount();

        var questConfigObjects = GameDesignData.QuestConfigurations.GetSeasonalNatCupQuestsByID(SeasonNationalCupQuestIDs.CupRound);

        foreach( var questConfig in questConfigObjects) 
        {
            if(reachedCupMatchDay == questConfig.WinConditions[0]) 
            {
                return questConfig;
            }
        }
        Debug.LogError("No Quest was hit with Round of: " + reachedCupMatchDay.ToString());
        return null;
    }

    public SeasonInternationalQuestConfigObject GetCurrentlyHitSeasonIntCupQuestConfigObj(User user, SeasonInternationalCupType intCupType)
    {
        int reachedCupMatchDay = 0;

        // Configs are chosen by the international cup type passed in.
        var questConfigObjects = GameDesignData.QuestConfigurations.GetSeasonInternationalCupQuestsByID(intCupType);

        foreach (var questConfig in questConfigObjects)
        {
            if (reachedCupMatchDay == questConfig.WinConditions[0])
            {
                return questConfig;
            }
        }
        Debug.LogError("No Quest was hit with Round of: " + reachedCupMatchDay.ToString());
        return null;
    }

    public void GenerateNextEnemyQuests(CalDate generationDate)
    {
        // The date is stored only as a flag; the actual generation happens in the next
        // OnTurnStart.
        _nextEnemyQuestGenerationDate = generationDate;
    }

    public SeasonLeagueQuest GetQuestForCoachContract(User user, Club clubForPotentialQuest)
    {
        // Delegates quest creation for the given club to the distributor.
        return QuestDistr.GenerateQuestForCoachContract(user, clubForPotentialQuest);
    }

    private void CheckStadiumClubGroundQuestStatus(User user)
    {
        foreach (Quest quest in _coreDataRef.Quests[user.userID][QuestContentTypes.StadiumAndInfrastructure])
        {
            // Skips completed quests, and also quests whose Target is null, empty or whitespace.
            if (!quest.IsQuestCompleted())
            {
                StadiumAndInfrastructureQuest stadiumQuest = (StadiumAndInfrastructureQuest)quest;

                if (!string.IsNullOrWhiteSpace(stadiumQuest.Target))
                {
                    // Target holds a numeric ID as text: an interior ID for Stadium quests and a
                    // building ID for ClubGrounds quests. Other quest IDs fall through the switch
                    // untouched. Convert.ToInt32 throws a FormatException if Target is not a whole
                    // number.
                    switch (stadiumQuest.ID)
                    {
                        case StadiumAndInfrastructureQuestIDs.Stadium:
                            StadiumSpace.Stadium.InteriorID interiorID = (StadiumSpace.Stadium.InteriorID)System.Convert.ToInt32(stadiumQuest.Target);
                            System.Collections.Generic.List<StadiumSpace.StadiumUpgrade> upgradeList = GameManager.Instance.StadiumMgr.stadiumUpgrader.GetScheduledUpgradeList(interiorID);
                            CheckUpgradeStatus(stadiumQuest, upgradeList);
                            break;
                        case StadiumAndInfrastructureQuestIDs.ClubGrounds:
                            StadiumSpace.Stadium.BuildingID buildingID = (StadiumSpace.Stadium.BuildingID)System.Convert.ToInt32(stadiumQuest.Target);
                            System.Collections.Generic.List<StadiumSpace.StadiumUpgrade> upgradeList2 = GameManager.Instance.StadiumMgr.stadiumUpgrader.GetScheduledUpgradeList(buildingID);
                            CheckUpgradeStatus(stadiumQuest, upgradeList2);
                            break;
                    }
                }
                
            }
        }
    }

    private void CheckUpgradeStatus(StadiumAndInfrastructureQuest quest, System.Collections.Generic.List<StadiumSpace.StadiumUpgrade> upgrades)
    {
        // A positive end date means one has already been set; zero means none.
        if (quest.GetQuestEndDate() > 0)
        {
            if (upgrades != null && upgrades.Count > 0)
            {
                CalDate endDate = new CalDate(quest.GetQuestEndDate());
                CalDate currentDate = GameManager.Instance.Calendar.GetCurrentDate();
                // Whole days between now and the set end date, truncated toward zero by the cast.
                int currentRemainingDays = (int)((endDate.GetDateTime() - currentDate.GetDateTime()).TotalDays);
                StadiumSpace.StadiumUpgrade foundActiveUpgrade = null;

                foreach (StadiumSpace.StadiumUpgrade upgrade in upgrades)
                {
                    // Only upgrades whose stage equals the quest's win condition count. If several
                    // match, each one is checked in turn against the same remaining days.
                    if (upgrade.UpgradeStage == (int)quest.WinCondition)
                    {
                        foundActiveUpgrade = upgrade;

                        // Whenever the days left differ from the upgrade's duration, the end date
                        // is reset to today plus that duration. With 10 days left and a 14-day
                        // upgrade, the end date moves to 14 days from now.
                        if (currentRemainingDays != foundActiveUpgrade.UpgradeDuration)
                        {
                            long newEndDate = currentDate.AddDays(foundActiveUpgrade.UpgradeDuration);
                            quest.SetQuestEndDate(newEndDate);
                        }
                    }
                }
            }
            else
            {
                // With no scheduled upgrades for the target, the end date is cleared to 0, so the
                // next call takes the other branch.
                quest.SetQuestEndDate(0);
            }
        }
        else
        {
            if (upgrades != null && upgrades.Count > 0)
            {
                StadiumSpace.StadiumUpgrade foundActiveUpgrade = null;
               
                foreach (StadiumSpace.StadiumUpgrade upgrade in upgrades)
                {
                    if (upgrade.UpgradeStage == (int)quest.WinCondition)
                    {
                        foundActiveUpgrade = upgrade;
                        // A matching upgrade sets the end date to today plus its duration, and a
                        // later match overwrites it.
                        long endDate = GameManager.Instance.Calendar.GetCurrentDate().AddDays(foundActiveUpgrade.UpgradeDuration);
                        quest.SetQuestEndDate(endDate);
                    }
                }
            }
        }
        return;
    }

    public string GetSeasonalObjective(User currentUser, QuestContentTypes questType)
    {
        if (questType == QuestContentTypes.SeasonLeague)
        {            
            // Each branch returns the localized description of the objective or cup round quest,
            // or "-" when its key is null or already "-". The method also returns "-" when no
            // quest matches or the type is not one of the three season types.
            foreach (SeasonLeagueQuest quest in _coreDataRef.Quests[currentUser.userID][questType])
            {
                if (quest.ID == SeasonLeagueQuestIDs.SeasonObjective)
                {
                    string descriptionString = quest.DescriptionLocaKey != null ? (quest.DescriptionLocaKey != "-" ? SettingsService.GetLocalizedText(quest.DescriptionLocaKey) : "-")
                                                                            : "-";
                    return descriptionString;
                }
            }
        }
        else if (questType == QuestContentTypes.SeasonNational)
        {
            foreach (SeasonNationalQuest quest in _coreDataRef.Quests[currentUser.userID][questType])
            {
                if (quest.ID == SeasonNationalCupQuestIDs.CupRound)
                {
                    string descriptionString = quest.DescriptionLocaKey != null ? (quest.DescriptionLocaKey != "-" ? SettingsService.GetLocalizedText(quest.DescriptionLocaKey) : "-")
                                                                            : "-";
                    return descriptionString;
                }
            }
        }
        else if (questType == QuestContentTypes.SeasonInternational)
        {
            foreach (SeasonInternationalQuest quest in _coreDataRef.Quests[currentUser.userID][questType])
            {
                if (quest.ID == SeasonInternationalQuestIDs.CupRound)
                {
                    string descriptionString = quest.DescriptionLocaKey != null ? (quest.DescriptionLocaKey != "-" ? SettingsService.GetLocalizedText(quest.DescriptionLocaKey) : "-")
                                                                            : "-";
                    return descriptionString;
                }
            }
        }
        else 
        {
            return "-";
        }
        return "-";
    }

    public string GetQuestTextForCurrentLeaguePlacement(int placement, int countryID,RulesStore.LeagueID leagueID)
    {
        string questText = "";

        var questConfigObjects = GameDesignData.QuestConfigurations.GetSeasonalLeagueQuestsByID(SeasonLeagueQuestIDs.SeasonObjective,countryID, leagueID);

        for(int q = questConfigObjects.Count - 1; q >= 0; q--) 
        {
            // Walks from the last config back, taking the first whose required placement the given
            // placement meets or beats; an empty string when none applies.
            if(placement <= questConfigObjects[q].WinConditions[0])
            {
                // Only the first description key of the matched config is localized.
                questText = SettingsService.GetLocalizedText(questConfigObjects[q].DescriptionLocaKeys[0]);
                break;
            }
        }
        return questText;
    }
}
