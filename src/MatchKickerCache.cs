/*
 * Wraps one Kicker for a single match: per-match flags and temporary values, the current position
 * with its strength multiplier, a map of grid cells, and properties that read and write straight
 * through to a KickerStats record. PrepareForMatch must run before any Stats-backed property is
 * touched, because it fetches that record and links the cache to its club's MatchTeam. Position
 * changes go through SetCurrentPosition, which keeps onField, the position history and
 * PositionPreferenceMultiplicator in step, and ActualStrength is recomputed from these on every
 * read.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MatchKickerCache
{
    public MatchClubCache MatchTeam;
    public Kicker Kicker;
    public KickerStats Stats;
    
    //this vars are reseted for each game
    public bool onField;
    public bool HasFighterBonus;
    public int BonusStrength;
    /// <summary>
    /// 1 is the neutral factor; ActualStrength throws if this is ever exactly 0.
    /// </summary>
    public float PositionPreferenceMultiplicator = 1;
    
    public int TemporaryFreshness;
    public int TemporaryStamina;
    public int TemporaryMorale;
    public float TemporaryRating;
    
    private Kicker.NewPositions currentPosition;
    /// <summary>
    /// The setter routes through SetCurrentPosition, so assigning the current position again
    /// changes nothing.
    /// </summary>
    public Kicker.NewPositions CurrentPosition { get => currentPosition; set => SetCurrentPosition(value); }
    /// <summary>
    /// Computed on each read, not cached.
    /// </summary>
    public int ActualStrength => CalculateActualStrengthWithBonus();

    /// <summary>
    /// Each Stats-backed property throws NullReferenceException until PrepareForMatch assigns
    /// Stats.
    /// </summary>
    public int Participated { get => Stats.MatchesPlayed; set => Stats.MatchesPlayed = value; }
    public int playedTime { get => Stats.PlayedTime; set => Stats.PlayedTime = value; }
    public int YellowCards { get => Stats.YellowCards; set => Stats.YellowCards = value; }
    public int RedCards { get => Stats.RedCards; set => Stats.RedCards = value; }
    public int YellowRedCards { get => Stats.YellowRedCards; set => Stats.YellowRedCards = value; }
    public float currentRating
    {
        get => Stats.AverageGrade;
        set
        {
            Stats.AverageGrade = value;
            // Records a single graded match: setting 2.5 gives MatchesWithGrades 1, setting 0 or
            // less gives 0.
            Stats.MatchesWithGrades = value > 0 ? 1 : 0;
        }
    }
    public int Tries { get => Stats.Tries; set => Stats.Tries = value; }
    public int OwnGoals { get => Stats.OwnGoals; set => Stats.OwnGoals = value; }
    public int Goals { get => Stats.Goals; set => Stats.Goals = value; }
    public int Assists { get => Stats.Assists; set => Stats.Assists = value; }
    public int substitutedIn { get => Stats.SubstitutedIn; set => Stats.SubstitutedIn = value; }
    public int substitutedOut { get => Stats.SubstitutedOut; set => Stats.SubstitutedOut = value; }
    public Dictionary<GridCell, List<MatchKickerCache>> KickerCells;
    public List<GridCell> RunPositions;
    /// <summary>
    /// Distinct positions in the order first used.
    /// </summary>
    public List<Kicker.NewPositions> CurrentMatchPositionHistory = new List<Kicker.NewPositions>();


    public MatchKickerCache( Kicker kicker)
    {
        // Stats and MatchTeam stay null until PrepareForMatch.
        this.Kicker = kicker;
        KickerCells = new Dictionary<GridCell, List<MatchKickerCache>>(new GridCell.EqualityComparer());
        RunPositions = new List<GridCell>();
    }

    public MatchKickerCache PrepareForMatch(bool startingLineUp, Kicker.NewPositions usedPosition, MatchData currentMatchData)
    {
        MatchTeam = this.Kicker.CurrentClub.MatchTeam;
        
        // Set before the position: if usedPosition differs from the current one, the setter then
        // overwrites onField from the position; if it matches, this value stands and the
        // multiplier keeps its earlier value.
        this.onField = startingLineUp;
        this.CurrentPosition = usedPosition;
        
        // Cleared after the setter, which may already have appended usedPosition, so the history
        // starts with exactly this one entry.
        CurrentMatchPositionHistory.Clear();
        CurrentMatchPositionHistory.Add(usedPosition);

        // Fresh collections for each match; GridCell.EqualityComparer decides which cells count as
        // the same key.
        KickerCells = new Dictionary<GridCell, List<MatchKickerCache>>(new GridCell.EqualityComparer());
        RunPositions = new List<GridCell>();

        // The returned record backs every Stats property for this match.
        this.Stats = this.Kicker.Statistics.AddAndReturnKickerStats(this, currentMatchData);
        if (startingLineUp)
        {
            Stats.StartPosition = usedPosition;
        }

        return this;
    }

    public GridCell GetRandomGridCell()
    {
        if (KickerCells.Count == 0) return null;
        // ElementAt walks the dictionary, so the pick takes time linear in the cell count; Range
        // excludes the upper bound.
        return KickerCells.ElementAt(UnityEngine.Random.Range(0, KickerCells.Count)).Key;
    }

    /// <summary>
    /// Orders ascending by ActualStrength with null entries first, in the shape List.Sort accepts
    /// as a Comparison.
    /// </summary>
    public static int CompareByStrengthinMatch(MatchKickerCache x, MatchKickerCache y)
    {
        if (x == null && y == null)
        {
            return 0;
        }
        else if (x == null)
        {
            return -1;
        }
        else if (y == null)
        {
            return 1;
        }
        else
        {
            return x.ActualStrength.CompareTo(y.ActualStrength);
        }
    }


    /// <summary>
    /// Clears only the live temporary values; BonusStrength, position and multiplier keep theirs.
    /// </summary>
    public void ResetLiveMatchValues()
    {
        TemporaryFreshness = 0;
        TemporaryStamina = 0;
        TemporaryMorale = 0;
        TemporaryRating = 0;
        HasFighterBonus = false;
    }

    /// <summary>
    /// Sets the CurrentPosition but monitors what changes where made, to refresh the kicker list or strength
    /// </summary>
    /// <param name="value"></param>
    private void SetCurrentPosition(Kicker.NewPositions value)
    {
        if (value != currentPosition)
        {
            currentPosition = value;

            // Add used position to position history. 
            // useful for statistics, to see which position was used most (example to see which position fits the kicker most)
            if (!CurrentMatchPositionHistory.Contains(value))
            {
                CurrentMatchPositionHistory.Add(value);
            }

            // The position None means the kicker is off the field, and the multiplier goes back to
            // 1.
            this.onField = this.currentPosition != Kicker.NewPositions.None;
            this.PositionPreferenceMultiplicator = this.onField ? KickerAttributesConfig.DeterminePositionPreferenceMultiplicator(Kicker, value) : ResetPositionPreferenceMultiplicator();
        }
    }

    private int CalculateActualStrengthWithBonus()
    {
        if (this.PositionPreferenceMultiplicator == 0)
        {
            throw new System.Exception("Multiplicator is 0");
        }
        // Example: base strength 70 times multiplier 0.9 gives 63, plus BonusStrength 2 gives 65.
        // Mathf.Round sends halves to the even neighbour, so 62.5 becomes 62.
        return (int)UnityEngine.Mathf.Round(KickerAttributesConfig.CalculateActualStrength(this.Kicker) * this.PositionPreferenceMultiplicator) + this.BonusStrength;
    }

    private float ResetPositionPreferenceMultiplicator()
    {
        return 1;
    }

    public override string ToString()
    {
        return $"{nameof(MatchKickerCache)}: {this.Kicker.ID}";
    }


    public class EqualityComparer : IEqualityComparer<MatchKickerCache>
    {
        public bool Equals(MatchKickerCache x, MatchKickerCache y)
        {
            // Equality is by Kicker.ID, and the hash uses the same ID, so two distinct caches
            // with the same ID hash alike.
            return x.Kicker.ID == y.Kicker.ID;
        }

        public int GetHashCode(MatchKickerCache obj)
        {
            unchecked // Integer overflow is fine, just wrap
            {
                // Mixes only the ID, so the hash stays stable while other fields of the cache
                // change.
                return (FNVConstants.OffsetBasis ^ obj.Kicker.ID.GetHashCode()) * FNVConstants.Prime;
            }
        }
    }
}
