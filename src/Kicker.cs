/*
 * Models one football player as a single mutable object: identity, attributes, main and side
 * positions, traits, weekly form history, contracts and the save-game row it maps to. Club
 * membership is not stored directly; CurrentClub, PreviousClub, Transfer and the lending checks
 * are all derived from the Contracts list, so the order and the expired/future flags of those
 * contracts drive much of the class. Side positions are picked at random from fixed neighbour
 * lists for the main position and kept to at most two. Load reads one DataRow and registers the
 * kicker with its club. Save writes the same fields back through positional command parameters, so
 * the two must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using MoonSharp.Interpreter;

using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Enums.Training;
using DorlaRen.Math;

/// <summary>
/// MoonSharpUserData exposes this class to MoonSharp Lua scripts, and MemberSerialization.OptOut
/// makes Newtonsoft serialize every public member unless it is explicitly excluded.
/// </summary>
[MoonSharpUserData]
[JsonObject(MemberSerialization.OptOut)]
public class Kicker : ISaveGame
{
    /// <summary>
    /// Kicker player position.
    /// </summary>
    public enum Positions
    {
        Goalkeeper,
        Defense,
        Midfield,
        Forward,
        /// <summary>
        /// None is the last value. NewPositionToPosition never produces it, and
        /// ClusterToClusterLocaKey returns an empty string for it.
        /// </summary>
        None
    }

    ///NEW POSITION RELATED STUFF:

    public enum NewPositions
    {
        /// <summary>
        /// Declaration order matters. GetCluster compares values with &lt;=, so defensive positions
        /// must stay at or before RB and midfield ones at or before RAM. The integer values are
        /// also what Save writes and what Load casts back, so reordering would change stored data.
        /// </summary>
        None,
        GK,
        LB,
        CB,
        RB,
        LWB,
        CDM,
        RWB,
        LM,
        CM,
        RM,
        LAM,
        CAM,
        RAM,
        LW,
        CF,
        RW
    }

    /// <summary>
    /// Main position of the kicker. The constructors and Load pass it through
    /// SoftPositionRemapping, so LWB, RWB, LAM and RAM are never stored here by them.
    /// </summary>
    public NewPositions newPosition;
    /// <summary>
    /// Persisted as an int by Save; Load sets it to None when the column is null.
    /// </summary>
    public NewPositions trainingPosition;
    /// <summary>
    /// Filled with a zero for every non-goalkeeper base position by SetupSidePositions when empty.
    /// </summary>
    public Dictionary<NewPositions, int> DaysPlayedPerSidePosition = new Dictionary<NewPositions, int>();
    public Dictionary<NewPositions, int> ResetCountPerSidePosition = new Dictionary<NewPositions, int>();
    /// <summary>
    /// Normally holds at most two entries. LearnNewMainPosition trims it, and GetSidePositions only
    /// reports the first two.
    /// </summary>
    public List<NewPositions> LearnedSidePositions = new List<NewPositions>();

    public bool hasAcademySeat;

    public bool hasMentoringSeat;

    /// <summary>
    /// Recomputed on every read. It yields null when the kicker has no current club or the club has
    /// no youth manager.
    /// </summary>
    public Kicker selectedMentor => CurrentClub?.GetYouthKickerManager()?.GetMentorOfKicker(this);

    /// <summary>
    /// Contracts are appended in order. Several lookups rely on the last entries being the most
    /// recent, so the list must not be reordered.
    /// </summary>
    List<KickerContract> Contracts = new List<KickerContract>();

    public Positions Position;

    public int ID;
    public Sprite FacePicture;
    public int Face;
    public string FirstName;
    public string LastName;
    public int Talent;
    public bool IsLegendary;
    public int Age;
    public decimal MarketWorth;

    public CalDate BirthDate;

    /// <summary>
    /// Backing field for Transfer. Its stored value is only visible while the kicker has a current
    /// club.
    /// </summary>
    private TransferOption transfer;
    public bool currentlyBuying;
    public bool Favorited;

    public bool UserTrainingOverride;
    public Country NativeCountry;
    public Ethnics Ethnos;

    public TransferOption Transfer
    {
        get
        {
            // A kicker without an active contract always reports Purchase, whatever value was last
            // assigned.
            if (this.CurrentClub == null)
            {
                return TransferOption.Purchase;
            }
            else
            {
                return transfer;
            }
        }

        set
        {
            transfer = value;
        }
    }

    public enum Ethnics
    {
        /// <summary>
        /// None marks an ethnicity that has not been assigned yet. SetRndEthnos only acts when the
        /// value is None.
        /// </summary>
        None,
        Caucasian,
        African,
        Asian
    }

    public enum FootPreference
    {
        Left,
        Right,
        Both
    }

    /// <summary>
    /// Builds a pool in which each ethnicity appears as many times as its weight for the area, so
    /// uniform picks from the pool are weighted. For example, CentralAmerica gives 3 Caucasian, 2
    /// African and 1 Asian entries, so a pick is Caucasian with probability 3/6. Unlisted areas
    /// fall back to equal weights.
    /// </summary>
    private List<Ethnics> WeightedEthnics(ScoutingArea.Area area)
    {
        int cauCount;
        int afrCount;
        int aseCount;
        switch (area)
        {
            case ScoutingArea.Area.CentralAmerica: cauCount = 3; afrCount = 2; aseCount = 1; break;
            case ScoutingArea.Area.NorthAmerica: cauCount = 5; afrCount = 1; aseCount = 3; break;
            case ScoutingArea.Area.SouthAmerica: cauCount = 2; afrCount = 5; aseCount = 1; break;

            case ScoutingArea.Area.CentralAfrica: cauCount = 1; afrCount = 9; aseCount = 2; break;
            case ScoutingArea.Area.NorthAfrica: cauCount = 4; afrCount = 8; aseCount = 1; break;
            case ScoutingArea.Area.EastAfrica: cauCount = 1; afrCount = 8; aseCount = 1; break;
            case ScoutingArea.Area.SouthAfrica: cauCount = 5; afrCount = 6; aseCount = 1; break;
            case ScoutingArea.Area.WestAfrica: cauCount = 2; afrCount = 8; aseCount = 1; break;

            case ScoutingArea.Area.Oceania: cauCount = 2; afrCount = 4; aseCount = 6; break;

            case ScoutingArea.Area.CentralAsia: cauCount = 1; afrCount = 1; aseCount = 10; break;
            case ScoutingArea.Area.EastAsia: cauCount = 2; afrCount = 1; aseCount = 10; break;
            case ScoutingArea.Area.SouthEastAsia: cauCount = 2; afrCount = 1; aseCount = 10; break;
            case ScoutingArea.Area.SouthAsia: cauCount = 3; afrCount = 2; aseCount = 10; break;
            case ScoutingArea.Area.WesternAsia: cauCount = 1; afrCount = 3; aseCount = 10; break;

            case ScoutingArea.Area.CentralEurope: cauCount = 10; afrCount = 3; aseCount = 2; break;
            case ScoutingArea.Area.NorthernEurope: cauCount = 10; afrCount = 2; aseCount = 2; break;
            case ScoutingArea.Area.EasternEurope: cauCount = 10; afrCount = 2; aseCount = 3; break;
            case ScoutingArea.Area.SouthernEurope: cauCount = 10; afrCount = 5; aseCount = 1; break;
            case ScoutingArea.Area.WesternEurope: cauCount = 10; afrCount = 5; aseCount = 2; break;
            default: cauCount = 1; afrCount = 1; aseCount = 1; break;
        }
        List<Ethnics> ethnosPool = new List<Ethnics>();
        ethnosPool.AddRange(Enumerable.Repeat(Ethnics.Caucasian, cauCount));
        ethnosPool.AddRange(Enumerable.Repeat(Ethnics.African, afrCount));
        ethnosPool.AddRange(Enumerable.Repeat(Ethnics.Asian, aseCount));
        return ethnosPool;
    }

    public void SetRndEthnos()
    {
        if (Ethnos == Ethnics.None)
        {
            // Face 1 is forced to Caucasian. Every other face value, including 0, takes the
            // weighted random pick.
            if (this.Face == 0)
            {
                Ethnos = GetRandomEthnos();
            }
            else if (this.Face == 1)
            {
                Ethnos = Ethnics.Caucasian;
            }
            else
            {
                Ethnos = GetRandomEthnos();
            }
        }
    }

    Ethnics GetRandomEthnos()
    {
        // Seeding with ID makes the pick repeatable: the same ID and native area always give the
        // same ethnicity. NativeCountry must be set before this runs.
        System.Random _rnd = new System.Random(ID);
        List<Ethnics> _weightedList = WeightedEthnics(NativeCountry.Area);
        return _weightedList[_rnd.Next(0, _weightedList.Count)];
    }

    // Stats+ Stuff
    Dictionary<TrainingEnums.KickerTraits, KickerTraitObject> traits = new Dictionary<TrainingEnums.KickerTraits, KickerTraitObject>(32);

    /// <summary>
    /// Traits are keyed by TraitID, so adding a trait whose ID is already present replaces the old
    /// one instead of duplicating it.
    /// </summary>
    public void AddTrait(KickerTraitObject trait)
    {
        traits[trait.TraitID] = trait;
    }

    public int Strength
    {
        get
        {
            return strength;
        }
        set
        {
            // Only the upper bound is enforced; 150 is stored as 100, while negative values are
            // kept as they are.
            strength = value > 100 ? 100 : value;
        }
    }

    /// <summary>
    /// Computed by KickerAttributesConfig on every read. The setter is empty, so any assignment,
    /// including one from deserialization, has no effect.
    /// </summary>
    public float ActualStrength { get { return KickerAttributesConfig.CalculateActualStrength(this); } private set { } }

    /// <summary>
    /// Neither Stamina nor Freshness is clamped here. Both feed Form.
    /// </summary>
    public int Stamina { get; set; }

    public int Freshness { get; set; }

    public int Motivation
    {
        get
        {
            // Reads are capped at EffectiveMotivationLimit even when the stored value is higher,
            // because the setter only caps at MotivationBoundaries[1]. Neither bound applies from
            // below, so a -1 default stays -1.
            return Mathf.Min(_motivation, GameDesignData.KickerAttributes.Config.EffectiveMotivationLimit);
        }
        set
        {
            _motivation = Mathf.Min(value, GameDesignData.KickerAttributes.Config.MotivationBoundaries[1]);
        }
    }

    public int Form
    {
        get
        {
            // Uses integer division. Stamina 100 and Freshness 100 give 200 / 10 - 10 = 10; 50 and
            // 50 give 0; 45 and 0 give 4 - 10 = -6.
            return ((Stamina + Freshness) / 10) - 10;
        }
    }

    /// <summary>
    /// A live view over the trait dictionary's values. It reflects later AddTrait calls and is not
    /// a snapshot.
    /// </summary>
    public IReadOnlyCollection<KickerTraitObject> Traits { get { return traits.Values; } }

    public FootPreference? Foot { get; set; }

    /// <summary>
    /// Derived only from Injury being non-null; there is no separate flag to keep in sync.
    /// </summary>
    public bool Injured { get { return Injury != null; } }

    public Injury Injury { get; set; }

    /// <summary>
    /// The private setter is used by Load; other code changes the number through SetSquadNumber.
    /// </summary>
    public int SquadNumber { get { return _squadNumber; } private set { _squadNumber = value; } }

    public Club CurrentClub
    {
        get
        {
            // Follows GetCurrentContract, so it is null when no contract is both unexpired and not
            // a future contract.
            return GetCurrentContract()?.CurrentClub ?? null;
        }
    }

    public Club PreviousClub
    {
        get
        {
            // Uses GetPreviousContract, which skips loan contracts. It can therefore differ from
            // GetPreviousClub, which just takes the second-to-last contract.
            return GetPreviousContract()?.CurrentClub ?? null;
        }
    }

    /// <summary>
    /// Returns the list itself, not a copy. It is null until a contract is added or a club is
    /// recorded.
    /// </summary>
    public List<int> GetKickerClubHistory() { return ClubHistory; }
    public void AddClubToKickerHistory(int clubID)
    {
        if (ClubHistory == null)
        {
            ClubHistory = new List<int>();
        }
        // A linear scan keeps each club ID in the history only once, in first-seen order.
        for (int i = 0, count = ClubHistory.Count; i < count; i++)
        {
            if (ClubHistory[i] == clubID)
            {
                // club exists already, no need to add again
                return;
            }
        }
        ClubHistory.Add(clubID);
    }

    public bool HasContract
    {
        get
        {
            return this.GetCurrentContract() != null;
        }
    }

    /// <summary>
    /// Produces "number. first last (ID)". SquadNumber is 0 when none was loaded or assigned.
    /// </summary>
    public override string ToString()
    { return string.Format("{0}. {1} {2} ({3})", SquadNumber, FirstName, LastName, ID); }

    public Positions ConvertPositionFromString(string position)
    {
        // Matches the exact, case-sensitive enum name. Any string that matches no name, including
        // null, yields Defense rather than an error.
        foreach (Positions kicker in Enum.GetValues(typeof(Positions)))
        {
            if (position == Enum.GetName(typeof(Positions), kicker))
            {
                return kicker;
            }
        }
        return Positions.Defense;
    }
    public NewPositions ConvertNewPositionFromString(string position)
    {
        NewPositions newPosition = NewPositions.None;

        // A match on the name "None" is treated the same as no match, so both cases throw.
        foreach (NewPositions kicker in Enum.GetValues(typeof(NewPositions)))
        {
            if (position == Enum.GetName(typeof(NewPositions), kicker))
            {
                newPosition = kicker;
                break;
            }
        }
        if (newPosition == NewPositions.None)
        {
            throw new Exception("Position " + position + " not implemented.");
        }

        return newPosition;
    }

    /// <summary>
    /// Takes NewPosition and translates it into a Position.
    /// Useful for when backwards compatibility is required and no breaking changes to current code is an option.
    /// </summary>
    /// <param name="newPos">NewPosition to be translated.</param>
    /// <returns></returns>
    public static Positions NewPositionToPosition(NewPositions newPos)
    {
        Positions pos = Positions.Midfield;
        // GK maps to Goalkeeper, the back three to Defense and the wing forwards and CF to
        // Forward. Every midfield variant, including wing-backs, becomes Midfield. A value outside
        // the enum keeps the Midfield default, while None throws.
        switch (newPos)
        {
            case NewPositions.GK: { pos = Positions.Goalkeeper; break; }
            case NewPositions.LB:
            case NewPositions.CB:
            case NewPositions.RB: { pos = Positions.Defense; break; }
            case NewPositions.LW:
            case NewPositions.CF:
            case NewPositions.RW: { pos = Positions.Forward; break; }
            case NewPositions.LWB:
            case NewPositions.CDM:
            case NewPositions.RWB:
            case NewPositions.LM:
            case NewPositions.CM:
            case NewPositions.RM:
            case NewPositions.LAM:
            case NewPositions.CAM:
            case NewPositions.RAM:{pos = Positions.Midfield;break;}
            case NewPositions.None:
                {
                    throw new Exception("Kicker Position None, data not correct.");
                }
        }

        return pos;
    }

    public bool TryGetSquadType(out Club.SquadType squadType, Club specificClub = null)
    {
        // With neither a given club nor a current club there is nothing to search, so the method
        // fails immediately with squad type -1.
        if (specificClub == null && CurrentClub == null)
        {
            squadType = (Club.SquadType)(-1);
            return false;
        }

        Club inClub;
        if (specificClub != null)
        {
            inClub = specificClub;
        }
        else
        {
            inClub = this.CurrentClub;
        }

        // Squads are checked from Professional down to GYouth, and the first one containing this
        // kicker wins. A kicker listed in two squads is reported under the higher one.
        if (inClub.Kickers.Contains(this))
        {
            squadType = Club.SquadType.Professional;
        }
        else if (inClub.U23Kickers.Contains(this))
        {
            squadType = Club.SquadType.U23;
        }
        else if (inClub.YouthKickersA.Contains(this))
        {
            squadType = Club.SquadType.AYouth;
        }
        else if (inClub.YouthKickersB.Contains(this))
        {
            squadType = Club.SquadType.BYouth;
        }
        else if (inClub.YouthKickersC.Contains(this))
        {
            squadType = Club.SquadType.CYouth;
        }
        else if (inClub.YouthKickersD.Contains(this))
        {
            squadType = Club.SquadType.DYouth;
        }
        else if (inClub.YouthKickersE.Contains(this))
        {
            squadType = Club.SquadType.EYouth;
        }
        else if (inClub.YouthKickersF.Contains(this))
        {
            squadType = Club.SquadType.FYouth;
        }
        else if (inClub.YouthKickersG.Contains(this))
        {
            squadType = Club.SquadType.GYouth;
        }
        else
        {
            squadType = (Club.SquadType)(-1);
        }

        // Not being found is an error only when searching the current club. For an explicitly
        // given club the method still returns true with squad type -1, which is why callers such
        // as GetSquadIDIn also check for a non-negative value.
        if (specificClub == null && (int)squadType < 0)
        {
            Debug.LogError($"Something is not right here. {GetFullFormattedName(true)} from {inClub} is not in a squad. " +
              $"It should be impossible for a kicker to be in a Club, but not in a Squad. Where is he?");
            return false;
        }

        return true;
    }

    /// <summary>
    /// The ID of club's squad that holds this kicker, or null when club is null or he is in none of
    /// its squads.
    /// </summary>
    public int? GetSquadIDIn(Club club)
    {
        // Squads is indexed by squad type, so the -1 case must be filtered out before the lookup.
        // For example, a kicker in the U23 list of club gets club.Squads[U23].ID.
        return club != null && TryGetSquadType(out Club.SquadType squadType, club) && (int)squadType >= 0 ? club.Squads[squadType].ID : (int?)null;
    }

    /// <summary>
    /// Returns true if the current player is lent to another club.
    /// Must be in a loaned squad - at the time of checking - and only in that squad outside of their regular squad.
    /// </summary>
    public bool IsCurrentlyLent()
    {
        if (Contracts.Count > 1)
        {
            // Lending is detected purely by having more than one active contract, meaning neither
            // expired nor future. A parent-club contract plus a running loan contract counts as 2,
            // so the kicker is lent. A single contract or only one active contract gives false.
            return Contracts.Count(x => !x.IsExpired && !x.IsFutureContract) > 1;
        }

        return false;
    }

    /// <summary>
    /// Returns true if the current player is lent to another club.
    /// Must be in a loaned squad - at the time of checking - and only in that squad outside of their regular squad.
    /// </summary>
    /// <param name="lentFrom">The club that the player is currently lent from.</param>
    public bool IsCurrentlyLent(out Club lentFrom)
    {
        if (IsCurrentlyLent())
        {
            // The first active contract in list order is taken as the lending club's contract.
            // This assumes the parent contract was added before the loan contract.
            KickerContract lentContract = Contracts.FirstOrDefault(x => !x.IsExpired && !x.IsFutureContract);
            lentFrom = (lentContract != null) ? lentContract.CurrentClub : null;
            return true;
        }
        else
        {
            lentFrom = null;
            return false;
        }
    }

    /// <summary>
    /// Returns true if the current user team is lent the player out.
    /// Must be in a loaned squad - at the time of checking - and only in that squad outside of their regular squad.
    /// </summary>
    /// <param name="userLentToOtherClub">Whether the user's club is lending the player out to another team.</param>
    public bool IsCurrentlyLent(out bool userLentToOtherClub)
    {
        Club lentFrom;
        if (IsCurrentlyLent(out lentFrom))
        {
            // The flag is set only when the lending club is the user's club.
            if (lentFrom == GameManager.Instance.GetClubOfCurrentUser())
            {
                //currently lent to another club by the user club
                userLentToOtherClub = true;
                return true;
            }
        }
        userLentToOtherClub = false;
        // Reached when the kicker is not lent at all, giving false, or when some other club lent
        // him, giving true with userLentToOtherClub false.
        return IsCurrentlyLent();
    }

    public Club GetPreviousClub()
    {
        if (Contracts.Count > 1)
        {
            // Takes the second-to-last contract regardless of its expiry state or transfer option.
            return Contracts[Contracts.Count - 2].CurrentClub;
        }
        return null;
    }

    public class KickerComparer : IEqualityComparer<Kicker>
    {
        public bool Equals(Kicker a, Kicker b)
        {
            // Kickers are equal when their IDs match; no other field is compared. Passing null for
            // either argument throws a NullReferenceException.
            return a.ID == b.ID;
        }
        public int GetHashCode(Kicker obj)
        {
            // A single FNV-style step: the ID's hash is XORed into the offset basis and multiplied
            // by the prime. unchecked lets the multiplication wrap instead of throwing on
            // overflow.
            return unchecked((FNVConstants.OffsetBasis ^ obj.ID.GetHashCode()) * FNVConstants.Prime);
        }
    }

    public class NewPositionsEqualityComparer : IEqualityComparer<NewPositions>
    {
        public bool Equals(NewPositions a, NewPositions b)
        {
            return a == b;
        }

        public int GetHashCode(NewPositions obj)
        {
            // The same single FNV-style step as KickerComparer, applied to the enum value's own
            // hash.
            return unchecked((FNVConstants.OffsetBasis ^ obj.GetHashCode()) * FNVConstants.Prime);
        }
    }

    public enum TransferOption
    {
        /// <summary>
        /// Only Purchase is forced by the Transfer getter, for kickers without a club. The other
        /// options are whatever was stored from a constructor, Load or an assignment.
        /// </summary>
        None,
        Purchase,
        Loan,
        LoanWithPossiblePurchase,
        ExtendContract,
        ConvertToLicenseKicker
    }

    /// <summary>
    /// Returns the NewPositions that can be played for a Position. 
    /// </summary>
    /// <param name="cluster">The position to get the NewPositions for.</param>
    /// <returns>The NewPositions that can be played for the designated position.</returns>
    public static List<NewPositions> ClusterToNewPositions(Positions cluster)
    {
        List<NewPositions> posList = new List<NewPositions>();

        // Only the base positions are listed. Wing-backs and the wide attacking midfield slots are
        // never returned, and None or any other value gives an empty list.
        switch (cluster)
        {
            case Positions.Goalkeeper:
                posList.Add(NewPositions.GK);
                break;
            case Positions.Defense:
                posList.Add(NewPositions.CB);
                posList.Add(NewPositions.LB);
                posList.Add(NewPositions.RB);
                break;
            case Positions.Midfield:
                posList.Add(NewPositions.LM);
                posList.Add(NewPositions.RM);
                posList.Add(NewPositions.CDM);
                posList.Add(NewPositions.CM);
                posList.Add(NewPositions.CAM);
                break;
            case Positions.Forward:
                posList.Add(NewPositions.LW);
                posList.Add(NewPositions.CF);
                posList.Add(NewPositions.RW);
                break;

        }

        return posList;
    }

    public static string NewPositionToNewPositionLocaKey(NewPositions newPos)
    {
        // Every position has its own key. None, and any value not listed, falls back to
        // "AllPositions".
        switch (newPos)
        {
            case NewPositions.None: return "AllPositions";
            case NewPositions.GK: return "Goalkeeper";
            case NewPositions.LB: return "LeftDefender";
            case NewPositions.CB: return "CentralDefender";
            case NewPositions.RB: return "RightDefender";
            case NewPositions.LWB: return "LeftWingDefender";
            case NewPositions.CDM: return "CentralDefensiveMidfielder";
            case NewPositions.RWB: return "RightWingDefender";
            case NewPositions.LM: return "LeftMidfielder";
            case NewPositions.CM: return "CentralMidfielder";
            case NewPositions.RM: return "RightMidfielder";
            case NewPositions.LAM: return "LeftWideMidfielder";
            case NewPositions.CAM: return "CentralAttackingMidfielder";
            case NewPositions.RAM: return "RightWideMidfielder";
            case NewPositions.LW: return "LeftForward";
            case NewPositions.CF: return "CentralForward";
            case NewPositions.RW: return "RightForward";
        }

        return "AllPositions";
    }

    public static string ClusterToClusterLocaKey(Positions cluster)
    {
        // None and any unlisted value fall through to an empty string.
        switch (cluster)
        {
            case Positions.Goalkeeper: return "Goalkeeper";
            case Positions.Defense: return "Defense";
            case Positions.Midfield: return "Midfield";
            case Positions.Forward: return "Forward";
        }
        return "";
    }

    public static Country GetKickerCountry(Country clubCountry, int nonEuropeChance, int europeChance)
    {
        Dictionary<int, Country> countries = GameManager.Instance.Data.Countries;

        // Picks a uniformly random ID from the list. An ID missing from the loaded countries falls
        // back to the club's own country instead of failing.
        Country GetRandomCountryFromList(List<int> ids)
        {
            int randIndex = UnityEngine.Random.Range(0, ids.Count);
            if (countries.ContainsKey(ids[randIndex]))
            {
                return countries[ids[randIndex]];
            }
            else
            {
                return clubCountry;
            }
        }

        // Unity's integer Range excludes the maximum, so the roll is 0..100 inclusive. The two
        // chances act as cumulative thresholds: with nonEuropeChance 20 and europeChance 50, rolls
        // 0-20 pick a non-European country, 21-50 a European one, and 51-100 keep the club's
        // country.
        int chanceForCountry = UnityEngine.Random.Range(0, 101);

        if (chanceForCountry <= nonEuropeChance)
        {
            return GetRandomCountryFromList(GameDesignData.CountryRegions.GetNonEuropeanCountries());
        }
        else if (chanceForCountry > nonEuropeChance && chanceForCountry <= europeChance)
        {
            return GetRandomCountryFromList(GameDesignData.CountryRegions.GetEuropeanCountries());
        }
        else
        {
            return clubCountry;
        }
    }

    public static Positions GetCluster(NewPositions newPos)
    {
        // Relies on NewPositions declaration order: values up to RB count as Defense, values up to
        // RAM as Midfield, and everything after as Forward. None, which comes before GK, also
        // lands in the Defense branch.
        if (newPos == NewPositions.GK)
        {
            return Positions.Goalkeeper;
        }
        else if (newPos <= NewPositions.RB)
        {
            return Positions.Defense;
        }
        else if (newPos <= NewPositions.RAM)
        {
            return Positions.Midfield;
        }
        else
        {
            return Positions.Forward;
        }
    }

    public string GetFullFormattedName(bool firstThenLast = false)
    {
        // Defaults to "Last, First"; passing true gives "First Last".
        return firstThenLast ? FirstName + " " + LastName : LastName + ", " + FirstName;
    }

    public string GetLiveTickerData()
    {
        // Produces "LastName (number, position)", with the position localized through the Tokens
        // category.
        return LastName + " (" + SquadNumber + ", " + SettingsService.GetLocalizedText(newPosition.GetLocalizationKey(), LocalizationManager.Category.Tokens) + ")";
    }

    #region Negotiation Stuff
    /// <summary>
    /// Days still to wait in a negotiation. It is written by the setters below and by Load, and
    /// persisted by Save.
    /// </summary>
    private int negotiationWaitingDays;

    public int NegotiationWaitingDays
    {
        get
        {
            return negotiationWaitingDays;
        }

        private set
        {
            negotiationWaitingDays = value;
        }
    }

    /// <summary>
    /// Not written by Save or Load, so it only lasts for the running session.
    /// </summary>
    public decimal TempTransferSum { get; set; }

    /// <summary>
    /// Sets waiting days in Days.
    /// </summary>
    /// <param name="value">Value to set Days.</param>
    public void SetWaitingDays(int value)
    {
        NegotiationWaitingDays = value;
    }

    public void SetWaitingDaysToTransferWindow()
    {
        // Sets the wait to the number of days from today until the transfer period's end day.
        NegotiationWaitingDays = CalDate.GetDayDifference(GameManager.Instance.Calendar.GetCurrentDate(), GameManager.Instance.TransferSys.TransferPeriodEndDay);  
    }

    public void SetRandomWaitingDays()
    {
        // Unity's integer Range excludes the maximum, so the result is 10 to 29 days.
        NegotiationWaitingDays = UnityEngine.Random.Range(10, 30);
    }
    #endregion

    #region Skills
    public bool HasFlaw(int skillID)
    {
        // A kicker without skills logs an error and reports no flaw; HasMerit below behaves the
        // same way for merits.
        if (Skills != null)
        {
            return Skills.HasFlaw(skillID);
        }
        else
        {
            Debug.LogError("Error: Kicker skills are empty for kicker: " + this.FirstName + " " + this.LastName);
            return false;
        }
    }

    public bool HasMerit(int skillID)
    {
        if (Skills != null)
        {
            return Skills.HasMerit(skillID);
        }
        else
        {
            Debug.LogError("Error: Kicker skills are empty for kicker: " + this.FirstName + " " + this.LastName);
            return false;
        }
    }

    /// <summary>
    /// May be null. HasFlaw and HasMerit guard against that; other users of this field must too.
    /// </summary>
    public KickerSkills Skills;
    #endregion Skills

    /// <summary>
    /// Training and the fields below are plain state. Only strength and _motivation are guarded,
    /// through their properties above.
    /// </summary>
    public int Training;
    public int YouthTraining;
    private int strength;
    /// <summary>
    /// Can hold values above the effective limit, because Motivation reads back a lower cap than it
    /// stores.
    /// </summary>
    private int _motivation;
    public bool SpecialTraining;
    public int FanReputationSOID;
    public int injuryPronenessSOID;

    /// <summary>
    /// A rolling window of at most 52 weekly values, with the oldest at the front. Every
    /// constructor creates it.
    /// </summary>
    private Queue<int> _weeklyFormAverage;
    public bool InBuildUp;
    public bool Invalid;
    public TrainingInfluences.Type KickerStatus;
    /// <summary>
    /// Backing field for SquadNumber.
    /// </summary>
    private int _squadNumber;

    /// <summary>
    /// Club IDs without duplicates, created lazily by AddClubToKickerHistory and the
    /// contract-adding methods.
    /// </summary>
    private List<int> ClubHistory;

    /// <summary>
    /// Created by the default constructor, or lazily when a contract is added.
    /// </summary>
    public KickerStatistics Statistics;
    public MatchKickerCache MatchKicker;

    public bool TryGetTrait(TrainingEnums.KickerTraits traitID, out KickerTraitObject trait)
    {
        // Delegates to GetTrait, which returns null for a missing ID, so the bool simply mirrors
        // that null check.
        trait = GetTrait(traitID);
        return trait != null;
    }

    /// <summary>
    /// Returns the KickerTrait with the matching ID.
    /// </summary>
    /// <param name="traitID">KickerTraits Enum for the trait to get.</param>
    /// <returns>the Kicker Trait of the Kicker.</returns>
    public KickerTraitObject GetTrait(TrainingEnums.KickerTraits traitID)
    {
        KickerTraitObject output;
        if (traits.TryGetValue(traitID, out output))
            return output;
        else
            return null;
    }

    /// <summary>
    /// Returns true if the kicker has the KickerTrait of the given ID.
    /// </summary>
    /// <param name="traitID">KickerTraits Enum for the trait to check.</param>
    /// <returns>Whether the Kicker has the KickerTrait or not.</returns>
    public bool HasTrait(TrainingEnums.KickerTraits traitID)
    {
        return traits.ContainsKey(traitID);
    }

    /// <summary>
    /// Returns true if a kicker has a certain trait and it is a positive/negative trait.
    /// </summary>
    /// <param name="trait">KickerTraits Enum for the trait to check.</param>
    /// <param name="goodTrait">The trait should be goodTrait.</param>
    /// <returns>Whether the trait is validly present or not.</returns>
    public bool HasTrait(TrainingEnums.KickerTraits trait, bool goodTrait)
    {
        // The key must match and the trait's good/bad flag must equal goodTrait. A present trait
        // of the opposite kind gives false.
        foreach (KickerTraitObject t in Traits)
        {
            if (t.TraitID == trait && t.IsGoodTrait == goodTrait)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Sets the Kicker's weekly form average.
    /// </summary>
    /// <param name="formAverage">The new formAverage to be set.</param>
    public void SetWeeklyFormAverage(int formAverage)
    {
        // Throws rather than creating the queue; ResetWeeklyFormAverage is the method that can
        // create it.
        if (_weeklyFormAverage == null)
        {
            throw new Exception("Weekly Form Average Queue not initialized.");
        }

        // Keeps the window at 52 weeks. Once full, each new value pushes out the oldest one, so
        // after 60 calls only the last 52 remain.
        if (_weeklyFormAverage.Count >= 52)
        {
            _weeklyFormAverage.Dequeue();
        }
        _weeklyFormAverage.Enqueue(formAverage);
    }

    /// <summary>
    /// Resets the kicker's form average queue.
    /// </summary>
    public void ResetWeeklyFormAverage()
    {
        if (_weeklyFormAverage == null)
        {
            _weeklyFormAverage = new Queue<int>();
        }
        else
        {
            _weeklyFormAverage.Clear();
        }
    }

    /// <summary>
    /// Get the kicker's average form of the last 52 weeks.
    /// </summary>
    /// <returns></returns>
    public int GetFormAverageOf52Weeks()
    {
        int average = 0;
        // The queue must not be null here.
        foreach (int formAverage in _weeklyFormAverage)
        {
            average += formAverage;
        }

        if (_weeklyFormAverage.Count > 0)
        {
            // Integer division truncates: values 3, 4 and 6 give 13 / 3 = 4. An empty queue
            // returns 0 rather than dividing by zero.
            average /= _weeklyFormAverage.Count;
        }

        return average;
    }

    public bool HasKickerParticipatedInLastOfficialMatch()
    {
        Club enemy = null;

        // Without a club there is no match to inspect.
        if (CurrentClub == null)
        {
            return false;
        }

        //Need to also manually check the last match once its played.
        if (CurrentClub.CurrentLeague.GetLastMatchDayCount() != CurrentClub.CurrentLeague.GetCurrentMatchDayCount())
        {
            // Only checked when the league's last and current match-day counts differ.
            enemy = CurrentClub.CurrentLeague.GetLastEnemy(CurrentClub);

            if (enemy != null)
            {
                //if you didnt play the game but ur opponent did, the pairing must be mirrored.
                MatchData match = CurrentClub.CurrentLeague.GetMatchDayResultOfPairing(new KeyValuePair<Club, Club>(enemy, CurrentClub));
                // A match counts only when this kicker appears among the cached kickers of the
                // team at the user-club index and has more than zero played time.
                if (match != null)
                {
                    foreach (MatchKickerCache cachedKicker in match.MatchTeams[match.GetUserClubIndex()].MatchKickers.Values)
                    {
                        if (cachedKicker.Kicker == this && cachedKicker.playedTime > 0)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        // Repeats the league check for the AM cup and then for the national cup. The first
        // competition that finds an appearance returns true.
        if (CurrentClub.CurrentAMCup != null)
        {
            if (CurrentClub.CurrentAMCup.GetLastMatchDayCount() != CurrentClub.CurrentAMCup.GetCurrentMatchDayCount())
            {
                enemy = CurrentClub.CurrentAMCup.GetLastEnemy(CurrentClub);
                // Unlike the league branch, this call is not guarded by a null check on enemy.
                MatchData match = CurrentClub.CurrentAMCup.GetMatchDayResultOfPairing(new KeyValuePair<Club, Club>(enemy, CurrentClub));
                if (match != null)
                {
                    foreach (MatchKickerCache cachedKicker in match.MatchTeams[match.GetUserClubIndex()].MatchKickers.Values)
                    {
                        if (cachedKicker.Kicker == this && cachedKicker.playedTime > 0)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        if (CurrentClub.CurrentNatCup != null)
        {
            if (CurrentClub.CurrentNatCup.GetLastMatchDayCount() != CurrentClub.CurrentNatCup.GetCurrentMatchDayCount())
            {
                enemy = CurrentClub.CurrentNatCup.GetLastEnemy(CurrentClub);
                MatchData match = CurrentClub.CurrentNatCup.GetMatchDayResultOfPairing(new KeyValuePair<Club, Club>(enemy, CurrentClub));
                if (match != null)
                {
                    foreach (MatchKickerCache cachedKicker in match.MatchTeams[match.GetUserClubIndex()].MatchKickers.Values)
                    {
                        if (cachedKicker.Kicker == this && cachedKicker.playedTime > 0)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    public void ChangeKickerSquadNumber(string number)
    {
        int squadNum;
        // A non-numeric string leaves squadNum at 0, which is then assigned like any other number.
        Int32.TryParse(number, out squadNum);

        // CurrentClub must be non-null here. If another kicker holds the wanted number the two
        // numbers are swapped: this kicker has 7 and wants 10, held by X, so X gets 7 and this one
        // gets 10.
        if (CurrentClub.SquadNumbers.IsSquadNumberTaken(squadNum))
        {
            Kicker kickerWithSquadNumber = CurrentClub.SquadNumbers.GetKickerBySquadNumber(squadNum);
            if (kickerWithSquadNumber != null)
            {
                kickerWithSquadNumber.SetSquadNumber(this.SquadNumber);
                this.SetSquadNumber(squadNum);
            }
            else
            {
                this.SetSquadNumber(squadNum);
            }
        }
        else
        {
            this.SetSquadNumber(squadNum);
        }
    }

    // new Positions
    private List<NewPositions> possiblePosLB = new List<NewPositions>() { NewPositions.CB, NewPositions.RB, NewPositions.LM };
    /// <summary>
    /// Each possiblePos list holds the side positions a kicker with that main position may learn;
    /// for example, main CB allows CDM, LB or RB. GK, None and the remapped LWB, RWB, LAM and RAM
    /// have no list.
    /// </summary>
    private List<NewPositions> possiblePosCB = new List<NewPositions>() { NewPositions.CDM, NewPositions.LB, NewPositions.RB };
    private List<NewPositions> possiblePosRB = new List<NewPositions>() { NewPositions.CB, NewPositions.LB, NewPositions.RM };
    private List<NewPositions> possiblePosLM = new List<NewPositions>() { NewPositions.LB, NewPositions.LW, NewPositions.RM, NewPositions.CDM, NewPositions.CM };
    private List<NewPositions> possiblePosRM = new List<NewPositions>() { NewPositions.RB, NewPositions.RW, NewPositions.LM, NewPositions.CDM, NewPositions.CM };
    private List<NewPositions> possiblePosCDM = new List<NewPositions>() { NewPositions.CB, NewPositions.CM, NewPositions.LM, NewPositions.RM };
    private List<NewPositions> possiblePosCM = new List<NewPositions>() { NewPositions.CDM, NewPositions.CAM, NewPositions.LM, NewPositions.RM };
    private List<NewPositions> possiblePosCAM = new List<NewPositions>() { NewPositions.CF, NewPositions.CM, NewPositions.RW, NewPositions.LW };
    private List<NewPositions> possiblePosLW = new List<NewPositions>() { NewPositions.LM, NewPositions.CF, NewPositions.RW, NewPositions.CAM };
    private List<NewPositions> possiblePosRW = new List<NewPositions>() { NewPositions.RM, NewPositions.CF, NewPositions.LW, NewPositions.CAM };
    private List<NewPositions> possiblePosCF = new List<NewPositions>() { NewPositions.CAM, NewPositions.LW, NewPositions.RW };

    private void SetupSidePositions()
    {
        // Only fills a dictionary that is still empty, so entries from an earlier setup are left
        // alone. The key set is the 11 base outfield positions (3 defense, 3 forward, 5 midfield)
        // each at zero; GK and the remapped positions get no entry.
        if (DaysPlayedPerSidePosition.Count <= 0 || ResetCountPerSidePosition.Count <= 0)
        {
            List<NewPositions> _newPositions = new List<NewPositions>();
            _newPositions.AddRange(ClusterToNewPositions(Positions.Defense));
            _newPositions.AddRange(ClusterToNewPositions(Positions.Forward));
            _newPositions.AddRange(ClusterToNewPositions(Positions.Midfield));

            if (DaysPlayedPerSidePosition.Count <= 0)
            {
                foreach (NewPositions pos in _newPositions) DaysPlayedPerSidePosition.Add(pos, 0);
            }
            if (ResetCountPerSidePosition.Count <= 0)
            {
                foreach (NewPositions pos in _newPositions) ResetCountPerSidePosition.Add(pos, 0);
            }
        }
    }

    public void GenerateInitialSidePositions(List<int> sidePositionsCountProps)
    {
        // Goalkeepers never get side positions. Everyone else draws a count from the probability
        // list.
        int sidePosCount = (newPosition == NewPositions.GK ? 0 : (sidePositionsCountProps.GetIntFromPropabilities()));
        // An out-of-range count is only logged, and the loop below still runs that many times.
        if (sidePosCount > 2 || sidePosCount < 0)
        {
            Debug.LogError("WARNING! " + this.GetFullFormattedName() + " got generated with more than 2 side positions!");
        }
        for (int i = 0; i < sidePosCount; i++)
        {
            // AddSidePosition can pick a position already learned and then adds nothing, so the
            // final count can be lower than the drawn sidePosCount.
            AddSidePosition();
        }
    }

    public void LearnNewMainPosition(NewPositions newMain, NewPositions oldMain)
    {
        // Random entries are dropped until fewer than two remain, leaving room for the old main
        // position.
        while (LearnedSidePositions.Count >= 2)
        {
            LearnedSidePositions.Remove(LearnedSidePositions[UnityEngine.Random.Range(0, LearnedSidePositions.Count)]);
        }
        // The old main position becomes a side position; together with the trimming above this
        // keeps the list at two or fewer entries.
        LearnedSidePositions.Add(oldMain);
        newPosition = newMain;
    }

    public void LearnNewSidePosition()
    {
        // Goalkeepers have no side-position lists, so nothing is learned.
        if (newPosition == NewPositions.GK)
        {
            return;
        }
        // With a free slot one random suitable position is tried; a duplicate pick adds nothing.
        if (LearnedSidePositions.Count < 2)
        {
            AddSidePosition();
            return;
        }
        // Iterates over a copy because entries are removed inside the loop. Each entry unsuitable
        // for the current main position, for example after a main-position change, is replaced by
        // a fresh random pick.
        foreach (NewPositions pos in LearnedSidePositions.ToList())
        {
            if (!IsSuitableSidePosition(pos))
            {
                LearnedSidePositions.Remove(pos);
                AddSidePosition();
            }
        }
    }

    public bool IsSuitableSidePosition(NewPositions sidePos)
    {
        // Checks membership in the neighbour list of the current main position.
        switch (newPosition)
        {
            case NewPositions.LB:
                if (possiblePosLB.Contains(sidePos))
                {
                    return true;
                }
                else
                    return false;
            case NewPositions.CB:
                if (possiblePosCB.Contains(sidePos))
                {
                    return true;
                }
                else
                    return false;
            case NewPositions.RB:
                if (possiblePosRB.Contains(sidePos))
                {
                    return true;
                }
                else
                    return false;
            case NewPositions.LM:
                if (possiblePosLM.Contains(sidePos))
                {
                    return true;
                }
                else
                    return false;
            case NewPositions.RM:
                if (possiblePosRM.Contains(sidePos))
                {
                    return true;
                }
                else
                    return false;
            case NewPositions.CDM:
                if (possiblePosCDM.Contains(sidePos))
                {
                    return true;
                }
                else
                    return false;
            case NewPositions.CM:
                if (possiblePosCM.Contains(sidePos))
                {
                    return true;
                }
                else
                    return false;
            case NewPositions.CAM:
                if (possiblePosCAM.Contains(sidePos))
                {
                    return true;
                }
                else
                    return false;
            case NewPositions.LW:
                if (possiblePosLW.Contains(sidePos))
                {
                    return true;
                }
                else
                    return false;
            case NewPositions.RW:
                if (possiblePosRW.Contains(sidePos))
                {
                    return true;
                }
                else
                    return false;
            case NewPositions.CF:
                if (possiblePosCF.Contains(sidePos))
                {
                    return true;
                }
                else
                    return false;
            // GK, None and any position without a neighbour list end up here and are reported as
            // unsuitable.
            default:
                Debug.LogError("THIS SHOULDNT HAPPEN, maybe you are trying to add a sideposition to the goalkeeper or a depricated position " + this.newPosition.ToString());
                return false;
        }
    }

    public void AddSidePosition()
    {
        // Picks one random neighbour of the current main position.
        switch (this.newPosition)
        {
            case NewPositions.LB:
                {
                    NewPositions pos = GetRdmSP(possiblePosLB);
                    // A duplicate pick is skipped, not retried, so a call can leave the list
                    // unchanged.
                    if (!LearnedSidePositions.Contains(pos)) LearnedSidePositions.Add(pos);
                }
                break;
            case NewPositions.CB:
                {
                    NewPositions pos = GetRdmSP(possiblePosCB);
                    if (!LearnedSidePositions.Contains(pos)) LearnedSidePositions.Add(pos);
                }
                break;
            case NewPositions.RB:
                {
                    NewPositions pos = GetRdmSP(possiblePosRB);
                    if (!LearnedSidePositions.Contains(pos)) LearnedSidePositions.Add(pos);
                }
                break;
            case NewPositions.LM:
                {
                    NewPositions pos = GetRdmSP(possiblePosLM);
                    if (!LearnedSidePositions.Contains(pos)) LearnedSidePositions.Add(pos);
                }
                break;
            case NewPositions.RM:
                {
                    NewPositions pos = GetRdmSP(possiblePosRM);
                    if (!LearnedSidePositions.Contains(pos)) LearnedSidePositions.Add(pos);
                }
                break;
            case NewPositions.CDM:
                {
                    NewPositions pos = GetRdmSP(possiblePosCDM);
                    if (!LearnedSidePositions.Contains(pos)) LearnedSidePositions.Add(pos);
                }
                break;
            case NewPositions.CM:
                {
                    NewPositions pos = GetRdmSP(possiblePosCM);
                    if (!LearnedSidePositions.Contains(pos)) LearnedSidePositions.Add(pos);
                }
                break;
            case NewPositions.CAM:
                {
                    NewPositions pos = GetRdmSP(possiblePosCAM);
                    if (!LearnedSidePositions.Contains(pos)) LearnedSidePositions.Add(pos);
                }
                break;
            case NewPositions.LW:
                {
                    NewPositions pos = GetRdmSP(possiblePosLW);
                    if (!LearnedSidePositions.Contains(pos)) LearnedSidePositions.Add(pos);
                }
                break;
            case NewPositions.RW:
                {
                    NewPositions pos = GetRdmSP(possiblePosRW);
                    if (!LearnedSidePositions.Contains(pos)) LearnedSidePositions.Add(pos);
                }
                break;
            case NewPositions.CF:
                {
                    NewPositions pos = GetRdmSP(possiblePosCF);
                    if (!LearnedSidePositions.Contains(pos)) LearnedSidePositions.Add(pos);
                }
                break;
            default:
                Debug.LogError("THIS SHOULDNT HAPPEN, maybe you are trying to add a sideposition to the goalkeeper or a depricated position " + this.newPosition.ToString());
                break;
        }
    }

    NewPositions GetRdmSP(List<NewPositions> positions)
    {
        // Unity's integer Range excludes the maximum, giving a uniform index over the list.
        return (positions[UnityEngine.Random.Range(0, positions.Count)]);
    }

    public Tuple<NewPositions, NewPositions> GetSidePositions()
    {
        if (LearnedSidePositions.Count > 2)
        {
            Debug.LogError("WARNING! " + GetFullFormattedName() + " has more than 2 side positions! This should NOT be allowed or possible!");
        }
        // An empty slot is returned as NewPositions.None. Entries after the second are ignored.
        return new Tuple<NewPositions, NewPositions>((LearnedSidePositions.Count > 0) ? LearnedSidePositions[0] : NewPositions.None, (LearnedSidePositions.Count > 1) ? LearnedSidePositions[1] : NewPositions.None);
    }

    #region Injury
    /// <summary>
    /// Past injuries, kept apart from the current Injury.
    /// </summary>
    public List<Injury> InjuryHistory = new List<Injury>();
    #endregion Injury

    /// <summary>
    /// Constructor for when data will be initialized from file (End Game Save)
    /// </summary>
    public Kicker()
    {
        // Statistics and MatchKicker are built with this instance before any data is loaded into
        // it. The side-position dictionaries and the form queue are ready so that later calls do
        // not meet empty or null state.
        this.Statistics = new KickerStatistics(this);
        SetupSidePositions();
        MatchKicker = new MatchKickerCache(this);
        this._weeklyFormAverage = new Queue<int>();
    }
    //kicker position:
    //0 = Torwart
    //1 = Abwehr
    //2 = Mittelfeld
    //3 = Angriff

    /// <summary>
    /// Obsolete Constructor. Use the Newer Constructor instead.
    /// </summary>
    public Kicker(int id, string firstname, string lastname, int faceid, int age, string position, int strength, int talent, Club club, Country nativeCountry, int training = -1, int morale = -1, int stamina = -1, int freshness = -1, bool injured = false, int contractLength = -1)
    {
        ID = id;
        FirstName = firstname;
        LastName = lastname;
        // Parses the coarse position by enum name; an unknown name becomes Defense.
        this.Position = ConvertPositionFromString(position);
        Age = age;
        Strength = strength;
        Talent = talent;
        this.NativeCountry = nativeCountry;
        Face = faceid;

        SetupSidePositions();

        Ethnos = Ethnics.None;

        KickerGeneratorHelper.SetRandomFanReputation(this);

        _weeklyFormAverage = new Queue<int>();

        Debug.LogWarning("Used obsolete ctor (TODO ALEX)");
    }

    /// <summary>
    /// Standard Constructor.
    /// </summary>
    /// <param name="transfer">Changed it from enum to int.</param>
    public Kicker(int id, string firstname, string lastname, int faceid, long birthdate, int age, NewPositions position, int strength, int talent, int transfer, Club club, Country nativeCountry, int training = -1,
                  int motivation = -1, int stamina = -1, int freshness = -1, bool injured = false, int contractLength = -1)
    {
        this.ID = id;
        this.FirstName = firstname;
        this.LastName = lastname;
        // Remapping happens before the coarse Position is derived, so both always agree. LWB, for
        // example, becomes LM and then Midfield.
        newPosition = SoftPositionRemapping(position);
        this.Position = NewPositionToPosition(newPosition);
        this.BirthDate = new CalDate(birthdate, EventDefinitions.Season.None);
        this.Age = age;
        this.Strength = strength;
        this.Talent = talent;
        this.NativeCountry = nativeCountry;
        this.Face = faceid;
        Training = training;
        // The -1 defaults pass through the property setters unchanged, because Motivation only
        // caps from above.
        Motivation = motivation;
        Stamina = stamina;
        Freshness = freshness;

        // The int is cast to TransferOption without a range check.
        this.Transfer = (TransferOption)transfer;
        MatchKicker = new MatchKickerCache(this);

        SetupSidePositions();

        Ethnos = Ethnics.None;

        KickerGeneratorHelper.SetRandomFanReputation(this);

        _weeklyFormAverage = new Queue<int>();
    }



    /// <summary>
    /// Constructor for making a copy of a kicker.
    /// </summary>
    /// <param name="kicker">Original to copy.</param>
    public Kicker(Kicker kicker)
    {
        // Copies identity, positions, core attributes, ethnicity, contracts and the transfer
        // option. The weekly form queue starts empty and fan reputation is rolled again.
        this.ID = kicker.ID;
        this.FirstName = kicker.FirstName;
        this.LastName = kicker.LastName;
        newPosition = kicker.newPosition;
        this.Position = kicker.Position;
        this.BirthDate = kicker.BirthDate;
        this.Age = kicker.Age;
        this.Strength = kicker.Strength;
        this.Talent = kicker.Talent;
        this.NativeCountry = kicker.NativeCountry;
        this.Face = kicker.Face;
        Training = kicker.Training;

        Motivation = kicker.Motivation;
        Stamina = kicker.Stamina;
        Freshness = kicker.Freshness;

        SetupSidePositions();

        Ethnos = kicker.Ethnos;

        KickerGeneratorHelper.SetRandomFanReputation(this);

        MatchKicker = new MatchKickerCache(this);

        List<KickerContract> allContracts = kicker.GetAllContracts();
        for (int i = 0, count = allContracts.Count; i < count; i++)
        {
            // Each contract is duplicated through KickerContract.MakeCopyOf and added with
            // AddNewContract, which also sets up ClubHistory and Statistics on the copy.
            AddNewContract(KickerContract.MakeCopyOf(allContracts[i]));
        }

        // The value comes from the original's getter, so it is already Purchase when the original
        // has no club.
        Transfer = kicker.Transfer;

        _weeklyFormAverage = new Queue<int>();
    }

    public void Initialize(int training = -1, int morale = -1, int stamina = -1, int freshness = -1, int contractLength = -1)
    {
        // Only supplies a default birth date when none is set; all other state is left as it is.
        if (BirthDate == null)
            BirthDate = new CalDate(2018, 1, 1, EventDefinitions.Season.None);
    }

    public NewPositions SoftPositionRemapping(NewPositions position)
    {
        // Folds the wing-back and wide attacking positions into their nearest base positions: LWB
        // to LM, RWB to RM, LAM to LW and RAM to RW. Every other value passes through unchanged.
        if (position == NewPositions.LWB)
            return NewPositions.LM;
        if (position == NewPositions.RWB)
            return NewPositions.RM;
        if (position == NewPositions.LAM)
            return NewPositions.LW;
        if (position == NewPositions.RAM)
            return NewPositions.RW;
        return position;
    }

    public void SetSquadNumber(int number)
    {
        this.SquadNumber = number;
    }

    public KickerContract GetCurrentContract()
    {
        KickerContract currentContract = null;
        if (Contracts.Count > 0)
        {
            // The last contract is used directly when it is active. Otherwise the list is searched
            // backwards for the latest contract that is neither expired nor future. If none
            // qualifies the result is null.
            KickerContract lastContract = Contracts.LastOrDefault();
            currentContract = (lastContract.IsExpired == false && lastContract.IsFutureContract == false) ? lastContract : null;
            if (currentContract == null)
            {
                currentContract = Contracts.LastOrDefault(x => x.IsExpired == false && x.IsFutureContract == false);
            }       
        }

        return currentContract;
    }

    public KickerContract GetPreviousContract()
    {
        if (Contracts.Count > 1)
        {
            // Only expired, non-future Purchase or None contracts count, so loan spells are
            // skipped. With one contract or fewer the result is null.
            return Contracts.LastOrDefault(x => x.IsExpired == true && x.IsFutureContract == false && (x.Option == TransferOption.Purchase || x.Option == TransferOption.None));
        }
        return null;
    }

    public List<KickerContract> GetAllContracts()
    {
        // Returns the internal list itself, so changes made by callers affect this kicker.
        return Contracts;
    }

    public void ClearContracts()
    {
        // Afterwards CurrentClub, PreviousClub and the lending checks all see no contracts.
        Contracts.Clear();
    }

    public KickerContract GetContractByID(int contractID)
    {
        // Returns the first contract with a matching ID, or null when none matches.
        for (int i = 0; i < Contracts.Count; i++)
        {
            if (Contracts[i].ID == contractID)
            {
                return Contracts[i];
            }
        }
        return null;
    }

    public KickerContract AddNewContract(KickerContract contract)
    {
        if (ClubHistory == null)
            ClubHistory = new List<int>();
        if (Statistics == null)
            Statistics = new KickerStatistics(this);

        Contracts.Add(contract);

        // Copies the kicker's market worth onto whichever contract is current after the add, which
        // need not be the one just added.
        if (GetCurrentContract() != null)
        {
            GetCurrentContract().CurrentMarketWorth = this.MarketWorth;
        }

        return contract;
    }

    public void ExpireAllContracts()
    {
        Contracts.ForEach(kickerContract => kickerContract.IsExpired = true);
    }

    public void AddNewContractWithSO(KickerContract contract)
    {
        if (ClubHistory == null)
            ClubHistory = new List<int>();
        if (Statistics == null)
            Statistics = new KickerStatistics(this);

        // The contract is added first so that GetCurrentContract can return it. The standing order
        // then spans the current contract's start and end dates and books Salary / 12 per entry; a
        // salary of 120000 gives 10000.
        Contracts.Add(contract);
        // Add Standing order for new (old) contract
        GameManager.Instance.Finances.CreateStandingOrder(this.GetCurrentContract().StartDate.GetTimeStamp(), this.GetCurrentContract().GetEndDate().GetTimeStamp(), new LocalizableWordWithParameter("Salary", LocalizableWordWithParameter.ParamInterpretation.KickerID, this.ID, LocalizableWordWithParameter.ParamLocation.InFront),
                                                          this.GetCurrentContract().Salary / 12, FinanceManager.BookingType.SalariesKicker, FinanceManager.BookingManner.Cost, this.ID);

        if (GetCurrentContract() != null)
        {
            GetCurrentContract().CurrentMarketWorth = this.MarketWorth;
        }
    }

    /// <summary>
    /// Future contracts are skipped by GetCurrentContract, so the kicker stays with his present
    /// club until the flag is cleared. The start date is taken from the transfer system's
    /// transferrability day.
    /// </summary>
    public void AddContractAsFutureContract(KickerContract contract)
    {
        if (ClubHistory == null)
            ClubHistory = new List<int>();
        if (Statistics == null)
            Statistics = new KickerStatistics(this);

        // set as future contract
        contract.IsFutureContract = true;
        // set the start date to the end of the current contract
        contract.StartDate = GameManager.Instance.TransferSys.GetTransferrabilityDay();
        // add to contracts
        Contracts.Add(contract);
    }

    public KickerContract GetFutureContract()
    {
        if (Contracts.Count > 0)
        {
            // Returns the first future contract in list order, or null when there is none.
            return Contracts.FirstOrDefault(c => c.IsFutureContract);
        }
        return null;
    }

    #region save/load events
    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        // Column names must match the save table; Convert throws on a DBNull in any of the columns
        // that are read without a null check.
        this.ID = Convert.ToInt32(dataRow["ID"]);
        this.FirstName = dataRow["Forename"].ToString();
        this.LastName = dataRow["Lastname"].ToString();
        this.Face = Convert.ToInt32(dataRow["FaceID"]);
        this.BirthDate = new CalDate(Convert.ToInt64(dataRow["Birthdate"]), EventDefinitions.Season.None);
        this.Age = Convert.ToInt32(dataRow["Age"]);
        this.Strength = Convert.ToInt32(dataRow["Strength"]);
        this.Talent = Convert.ToInt32(dataRow["Talent"]);
        Transfer = (TransferOption)(Convert.ToInt32(dataRow["Transfer"]));
        Training = Convert.ToInt32(dataRow["Training"]);
        Motivation = Convert.ToInt32(dataRow["Morale"]);
        Stamina = Convert.ToInt32(dataRow["Stamina"]);
        Freshness = Convert.ToInt32(dataRow["Freshness"]);
        object objectSquadNumber = dataRow["SquadNumber"];
        // A null squad number is read as 0.
        this.SquadNumber = (objectSquadNumber == DBNull.Value) ? 0 : Convert.ToInt32(objectSquadNumber);

        int currentPos = Convert.ToInt32(dataRow["Position"]);
        int currentClubID = Convert.ToInt32(dataRow["CurrentClubID"]);
        int nativeCountryID = Convert.ToInt32(dataRow["NativeCountryIDFMZocker"]);
        // Ethnicity is not read from the row. Resetting it to None lets SetRndEthnos assign it
        // again later, deterministically from ID and native area.
        Ethnos = Ethnics.None;

        // A null squad ID becomes -1, which matches no squad in the lookup below.
        int currentSquadID = (dataRow["CurrentSquadID"] != DBNull.Value) ? Convert.ToInt32(dataRow["CurrentSquadID"]) : -1;

        hasAcademySeat = Convert.ToBoolean(dataRow["HasAcademySeat"]);
        hasMentoringSeat = Convert.ToBoolean(dataRow["HasMentoringSeat"]);
        NegotiationWaitingDays = Convert.ToInt32(dataRow["NegotiationWaitingDays"]);
        // Only the stored value 1 counts as favorited.
        Favorited = (Convert.ToInt32(dataRow["Favorited"]) == 1) ? true : false;
        if(DBNull.Value != dataRow["MarketWorth"])
        { MarketWorth = Convert.ToDecimal(dataRow["MarketWorth"]); }

        this.trainingPosition = (DBNull.Value != dataRow["TrainingPosition"]) ? (NewPositions)Convert.ToInt32(dataRow["TrainingPosition"]) : NewPositions.None;
        SpecialTraining = Convert.ToBoolean(dataRow["SpecialTraining"]);

        // Position is stored as the NewPositions integer that Save writes, and is remapped here
        // exactly as in the constructors.
        newPosition = SoftPositionRemapping((NewPositions)currentPos);
        Position = NewPositionToPosition(newPosition);

        // An unknown country ID leaves NativeCountry unchanged.
        if (tempCoreData.Countries.ContainsKey(nativeCountryID))
        {
            NativeCountry = tempCoreData.Countries[nativeCountryID];
        }

        // Club and squad are looked up in the temporary core data; either can be missing, giving
        // null.
        Club currentClub = tempCoreData.Clubs.TryGetValue(currentClubID, out currentClub) ? currentClub : null;
        Squad currentSquad = tempCoreData.Squads.TryGetValue(currentSquadID, out currentSquad) ? currentSquad : null;
        if (currentClub != null)
        {
            Club.SquadType squadType = (currentSquad != null) ? currentSquad.squadType : Club.SquadType.Professional;
            // When the squad is unknown the kicker is placed in the Professional squad. A kicker
            // whose club is missing is not added to any club.
            currentClub.AddKicker(this, null, squadType);
        }

        string traitJson = Convert.ToString(dataRow["Traits"]);
        // Traits are stored as JSON mapping the trait ID to its good/bad flag, the same shape Save
        // writes. An empty string means no traits.
        if (traitJson != "")
        {
            var traits = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int, bool>>(traitJson);
            foreach (var traitEntry in traits)
            {
                KickerTraitObject trait = KickerTraitObject.FromKickerTraitObject(GameDesignData.KickerAttributes.Config.TraitsList.GetTrait(traitEntry.Key), traitEntry.Value);
                AddTrait(trait);
            }
        }
        if (DBNull.Value != dataRow["FootPreference"])
        {
            // A null column leaves the foot preference unset instead of defaulting to a side.
            Foot = (FootPreference)Convert.ToInt32(dataRow["FootPreference"]);
        }
        else
        {
            Foot = null;
        }

        // Fan reputation is not read from the row; it is rolled again on every load.
        KickerGeneratorHelper.SetRandomFanReputation(this);

        return true;
    }

    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        bool onCurrentUserTeam = TryGetSquadType(out Club.SquadType squadType, GameManager.Instance.GetClubOfCurrentUser());
        // Squad types after U23 are treated as youth squads. A player found only in the user
        // club's youth squads has their club ID taken from the user club when they have no current
        // contract.
        bool onCurrentUserYouthSquad = onCurrentUserTeam && squadType > Club.SquadType.U23;

        // Prefers the contract's club, falls back to the user club for youth-squad players without
        // a contract, and otherwise uses null.
        Club kickerClub = CurrentClub ?? (onCurrentUserYouthSquad ? GameManager.Instance.GetClubOfCurrentUser() : null);

        // Each parameter is set by index, so the order must match the command's parameter list and
        // the columns Load reads.
        DBBase.SetParameterValue(parameters[0], ID);
        DBBase.SetParameterValue(parameters[1], FirstName);
        DBBase.SetParameterValue(parameters[2], LastName);
        DBBase.SetParameterValue(parameters[3], Face);
        DBBase.SetParameterValue(parameters[4], BirthDate.GetTimeStamp());
        DBBase.SetParameterValue(parameters[5], Age);
        DBBase.SetParameterValue(parameters[6], newPosition);
        DBBase.SetParameterValue(parameters[7], Strength);
        DBBase.SetParameterValue(parameters[8], Talent);
        // A kicker without a club is written with club ID -1.
        DBBase.SetParameterValue(parameters[9], (kickerClub != null) ? kickerClub.ID : -1);
        DBBase.SetParameterValue(parameters[10], NativeCountry.ID);
        DBBase.SetParameterValue(parameters[11], Transfer);
        DBBase.SetParameterValue(parameters[12], Training);
        DBBase.SetParameterValue(parameters[13], Motivation);
        DBBase.SetParameterValue(parameters[14], Stamina);
        DBBase.SetParameterValue(parameters[15], Freshness);
        DBBase.SetParameterValue(parameters[16], SquadNumber);
        DBBase.SetParameterValue(parameters[17], Ethnos);
        // GetSquadIDIn gives null when there is no club or the kicker is in none of its squads.
        DBBase.SetParameterValue(parameters[18], GetSquadIDIn(kickerClub));
        DBBase.SetParameterValue(parameters[19], hasAcademySeat);
        DBBase.SetParameterValue(parameters[20], hasMentoringSeat);
        DBBase.SetParameterValue(parameters[21], NegotiationWaitingDays);
        DBBase.SetParameterValue(parameters[22], Favorited);
        DBBase.SetParameterValue(parameters[23], MarketWorth);
        DBBase.SetParameterValue(parameters[24], (int)this.trainingPosition);
        DBBase.SetParameterValue(parameters[26], SpecialTraining);

        Dictionary<int, bool> traits = new Dictionary<int, bool>();
        foreach(KeyValuePair<TrainingEnums.KickerTraits, KickerTraitObject> entry in this.traits)
        {
            traits.Add((int)entry.Value.TraitID, entry.Value.IsGoodTrait);
        }
        // Serialized as an ID-to-flag map, which Load turns back into trait objects through the
        // trait list in the game design data.
        DBBase.SetParameterValue(parameters[27], Newtonsoft.Json.JsonConvert.SerializeObject(traits, Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }));
        DBBase.SetParameterValue(parameters[28], Foot);

        // Runs only after every parameter value has been set; the command itself is supplied, and
        // reused, by the caller.
        dbcmd.ExecuteNonQuery();
    }
    #endregion
}
