using System.Collections.Generic;

/// <summary>
/// Use this IComparer class to sort the Kickers according to their Kicker Statistics - averaged rating.
/// </summary>
public class KickerComparerClubExistanceAndStatisticsAverageGrade : IComparer<Kicker>
{
    public int Compare(Kicker x, Kicker y)
    {
        // Kickers without a club go after those with one; within each group the rating decides.
        if (x.CurrentClub == null && y.CurrentClub != null)
            return 1;

        if (x.CurrentClub != null && y.CurrentClub == null)
            return -1;

        x.Statistics.GetSeasonalCombinedAverageRating(out _, out var xrating, out _);
        y.Statistics.GetSeasonalCombinedAverageRating(out _, out var yrating, out _);

        // Ascending order, so the lowest seasonal average comes first. Only the second out value
        // of GetSeasonalCombinedAverageRating is compared.
        return xrating.CompareTo(yrating);
    }
}
