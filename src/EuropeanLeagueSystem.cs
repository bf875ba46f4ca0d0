/*
 * Works out who changes division at season end in a three-tier system by reading the current
 * rankings. Demotions take the last DirectDemotionPlaces entries of a league's ranking. Promotions
 * from tiers two and three take the first DirectPromotionPlaces entries, then the top entry of
 * that league's relegation ranking if it has one. Each call builds a fresh array from the rankings
 * as they stand at that moment.
 */
using System.Collections.Generic;
using System.Linq;
using Competitions;

public class EuropeanLeagueSystem : LeagueSystem<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch>
{
    public EuropeanLeagueSystem(ICalendar calendar,
        ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league1,
        ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league2,
        ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league3) : base(calendar, league1, league2, league3)
    {
    }

    public override ICompetitor[] GetDemotionsLeague1()
    {
        List<ICompetitor> demotions = new List<ICompetitor>();

        GetDirectDemotions(league1, demotions);

        return demotions.ToArray();
    }

    public override ICompetitor[] GetDemotionsLeague2()
    {
        List<ICompetitor> demotions = new List<ICompetitor>();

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

        GetDirectPromotions(league2, promotions);

        // If the relegation ranking is empty, only the direct promotions are returned.
        if (relegationRanking.Any())
        {
            promotions.Add(relegationRanking[0]);
        }

        return promotions.ToArray();
    }

    public override ICompetitor[] GetPromotionsLeague3()
    {
        List<ICompetitor> promotions = new List<ICompetitor>();

        IRanking relegationRanking = GetRelegationOf(league3).GetCurrentRanking();

        GetDirectPromotions(league3, promotions);

        if (relegationRanking.Any())
        {
            promotions.Add(relegationRanking[0]);
        }

        return promotions.ToArray();
    }

    protected void GetDirectDemotions(ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league, List<ICompetitor> demotions)
    {
        IRanking ranking = league.GetCurrentRanking();

        // The loop runs i from 1 to DirectDemotionPlaces, so ranking.Count - i walks up from the
        // bottom: with 20 teams and 3 places it adds indices 19, 18 and 17, lowest first.
        for (int i = 1; i < league.Ruleset.DirectDemotionPlaces + 1; i++)
        {
            demotions.Add(ranking[ranking.Count - i]);
        }
    }

    protected void GetDirectPromotions(ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league, List<ICompetitor> promotions)
    {
        IRanking ranking = league.GetCurrentRanking();

        // Adds indices 0 to DirectPromotionPlaces - 1 in table order, after anything already in
        // the list.
        for (int i = 0; i < league.Ruleset.DirectPromotionPlaces; i++)
        {
            promotions.Add(ranking[i]);
        }
    }
}
