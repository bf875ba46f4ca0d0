using System;

namespace LeaguesV2
{
    /// <summary>
    /// One pairing of a competition on a match day. LeaguesV2.Match holds it for the leagues and
    /// cups of the game, Competitions.MatchV2Bridge shows a scheduled match of the new league system
    /// through it.
    /// </summary>
    public interface IMatch
    {
        Club HomeClub { get; set; }
        Club AwayClub { get; set; }
        DateTime Date { get; set; }
        int MatchDayIndex { get; }

        bool HasWinner { get; }
        Club Winner { get; }

        MatchData GetResultData();
    }
}
