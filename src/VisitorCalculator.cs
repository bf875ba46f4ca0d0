/*
 * Estimates match attendance from the TicketManager's seat totals and club prestige. The base
 * value is total seats times a club's prestige multiplier, capped at those seats. A match adds a
 * quarter of the away club's base and caps the sum at stadium capacity. Private helpers derive
 * cup, friendly, relegation and qualification figures from the base, fixed values, random rolls
 * and GameDesignData tables, with facility bonuses on top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StadiumSpace;
using UnityEngine;

public class VisitorCalculator
{
    #region Setup

    private TicketManager tm;
    public VisitorCalculator(TicketManager TM)
    {
        tm = TM;
    }
    #endregion

    #region Calculations


    /// <summary>
    /// Maps reputation linearly from the league's minimum to maximum onto 0 to 19, e.g. 100..300
    /// and a club at 250 give 19*0.75=14.25, rounded to 14; equal extremes return 0 instead of
    /// dividing by zero.
    /// </summary>
    private int calcReputationLeagueRanking(Club club)
    {
        // get minimal and maximal score of team reputations in the league
        KeyTuple<decimal, decimal> minmaxReputationLeague = tm.ReputationManager.GetReputationValueRangeInLeague(club.CurrentLeague);

        if (minmaxReputationLeague.Item2 - minmaxReputationLeague.Item1 != decimal.Zero)
        {
            return Mathf.RoundToInt((float)(19M * ((club.CurrentTotalReputation - minmaxReputationLeague.Item1) / (minmaxReputationLeague.Item2 - minmaxReputationLeague.Item1))));
        }
        else
        {
            return 0;
        }

    }

    public int GetVisitorBaseValue(Club club)
    {
        return (int)((tm.TicketDataHolder.GetTotalNumberOfSeatsPerSeatType().Sum() * ClubCalculator.GetPrestigeTicketMultiplicator(club)));
    }
    
    public int GetMaxVisitorAmount(Club club)
    {
        int maxVisitor = GetVisitorBaseValue(club);
        int maxVisitorAmount = maxVisitor;
        int maxS   =   tm.TicketDataHolder.GetTotalNumberOfSeatsPerSeatType().Sum() ;
        // Caps the base at the seat total, e.g. a 1.2 multiplier on 20,000 seats gives 24,000, cut
        // to 20,000.
        if (maxVisitor > maxS)
        {
            maxVisitorAmount =   maxS;

        }
        

        return maxVisitorAmount;

    }  

    public int GetMaxVisitorAmountForMatch(Club homeClub, Club awayClub)
    {
        int maxVisitiors = GetMaxVisitorAmount(homeClub);
        int maxSeats = homeClub.Stadium.GetTotalSeatCapacity();
        int maxVisitorForGivenMatch = maxVisitiors;
        int visitingSupporters = getVisitingSupporters(awayClub);

        // Capacity here comes from the stadium, not the ticket seat totals; e.g. 16,000 home plus
        // 2,000 visiting makes 18,000, kept if below it.
        if (maxVisitiors + visitingSupporters < maxSeats)
        {
            maxVisitorForGivenMatch = maxVisitiors + visitingSupporters;
        }
        else
        {
            maxVisitorForGivenMatch = maxSeats;
        }
        return maxVisitorForGivenMatch;
    }

    private int getVisitingSupporters(Club club)
    {
        // The seat total comes from this TicketManager's data whichever club is passed, so only
        // the prestige multiplier reflects the away club.
        return GetVisitorBaseValue(club) / 4;
    }

    private int scaleLeaguePosition(Club club)
    {
        // Integer math on position, e.g. position 9 of 18 gives 180/18=10.
        return club.CurrentLeague.GetPositionOfClub(club) * 20 / club.CurrentLeague.GetRankedClubs().Count;
    }

    public int CalcTotalNumberOfVisitors(Club home, Club away)
    {
        return GetVisitorBaseValue(home);
    }

    private int addBonusVisitors(int visitorCount)
    {
        // Uses the current user's stadium, not a passed club.
        StadiumSpace.Stadium stadium = GameManager.Instance.GetClubOfCurrentUser().Stadium;

        if (stadium.GetCurrentBusstationStage().IsVisitorBonusConditionMet(stadium))
        {
            // Bonuses compound, each on the running total and truncated, e.g. 10,000 with 0.1 then
            // 0.05 gives 11,000 then 11,550.
            visitorCount += (int)(visitorCount * stadium.GetCurrentBusstationStage().VisitorBonus);
        }

        if (stadium.GetCurrentFloodlightStage().IsVisitorBonusConditionMet(stadium))
        {
            visitorCount += (int)(visitorCount * stadium.GetCurrentFloodlightStage().VisitorBonus);
        }

        if (stadium.GetCurrentParkingStage().IsVisitorBonusConditionMet(stadium))
        {
            visitorCount += (int)(visitorCount * stadium.GetCurrentParkingStage().VisitorBonus);
        }

        // Restroom and speaker bonuses apply with no condition check.
        visitorCount += (int)(visitorCount * stadium.GetCurrentRestroomStage().VisitorBonus);
        visitorCount += (int)(visitorCount * stadium.GetCurrentSpeakerStage().VisitorBonus);
        return visitorCount;
    }

    private int calcRelegationVisitors(Club home)
    {
        // Indexes the range table by the club's league position; the integer Random.Range excludes
        // the maximum.
        System.Collections.Generic.KeyValuePair<int, int> highestLeastCalc = new KeyValuePair<int, int>(
                       (int)GameDesignData.RelegationValueRanges.ValueRanges[home.CurrentLeague.GetPositionOfClub(home)].minValue,
                       (int)GameDesignData.RelegationValueRanges.ValueRanges[home.CurrentLeague.GetPositionOfClub(home)].maxValue);
        return UnityEngine.Random.Range(highestLeastCalc.Key, highestLeastCalc.Value);
    }

    private int calcQualificationVisitors()
    {
        // Returns 60,000 to 69,999, the upper bound being exclusive.
        return UnityEngine.Random.Range(60000, 70000);
    }

    private int calcEuCupVisitors(int uefaRound, Club enemy, int KickerNewPositionsCount)
    {
        if (uefaRound == 13)
        {
            return 95000;
        }

        // Adds 0 to 2,999 to the round's base, then integer-divides by 100 before the strength
        // multiplier, e.g. 41,500 becomes 415.
        int visitors = GameDesignData.EUCupVisitorBase.GetData<int>(uefaRound) + UnityEngine.Random.Range(0, 3000);
        visitors /= 100;
        int strengthBonus = 1;

        float StrWithoutForm = enemy.Coach.PlayStyle.SelectedLineUp.GetLineUpStrength(CoreSystem.StrengthTypes.DefaultStrength);

        // Takes the multiplier at the first threshold, in table order, that the strength exceeds,
        // else keeps 1; the threshold table needs at least as many entries as the multiplier
        // table.
        for (int x = 0;x<GameDesignData.StrengthMultiplicatorForVisitorBonus.Contents.Count; x++) {
                if (StrWithoutForm > GameDesignData.StrengthTresholdsForVisitorBonus.GetData<int>(x))
                {
                    strengthBonus = GameDesignData.StrengthMultiplicatorForVisitorBonus.GetData<int>(x);
                    break;
                }
        
        }

        visitors *= strengthBonus;

        return visitors;

    }

    private int calcAmCupVisitors(int AmRound, Club home, Club away)
    {
        int amCupVisitors = CalcTotalNumberOfVisitors(home, away);

        if (AmRound == 1)
        {
            // Multiplying before dividing keeps integer precision: round 1 gives 50%, round 2 67%,
            // round 13 a fixed 25,000, other rounds the full count.
            amCupVisitors = amCupVisitors * 5000 / 10000;
        }
        else if (AmRound == 2)
        {
            amCupVisitors = amCupVisitors * 6700 / 10000;
        }
        else if (AmRound == 13)
        {
            amCupVisitors = 25000;
        }
        return amCupVisitors;
    }

    private int calcNatCupVisitors(int NatRound, Club home, Club away)
    {
        int napCupVisitors = CalcTotalNumberOfVisitors(home, away);

        // Same round scaling as the cup above, but round 13 is fixed at 95,000.
        if (NatRound == 1)
        {
            napCupVisitors = napCupVisitors * 5000 / 10000;
        }
        else if (NatRound == 2)
        {
            napCupVisitors = napCupVisitors * 6700 / 10000;
        }
        else if (NatRound == 13)
        {
            napCupVisitors = 95000;
        }
        return napCupVisitors;
    }

    private int calcNationalFriendlyVisitors(Club home, Club away)
    {
        int visitors = CalcTotalNumberOfVisitors(home, away);
        visitors /= 10; // Stadium schaut her, 10% Souvenirs, Programme usw
        visitors = visitors * UnityEngine.Random.Range(90, 111) / 100; // Schwankung von -10% bis +10%
        visitors = (int)(visitors * GameManager.Instance.GetCurrentUser().difficulty.friendlyMatchFactor.Value); // Regulierung über globalen Schalter möglich
        // E.g. a base of 20,000 becomes 2,000, then 2,100 with a 105 roll and factor 1, and falls
        // through all three bands unchanged.
        if(visitors > 4000) // hohe Zahlen hats selten, aber manchma
        {
            visitors += UnityEngine.Random.Range(0, 999);
        }
        else if(visitors < 50) // ganz kleine ZuschauerZahlen hats auch nicht wirklich
        {
            visitors += UnityEngine.Random.Range(30, 61);
        }
        else if(visitors < 1000) // dreistellig
        {
            visitors += UnityEngine.Random.Range(0, 99);
        }
        return visitors;
    }
    #endregion
}
