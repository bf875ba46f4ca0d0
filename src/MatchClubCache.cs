/*
 * Holds one club's state for a single match: the outfield groups, bench and goalkeeper, a merged
 * on-field view, a roster of every match kicker by ID, and the tactics and strength bonuses.
 * UpdateMatchKickerPositionClusterLists turns a LineUp into these groups by looking each Kicker up
 * in MatchKickers, so MatchKickers must already hold every kicker that lineup names. It then calls
 * UpdateKickersOnField, which rebuilds the merged view and the cached LineUpCount that the random
 * pickers and strength sums read. Strength has two layers: SetCurrentLineUpStrength writes a
 * per-player BonusStrength, and GetCurrentLineUpStrength sums each on-field ActualStrength and
 * adds the team-wide strengthBonus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Enums;
using UnityEngine;
using Tactics = Enums.Tactics;

public class MatchClubCache
{
    public Club Club;
    public MatchKickerCache Goalkeeper;
    /// <summary>
    /// Roster of match kickers keyed by Kicker.ID. createMatchKicker only adds to it, so entries
    /// stay until ResetValues clears them.
    /// </summary>
    public Dictionary<int, MatchKickerCache> MatchKickers { get; private set; }
    public int WinBonus;
    public Enums.Tactics.Commitments Commitment;
    public Enums.Tactics.PlayingTechniques PlayingTechnique;
    public bool IsHomeTeam;
    public bool HasTeamPlayerOnPitch;
    public bool HasLeaderOnPitch;
    public bool HasEgoistOnPitch;
    public List<Kicker> YellowCards;

    public Dictionary<int, MatchKickerCache> Bench { get; private set; }
    public Dictionary<int, MatchKickerCache> Offense { get; private set; }
    public Dictionary<int, MatchKickerCache> Midfield { get; private set; }
    public Dictionary<int, MatchKickerCache> Defense { get; private set; }
    /// <summary>
    /// Merged view of the three outfield groups plus the goalkeeper, rebuilt by
    /// UpdateKickersOnField; the group dictionaries remain the source.
    /// </summary>
    public Dictionary<int, MatchKickerCache> KickersOnField { get; private set; }


    
    /// <summary>
    /// Count of KickersOnField as of the last UpdateKickersOnField, so it can lag behind direct
    /// edits to the groups.
    /// </summary>
    private int LineUpCount;
    private int currentLineUpStrength;
    private int totalTeamCleanStrength;
    /// <summary>
    /// Team-wide bonus or malus that CalcCurrentLineUpStrength adds once to the summed strength; it
    /// accumulates across calls until ResetStrengthBonusOrMalus.
    /// </summary>
    private int strengthBonus;
    
    public int StrengthBonus => strengthBonus;

    
    public MatchClubCache(Club club, int winBonus, Tactics.Commitments commitment, Tactics.PlayingTechniques tactic, bool isHome)
    {
        this.Club = club;
        WinBonus = winBonus;
        Commitment = commitment;
        PlayingTechnique = tactic;
        IsHomeTeam = isHome;

        Offense = new Dictionary<int, MatchKickerCache>();
        Midfield = new Dictionary<int, MatchKickerCache>();
        Defense = new Dictionary<int, MatchKickerCache>();
        Bench = new Dictionary<int, MatchKickerCache>();
        MatchKickers = new Dictionary<int, MatchKickerCache>();
        KickersOnField = new Dictionary<int, MatchKickerCache>();
        YellowCards = new List<Kicker>();
        Goalkeeper = null;
    }

    /// <summary>
    /// Reuses the existing collections instead of allocating new ones; strengthBonus and
    /// LineUpCount keep their values.
    /// </summary>
    public void ResetValues(Club club, int winBonus, Tactics.Commitments commitment, Tactics.PlayingTechniques playingTechnique, bool isHome)
    {
        this.Club = club;
        WinBonus = winBonus;
        Commitment = commitment;
        PlayingTechnique = playingTechnique;
        IsHomeTeam = isHome;

        HasTeamPlayerOnPitch = false;
        HasLeaderOnPitch = false;
        HasEgoistOnPitch = false;
        Goalkeeper = null;

        Offense.Clear();
        Midfield.Clear();
        Defense.Clear();
        Bench.Clear();
        MatchKickers.Clear();
        KickersOnField.Clear();
        YellowCards.Clear();
    }

    /// <summary>
    /// WinBonus, the tactics and IsHomeTeam keep their default values with this constructor.
    /// </summary>
    public MatchClubCache(Club club)
    {
        this.Club = club;
        
        Offense = new Dictionary<int, MatchKickerCache>();
        Midfield = new Dictionary<int, MatchKickerCache>();
        Defense = new Dictionary<int, MatchKickerCache>();
        Bench = new Dictionary<int, MatchKickerCache>();
        MatchKickers = new Dictionary<int, MatchKickerCache>();
        KickersOnField = new Dictionary<int, MatchKickerCache>();
        YellowCards = new List<Kicker>();
    }

    public int GetLineUpCount()
    {
        return LineUpCount;
    }
    
    public void SetCurrentLineUpCount()
    {
        LineUpCount = KickersOnField.Count;
    }

    public int GetCurrentLineUpStrength()
    {
        // Recomputed on every call, so the stored field only mirrors the last result.
        currentLineUpStrength = CalcCurrentLineUpStrength();
        return currentLineUpStrength;
    }
    
    private int getTotalTeamCleanStrength()
    {
        totalTeamCleanStrength = 0;
        foreach (var mkc in MatchKickers.Values)
        {
            // Uses raw Kicker.Strength for everyone in MatchKickers, bench included, not the
            // on-field ActualStrength.
            totalTeamCleanStrength += mkc.Kicker.Strength;
        }
        return totalTeamCleanStrength;
    }

    /// <summary>
    /// Example: on-field ActualStrength values of 60, 70 and 80 with strengthBonus -10 give 200.
    /// </summary>
    private int CalcCurrentLineUpStrength()
    {
        int strength = 0;
        foreach (var mkc in KickersOnField.Values)
        {
            strength += mkc.ActualStrength;
        }

        strength += strengthBonus;
        return strength;
    }

    public void UpdateKickersOnField()
    {
        KickersOnField.Clear();        
        // ToList copies each group before the lambdas write; an ID found in several groups keeps
        // the entry from the last group written.
        Offense.ToList().ForEach(x => KickersOnField[x.Key] = x.Value);
        Midfield.ToList().ForEach(x => KickersOnField[x.Key] = x.Value);
        Defense.ToList().ForEach(x => KickersOnField[x.Key] = x.Value);
        // The goalkeeper goes in last, which LineUpWithoutGoalkeeper relies on when it skips the
        // final entry.
        if (this.Goalkeeper != null) KickersOnField[this.Goalkeeper.Kicker.ID] = this.Goalkeeper;

        SetCurrentLineUpCount();
    }
    
    /// <summary>
    /// Writes only BonusStrength on each on-field player; strengthBonus is untouched, and
    /// ActualStrength picks up the new value at its next read.
    /// </summary>
    public void SetCurrentLineUpStrength(int additionalBonus = 0)
    {
        // This local shadows the field of the same name, though getTotalTeamCleanStrength also
        // stores the sum in that field.
        int totalTeamCleanStrength = getTotalTeamCleanStrength();
        float lineUpBonus = 0;
        float usageBonus = 0;

        if (IsHomeTeam)
        {
            // Integer division happens before the float assignment, so remainders are dropped:
            // 1230 / 40 gives 30, not 30.75.
            lineUpBonus = (totalTeamCleanStrength/40);
        }

        if (Club == GameManager.Instance.GetClubOfCurrentUser())
        {
            // Only for the current user's club: the sum of the active usage bonuses is multiplied
            // by the total clean strength.
            usageBonus = GameManager.Instance.GetCurrentUser().userSettings.ActiveLineUpUsageBonus.Sum() * totalTeamCleanStrength;
        }

        // Calculate individual bonus
        foreach (var mkc in KickersOnField.Values)
        {
            // The combined bonus is divided by 18 and rounded, and every player gets the same
            // value: lineUpBonus 30, additionalBonus 6 and no usage bonus give round(36 / 18) = 2.
            mkc.BonusStrength = Mathf.RoundToInt((lineUpBonus + additionalBonus + usageBonus) / 18);
        }
       
    }

    public void AddBonusOrMalusToLineUpStrength(int bonus)
    {
        strengthBonus += bonus;
    }

    public void ResetStrengthBonusOrMalus()
    {
        strengthBonus = 0;
    }

    /// <summary>
    /// returns a random kicker of the current lineup.
    /// </summary>
    public MatchKickerCache GetRandomNonGoalkeeper()
    {
        int randomIndex = 0;
        // Counts only the outfield groups, so the goalkeeper is not part of this total.
        int countKickers = (Offense.Count) + (Midfield.Count) + (Defense.Count);

        if (countKickers == 0)
        {
            throw new Exception("Lineup not assigned, not kickers available");
        }

        // With int arguments Random.Range excludes the upper bound, giving 0 to countKickers - 1.
        randomIndex = UnityEngine.Random.Range(0, countKickers);

        // Because UpdateKickersOnField inserts the outfield groups before the goalkeeper, this
        // index range reaches only outfield entries while the merged view is current.
        return this.KickersOnField.Values.ToList()[randomIndex];
    }

    public MatchKickerCache GetRandomNonGoalkeeper(List<MatchKickerCache> blockedPlayers)
    {
        // A copy, so the removals below leave KickersOnField untouched.
        List<MatchKickerCache> allowedPlayers = new(this.KickersOnField.Values);

        for (int i = 0; i < blockedPlayers.Count; ++i)
        {
            // List.Remove uses the default equality, which for this class is reference equality,
            // and removes only the first match; blocked players outside the lineup are ignored.
            allowedPlayers.Remove(blockedPlayers[i]);
        }
        // With a null Goalkeeper nothing is removed unless the list itself holds a null.
        allowedPlayers.Remove(this.Goalkeeper);
        
        // If every player is blocked the list is empty, Range(0, 0) returns 0 and the indexer
        // throws ArgumentOutOfRangeException.
        return allowedPlayers[UnityEngine.Random.Range(0, allowedPlayers.Count)];
    }

    /// <summary>
    /// Returns lineup with keys shuffled.
    /// </summary>
    public IEnumerable<MatchKickerCache> GetLineUpInRandomOrder()
    {
        // As an iterator, this check and the shuffle run only when enumeration starts, not when
        // the method is called.
        int count = this.KickersOnField.Count;
        if (count <= 0)
        {
            throw new Exception("No kickers in Lineup");
        }

        // Keys are copied and shuffled so the dictionary itself is not reordered; a key removed
        // from KickersOnField during enumeration makes its lookup throw.
        int[] shuffledKeys = new int[count];
        int n = 0;
        foreach (var kvp in this.KickersOnField)
        {
            shuffledKeys[n] = kvp.Key;
            n++;
        }

        shuffledKeys.FisherYatesShuffle();

        foreach (var key in shuffledKeys)
        {
            yield return this.KickersOnField[key];
        }
    }

    /// <summary>
    /// Yields every entry but the last in enumeration order, the goalkeeper's slot when
    /// UpdateKickersOnField built the view; ElementAt walks the values again on each step.
    /// </summary>
    public IEnumerable<MatchKickerCache> LineUpWithoutGoalkeeper()
    {
        for (int i = 0, len = this.KickersOnField.Count; i < len - 1; i++)
        {
            yield return KickersOnField.Values.ElementAt(i);
        }
    }

    /// <summary>
    /// Rebuilds the on-field view first, then merges on-field and bench kickers into MatchKickers;
    /// an ID already present keeps its existing entry.
    /// </summary>
    public void createMatchKicker()
    {
        this.UpdateKickersOnField();

        foreach (KeyValuePair<int, MatchKickerCache> mKicker in this.KickersOnField)
        {
            if (!this.MatchKickers.ContainsKey(mKicker.Key))
            {
                this.MatchKickers.Add(mKicker.Key, mKicker.Value);
            }
        }

        foreach (KeyValuePair<int, MatchKickerCache> mKicker in this.Bench)
        {
            if (!this.MatchKickers.ContainsKey(mKicker.Key))
            {
                this.MatchKickers.Add(mKicker.Key, mKicker.Value);
            }
        }
    }

    public void UpdateMatchKickerPositionClusterLists(LineUp lineup)
    {
        // Maps each Kicker back to its cache. Add throws if two entries share one Kicker, and the
        // lookups below throw KeyNotFoundException for a lineup kicker missing from MatchKickers.
        Dictionary<Kicker, MatchKickerCache> mapping = new Dictionary<Kicker, MatchKickerCache>();
        foreach (MatchKickerCache mkc in this.MatchKickers.Values)
        {
            mapping.Add(mkc.Kicker, mkc);
        }

        // Each group gets a new dictionary instance, so references taken earlier keep the old
        // contents.
        this.Offense = new Dictionary<int, MatchKickerCache>();
        foreach (KeyValuePair<Kicker, Vector2> mkc in lineup.GetOffense())
        {
            // Only players with no red or yellow-red card and no injury are placed; Add throws if
            // an ID repeats within the group.
            if (mkc.Key != null && mkc.Key.MatchKicker.RedCards == 0 && mkc.Key.MatchKicker.YellowRedCards == 0 && mkc.Key.Injured == false)
            {
                this.Offense.Add(mkc.Key.ID, mapping[mkc.Key]);
            }
        }

        this.Midfield = new Dictionary<int, MatchKickerCache>();
        foreach (KeyValuePair<Kicker, Vector2> mkc in lineup.GetMidfield())
        {
            if (mkc.Key != null && mkc.Key.MatchKicker.RedCards == 0 && mkc.Key.MatchKicker.YellowRedCards == 0 && mkc.Key.Injured == false)
            {
                this.Midfield.Add(mkc.Key.ID, mapping[mkc.Key]);
            }
        }

        this.Defense = new Dictionary<int, MatchKickerCache>();
        foreach (KeyValuePair<Kicker, Vector2> mkc in lineup.GetDefense())
        {
            if (mkc.Key != null && mkc.Key.MatchKicker.RedCards == 0 && mkc.Key.MatchKicker.YellowRedCards == 0 && mkc.Key.Injured == false)
            {
                this.Defense.Add(mkc.Key.ID, mapping[mkc.Key]);
            }
        }

        this.Bench = new Dictionary<int, MatchKickerCache>();
        // Bench entries skip only empty slots and repeated IDs; cards and injuries are not checked
        // here.
        foreach (KeyValuePair<Kicker, Vector2> mkc in lineup.Bench)
        {
            if (mkc.Key != null && !this.Bench.ContainsKey(mkc.Key.ID))
            {
                this.Bench.Add(mkc.Key.ID, mapping[mkc.Key]);
            }
        }

        // The goalkeeper is replaced only when the lineup's keeper passes the same checks;
        // otherwise the previous Goalkeeper stays.
        if (lineup.Goalkeeper.Key != null && lineup.Goalkeeper.Key.MatchKicker.RedCards == 0 && lineup.Goalkeeper.Key.MatchKicker.YellowRedCards == 0 && lineup.Goalkeeper.Key.Injured == false)
        {
            this.Goalkeeper = mapping[lineup.Goalkeeper.Key];
        }
        
        this.UpdateKickersOnField();
    }

    public bool CheckIfThereArePossibleKickersForSubstitutionOnBench()
    {
        // True once any bench player has no played time and no injury; the loop still scans every
        // entry.
        bool anyPossibleKickers = false;
        foreach (MatchKickerCache mkc in this.Bench.Values)
        {
            if (mkc.playedTime == 0 && mkc.Kicker.Injured == false)
            {
                anyPossibleKickers = true;
            }
        }

        return anyPossibleKickers;
    }

    public List<MatchKickerCache> GetKickersWithBenchAndGoalkeeper()
    {
        List<MatchKickerCache> benchAndGoalKeeperList = new List<MatchKickerCache>();
        benchAndGoalKeeperList.AddRange(this.Offense.Values);
        benchAndGoalKeeperList.AddRange(this.Midfield.Values);
        benchAndGoalKeeperList.AddRange(this.Defense.Values);
        benchAndGoalKeeperList.AddRange(this.Bench.Values);
        // Added even when null, so the list can end with a null entry.
        benchAndGoalKeeperList.Add(this.Goalkeeper);
        return benchAndGoalKeeperList;
    }

    public class PlayingTechniqueComparer : IEqualityComparer<Enums.Tactics.PlayStyle.ID>
    {
        /// <summary>
        /// Plain enum equality with ==.
        /// </summary>
        public bool Equals(Enums.Tactics.PlayStyle.ID x, Enums.Tactics.PlayStyle.ID y)
        {
            return x == y;
        }

        public int GetHashCode(Enums.Tactics.PlayStyle.ID obj)
        {
            unchecked // Integer overflow is fine, just wrap
            {
                // FNV-style mix: the enum's own hash is XORed with the offset basis, then
                // multiplied by the prime, wrapping on overflow; equal IDs give equal hashes,
                // which matches Equals.
                return (FNVConstants.OffsetBasis ^ obj.GetHashCode()) * FNVConstants.Prime;
            }
        }
    }
}
