/*
 * Works out whether a user's season goals are in progress, complete or failed, reading quests from
 * the shared CoreData and the live league and cup state. The league check takes the goal from the
 * coach's current contract. It compares standings points against what the remaining match days
 * could still earn. The national cup check compares the round the club reached with the quest's
 * target round, and marks the quest complete once the target is met.
 */
using Career.Quest;
using System.Collections.Generic;
using UnityEngine;

public class QuestProgressChecker
{
    private readonly CoreData _coreDataRef;
    private readonly QuestDataHelper _questDataHelper;

    public QuestProgressChecker(CoreData coreDataRef, QuestDataHelper questDataHelper)
    {
        _coreDataRef = coreDataRef;
        _questDataHelper = questDataHelper;
    }

    public ProgressType GetSeasonLeagueGoalProgressType(User user)
    {

        // The goal comes from the coach's current contract, not from the quest lists in CoreData.
        SeasonLeagueQuest quest = user.UserCoach.CurrentContract.SeasonGoal;
        Dictionary<int, ContenderStats> stats = user.currentClub.CurrentLeague.LatestStatistics.Standings;
        List<Club> rankedClubs = user.currentClub.CurrentLeague.GetRankedClubs();

        // Remaining match days are the league's pairing count minus the last match day count. Each
        // can bring at most three points.
        int remainingMatchDays = user.currentClub.CurrentLeague.GetAllPairings().Count - user.currentClub.CurrentLeague.GetLastMatchDayCount();
        int clubPoints = stats[user.currentClub.ID].Points;

        // The goal's win condition is a target position. The club is behind it when its current
        // position number is larger; otherwise the goal counts as complete.
        if ((int)quest.WinCondition < user.currentClub.CurrentLeague.GetPositionOfClub(user.currentClub))
        {
            // rankedClubs is zero-based, so target position 4 reads the club at index 3, and its
            // points set the gap to close. For example, 40 points against 49 with 3 match days
            // left gives a gap of 9 and 9 possible points, so InProgress; with 2 left it is
            // Failed.
            Club potentialClubToPass = rankedClubs[((int)quest.WinCondition)-1];
            int opponentPoints = stats[potentialClubToPass.ID].Points;
            if (IsPointGapStillReachable(opponentPoints - clubPoints, remainingMatchDays * 3))
            {
                return ProgressType.InProgress;
            }
            else
            {
                return ProgressType.Failed;
            }
        }
        else
        {
            return ProgressType.Complete;
        }
    }

    /// <summary>
    /// Returns a ProgressType based on a NatCups insights and Quest requirements
    /// </summary>
    public ProgressType GetNatCupGoalProgressType(User user)
    {
        // Returns Failed when the user has no national season quest list or the club is in no
        // national cup.
        if (!_coreDataRef.Quests[user.userID].TryGetValue(QuestContentTypes.SeasonNational, out List<Quest> quests) || user.currentClub.CurrentNatCup == null)
        {
            return ProgressType.Failed;
        }

        SeasonNationalQuest quest = GetSeasonNatCupQuest(quests);
        NatCup cup = user.currentClub.CurrentNatCup;
        int reachedMatchDay = cup.ClubReachedRound[user.currentClub];
        int currentMatchDay = cup.GetCurrentMatchDayCount();

        // While the target round still lies ahead, the quest is in progress only if the club's
        // reached round keeps up with the current match day. For target 4 and current 2, a reached
        // round of 2 gives InProgress and a reached round of 1 gives Failed.
        if (quest.WinCondition > currentMatchDay)
        {
            return reachedMatchDay >= currentMatchDay ? ProgressType.InProgress : ProgressType.Failed;
        }
        else
        {
            // Once the cup has reached the target round, a club that also reached it has its quest
            // marked complete as a side effect of this check.
            if(reachedMatchDay >= quest.WinCondition)
            {
                quest.CompleteQuest();
                return ProgressType.Complete;
            }
            else
            {
                return ProgressType.Failed;
            }
        }
    }

    public ProgressType GetInternationalCupGoalProgressType(User user)
    {
        List<Quest> quests = _coreDataRef.Quests[user.userID][QuestContentTypes.SeasonInternational];
        SeasonInternationalQuest quest = GetSeasonInternationalCupQuest(quests);

        return ProgressType.Failed;
    }

    public int GetSeasonalQuestRequiredLeaguePlacement(User currentUser) 
    {
        var seasonLeagueQuest = GameManager.Instance.GetSeasonLeagueQuest(_coreDataRef.Quests[currentUser.userID][QuestContentTypes.SeasonLeague]);
        if(seasonLeagueQuest == null)
        {
            // -1 signals that no season league quest was found.
            return -1;
        }
        return (int)seasonLeagueQuest.WinCondition;
    }

    private SeasonNationalQuest GetSeasonNatCupQuest(List<Quest> quests)
    {
        // The foreach casts every list element to SeasonNationalQuest. The first with the CupRound
        // ID is returned; otherwise an error is logged and null is returned.
        foreach (SeasonNationalQuest quest in quests)
        {
            if (quest.ID == SeasonNationalCupQuestIDs.CupRound)
            {
                return quest;
            }
        }
        Debug.LogError("Couldnt find Quest in given List");
        return null;
    }

    private SeasonInternationalQuest GetSeasonInternationalCupQuest(List<Quest> quests)
    {
        foreach (SeasonInternationalQuest quest in quests)
        {
            if (quest.ID == SeasonInternationalQuestIDs.CupRound)
            {
                return quest;
            }
        }
        Debug.LogError("Couldnt find Quest in given List");
        return null;
    }

    private bool IsPointGapStillReachable(int pointDifference ,int possiblePointsToGet)
    {
        // A gap equal to the points still available counts as reachable, and so does any negative
        // gap.
        if (pointDifference > possiblePointsToGet)
        {
            return false;
        }
        return true;
    }
}
