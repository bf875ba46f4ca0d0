/*
 * Holds one team line-up as fifteen field-position lists, a bench list and a single goalkeeper
 * entry; each entry pairs a Kicker, or null for an empty slot, with a Vector2. UpdateDictionaries
 * builds two dictionaries that map position enum values to those list objects and back. The
 * dictionaries hold references to the lists, so they must be rebuilt whenever a list field is
 * replaced, as the constructors, Copy and Load do. Most aggregate methods walk PositionToList in
 * enum order and add the goalkeeper separately to get counts, strength, rating, freshness,
 * stamina, age and league matches. Load and Save persist each list as JSON of kicker IDs and
 * Vector2 values through a data row and a parameterised command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LineUp : ISaveGame
{
    public LineUp() {
        // A null keeper at the zero vector equals default(KeyValuePair<Kicker, Vector2>), so
        // GetAllFieldKickers leaves this entry out until a real keeper is assigned.
        Goalkeeper = new KeyValuePair<Kicker, Vector2>(null, new Vector2(0, 0));
        // The field initialisers leave both dictionaries empty; this fills them with references to
        // the freshly created lists.
        UpdateDictionaries();
    }
    /// <summary>
    /// The parameter order differs from the field order, so arguments must be matched carefully.
    /// Entries are copied into this instance's own lists with AddRange, so the caller's list
    /// objects are not shared afterwards, and a null list argument makes AddRange throw.
    /// </summary>
    public LineUp(List<KeyValuePair<Kicker, Vector2>> bench, List<KeyValuePair<Kicker, Vector2>> leftWing, List<KeyValuePair<Kicker, Vector2>> leftMid,
           List<KeyValuePair<Kicker, Vector2>> leftWingBack, List<KeyValuePair<Kicker, Vector2>> leftBack, List<KeyValuePair<Kicker, Vector2>> leftForward,
           List<KeyValuePair<Kicker, Vector2>> rightForward, List<KeyValuePair<Kicker, Vector2>> rightWing, List<KeyValuePair<Kicker, Vector2>> rightMid,
           List<KeyValuePair<Kicker, Vector2>> rightWingBack, List<KeyValuePair<Kicker, Vector2>> rightBack, List<KeyValuePair<Kicker, Vector2>> centerForward,
           List<KeyValuePair<Kicker, Vector2>> attackingMid, List<KeyValuePair<Kicker, Vector2>> centerMid, List<KeyValuePair<Kicker, Vector2>> defenseMid,
           List<KeyValuePair<Kicker, Vector2>> centerBack, KeyValuePair<Kicker, Vector2> goalkeeper)
    {
        Bench.AddRange(bench);
        CenterForward.AddRange(centerForward);
        LeftForward.AddRange(leftForward);
        LeftWing.AddRange(leftWing);
        RightWing.AddRange(rightWing);
        AttackingMid.AddRange(attackingMid);
        CenterMid.AddRange(centerMid);
        DefenseMid.AddRange(defenseMid);
        RightMid.AddRange(rightMid);
        LeftMid.AddRange(leftMid);
        CenterBack.AddRange(centerBack);
        RightForward.AddRange(rightForward);
        LeftWingBack.AddRange(leftWingBack);
        RightWingBack.AddRange(rightWingBack);
        RightBack.AddRange(rightBack);
        LeftBack.AddRange(leftBack);
        Goalkeeper = goalkeeper;

        // The list objects are the ones made by the field initialisers, and this call fills the
        // empty dictionaries so they point at them.
        UpdateDictionaries();
    }

    /// <summary>
    /// Replaces both dictionaries with new ones over the current list fields. Bench and Goalkeeper
    /// get no entries, so any code that goes through PositionToList or ListToPosition never sees
    /// them. Dictionary.Add throws on a duplicate key, so two fields must not reference the same
    /// list object.
    /// </summary>
    public void UpdateDictionaries()
    {
        PositionToList = new Dictionary<Kicker.NewPositions, List<KeyValuePair<Kicker, Vector2>>>();

        PositionToList.Add(Kicker.NewPositions.CB, CenterBack);
        PositionToList.Add(Kicker.NewPositions.LB, LeftBack);
        PositionToList.Add(Kicker.NewPositions.RB, RightBack);
        PositionToList.Add(Kicker.NewPositions.CDM, DefenseMid);
        PositionToList.Add(Kicker.NewPositions.LWB, LeftWingBack);
        PositionToList.Add(Kicker.NewPositions.RWB, RightWingBack);
        PositionToList.Add(Kicker.NewPositions.CM, CenterMid);
        PositionToList.Add(Kicker.NewPositions.LM, LeftMid);
        PositionToList.Add(Kicker.NewPositions.RM, RightMid);
        PositionToList.Add(Kicker.NewPositions.CAM, AttackingMid);
        // The mapping is not one name for one name: LAM maps to LeftWing, RAM to RightWing, LW to
        // LeftForward and RW to RightForward. Changing a pair here changes which strength position
        // every aggregate method passes for those kickers.
        PositionToList.Add(Kicker.NewPositions.LAM, LeftWing);
        PositionToList.Add(Kicker.NewPositions.RAM, RightWing);
        PositionToList.Add(Kicker.NewPositions.CF, CenterForward);
        PositionToList.Add(Kicker.NewPositions.LW, LeftForward);
        PositionToList.Add(Kicker.NewPositions.RW, RightForward);

        // List<T> keeps reference equality, so this lookup only succeeds with the exact list
        // objects held in the fields, not with copies of them.
        ListToPosition = new Dictionary<List<KeyValuePair<Kicker, Vector2>>, Kicker.NewPositions>();

        ListToPosition.Add(CenterBack, Kicker.NewPositions.CB);
        ListToPosition.Add(LeftBack, Kicker.NewPositions.LB);
        ListToPosition.Add(RightBack, Kicker.NewPositions.RB);
        ListToPosition.Add(DefenseMid, Kicker.NewPositions.CDM);
        ListToPosition.Add(LeftWingBack, Kicker.NewPositions.LWB);
        ListToPosition.Add(RightWingBack, Kicker.NewPositions.RWB);
        ListToPosition.Add(CenterMid, Kicker.NewPositions.CM);
        ListToPosition.Add(LeftMid, Kicker.NewPositions.LM);
        ListToPosition.Add(RightMid, Kicker.NewPositions.RM);
        ListToPosition.Add(AttackingMid, Kicker.NewPositions.CAM);
        ListToPosition.Add(LeftWing, Kicker.NewPositions.LAM);
        ListToPosition.Add(RightWing, Kicker.NewPositions.RAM);
        ListToPosition.Add(CenterForward, Kicker.NewPositions.CF);
        ListToPosition.Add(LeftForward, Kicker.NewPositions.LW);
        ListToPosition.Add(RightForward, Kicker.NewPositions.RW);
    }

    /// <summary>
    /// Builds a formation string such as "4-2-3-1" from slot counts. The counts include empty
    /// (null-kicker) slots, because they count pairs, not assigned kickers. The midfield is split
    /// into two bands only when there is exactly one centre forward and one of the four branches
    /// below matches; every other lineup gets a plain "defense-midfield-offense" string.
    /// </summary>
    public string GetClusterCount()
    {
        string clusterCount = "";
        // GetDefense always returns a new list, so this yields the defence slot count.
        clusterCount += GetDefense() != null ? GetDefense().Count : 0;
        clusterCount += "-";
        if (CenterForward.Count == 1)
        {
            // Example: four defenders, one CF, one CAM and LM, CM, CM, RM gives midfield 5; 5 - 1
            // = 4, so the string becomes "4-4-1-1". With the CAM as the only midfielder, the
            // difference is 0 and both the number and its dash are skipped, giving "4-1-1".
            if (GetOffense()?.Count == 1 && AttackingMid.Count == 1 && DefenseMid.Count == 0)
            {
                clusterCount += GetMidfield().Count - AttackingMid.Count > 0 ? (GetMidfield().Count - AttackingMid.Count).ToString() : "";
                clusterCount += GetMidfield().Count - AttackingMid.Count > 0 ? "-" : "";
                clusterCount += AttackingMid.Count;
            }
            else if (GetOffense()?.Count == 1 && DefenseMid.Count == 2 && GetMidfield()?.Count >= 3)
            {
                clusterCount += DefenseMid.Count;
                clusterCount += "-";
                clusterCount += (GetMidfield().Count - DefenseMid.Count);
            }
            else if (GetOffense()?.Count == 1 && AttackingMid.Count == 2 && GetMidfield()?.Count >= 3)
            {
                clusterCount += (GetMidfield().Count - AttackingMid.Count);
                clusterCount += "-";
                clusterCount += AttackingMid.Count;
            }
            else if (GetOffense()?.Count == 1 && AttackingMid.Count == 0 && DefenseMid.Count == 1)
            {
                clusterCount += DefenseMid.Count;
                clusterCount += GetMidfield().Count - DefenseMid.Count > 0 ? "-" : "";
                clusterCount += GetMidfield().Count - DefenseMid.Count > 0 ? (GetMidfield().Count - DefenseMid.Count).ToString() : "";
            }
            else
            {
                clusterCount += (GetMidfield() != null ? GetMidfield().Count : 0);
            }
        }
        else
        {
            // Reached when there is no centre forward or more than one, e.g. LW and RW forwards
            // with four midfielders give "4-4-2".
            clusterCount += (GetMidfield() != null ? GetMidfield().Count : 0);
        }
        clusterCount += "-";
        clusterCount += (GetOffense() != null ? GetOffense().Count : 0);

        return clusterCount;
    }

    /// <summary>
    /// Returns a new flat list. KeyValuePair is a struct, so editing its entries never changes the
    /// lineup; use GetOffenseLists to modify slots.
    /// </summary>
    public List<KeyValuePair<Kicker, Vector2>> GetOffense()
    {
        List<KeyValuePair<Kicker, Vector2>> offense = new List<KeyValuePair<Kicker, Vector2>>();
        offense.AddRange(LeftForward);
        offense.AddRange(CenterForward);
        offense.AddRange(RightForward);
        return offense;
    }

    /// <summary>
    /// Returns the live field lists, so adding to or removing from them changes this lineup and
    /// stays consistent with the dictionaries.
    /// </summary>
    public List<List<KeyValuePair<Kicker, Vector2>>> GetOffenseLists()
    {
        return new List<List<KeyValuePair<Kicker, Vector2>>>{ LeftForward, CenterForward, RightForward };
    }

    /// <summary>
    /// The midfield band includes both wing-backs and the defensive midfield, so the back line from
    /// GetDefense holds only RB, CB and LB.
    /// </summary>
    public List<KeyValuePair<Kicker, Vector2>> GetMidfield()
    {
        List<KeyValuePair<Kicker, Vector2>> midfield = new List<KeyValuePair<Kicker, Vector2>>();
        midfield.AddRange(LeftWing);
        midfield.AddRange(AttackingMid);
        midfield.AddRange(RightWing);
        midfield.AddRange(LeftMid);
        midfield.AddRange(CenterMid);
        midfield.AddRange(RightMid);
        midfield.AddRange(LeftWingBack);
        midfield.AddRange(DefenseMid);
        midfield.AddRange(RightWingBack);
        return midfield;
    }

    public List<List<KeyValuePair<Kicker, Vector2>>> GetMidfieldLists()
    {
        return new List<List<KeyValuePair<Kicker, Vector2>>> {
            LeftWing, AttackingMid, RightWing, LeftMid, CenterMid,
            RightMid, LeftWingBack, DefenseMid, RightWingBack };
    }

    public List<KeyValuePair<Kicker, Vector2>> GetDefense()
    {
        List<KeyValuePair<Kicker, Vector2>> defense = new List<KeyValuePair<Kicker, Vector2>>();
        defense.AddRange(RightBack);
        defense.AddRange(CenterBack);
        defense.AddRange(LeftBack);
        return defense;
    }

    public List<List<KeyValuePair<Kicker, Vector2>>> GetDefenseLists()
    {
        return new List<List<KeyValuePair<Kicker, Vector2>>> { RightBack, CenterBack, LeftBack };
    }

    /// <summary>
    /// Concatenates offense, midfield and defence and adds the goalkeeper last. Empty field slots
    /// are kept as null-key entries.
    /// </summary>
    public List<KeyValuePair<Kicker, Vector2>> GetAllFieldKickers()
    {
        List<KeyValuePair<Kicker, Vector2>> allKickers = new List<KeyValuePair<Kicker, Vector2>>();
        allKickers.AddRange(GetOffense());
        allKickers.AddRange(GetMidfield());
        allKickers.AddRange(GetDefense());
        // The keeper is left out only while it still equals the default pair (null kicker at the
        // zero vector). A null keeper with a non-zero vector, as RemoveKicker can leave, is still
        // added.
        if (!Goalkeeper.Equals(default(KeyValuePair<Kicker, Vector2>)))
            allKickers.Add(Goalkeeper);
        return allKickers;
    }

    public List<KeyValuePair<Kicker, Vector2>> GetAllFieldKickersWithoutKeeper()
    {
        List<KeyValuePair<Kicker, Vector2>> allKickers = new List<KeyValuePair<Kicker, Vector2>>();
        allKickers.AddRange(GetOffense());
        allKickers.AddRange(GetMidfield());
        allKickers.AddRange(GetDefense());
        return allKickers;
    }

    /// <summary>
    /// Projects the band's entries to their kickers, so empty slots show up as null elements. An
    /// unhandled enum value returns null rather than an empty list.
    /// </summary>
    public List<Kicker> GetKickerInCluster(Kicker.Positions cluster)
    {
        switch (cluster)
        {
            case Kicker.Positions.Goalkeeper:
                // This list may contain a single null when no keeper is assigned.
                return new List<Kicker> { Goalkeeper.Key };

            case Kicker.Positions.Defense:
                return GetDefense().Select(x => x.Key).ToList();

            case Kicker.Positions.Midfield:
                return GetMidfield().Select(x => x.Key).ToList();

            case Kicker.Positions.Forward:
                return GetOffense().Select(x => x.Key).ToList();

            default:
                return null;
        }
    }

    public List<List<KeyValuePair<Kicker, Vector2>>> GetPositionListsInCluster(Kicker.Positions cluster)
    {
        switch (cluster)
        {
            case Kicker.Positions.Goalkeeper:
                // The keeper pair is copied into a new list, so changing that list never updates
                // the Goalkeeper field, unlike the other bands, which return live lists.
                return new List<List<KeyValuePair<Kicker, Vector2>>> { new List<KeyValuePair<Kicker, Vector2>> { Goalkeeper } };

            case Kicker.Positions.Defense:
                return GetDefenseLists();

            case Kicker.Positions.Midfield:
                return GetMidfieldLists();

            case Kicker.Positions.Forward:
                return GetOffenseLists();

            default:
                return null;
        }
    }

    /// <summary>
    /// Keeps every bench slot and its Vector2 but clears the kicker, so the bench count is
    /// unchanged.
    /// </summary>
    public void ClearBench()
    {
        for (int i = 0; i < Bench.Count; i++)
        {
            Bench[i] = new KeyValuePair<Kicker, Vector2>(null, Bench[i].Value);
        }
    }

    /// <summary>
    /// Counts assigned kickers over every enum value below KickerNewPositionsCount that has a list.
    /// Values without a list, such as GK, are skipped by ContainsKey. Bench kickers are not
    /// counted, and the keeper is added separately.
    /// </summary>
    public int GetKickerCount()
    {
        int count = 0;

        for (int i = 0, iMax = Utils.LineUpHelper.KickerNewPositionsCount; i < iMax; i++)
        {
            if (this.PositionToList.ContainsKey((Kicker.NewPositions)i))
                foreach (var entry in this.PositionToList[(Kicker.NewPositions)i])
                {
                    if (entry.Key != null)
                        count++;
                }
        }

        if (Goalkeeper.Key != null)
        {
            count++;
        }

        return count;
    }

    /// <summary>
    /// Collects field kickers first, then the keeper and bench kickers. Contains is only used for
    /// the keeper and the bench, so a kicker listed in two field slots appears twice.
    /// </summary>
    public List<Kicker> GetAllKicker()
    {
        List<Kicker> kickers = new List<Kicker>();

        foreach (var pos in PositionToList.Values)
        {
            foreach (var kic in pos)
            {
                if (kic.Key != null)
                    kickers.Add(kic.Key);
            }
        }
        if (Goalkeeper.Key != null && !kickers.Contains(Goalkeeper.Key))
        {
            kickers.Add(Goalkeeper.Key);
        }
        foreach (var item in Bench)
        {
            if (item.Key != null && !kickers.Contains(item.Key))
            {
                kickers.Add(item.Key);
            }
        }

        return kickers;
    }

    /// <summary>
    /// Each field kicker is rated for the position of the list it sits in, via the enum value i,
    /// and the keeper is rated as GK. Empty slots add nothing.
    /// </summary>
    public float GetLineUpStrength(CoreSystem.StrengthTypes strengthType)
    {
        float rating = 0;
        for (int i = 0, iMax = Utils.LineUpHelper.KickerNewPositionsCount; i < iMax; i++)
        {
            if (this.PositionToList.ContainsKey((Kicker.NewPositions)i))
                foreach (var item in PositionToList[(Kicker.NewPositions)i])
                {
                    if (item.Key != null)
                        rating += KickerAttributesConfig.GetStrengthByType(item.Key, strengthType, (Kicker.NewPositions)i);
                }
        }

        if (Goalkeeper.Key != null)
        {
            rating += KickerAttributesConfig.GetStrengthByType(Goalkeeper.Key, strengthType, Kicker.NewPositions.GK);
        }

        return rating;
    }

    /// <summary>
    /// Divides by the entry count of GetAllFieldKickers, which includes empty slots and the keeper
    /// unless it is still the default pair. Example: strength 770 over 10 field slots and a keeper
    /// gives 70. With no entries at all, float division gives NaN or infinity instead of throwing.
    /// </summary>
    public float GetAvgLineUpStrengthWithPositionModifier(CoreSystem.StrengthTypes strengthType)
    {
        var strength = GetLineUpStrength(strengthType);

        return strength / GetAllFieldKickers().Count;
    }

    /// <summary>
    /// The keeper is added first, then every non-null field kicker with the position of its list.
    /// Dictionary.Add throws ArgumentException if the same kicker sits in two slots or is both
    /// keeper and field kicker.
    /// </summary>
    public Dictionary<Kicker, Kicker.NewPositions> GetFieldKickerToPositionDict()
    {
        Dictionary<Kicker, Kicker.NewPositions> dict = new Dictionary<Kicker, Kicker.NewPositions>();

        if (Goalkeeper.Key != null)
            dict.Add(Goalkeeper.Key, Kicker.NewPositions.GK);

        var lists = GetAllLists();

        foreach (var positionList in lists)
        {
            for (int o = 0; o < positionList.Count; o++)
            {
                if (positionList[o].Key != null)
                    dict.Add(positionList[o].Key, ListToPosition[positionList]);
            }
        }

        return dict;
    }

    /// <summary>
    /// Sums the current match ratings of assigned kickers and always divides by 11, whatever the
    /// number of players. Example: ten kickers rated 7.0 give 70 / 11 ≈ 6.36.
    /// </summary>
    public float GetLineUpRating()
    {
        float rating = 0;
        for (int i = 0, iMax = Utils.LineUpHelper.KickerNewPositionsCount; i < iMax; i++)
        {
            if (this.PositionToList.ContainsKey((Kicker.NewPositions)i))
                foreach (var item in PositionToList[(Kicker.NewPositions)i])
                {
                    if (item.Key != null)
                        rating += item.Key.MatchKicker.currentRating;
                }
        }

        if (Goalkeeper.Key != null)
        {
            rating += Goalkeeper.Key.MatchKicker.currentRating;
        }

        return (rating / 11);
    }

    /// <summary>
    /// Integer sum of Freshness over assigned field kickers and the keeper; bench kickers are
    /// excluded.
    /// </summary>
    public int GetLineUpFreshness()
    {
        int stamina = 0;
        for (int i = 0, iMax = Utils.LineUpHelper.KickerNewPositionsCount; i < iMax; i++)
        {
            if (this.PositionToList.ContainsKey((Kicker.NewPositions)i))
                foreach (var item in PositionToList[(Kicker.NewPositions)i])
                {
                    if (item.Key != null)
                        stamina += item.Key.Freshness;
                }
        }

        if (Goalkeeper.Key != null)
        {
            stamina += Goalkeeper.Key.Freshness;
        }

        return stamina;
    }

    public int GetLineUpStamina()
    {
        int stamina = 0;
        for (int i = 0, iMax = Utils.LineUpHelper.KickerNewPositionsCount; i < iMax; i++)
        {
            if (this.PositionToList.ContainsKey((Kicker.NewPositions)i))
                foreach (var item in PositionToList[(Kicker.NewPositions)i])
                {
                    if (item.Key != null)
                        stamina += item.Key.Stamina;
                }
        }

        if (Goalkeeper.Key != null)
        {
            stamina += Goalkeeper.Key.Stamina;
        }

        return stamina;
    }

    /// <summary>
    /// Returns the summed age, not an average; callers divide if they need a mean.
    /// </summary>
    public int GetLineUpAge()
    {
        int age = 0;
        for (int i = 0, iMax = Utils.LineUpHelper.KickerNewPositionsCount; i < iMax; i++)
        {
            if (this.PositionToList.ContainsKey((Kicker.NewPositions)i))
                foreach (var item in PositionToList[(Kicker.NewPositions)i])
                {
                    if (item.Key != null)
                        age += item.Key.Age;
                }
        }

        if (Goalkeeper.Key != null)
        {
            age += Goalkeeper.Key.Age;
        }

        return age;
    }

    public int GetLineUpLeagueMatches(CoreData data)
    {
        int count = 0;
        for (int i = 0, iMax = Utils.LineUpHelper.KickerNewPositionsCount; i < iMax; i++)
        {
            KickerStats kicker = null;
            if (this.PositionToList.ContainsKey((Kicker.NewPositions)i))
                foreach (var item in PositionToList[(Kicker.NewPositions)i])
                {
                    if (item.Key != null)
                    {
                        // Reads the stats from the first entry of KickerStatsPerLeague, indexed by
                        // the league ID of the kicker's current club, so a kicker with no club or
                        // league fails here.
                        kicker = item.Key.Statistics.KickerStatsPerLeague[0][(int)item.Key.CurrentClub.CurrentLeague.GetLeagueID()];
                        count += kicker.MatchesPlayed;
                    }
                }
        }

        if (Goalkeeper.Key != null)
        {
            KickerStats kicker = Goalkeeper.Key.Statistics.KickerStatsPerLeague[0][(int)Goalkeeper.Key.CurrentClub.CurrentLeague.GetLeagueID()];
            count += kicker.MatchesPlayed;
        }

        return count;
    }

    /// <summary>
    /// Groups lists as defence, midfield and offense. Defence runs left, centre, right here, while
    /// GetDefenseLists runs right, centre, left.
    /// </summary>
    public List<List<List<KeyValuePair<Kicker, Vector2>>>> GetAllSortedLists()
    {
        List<List<KeyValuePair<Kicker, Vector2>>> defense = new List<List<KeyValuePair<Kicker, Vector2>>>();
        defense.Add(LeftBack);
        defense.Add(CenterBack);
        defense.Add(RightBack);

        List<List<KeyValuePair<Kicker, Vector2>>> midfield = new List<List<KeyValuePair<Kicker, Vector2>>>();
        midfield.Add(LeftWing);
        midfield.Add(AttackingMid);
        midfield.Add(RightWing);
        midfield.Add(LeftMid);
        midfield.Add(CenterMid);
        midfield.Add(RightMid);
        midfield.Add(LeftWingBack);
        midfield.Add(DefenseMid);
        midfield.Add(RightWingBack);

        List<List<KeyValuePair<Kicker, Vector2>>> offense = new List<List<KeyValuePair<Kicker, Vector2>>>();
        offense.Add(LeftForward);
        offense.Add(CenterForward);
        offense.Add(RightForward);

        return new List<List<List<KeyValuePair<Kicker, Vector2>>>> { defense, midfield, offense };
    }

    /// <summary>
    /// Runs from the back line to the forwards, left to right within each line;
    /// GetFieldKickerToPositionDict iterates in this order.
    /// </summary>
    public List<List<KeyValuePair<Kicker, Vector2>>> GetAllLists()
    {
        return new List<List<KeyValuePair<Kicker, Vector2>>> { LeftBack, CenterBack, RightBack, LeftWingBack, DefenseMid,
        RightWingBack, LeftMid, CenterMid, RightMid, LeftWing, AttackingMid, RightWing, LeftForward,
        CenterForward, RightForward };
    }

    /// <summary>
    /// Runs from the forwards back to the defence, with the central position first in each line.
    /// </summary>
    public List<List<KeyValuePair<Kicker, Vector2>>> GetAllListsFormationSorted()
    {
        return new List<List<KeyValuePair<Kicker, Vector2>>> { CenterForward, LeftForward, RightForward, AttackingMid, LeftWing,
            RightWing, CenterMid, LeftMid, RightMid, DefenseMid, LeftWingBack, RightWingBack, CenterBack, LeftBack, RightBack };
    }

    /// <summary>
    /// The lineup is valid when at least 7 assigned, uninjured players are on the pitch. The keeper
    /// counts only when it differs from the default pair, and the bench is ignored.
    /// </summary>
    public bool IsKickerCountValid()
    {
        var fitFieldKickerCount = 0;

        foreach (var item in GetAllFieldKickers())
        {
            if (item.Key != null && !item.Key.Injured)
                fitFieldKickerCount++;
        }

        if (fitFieldKickerCount >= 7)
            return true;

        return false;
    }

    public bool HasLineUpEmptyPositions()
    {
        foreach (var item in GetAllFieldKickers())
        {
            if (item.Key == null)
                return true;
        }

        // Needed because GetAllFieldKickers skips a default keeper, so the loop above cannot see
        // an empty goal.
        if (Goalkeeper.Key == null)
            return true;

        return false;
    }

    public bool HasLineUpKickerOnBench()
    {
        foreach (KeyValuePair<Kicker, Vector2> keyValuePair in Bench)
        {
            if (keyValuePair.Key != null)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Clears only the first slot found: the keeper, else the first matching bench slot, else the
    /// first match in each position list. The cleared slot keeps its Vector2 but moves to the end
    /// of its list.
    /// </summary>
    public void RemoveKicker(Kicker toRemoveKicker)
    {
        if (Goalkeeper.Key == toRemoveKicker)
        {
            Goalkeeper = new KeyValuePair<Kicker, Vector2>(null, Goalkeeper.Value);
            return;
        }

        foreach (var item in Bench)
        {
            if (item.Key == toRemoveKicker)
            {
                // The list is changed inside the foreach, which is only allowed because the method
                // returns before the enumerator moves on. Remove takes the earlier, original entry
                // because the replacement was appended after it.
                Bench.Add(new KeyValuePair<Kicker, Vector2>(null, item.Value));
                Bench.Remove(item);
                return;
            }
        }

        foreach (var positionList in PositionToList.Values)
        {
            foreach (var entry in positionList)
            {
                if (entry.Key == toRemoveKicker)
                {
                    positionList.Add(new KeyValuePair<Kicker, Vector2>(null, entry.Value));
                    positionList.Remove(entry);
                    // The break leaves this list's loop before the changed enumerator advances.
                    // The outer loop continues, so a kicker listed in several position lists is
                    // cleared in each of them.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// A position argument of None means the kicker is on the bench. Otherwise it names the list
    /// the kicker currently occupies, and a value without a list, such as GK for currentPositionIn,
    /// makes the indexer throw KeyNotFoundException. Each kicker takes over the other's Vector2,
    /// and each rewritten slot moves to the end of its list.
    /// </summary>
    public void KickerPositionSwap(Kicker kickerIn, Kicker kickerOut, Kicker.NewPositions currentPositionIn = Kicker.NewPositions.None, Kicker.NewPositions currentPositionOut = Kicker.NewPositions.None)
    {
        // Adds a new bench entry for kickerOut with the keeper's Vector2, puts kickerIn in goal
        // and returns. The remaining steps and any bench entry kickerIn already has are left
        // untouched.
        if (currentPositionOut == Kicker.NewPositions.GK)
        {
            Bench.Add(new KeyValuePair<Kicker, Vector2>(kickerOut, Goalkeeper.Value));
            Goalkeeper = new KeyValuePair<Kicker, Vector2>(kickerIn, Goalkeeper.Value);
            return;
        }

        // Step one replaces kickerIn's current slot with kickerOut. Step two then replaces
        // kickerOut's original slot with kickerIn. This order also works when both share one list,
        // because the original kickerOut slot comes before the appended one.
        if (currentPositionIn == Kicker.NewPositions.None)
        {
            foreach (var item in Bench)
            {
                if (item.Key == kickerIn)
                {
                    Bench.Add(new KeyValuePair<Kicker, Vector2>(kickerOut, item.Value));
                    Bench.Remove(item);
                    break;
                }
            }
        }
        else
        {
            // Example: kickerIn is the CB at vector A and kickerOut is on the bench at vector B.
            // The CB list then gets kickerOut at A, and the bench gets kickerIn at B.
            foreach (var item in PositionToList[currentPositionIn])
            {
                if (item.Key == kickerIn)
                {
                    PositionToList[currentPositionIn].Add(new KeyValuePair<Kicker, Vector2>(kickerOut, item.Value));
                    PositionToList[currentPositionIn].Remove(item);
                    break;
                }
            }
        }

        if (currentPositionOut == Kicker.NewPositions.None)
        {
            foreach (var item in Bench)
            {
                if (item.Key == kickerOut)
                {
                    Bench.Add(new KeyValuePair<Kicker, Vector2>(kickerIn, item.Value));
                    Bench.Remove(item);
                    return;
                }
            }
        }
        else
        {
            foreach (var item in PositionToList[currentPositionOut])
            {
                if (item.Key == kickerOut)
                {
                    PositionToList[currentPositionOut].Add(new KeyValuePair<Kicker, Vector2>(kickerIn, item.Value));
                    PositionToList[currentPositionOut].Remove(item);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Creates fresh lists with copied pairs, so later slot changes do not affect the source. The
    /// Kicker objects themselves are shared. ID and FormationType are not carried over and keep
    /// their default values.
    /// </summary>
    public static LineUp Copy(LineUp src)
    {
        LineUp lineUp = new LineUp();
        if (src.Name != null)
            lineUp.Name = src.Name;

        lineUp.Bench = new List<KeyValuePair<Kicker, Vector2>>();
        foreach (var item in src.Bench)
        {
            lineUp.Bench.Add(new KeyValuePair<Kicker, Vector2>(item.Key, item.Value));
        }

        lineUp.CenterForward = new List<KeyValuePair<Kicker, Vector2>>();
        foreach (var item in src.CenterForward)
        {
            lineUp.CenterForward.Add(new KeyValuePair<Kicker, Vector2>(item.Key, item.Value));
        }

        lineUp.LeftForward = new List<KeyValuePair<Kicker, Vector2>>();
        foreach (var item in src.LeftForward)
        {
            lineUp.LeftForward.Add(new KeyValuePair<Kicker, Vector2>(item.Key, item.Value));
        }

        lineUp.LeftWing = new List<KeyValuePair<Kicker, Vector2>>();
        foreach (var item in src.LeftWing)
        {
            lineUp.LeftWing.Add(new KeyValuePair<Kicker, Vector2>(item.Key, item.Value));
        }

        lineUp.RightWing = new List<KeyValuePair<Kicker, Vector2>>();
        foreach (var item in src.RightWing)
        {
            lineUp.RightWing.Add(new KeyValuePair<Kicker, Vector2>(item.Key, item.Value));
        }

        lineUp.AttackingMid = new List<KeyValuePair<Kicker, Vector2>>();
        foreach (var item in src.AttackingMid)
        {
            lineUp.AttackingMid.Add(new KeyValuePair<Kicker, Vector2>(item.Key, item.Value));
        }

        lineUp.CenterMid = new List<KeyValuePair<Kicker, Vector2>>();
        foreach (var item in src.CenterMid)
        {
            lineUp.CenterMid.Add(new KeyValuePair<Kicker, Vector2>(item.Key, item.Value));
        }

        lineUp.DefenseMid = new List<KeyValuePair<Kicker, Vector2>>();
        foreach (var item in src.DefenseMid)
        {
            lineUp.DefenseMid.Add(new KeyValuePair<Kicker, Vector2>(item.Key, item.Value));
        }

        lineUp.RightMid = new List<KeyValuePair<Kicker, Vector2>>();
        foreach (var item in src.RightMid)
        {
            lineUp.RightMid.Add(new KeyValuePair<Kicker, Vector2>(item.Key, item.Value));
        }

        lineUp.LeftMid = new List<KeyValuePair<Kicker, Vector2>>();
        foreach (var item in src.LeftMid)
        {
            lineUp.LeftMid.Add(new KeyValuePair<Kicker, Vector2>(item.Key, item.Value));
        }

        lineUp.CenterBack = new List<KeyValuePair<Kicker, Vector2>>();
        foreach (var item in src.CenterBack)
        {
            lineUp.CenterBack.Add(new KeyValuePair<Kicker, Vector2>(item.Key, item.Value));
        }

        lineUp.RightForward = new List<KeyValuePair<Kicker, Vector2>>();
        foreach (var item in src.RightForward)
        {
            lineUp.RightForward.Add(new KeyValuePair<Kicker, Vector2>(item.Key, item.Value));
        }

        lineUp.LeftWingBack = new List<KeyValuePair<Kicker, Vector2>>();
        foreach (var item in src.LeftWingBack)
        {
            lineUp.LeftWingBack.Add(new KeyValuePair<Kicker, Vector2>(item.Key, item.Value));
        }

        lineUp.RightWingBack = new List<KeyValuePair<Kicker, Vector2>>();
        foreach (var item in src.RightWingBack)
        {
            lineUp.RightWingBack.Add(new KeyValuePair<Kicker, Vector2>(item.Key, item.Value));
        }

        lineUp.RightBack = new List<KeyValuePair<Kicker, Vector2>>();
        foreach (var item in src.RightBack)
        {
            lineUp.RightBack.Add(new KeyValuePair<Kicker, Vector2>(item.Key, item.Value));
        }

        lineUp.LeftBack = new List<KeyValuePair<Kicker, Vector2>>();
        foreach (var item in src.LeftBack)
        {
            lineUp.LeftBack.Add(new KeyValuePair<Kicker, Vector2>(item.Key, item.Value));
        }

        lineUp.Goalkeeper = new KeyValuePair<Kicker, Vector2>(src.Goalkeeper.Key, src.Goalkeeper.Value);

        lineUp.Favorite = src.Favorite;

        // Every list field was replaced above, so the dictionaries built by the constructor would
        // still point at the discarded lists until this call.
        lineUp.UpdateDictionaries();

        return lineUp;
    }

    /// <summary>
    /// Reads each column by name, so the column order does not matter here. Favorite is stored as 1
    /// for true. Conversion or JSON errors throw out of this method, and it returns true on every
    /// path that finishes.
    /// </summary>
    public bool Load(System.Data.DataRow dataRow, CoreData tempCoreData)
    {
        Name = Convert.ToString(dataRow["Name"]);
        ID = Convert.ToInt32(dataRow["ID"]);
        Favorite = Convert.ToInt32(dataRow["Favorite"]) == 1;
        FormationType = new FormationID(Convert.ToInt32(dataRow["FormationType"]));
        Bench = RestorePosition(Convert.ToString(dataRow["Bench"]));
        CenterForward = RestorePosition(Convert.ToString(dataRow["CenterForward"]));
        LeftForward = RestorePosition(Convert.ToString(dataRow["LeftForward"]));
        LeftWing = RestorePosition(Convert.ToString(dataRow["LeftWing"]));
        RightWing = RestorePosition(Convert.ToString(dataRow["RightWing"]));
        AttackingMid = RestorePosition(Convert.ToString(dataRow["AttackingMid"]));
        CenterMid = RestorePosition(Convert.ToString(dataRow["CenterMid"]));
        DefenseMid = RestorePosition(Convert.ToString(dataRow["DefenseMid"]));
        RightMid = RestorePosition(Convert.ToString(dataRow["RightMid"]));
        LeftMid = RestorePosition(Convert.ToString(dataRow["LeftMid"]));
        CenterBack = RestorePosition(Convert.ToString(dataRow["CenterBack"]));
        RightForward = RestorePosition(Convert.ToString(dataRow["RightForward"]));
        LeftWingBack = RestorePosition(Convert.ToString(dataRow["LeftWingBack"]));
        RightWingBack = RestorePosition(Convert.ToString(dataRow["RightWingBack"]));
        RightBack = RestorePosition(Convert.ToString(dataRow["RightBack"]));
        LeftBack = RestorePosition(Convert.ToString(dataRow["LeftBack"]));
        var goalKeeperPosition = Convert.ToString(dataRow["Goalkeeper"]);
        // An empty string, written by SaveGoalKeeper when no keeper is set, restores the default
        // pair, which GetAllFieldKickers then skips.
        Goalkeeper = goalKeeperPosition != "" ? RestoreGoalKeeperPosition(goalKeeperPosition) : new KeyValuePair<Kicker, Vector2>();
        // Needed because every list field was just replaced with a new object.
        UpdateDictionaries();

        return true;
    }

    /// <summary>
    /// Parameter values are assigned by the index in parameters, so the order here must match the
    /// command's parameter list: ID, user ID, bench, the fifteen positions, keeper, formation,
    /// favourite, name. The post-increment counter moves to the next name after each call.
    /// </summary>
    public void Save(System.Data.IDbCommand dbcmd, List<string> parameters)
    {
        var counter = 0;
        DBBase.SetParameterValue((parameters[counter++]), ID);
        DBBase.SetParameterValue((parameters[counter++]), GameManager.Instance.GetCurrentUser().userID);
        DBBase.SetParameterValue((parameters[counter++]), SavePosition(Bench));
        DBBase.SetParameterValue((parameters[counter++]), SavePosition(CenterForward));
        DBBase.SetParameterValue((parameters[counter++]), SavePosition(LeftForward));
        DBBase.SetParameterValue((parameters[counter++]), SavePosition(LeftWing));
        DBBase.SetParameterValue((parameters[counter++]), SavePosition(RightWing));
        DBBase.SetParameterValue((parameters[counter++]), SavePosition(AttackingMid));
        DBBase.SetParameterValue((parameters[counter++]), SavePosition(CenterMid));
        DBBase.SetParameterValue((parameters[counter++]), SavePosition(DefenseMid));
        DBBase.SetParameterValue((parameters[counter++]), SavePosition(RightMid));
        DBBase.SetParameterValue((parameters[counter++]), SavePosition(LeftMid));
        DBBase.SetParameterValue((parameters[counter++]), SavePosition(CenterBack));
        DBBase.SetParameterValue((parameters[counter++]), SavePosition(RightForward));
        DBBase.SetParameterValue((parameters[counter++]), SavePosition(LeftWingBack));
        DBBase.SetParameterValue((parameters[counter++]), SavePosition(RightWingBack));
        DBBase.SetParameterValue((parameters[counter++]), SavePosition(RightBack));
        DBBase.SetParameterValue((parameters[counter++]), SavePosition(LeftBack));
        DBBase.SetParameterValue((parameters[counter++]), SaveGoalKeeper(Goalkeeper));
        DBBase.SetParameterValue((parameters[counter++]), FormationType.ID);
        DBBase.SetParameterValue((parameters[counter++]), Favorite ? 1 : 0);
        DBBase.SetParameterValue((parameters[counter++]), Name);
        dbcmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Serializes the Goalkeeper field as a JSON object with the kicker ID and the Vector2, or
    /// returns an empty string when no keeper is set.
    /// </summary>
    public string SaveGoalKeeper(KeyValuePair<Kicker, Vector2> goalKeeper)
    {
        if (Goalkeeper.Key != null)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(new KeyValuePair<int, Vector2>(Goalkeeper.Key.ID, Goalkeeper.Value), Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings
            {
                ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore
            });
        }
        return "";
    }

    /// <summary>
    /// Empty slots are dropped, so their Vector2 values are lost. Example: three CB slots with one
    /// empty save two entries, and Load restores a two-entry list.
    /// </summary>
    public string SavePosition(List<KeyValuePair<Kicker, Vector2>> position)
    {
        List<KeyValuePair<int, Vector2>> pair = new List<KeyValuePair<int, Vector2>>();

        foreach (var item in position)
        {
            if (item.Key != null)
                pair.Add(new KeyValuePair<int, Vector2>(item.Key.ID, item.Value));
        }

        return Newtonsoft.Json.JsonConvert.SerializeObject(pair, Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings
        {
            ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore
        });
    }

    /// <summary>
    /// Each stored ID is resolved through the game's kicker collection, and the entry is kept only
    /// if that kicker's current contract is with the current user's club. Kickers who have changed
    /// clubs silently vanish from the restored list.
    /// </summary>
    public List<KeyValuePair<Kicker, Vector2>> RestorePosition(string position)
    {
        var kickerIDsAndPositions = Newtonsoft.Json.JsonConvert.DeserializeObject<List<KeyValuePair<int, Vector2>>>(position);

        List<KeyValuePair<Kicker, Vector2>> kickers = new List<KeyValuePair<Kicker, Vector2>>();

        foreach (var item in kickerIDsAndPositions)
        {
            if (GameManager.Instance.Data.Kickers[item.Key].GetCurrentContract().CurrentClub == GameManager.Instance.GetClubOfCurrentUser())
                kickers.Add(new KeyValuePair<Kicker, Vector2>(GameManager.Instance.Data.Kickers[item.Key], item.Value));
        }

        return kickers;
    }

    /// <summary>
    /// Unlike RestorePosition, this applies no club check, so the stored keeper is restored
    /// whatever his current club.
    /// </summary>
    public KeyValuePair<Kicker, Vector2> RestoreGoalKeeperPosition(string position)
    {
        var goalKeeper = Newtonsoft.Json.JsonConvert.DeserializeObject<KeyValuePair<int, Vector2>>(position);

        return new KeyValuePair<Kicker, Vector2>(GameManager.Instance.Data.Kickers[goalKeeper.Key], goalKeeper.Value);
    }

    public int ID;
    public string Name;

    /// <summary>
    /// Each entry is a slot of one Kicker, or null when the slot is empty, and its Vector2. The
    /// bench list has no position enum value and takes part only in GetAllKicker, RemoveKicker,
    /// KickerPositionSwap, ClearBench, HasLineUpKickerOnBench, Copy, Load and Save.
    /// </summary>
    public List<KeyValuePair<Kicker, Vector2>> Bench = new List<KeyValuePair<Kicker, Vector2>>();
    public List<KeyValuePair<Kicker, Vector2>> CenterForward = new List<KeyValuePair<Kicker, Vector2>>();
    public List<KeyValuePair<Kicker, Vector2>> LeftForward = new List<KeyValuePair<Kicker, Vector2>>();
    public List<KeyValuePair<Kicker, Vector2>> LeftWing = new List<KeyValuePair<Kicker, Vector2>>();
    public List<KeyValuePair<Kicker, Vector2>> RightWing = new List<KeyValuePair<Kicker, Vector2>>();
    public List<KeyValuePair<Kicker, Vector2>> AttackingMid = new List<KeyValuePair<Kicker, Vector2>>();
    public List<KeyValuePair<Kicker, Vector2>> CenterMid = new List<KeyValuePair<Kicker, Vector2>>();
    public List<KeyValuePair<Kicker, Vector2>> DefenseMid = new List<KeyValuePair<Kicker, Vector2>>();
    public List<KeyValuePair<Kicker, Vector2>> RightMid = new List<KeyValuePair<Kicker, Vector2>>();
    public List<KeyValuePair<Kicker, Vector2>> LeftMid = new List<KeyValuePair<Kicker, Vector2>>();
    public List<KeyValuePair<Kicker, Vector2>> CenterBack = new List<KeyValuePair<Kicker, Vector2>>();
    public List<KeyValuePair<Kicker, Vector2>> RightForward = new List<KeyValuePair<Kicker, Vector2>>();
    public List<KeyValuePair<Kicker, Vector2>> LeftWingBack = new List<KeyValuePair<Kicker, Vector2>>();
    public List<KeyValuePair<Kicker, Vector2>> RightWingBack = new List<KeyValuePair<Kicker, Vector2>>();
    public List<KeyValuePair<Kicker, Vector2>> RightBack = new List<KeyValuePair<Kicker, Vector2>>();
    public List<KeyValuePair<Kicker, Vector2>> LeftBack = new List<KeyValuePair<Kicker, Vector2>>();

    /// <summary>
    /// A single pair rather than a list, so it is handled separately from PositionToList in every
    /// aggregate method.
    /// </summary>
    public KeyValuePair<Kicker, Vector2> Goalkeeper;

    public FormationID FormationType;

    public bool Favorite;

    /// <summary>
    /// Both dictionaries start empty and are filled by UpdateDictionaries; they go stale whenever a
    /// list field is reassigned.
    /// </summary>
    public Dictionary<Kicker.NewPositions, List<KeyValuePair<Kicker, Vector2>>> PositionToList = new Dictionary<Kicker.NewPositions, List<KeyValuePair<Kicker, Vector2>>>();
    public Dictionary<List<KeyValuePair<Kicker, Vector2>>, Kicker.NewPositions> ListToPosition = new Dictionary<List<KeyValuePair<Kicker, Vector2>>, Kicker.NewPositions>();

}
