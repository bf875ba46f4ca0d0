/*
 * Uses the base promotion and demotion rules and changes only relegation setup: the second and
 * third tiers each get an Italian-style relegation from RelegationFactory, stored under that
 * league and starting at the given date.
 */
using System;
using Competitions;
using UnityEngine;


public class ItalianLeagueSystem : EuropeanLeagueSystem
{
    public ItalianLeagueSystem(ICalendar calendar,
        ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league1,
        ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league2,
        ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league3) : base(calendar, league1, league2, league3)
    {
    }

    protected override void ScheduleRelegation(DateTime start)
    {
        leagueToRelegation[league2] = RelegationFactory.CreateItalianStyleRelegation("Serie B Relegation", league2, start);
        leagueToRelegation[league3] = RelegationFactory.CreateItalianStyleRelegation("Serie C Relegation", league3, start);
    }
}
