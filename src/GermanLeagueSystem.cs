/*
 * Overrides promotion and demotion so that the relegation between two tiers moves one side each
 * way. Each relegation is stored under the lower league. Its top entry is promoted and its second
 * entry demoted, but only while that top entry is competing in the lower league; otherwise neither
 * entry is added and only the direct places count. Third-tier demotions stay direct only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Competitions;
using UnityEngine;


public class GermanLeagueSystem : EuropeanLeagueSystem
{
    public GermanLeagueSystem(ICalendar calendar,
        ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league1,
        ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league2,
        ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league3) : base(calendar, league1, league2, league3)
    {
    }

    public override ICompetitor[] GetDemotionsLeague1()
    {
        List<ICompetitor> demotions = new List<ICompetitor>();

        IRanking relegationRanking = GetRelegationOf(league2).GetCurrentRanking();

        // With lower-league team A first and upper-league team B second, B is demoted here and A
        // is promoted by GetPromotionsLeague2; if B finishes first, neither moves.
        if (relegationRanking.Any() && league2.IsCompeting(relegationRanking[0]))
        {
            // The second relegation entry comes first in the list, ahead of the direct demotions
            // appended next.
            demotions.Add(relegationRanking[1]);
        }

        GetDirectDemotions(league1, demotions);

        return demotions.ToArray();
    }

    public override ICompetitor[] GetDemotionsLeague2()
    {
        List<ICompetitor> demotions = new List<ICompetitor>();

        IRanking relegationRanking = GetRelegationOf(league3).GetCurrentRanking();

        if (relegationRanking.Any() && league3.IsCompeting(relegationRanking[0]))
        {
            demotions.Add(relegationRanking[1]);
        }

        GetDirectDemotions(league2, demotions);

        return demotions.ToArray();
    }

    public override ICompetitor[] GetDemotionsLeague3()
    {
        List<ICompetitor> demotions = new List<ICompetitor>();

        GetDirectDemotions(league3, demotions);

        return demotions.ToArray();
    }

    public override ICompetitor[] GetPromotionsLeague2()
    {
        List<ICompetitor> promotions = new List<ICompetitor>();

        IRanking relegationRanking = GetRelegationOf(league2).GetCurrentRanking();

        if (relegationRanking.Any() && league2.IsCompeting(relegationRanking[0]))
        {
            // The relegation winner goes first, before the direct promotions; the base class
            // appends it last instead.
            promotions.Add(relegationRanking[0]);
        }

        GetDirectPromotions(league2, promotions);

        return promotions.ToArray();
    }

    public override ICompetitor[] GetPromotionsLeague3()
    {
        List<ICompetitor> promotions = new List<ICompetitor>();

        IRanking relegationRanking = GetRelegationOf(league3).GetCurrentRanking();

        if (relegationRanking.Any() && league3.IsCompeting(relegationRanking[0]))
        {
            promotions.Add(relegationRanking[0]);
        }

        GetDirectPromotions(league3, promotions);

        return promotions.ToArray();
    }

    protected override void ScheduleRelegation(DateTime start)
    {
        // Each German-style relegation is given both the upper and the lower league, unlike the
        // single-league relegation calls of the other systems.
        leagueToRelegation[league2] = RelegationFactory.CreateGermanStyleRelegation("Bundesliga Relegation 1/2", league1, league2, start);
        leagueToRelegation[league3] = RelegationFactory.CreateGermanStyleRelegation("Bundesliga Relegation 2/3", league2, league3, start);
    }
}
