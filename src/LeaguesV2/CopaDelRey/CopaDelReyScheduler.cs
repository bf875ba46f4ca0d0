/*
 * Builds the Copa del Rey schedule as one-legged knockout days drawn from the competition's group.
 * It also adds an empty placeholder match to the last day and one more day holding a single empty
 * match, and their clubs are filled in later. Every match receives the calendar date of its day.
 */
using System;
using System.Collections.Generic;
using static EventDefinitions;

namespace LeaguesV2.CopaDelRey
{
    public class CopaDelReyScheduler : CompetitionSchedulerBase
    {
        private ICompetitionBase _competition;
        public CopaDelReyScheduler(ICompetitionBase competition)
        {
            _competition = competition;
        }

        public override Dictionary<int, List<IMatch>> GetPairingsPerDay()
        {
            Dictionary<int, List<Match>> pairings = new Dictionary<int, List<Match>>();
            SetPairingsOneLeggedKO(_competition.Group, pairings, _competition);
            // Using pairings.Count as the last key works only because days are numbered from 1
            // without gaps.
            pairings[pairings.Count].Add(new Match(null, null, pairings.Count, _competition));
            pairings.Add(pairings.Count + 1, new List<Match> { new Match(null, null, pairings.Count, _competition) });

            /////Convert to IMatch//////
            Dictionary<int, List<IMatch>> pairingsForSchedule = new Dictionary<int, List<IMatch>>();
            foreach (KeyValuePair<int, List<Match>> kvp in pairings)
            {
                pairingsForSchedule[kvp.Key] = new List<IMatch>();
                DateTime date = DateTimeHelper.ToDateTime(GameManager.Instance.Calendar.GetCalDateOfMatchDayIndex(kvp.Key, Season.MatchNatCup));
                foreach (Match match in kvp.Value)
                {
                    match.Date = date;
                    pairingsForSchedule[kvp.Key].Add(match);
                }
            }
            return pairingsForSchedule;
        }
    }
}
