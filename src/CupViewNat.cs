/*
 * Fills a national cup window for one round. It caps the round to the schedule, spawns a results
 * window in the left column and adds one row per scheduled pairing. Each row gets its score from
 * that round's statistics, or no score when the round has none.
 */
using LeaguesV2;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CupViewNat : CupView
{
    public override void InitiateCup(CompetitionBase Cup, int Round)
    {
        if (Cup != null)
        {
            // A round past the last scheduled day is capped to the schedule count.
            Round = Mathf.Min(Round, Cup.Schedule.PairingsPerDay.Count);
            CupWindowNat childView = GUIUtilities.SpawnGUI(CupWindowTemplate, true, LeftColumn.transform).GetComponent<CupWindowNat>();
            childView.Round = Round;
            // The window highlights its header only for the cup's current match day.
            childView.IsCurrentMatchDay = (Round == Cup.CurrentMatchDayCount);
            Dictionary<KeyValuePair<int, int>, MatchData> matches;
            // TryGetValue leaves matches null when the round has no statistics yet, so every row
            // then shows an empty score.
            Cup.LatestStatistics.MatchDays.TryGetValue(Round, out matches);
            foreach (LeaguesV2.Match match in Cup.Schedule.PairingsPerDay[Round])
            {
                var clubA = match.HomeClub;
                var clubB = match.AwayClub;
                int? scoreA = null;
                int? scoreB = null;
                if (matches != null)
                {
                    // Match data is keyed by (home ID, away ID), and Goals[0] and Goals[1] are the
                    // home and away goals; First throws if a pairing has no entry once the round
                    // has statistics.
                    var matchData = matches.First(r => (r.Key.Key == clubA.ID && r.Key.Value == clubB.ID)).Value;
                    scoreA = matchData.Goals[0];
                    scoreB = matchData.Goals[1];
                }
                childView.AddRow(clubA, clubB, scoreA, scoreB);
            }
        }
    }

    void DebugCup(CompetitionBase cup)
    {
        string ln = System.Environment.NewLine;
        string _debugString = "CupDebug for: " + cup.Name + ln;
        // Lists rounds 1 up to one below the schedule count and shows TBD for missing clubs; it
        // logs the text as an error.
        for (int i = 1; i < cup.Schedule.PairingsPerDay.Count; i++)
        {
            _debugString += "Round: " + i.ToString() + ln;
            foreach (LeaguesV2.Match pair in cup.Schedule.PairingsPerDay[i])
            {
                _debugString += (pair.HomeClub != null ? pair.HomeClub.Name : "TBD") + " - " + (pair.AwayClub != null ? pair.AwayClub.Name : "TBD") + ln;
            }
        }
        Debug.LogError(_debugString);
    }
}
