/*
 * Adapts a scheduled match to the LeaguesV2 IMatch interface, exposing read-only views of its
 * clubs, date and match day; setters and several members throw instead of being supported.
 */
using System;
using LeaguesV2;

namespace Competitions
{
    public class MatchV2Bridge : LeaguesV2.IMatch
    {
        public IScheduledMatch match;

        public IMatchResult result;

        public MatchV2Bridge(IScheduledMatch match)
        {
            this.match = match;
        }

        public Club AwayClub
        {
            get
            {
                // Returns null when no side qualifies as away; otherwise the resolved competitor
                // is cast to ClubCompetitor, which throws InvalidCastException for any other
                // competitor type.
                return match.TryGetAwayCompetitor(out var competitor) ? ((ClubCompetitor) competitor.Resolve()).Club : null;
            }
            set => throw new NotSupportedException();
        }

        public bool HasWinner => result != null && !result.IsDraw;

        public Club HomeClub
        {
            get
            {
                return match.TryGetHomeCompetitor(out var competitor) ? ((ClubCompetitor) competitor.Resolve()).Club : null;
            }
            set => throw new NotSupportedException();
        }

        public int MatchDayIndex => match.MatchDay;

        public Club Winner => throw new NotSupportedException();

        public DateTime Date { get => match.Date; set => throw new InvalidOperationException(); }

        public MatchData GetResultData()
        {
            throw new NotSupportedException();
        }
    }
}
