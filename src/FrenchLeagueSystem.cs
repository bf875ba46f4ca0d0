/*
 * Keeps the base promotion and demotion rules and sets up relegation for the second and third
 * tiers with RelegationFactory's English-style relegation, each stored under its league and
 * starting at the given date.
 */
using System;
using Competitions;
using UnityEngine;


public class FrenchLeagueSystem : EuropeanLeagueSystem
{
    public FrenchLeagueSystem(ICalendar calendar,
        ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league1,
        ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league2,
        ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league3) : base(calendar, league1, league2, league3)
    {
    }

    protected override void ScheduleRelegation(DateTime start)
    {
        leagueToRelegation[league2] = RelegationFactory.CreateEnglishStyleRelegation("Ligue 2 Relegation", league2, start);
        leagueToRelegation[league3] = RelegationFactory.CreateEnglishStyleRelegation("Ligue 3 Relegation", league3, start);
    }
}
