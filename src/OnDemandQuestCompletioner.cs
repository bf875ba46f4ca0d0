using System;
using System.Collections.Generic;

using Career.Quest;

/// <summary>
/// Class for on demand quests completions. On demand quest completions are quest types that cannot be checked after every match day played.
/// They must be checked after an event that triggered the quest completion.
/// </summary>
public class OnDemandQuestCompletioner
{
    #region Fields

    private readonly QuestCompletioner _questCompl;
    private readonly CoreData _coreDataRef;

    #endregion // END Fields


    #region Constructor

    public OnDemandQuestCompletioner(QuestCompletioner qc, CoreData data)
    {
        // When qc is null the constructor returns early, so both fields stay null and every later
        // check fails on _coreDataRef.
        if (qc == null) { UnityEngine.Debug.LogError("Error: Can' create on demand quest completioner object! Given quest completioner main object is empty!"); return; }
        _questCompl = qc;
        _coreDataRef = data;
    }

    #endregion // END Constructor


    #region Club & Finances quests

    /// <summary>
    /// Checks the main sponsor quest by checking main sponsor requirements: Sponsor is active, sponsor
    /// was canceled to sign larger contract and start of new contract is equal to end of previous contract.
    /// </summary>
    public void CheckClubAndFinancesSponsoringQuest(int userID)
    {
        // Both the user ID and the content type must already be present in the quest table,
        // otherwise the lookup throws.
        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.ClubAndFinances];
        User user = _coreDataRef.Users[userID];
        ClubAndFinancesQuest quest = null;

        // Fetch correct quest from quest list
        foreach (ClubAndFinancesQuest q in questList)
        {
            // If several quests share this ID, the last one in the list wins.
            if (q.ID == ClubAndFinancesQuestIDs.Sponsoring)
            {
                quest = q;
            }
        }

        if (quest == null) { UnityEngine.Debug.LogError("Error: Can't check main sponsor quest. Quest object is empty!"); return; }

