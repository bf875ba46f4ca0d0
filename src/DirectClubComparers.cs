/*
 * Provides two Club comparers that rank clubs by their head-to-head matches in a ContestStatistics
 * instance: one by points earned, one by away goals. Both return a positive value when club1
 * leads, and zero when the clubs are level or have never met.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DirectResultClubComparer : IComparer<Club>
{
    private ContestStatistics statHolder;

    public DirectResultClubComparer(ContestStatistics Statistics)
    {
        statHolder = Statistics;
    }

    public int Compare(Club club1, Club club2)
    {
        MatchData[] matchData = statHolder.GetTotalMatchStatsBetweenClubs(club1, club2).ToArray();
        int pointsClub1 = 0;
        int pointsClub2 = 0;

        foreach (MatchData data in matchData)
        {
            // Clubs[0] is the home side, so each match's points are credited according to which
            // side club1 played.
            if (data.Clubs[0] == club1)
            {
                pointsClub1 += data.GetPoints(MatchData.Side.Home);
                pointsClub2 += data.GetPoints(MatchData.Side.Away);
            }
            else
            {
                pointsClub1 += data.GetPoints(MatchData.Side.Away);
                pointsClub2 += data.GetPoints(MatchData.Side.Home);
            }
        }

        return pointsClub1.CompareTo(pointsClub2);
    }
}

public class DirectAwayGoalsClubComparer : IComparer<Club>
{
    private ContestStatistics statHolder;

    public DirectAwayGoalsClubComparer(ContestStatistics Statistics)
    {
        statHolder = Statistics;
    }

    public int Compare(Club club1, Club club2)
    {
        MatchData[] matchData = statHolder.GetTotalMatchStatsBetweenClubs(club1, club2).ToArray();
        int goalsClub1 = 0;
        int goalsClub2 = 0;

        foreach (MatchData data in matchData)
        {
            // Second club here
            if (data.Clubs[0] == club1)
            {
                // Goals[1] is the away tally; for example, club1 beating club2 2-1 at home adds 1
                // to club2 and nothing to club1.
                goalsClub2 += data.Goals[1];
            }
            else // first club here
            {
                goalsClub1 += data.Goals[1];
            }
        }
        return goalsClub1.CompareTo(goalsClub2);
    }
}
