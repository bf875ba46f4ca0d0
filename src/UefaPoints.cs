using System;

public class UefaPoints : IComparable<UefaPoints>
{   /// <summary>
    /// Represents the Points each Team/Country Earned in their last 5 Seasons with UCL participations.
    /// PiS0 matches with the current Season of this Team/Country.
    /// In case teams are qualified from UECL/UEL, those are seen as part of UCL participation. This could lead in
    /// UCL winner having 0 - 0.125 points.
    /// PiS0 of this UefaPoints Object means the Accumulation of Points for the current Season regarding the trophy scorred.
    /// </summary>

    public enum SeasonOffset
    {
        Zero,
        One,
        Two,
        Three,
        Four
    };
    decimal PiS0;
    decimal PiS1;
    decimal PiS2;
    decimal PiS3;
    decimal PiS4;

    /// <summary>
    /// Rotates the Country Current Season Points to Last Season.
    /// Rotates 2nd Last Season Points to 3rd Last Season and so on.
    /// If param defined with value will update Current Season Points.
    /// </summary>
    /// <param name="Points"></param>
    public void SeasonRotation(decimal Points = 0.0M)
    {
        PiS4 = PiS3;
        PiS3 = PiS2;
        PiS2 = PiS1;
        PiS1 = PiS0;
        // The default of zero starts a new season empty, ready for Add.
        PiS0 = Points;
    }

    /// <summary>
    /// Get the Current Points of a certain Season of this Object
    /// </summary>
    /// <param name="X"></param>
    /// <returns></returns>
    public decimal GetPointsOfSeason(SeasonOffset X = SeasonOffset.Zero)
    {
        switch (X)
        {
            case SeasonOffset.Zero:
                return PiS0;
            case SeasonOffset.One:
                return PiS1;
            case SeasonOffset.Two:
                return PiS2;
            case SeasonOffset.Three:
                return PiS3;
            case SeasonOffset.Four:
                return PiS4;
            // An undefined enum value (for example a cast int of 7) falls back to the current
            // season rather than throwing.
            default:
                return PiS0;

        }
    }

    /// <summary>
    /// Calculates the Value of All Underlying Points from the last 5 Seasons
    /// </summary>
    /// <returns></returns>
    public decimal GetAccumulatedPoints()
    {
        return PiS0 + PiS1 + PiS2 + PiS3 + PiS4;
    }

    /// <summary>
    /// Only guards against negative input and never returns false; the bool result is not used by
    /// the callers shown.
    /// </summary>
    private bool VerifyEntry(decimal Points)
    {
        if (Points < 0)
        {
            throw new ArgumentOutOfRangeException("Negative Parameter not allowed");
        }

        return true;
    }

    public UefaPoints()
    { 
    }

    public UefaPoints(decimal Points)
    {
        VerifyEntry(Points);
        PiS0 += Points;
    }

    public void Add(decimal Points)
    {
        VerifyEntry(Points);
        PiS0 += Points;
    }

    /// <summary>
    /// This overload skips VerifyEntry, so negative values can enter through it while Add and the
    /// one-value constructor reject them.
    /// </summary>
    public UefaPoints(decimal p0, decimal p1, decimal p2, decimal p3, decimal p4)
    {
        PiS0 = p0;
        PiS1 = p1;
        PiS2 = p2;
        PiS3 = p3;
        PiS4 = p4;
    }

    /// <summary>
    /// Sort by Descending Accumulated Points. !!!!! Only Sorting !!!!!
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public int CompareTo(UefaPoints other)
    {
        // Negated so that List.Sort puts the highest total first. Equal totals return 0, so their
        // order after sorting is not fixed.
        return (this.GetAccumulatedPoints().CompareTo(other.GetAccumulatedPoints()) * -1);
    }

    /// <summary>
    /// A null score compares as smaller, which places it first in an ascending sort, ahead of
    /// scored countries, which are ordered by descending total.
    /// </summary>
    public static int Compare(Country x, Country y)
    {
        if (x.UefaScore == null && y.UefaScore == null)
            return 0;
        else if (x.UefaScore == null)
            return -1;
        else if (y.UefaScore == null)
            return 1;
        else
            return x.UefaScore.CompareTo(y.UefaScore);
    }

    public static int CompareStagePoints(Club x, Club y)
    {
        // Ranks on current-season points only, highest first; it has no null check, unlike
        // Compare.
        return (x.UefaScore.PiS0.CompareTo(y.UefaScore.PiS0) * -1);
    }

    public static int Compare(Club x, Club y)
    {
        if (x.UefaScore == null && y.UefaScore == null)
            return 0;
        else if (x.UefaScore == null)
            return -1;
        else if (y.UefaScore == null)
            return 1;
        else
            return x.UefaScore.CompareTo(y.UefaScore);
    }

    public override int GetHashCode()
    {
        int hash = FNVConstants.OffsetBasis;

        // The FNV-style multiply is allowed to wrap so overflow never throws. Equal-value decimals
        // with different scale, e.g. 1.0 and 1.00, hash the same.
        unchecked
        {
            hash = (hash ^ PiS0.GetHashCode()) * FNVConstants.Prime;
            hash = (hash ^ PiS1.GetHashCode()) * FNVConstants.Prime;
            hash = (hash ^ PiS2.GetHashCode()) * FNVConstants.Prime;
            hash = (hash ^ PiS3.GetHashCode()) * FNVConstants.Prime;
            hash = (hash ^ PiS4.GetHashCode()) * FNVConstants.Prime;
        }

        return hash;
    }
}
