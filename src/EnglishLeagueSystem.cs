/*
 * Differs from the base European league system only in relegation setup: the second and third
 * tiers each get an English-style relegation competition from RelegationFactory, stored under that
 * league and starting at the given date.
 */
using System;
using Competitions;
using UnityEngine;


public class EnglishLeagueSystem : EuropeanLeagueSystem
{
    public EnglishLeagueSystem(ICalendar calendar,
        ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league1,
        ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league2,
        ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league3) : base(calendar, league1, league2, league3)
    {
    }

    protected override void ScheduleRelegation(DateTime start)
    {
        leagueToRelegation[league2] = RelegationFactory.CreateEnglishStyleRelegation("EFL Championship Relegation", league2, start);
        leagueToRelegation[league3] = RelegationFactory.CreateEnglishStyleRelegation("EFL One Relegation", league3, start);
    }
}