        // Only check if it isn't completed yet
        if (!quest.IsQuestCompleted())
        {
            if (CheckMainSponsorQuest(user.userID))
            {
                quest.CompleteQuest();
                // Completing a quest applies the accumulated coach experience straight away.
                GameManager.Instance.ProgressionSys.SetProgression();
            }
        }
    }

    /// <summary>
    /// Checks the main sponsor requirements: Sponsor is active, sponsor
    /// was canceled to sign larger contract and start of new contract is equal to end of previous contract.
    /// </summary>
    private bool CheckMainSponsorQuest(int userID)
    {
        SponsorManager sponsorManager = GameManager.Instance.SponsorMgr;
        CalDate currentDate = GameManager.Instance.Calendar.GetCurrentDate();
        SponsorContract lastMainSponsorContract = null;

        // Of all main sponsors, the last accepted contract that is current on today's date is
        // taken as the active one.
        foreach (Sponsor s in sponsorManager.AllUserSponsors[Sponsor.SponsorType.Main])
        {
            if (s.Contract.IsAcceptedAndCurrentContract(currentDate))
            {
                lastMainSponsorContract = s.Contract;
            }
        }

        if (lastMainSponsorContract == null)
        {
            return false;
        }

        // Additional check: The previous contract MUST have ended on the start of the new contratc.
        // E.g. New contract starts on 01.01.2020 (dd.mm.yyyy) and old contract ended on 31.12.2019 (dd.mm.yyyy)
        // (One day earlier, the player can't give him money back that would be eventless with the completion)

        bool foundPreviousValidContract = false;
        // A chain only counts when a cancelled, accepted older contract ends exactly on the start
        // date of the active contract.
        foreach (Sponsor s in sponsorManager.AllUserSponsors[Sponsor.SponsorType.Main])
        {
            // Contracts that cannot be considered: the current one, not accepted
            if (s.Contract.Accepted && s.Contract != lastMainSponsorContract)
            {
                // Reset value
                foundPreviousValidContract = false;
                if (s.Contract.Cancelled)
                {
                    // Let's check if the start date of the new/current contract is equal to the end of the cancelled contract
                    // This happens when players decide to sign another contract (with more money) during contract run time
                    if (s.Contract.GetEndDate().Equals(lastMainSponsorContract.StartDate))
                    {
                        return true;
                    }
                }
            }
        }
        // This returns false when no matching cancelled contract is found.
        return foundPreviousValidContract;
    }

    /// <summary>
    /// Checks the club and finances transfer quest by checking the 
    /// players main bank account history (booking entry after every match day played).
    /// </summary>
    public void CheckClubAndFinancesTransferQuest(int userID, Booking newBookingEntry)
    {
        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.ClubAndFinances];
        ClubAndFinancesQuest quest = null;

        // Fetch correct quest from quest list
        foreach (ClubAndFinancesQuest q in questList)
        {
            if (q.ID == ClubAndFinancesQuestIDs.Transfer)
            {
                quest = q;
            }
        }

        // Unlike the sponsoring check, nothing guards against the quest being missing, so a null
        // quest throws here.
        if (!quest.IsQuestCompleted())
        {
            if (CheckTransferPlayerQuest(quest, newBookingEntry))
            {
                quest.CompleteQuest();
                GameManager.Instance.ProgressionSys.SetProgression();
            }
        }
    }

    /// <summary>
    /// Checks the local user bank account and analyzes the payment details
    /// from the new list element (new Booking).
    /// Condition to complete quest: Transfer income from kicker transfers
    /// with a higher amount than the quest win condition.
    /// </summary>
    /// <param name="quest">The quest with source data from xml.</param>
    /// <param name="booking">The new booking that has been added by player after every match day played.</param>
    /// <returns></returns>
    private bool CheckTransferPlayerQuest(ClubAndFinancesQuest quest, Booking booking)
    {
        // Only transfer income counts; transfer costs and any other booking type never complete
        // the quest.
        if (booking.Type != FinanceManager.BookingType.KickerTransfers) { return false; }

        if (booking.Manner != FinanceManager.BookingManner.Gain) { return false; }

        // You can only transfer kicker after start of the game (or old transfers may be used to complete quest)
        if (!(new CalDate(booking.DateTimeStamp, EventDefinitions.Season.None) > GameManager.Instance.Calendar.GetStartDate())) { return false; }

        // The win condition acts as a minimum amount, so a transfer of exactly that value
        // completes the quest.
        if (booking.Value >= (decimal)quest.WinCondition)
        {
            return true;
        }

        return false;
    }

    #endregion // END Club & Finances quests


    #region Squad & youth quests

    /// <summary>
    /// Checks the squad & youth team quest once a kicker has arrived in the user club.
    /// </summary>
    /// <param name="userID">The user whose quest is checked.</param>
    /// <param name="kicker">The kicker that arrived in the user club.</param>
    public void CheckSquadAndYouthTeamQuest(int userID, Kicker kicker)
    {
        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.SquadAndYouth];
        User user = _coreDataRef.Users[userID];
        SquadAndYouthQuest quest = null;

        // Fetch correct quest from quest list
        foreach (SquadAndYouthQuest q in questList)
        {
            if (q.ID == SquadAndYouthQuestIDs.Team)
            {
                quest = q;
            }
        }

        // Nothing guards against the Team quest being missing, so a null quest throws here.
        if (!quest.IsQuestCompleted())
        {
            if (CheckHirePlayerQuest(quest, user, kicker))
            {
                quest.CompleteQuest();
                GameManager.Instance.ProgressionSys.SetProgression();
            }
        }
    }

    /// <summary>
    /// Checks whether the new kicker in the user club fulfils the quest target position and strength.
    /// </summary>
    /// <param name="quest">The quest with source data from xml.</param>
    /// <param name="user">The user that owns the club with the new kicker.</param>
    /// <param name="kicker">The new kicker (may be completely new).</param>
    private bool CheckHirePlayerQuest(SquadAndYouthQuest quest, User user, Kicker kicker)
    {
        // A null or empty target would make Convert.ToInt32 return 0 or throw, so it is rejected
        // first.
        if (string.IsNullOrEmpty(quest.Target) || string.IsNullOrWhiteSpace(quest.Target))
        {
            return false;
        }

        // The target string holds the integer value of a Kicker.Positions member.
        Kicker.Positions questTargetPosition = (Kicker.Positions)Convert.ToInt32(quest.Target);

        // The kicker that arrived in the user club on the new season may return, but he is not completly new anymore
        Club clubWithNewTransfer = user.currentClub;

        CalendarManager calenderMgr = GameManager.Instance.Calendar;

        // Has the kicker, that has arrived in the users club, the the correct position and started a contract on the new season?
        if (kicker.Position == questTargetPosition && kicker.GetCurrentContract().StartDate.GetDateTime() >= calenderMgr.GetStartDate().GetDateTime())
        {
            KickerContract previousContract = kicker.GetPreviousContract();

            // If the previous contract is null, the new kicker is a totally new one or a previous kicker from the local user club
            if (previousContract == null)
            {
                if (kicker.Strength >= quest.WinCondition)
                {
                    return true;
                }
            }

            // Check club that is associatied with new kicker (per definition new contract is started)
            else if (previousContract.CurrentClub.ID != clubWithNewTransfer.ID)
            {
                if (kicker.Strength >= quest.WinCondition)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Checks the squad & youth youth quest.
    /// </summary>
    public void CheckSquadAndYouthYouthQuest(int userID)
    {
        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.SquadAndYouth];
        SquadAndYouthQuest quest = null;

        // Fetch correct quest from quest list
        foreach (SquadAndYouthQuest q in questList)
        {
            if (q.ID == SquadAndYouthQuestIDs.Youth)
            {
                quest = q;
            }
        }

        if (!quest.IsQuestCompleted())
        {
            // CheckHireYouthQuest always returns false, so the youth quest is never completed this
            // way.
            if (CheckHireYouthQuest())
            {
                quest.CompleteQuest();
                GameManager.Instance.ProgressionSys.SetProgression();
            }
        }
    }

    private bool CheckHireYouthQuest()
    {
        return false;
    }
    #endregion // END Squad & youth quests


    #region Next enemy quests

    /// <summary>
    /// Checks all quests of type NextEnemy.
    /// </summary>
    /// <param name="userID"></param>
    /// <param name="matchResult"></param>
    public void CheckNextEnemyQuests(int userID, MatchData matchResult)
    {
        List<Quest> questList = _coreDataRef.Quests[userID][QuestContentTypes.NextEnemy];
        User user = _coreDataRef.Users[userID];

        Club userClub = null;
        // This null check runs only after the user lookup, so a missing user throws before it is
        // reached.
        if (matchResult == null) { UnityEngine.Debug.LogError("Cant check next enemy match quest, match result data object is empty!"); return; }

        // Fetch correct quest from quest list
        if (matchResult.Clubs[0].ID == user.currentClub.ID)
        {
            userClub = matchResult.Clubs[0];
        }
        else if (matchResult.Clubs[1].ID == user.currentClub.ID)
        {
            userClub = matchResult.Clubs[1];
        }

        for (int i = 0; i < questList.Count; i++)
        {
            NextEnemyQuest quest = (NextEnemyQuest)questList[i];
            switch (quest.ID)
            {
                case NextEnemyQuestIDs.MatchResult:
                    {
                        // Every open quest in the list is resolved on each call, either as
                        // completed or as failed.
                        if (!quest.IsQuestCompleted())
                        {
                            if (CheckNextEnemyMatchResultQuest(quest, userClub, matchResult))
                            {
                                quest.CompleteQuest();
                            }
                            else
                            {
                                quest.FailQuest();
                            }
                        }
                    }
                    break;

                case NextEnemyQuestIDs.Sportiness:
                    {
                        if (!quest.IsQuestCompleted())
                        {
                            if (CheckNextEnemySportinessQuest(quest, userClub, matchResult))
                            {
                                quest.CompleteQuest();
                            }
                            else
                            {
                                quest.FailQuest();
                            }
                        }
                    }
                    break;

                case NextEnemyQuestIDs.Fairness:
                    {
                        if (!quest.IsQuestCompleted())
                        {
                            if (CheckNextEnemyFairnessQuest(quest, userClub, matchResult))
                            {
                                quest.CompleteQuest();
                            }
                            else
                            {
                                quest.FailQuest();
                            }
                        }
                    }
                    break;
            }
        }

        // Progression is applied once after all next-enemy quests have been evaluated, whether or
        // not any of them completed.
        GameManager.Instance.ProgressionSys.SetProgression();
    }

    /// <summary>
    /// This function is called everytime a match day is simulated.
    /// Param game contains all informations about match itself, user club is needed to check
    /// if user club is first or second team in this match.
    /// </summary>
    /// <param name="quest"></param>
    /// <param name="userClub"></param>
    /// <param name="matchResult"></param>
    private bool CheckNextEnemyMatchResultQuest(NextEnemyQuest quest, Club userClub, MatchData matchResult)
    {
        if (string.IsNullOrWhiteSpace(quest.Target))
        {
            UnityEngine.Debug.LogWarning(string.Format("Target for quest type '{0}' not set (Savegame issue!).", quest.GetType()));
            return false;
        }

        // The target string holds a QuestTargets.NextEnemyMatchResult value, and any unknown value
        // falls through to false.
        switch (Convert.ToInt32(quest.Target))
        {
            case (int)Definitions.QuestTargets.NextEnemyMatchResult.MinimumDraw:
                {
                    // Quest completed if user club had minimum a draw or won the match
                    if (Math.Abs(matchResult.Goals[0] - matchResult.Goals[1]) == 0)  // goal difference will be 0 after draw
                    {
                        return true;
                    }
                    if (matchResult.Winner.ID == userClub.ID) // winning is fine too
                    {
                        return true;
                    }
                    // A one-goal difference passes for either side, so for example a 1:2 loss
                    // still completes MinimumDraw.
                    if (Math.Abs(matchResult.Goals[0] - matchResult.Goals[1]) == 1) // one goal difference, usually a loss = may be acceptable
                    {
                        return true;
                    }
                    return false;
                }


            // This case accepts only a win.
            case (int)Definitions.QuestTargets.NextEnemyMatchResult.MinimumWin:
                {
                    // Quest completed only if user club won the match
                    if (Math.Abs(matchResult.Goals[0] - matchResult.Goals[1]) == 0)  // goal difference will be 0 after draw
                    {
                        return false;
                    }
                    // When Winner is null this dereference throws; for a draw it is never reached,
                    // because the draw check above returns first.
                    if (matchResult.Winner.ID == userClub.ID) // winning is fine too
                    {
                        return true;
                    }
                    return false;
                }


            case (int)Definitions.QuestTargets.NextEnemyMatchResult.DefiniteWin:
                {
                    if (matchResult.Winner != null && matchResult.Winner.ID == userClub.ID)
                    {
                        return true;
                    }
                    return false;
                }


            case (int)Definitions.QuestTargets.NextEnemyMatchResult.TwoGoals:
                {
                    // The goal margin uses the absolute difference, so a 3:1 win meets TwoGoals
                    // whichever slot the user club was in.
                    if (matchResult.Winner != null && matchResult.Winner.ID == userClub.ID && Math.Abs(matchResult.Goals[0] - matchResult.Goals[1]) >= 2)
                    {
                        return true;
                    }
                    return false;
                }


            case (int)Definitions.QuestTargets.NextEnemyMatchResult.ThreeGoals:
                {
                    if (matchResult.Winner != null && matchResult.Winner.ID == userClub.ID && Math.Abs(matchResult.Goals[0] - matchResult.Goals[1]) >= 3)
                    {
                        return true;
                    }
                    return false;
                }

                
            case (int)Definitions.QuestTargets.NextEnemyMatchResult.FourGoals:
                {
                    if (matchResult.Winner != null && matchResult.Winner.ID == userClub.ID && Math.Abs(matchResult.Goals[0] - matchResult.Goals[1]) >= 4)
                    {
                        return true;
                    }
                    return false;
                }

            default:
                return false;
        }
    }

    /// <summary>
    /// This function is called everytime a match day is simulated.
    /// Param game contains all informations about match itself, user club is needed to check
    /// if user club is first or second team in this match.
    /// </summary>
    /// <param name="quest"></param>
    /// <param name="userClub"></param>
    /// <param name="matchResult"></param>
    private bool CheckNextEnemySportinessQuest(NextEnemyQuest quest, Club userClub, MatchData matchResult)
    {
        // The match is done by exact runtime type, so subclasses of these quest types are not
        // recognised.
        if (quest.GetType() == typeof(NextEnemyDontConcedeAGoalQuest))
        {
            // This index is inverted compared to the substitution index below; Goals is read at
            // the index opposite to the user club's slot in Clubs.
            int userClubIdxInGoalArray = 1;
            if (matchResult.Clubs[1].ID == userClub.ID)
            {
                userClubIdxInGoalArray = 0;
            }

            // Completed if user club did did not concede a goal
            if (matchResult.Goals[userClubIdxInGoalArray] == 0) 
            {
                return true;
            }

            return false;
        }
        
        else if (quest.GetType() == typeof(NextEnemySubstitutionGoalQuest))
        {
            // Get the right user club index
            int userClubIdxInSubstitutionArray = 0;
            if (matchResult.Clubs[1].ID == userClub.ID)
            {
                userClubIdxInSubstitutionArray = 1;
            }

            // Check if the user club has made substitutions in the match
            if (matchResult.SubstitutionCounter[userClubIdxInSubstitutionArray] > 0) 
            {
                // Foreach entry in Substitutions list: Contains where and when a substitution oocurs and the kicker ID of the club that entered the playfield
                foreach (MatchData.Substitution sub in matchResult.Substitutions)
                {
                    if (sub.Club.ID == userClub.ID)
                    {
                        // Foreach entry in Shots list: See who shot a and over what time (minute) and what the result was
                        foreach (MatchData.Shot shot in matchResult.Shots)
                        {
                            // The shooter ID has to be the id of the substituted kicker
                            if (shot.Shooter.ID == sub.IncomingKicker.ID)
                            {
                                // Only need the shots that were goals
                                if (shot.ResultType == MatchData.Shot.Result.Goal)
                                {
                                    return true; // Quest complete
                                }
                            }
                        }
                    }
                }
                return false;
            }

            // Quest only possible if a substitution has been made by the user club.
            return false; 
        }

        return false;
    }

    /// <summary>
    /// This function is called everytime a match day is simulated.
    /// Param game contains all informations about match itself, user club is needed to check
    /// if user club is first or second team in this match.
    /// </summary>
    /// <param name="quest"></param>
    /// <param name="userClub"></param>
    /// <param name="matchResult"></param>
    private bool CheckNextEnemyFairnessQuest(NextEnemyQuest quest, Club userClub, MatchData matchResult)
    {
        if (quest.GetType() == typeof(NextEnemyNoPunishmentsQuest))
        {
            int userClubIdxInMatchDataTeams = 0;
            // The card check below reads MatchTeams at the user club's own slot in Clubs.
            if (matchResult.Clubs[1].ID == userClub.ID)
            {
                userClubIdxInMatchDataTeams = 1;
            }

            // Check fouls
            foreach (var foul in matchResult.Fouls)
            {
                if (foul.Club.ID == userClub.ID)
                {
                    // Any yellow, yellow-red or red card in the user club's fouls fails the quest;
                    // other punishment types are allowed.
                    if (foul.Type == MatchData.Foul.Punishment.RedCard ||
                        foul.Type == MatchData.Foul.Punishment.YellowRedCard ||
                        foul.Type == MatchData.Foul.Punishment.YellowCard)
                    {
                        return false;
                    }
                }
            }

            // Check cards
            foreach (MatchKickerCache kickerCache in matchResult.MatchTeams[userClubIdxInMatchDataTeams].MatchKickers.Values)
            {
                // Cards are also checked on each player's match record, so a card recorded in only
                // one of the two places still fails the quest.
                if (kickerCache.YellowCards > 0 || kickerCache.YellowRedCards > 0 || kickerCache.RedCards > 0)
                {
                    return false;
                }
            }
            
            return true;
        }

        else if (quest.GetType() == typeof(NextEnemyNoInjuriesQuest))
        {
            int userClubIdxInMatchDataTeams = 0;
            if (matchResult.Clubs[1].ID == userClub.ID)
            {
                userClubIdxInMatchDataTeams = 1;
            }

            // Check if injuried kicker in squad
            foreach (MatchKickerCache kickerCache in matchResult.MatchTeams[userClubIdxInMatchDataTeams].MatchKickers.Values)
            {
                // Injury is read from the core player data after the match, not from the match
                // record.
                if (_coreDataRef.Kickers[kickerCache.Kicker.ID].Injured)
                {
                    return false;
                }
            }
            

            return true;
        }

        return false;
    }

    #endregion // END Next enemy quests

}
