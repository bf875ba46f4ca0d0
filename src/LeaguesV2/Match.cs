/*
 * Represents one fixture whose clubs, matchday and competition live in a MatchData record rather
 * than in fields. Because of this, asking for the result can swap in the statistics record for
 * that day. GetResultData decides when that swap happens, and Winner and HasWinner go through it
 * on every read, so each read may refetch and log warnings.
 */
using System;
using UnityEngine;

namespace LeaguesV2
{
    public class Match : IMatch
    {
        /// <summary>
        /// Backs every property except Date. In Clubs, index 0 is the home club and index 1 the
        /// away club.
        /// </summary>
        private MatchData ResultData;

        public Match(Club homeClub, Club awayClub, int matchDayIndex, ICompetitionBase competition)
        {
            ResultData    = new MatchData();
            HomeClub      = homeClub;
            AwayClub      = awayClub;
            MatchDayIndex = matchDayIndex;

            Competition = competition;
        }

        public Club AwayClub
        {
            get { return ResultData.Clubs[1]; }
            set { ResultData.Clubs[1] = value; }
        }

        public ICompetitionBase Competition
        {
            get { return ResultData.Competition; }
            set { ResultData.Competition = value; }
        }

        public DateTime Date { get; set; }

        public bool HasWinner
        {
            get { return GetResultData().Winner != null; }
        }

        public Club HomeClub
        {
            get { return ResultData.Clubs[0]; }
            set { ResultData.Clubs[0] = value; }
        }

        public int MatchDayIndex
        {
            get { return ResultData.MatchDayIndex; }
            set { ResultData.MatchDayIndex = value; }
        }

        public Club Winner
        {
            get { return GetResultData().Winner; }
        }

        /// <summary>
        /// Returns the result data of this match.
        /// </summary>
        public MatchData GetResultData()
        {
            // if Match has data on ResultData we save the computational weight to get it from the matchStatistics
            if (HomeClub != null
                && AwayClub != null
                && Competition.CurrentMatchDayCount > MatchDayIndex
                && Competition.LatestStatistics.MatchDays.ContainsKey(MatchDayIndex)
                && Competition.LatestStatistics.MatchDays[MatchDayIndex].Count > 0
                || (Competition.CurrentMatchDayCount == MatchDayIndex && GameManager.Instance.MatchMgr.
                    IsMatchDataForNextPairingUIAvailable)
            )
            {
                // The condition groups as (both clubs set, day already passed and statistics hold
                // matches for it) or (day is the current one and the match manager reports
                // next-pairing data), because && binds tighter than ||.
                Club toCompareClub;
                // The statistics are looked up through whichever club belongs to the competition's
                // group, home first. If neither does, an exception is thrown.
                if (Competition.Group.Contains(HomeClub))
                {
                    toCompareClub = HomeClub;
                }
                else if (Competition.Group.Contains(AwayClub))
                {
                    toCompareClub = AwayClub;
                }
                else
                {
                    throw new Exception("Match not found in Statistics");
                }

                // From here on, the club, matchday and competition properties read and write the
                // fetched record instead of the one built in the constructor.
                ResultData = Competition.LatestStatistics.GetMatchDataOfClubOnDay(toCompareClub, MatchDayIndex);
            }

            // An untrackable record is still returned; only a warning is logged.
            if (!ResultData.isTrackableForStatistics)
            {
                if (Competition == null)
                {
                    Debug.LogWarning("Match without competition found");
                }
                else
                {
                    Debug.LogWarning("No ResultData for match of League with ID of: " + Competition.ID);
                }
            }

            return ResultData;
        }

        public override string ToString()
        {
            return $"{"Match"}: {"HomeClub"}={HomeClub}, {"AwayClub"}={AwayClub}, {"MatchDayIndex"}={MatchDayIndex}";
        }
    }
}
