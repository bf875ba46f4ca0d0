/*
 * Holds one football club's data: identity, colours, stadium, finances, coach link and a
 * dictionary of squads keyed by SquadType, with many properties forwarding to the Professional
 * squad. Squads are created on demand by GetSquad and the property setters, so reading a squad can
 * add it to the dictionary. CalculateClubStrength sets the Professional strength totals, and
 * AddKicker and RemoveKicker then keep those totals in step. Several members read global state
 * from GameManager.Instance, such as countries, coaches, jerseys and the current user. The two
 * Load overloads fill fields from a database row, Save writes positional command parameters, and
 * static helpers sort lists of clubs by an OrderAttribute.
 */
using System.Collections.Generic;
using UnityEngine;
using CoreSystem;
using static CWLeagueTableView;
using StadiumSpace;
using Clubs;
using Utils;
using System;
using Enums.Club;
using static GameDesignData;
using System.Collections;
using MoonSharp.Interpreter;
using Newtonsoft.Json;
using System.Linq;

/// <summary>
/// Newtonsoft serializes this class by its fields, public and private, rather than by its
/// properties, so private state such as m_CoachID, youthBudget and _moodBonus is part of the JSON.
/// MoonSharpUserData exposes the type to Lua scripts.
/// </summary>
[System.Serializable]
[MoonSharpUserData]
[JsonObject(MemberSerialization.Fields)]
public class Club : ISaveGame
{
    /// <summary>
    /// Careful when usign this, it is by default set to the Club.None.
    /// </summary>
    public static readonly Club NONE = new Club(-1);

    /// <summary>
    /// Keys accepted by GetOrderedList; each value picks one sort key in OrderListBasedOnTarget.
    /// </summary>
    public enum OrderAttribute
    {
        None,
        StadiumSize,
        Fans,
        FinancialPower,
        SquadSize,
        AverageAge,
        AverageStrength,
        MarketWorth,
        Points,
        PointsPlusHistory,
        EternalRankings
    }

    /// <summary>
    /// Values run from none = -1, Professional = 0 and U23 = 1 through AYouth = 2 to GYouth = 8.
    /// GenerateInitialYouth and UpdateYouthKickers rely on AYouth to GYouth being the consecutive
    /// integers 2 to 8.
    /// </summary>
    public enum SquadType
    {
        none = -1,
        Professional,
        U23,
        AYouth,
        BYouth,
        CYouth,
        DYouth,
        EYouth,
        FYouth,
        GYouth
    }

    /// <summary>
    /// Resolves m_CoachID on every read, first among AvailableCoaches and then against the user's
    /// coach. If neither matches, it logs an error and returns null.
    /// </summary>
    public Coach Coach
    {
        get
        {
            if (GameManager.Instance.Data.AvailableCoaches.ContainsKey(m_CoachID)) return GameManager.Instance.Data.AvailableCoaches[m_CoachID];
            if (GameManager.Instance.Data.UserCoach.ID == m_CoachID) return GameManager.Instance.Data.UserCoach;
            Debug.LogError(string.Format("Club (ID='{0}' | Name='{1}') cannot find Coach (ID='{2}')", ID, Name, m_CoachID));
            return null;
        }
    }
    /// <summary>
    /// Only the coach's ID is stored, so a coach that is replaced in the global data is picked up
    /// on the next read of Coach.
    /// </summary>
    private int m_CoachID;
    public int ID;
    public string Name;
    public UefaPoints UefaScore;
    public int NationID;
    public string Region;
    public ClubChairmen Chairmen;
    public FanType TypeOfFans;
    public FanRise FanRise;
    public Enums.Club.FinancialPower FinancialPower = Enums.Club.FinancialPower.Solid;
    public StadiumSpace.Stadium Stadium;
    public int Balance;
    public int CoachID { get => m_CoachID; set => m_CoachID = value; }
    public Dictionary<Clubs.Skills.ID, ClubSkill> ClubSkills;
    private Sprite m_Logo;

    /// <summary>
    /// Looks NationID up in the global country table on every read. It logs and returns null when
    /// GameManager.Instance is missing or the ID is unknown.
    /// </summary>
    public Country Nation
    {
        get
        {
            if (GameManager.Instance != null)
            {
                if (GameManager.Instance.Data.Countries.ContainsKey(NationID))
                    return GameManager.Instance.Data.Countries[NationID];
                Debug.LogException(new NullReferenceException(string.Format("Country with ID {0} does not exist.", NationID)));
            }
            Debug.LogException(new NullReferenceException("GameManager not found. Are you in the StartMenu Scene?"));
            return null;
        }
    }
    public string DarkColorString; //stringType of the colors, for saveintegritiy
    public string LightColorString; //stringType of the colors, for saveintegritiy

    public List<Kicker> LentKicker;
    public List<Kicker> FormerKickers;
    public List<ClubHistory> History;
    /// <summary>
    /// Sum of Strength over the Professional kickers, and FullStrengthKickerCount is their number.
    /// Both are set by CalculateClubStrength and adjusted by AddKicker and RemoveKicker.
    /// GetAverageClubStrength treats a value of 0 as not stored.
    /// </summary>
    public float FullStrength;
    public int FullStrengthKickerCount;
    public float LowerStrengthBound;
    public float UpperStrengthBound;
    public int TeamTrust;
    public int WillToWin;
    public int Respect;
    public decimal CurrentTotalReputation;

    /// <summary>
    /// Created lazily by GetYouthKickerManager, and only for the current user's club, so it stays
    /// null for every other club.
    /// </summary>
    private YouthKickerManager youthKickerManager;
    /// <summary>
    /// Holds the value read by Load until GetYouthKickerManager copies it into a new manager. After
    /// that, Save writes the manager's budget, not this field.
    /// </summary>
    private int youthBudget;

    public Dictionary<int, FinancesData> FinanceData { get; private set; }

    /// <summary>
    /// The crest sprite is fetched from CrestUtils on the first read and cached. Setting it to null
    /// makes the next read fetch it again.
    /// </summary>
    public Sprite TeamLogo
    {
        get
        {
            if (null == m_Logo)
            {
                m_Logo = SettingsService.Instance.CrestUtils.Logo(ID);
            }

            return m_Logo;
        }
        set
        {
            if (m_Logo != value)
            {
                m_Logo = value;
            }
        }
    }

    /// <summary>
    /// Parses DarkColorString as an HTML colour on every read, with no caching. The parse's success
    /// flag is not checked.
    /// </summary>
    public Color GetDarkColor
    {
        get
        {
            Color returnColor;
            ColorUtility.TryParseHtmlString(DarkColorString, out returnColor);
            return returnColor;
        }
    }
    public Color GetLightColor
    {
        get
        {
            Color returnColor;
            ColorUtility.TryParseHtmlString(LightColorString, out returnColor);
            return returnColor;
        }
    }

    private Color _teamColor = Color.clear;
    public Color TeamColor
    {
        get { return _teamColor; }
    }

    private Color _teamColorLight = Color.clear;
    public Color TeamColorLight
    {
        get { return _teamColorLight; }
    }

    /// <summary>
    /// Created empty in Initialize; entries are added whenever a squad type is first requested or
    /// assigned.
    /// </summary>
    public Dictionary<SquadType, Squad> Squads { get; private set; }

    /// <summary>
    /// The getter goes through GetSquad, so it creates the Professional squad if it is missing. The
    /// private setter replaces the squad's list with the given one.
    /// </summary>
    public List<Kicker> Kickers
    {
        get
        {
            return GetSquad(SquadType.Professional).kickers;
        }
        private set
        {
            if (!Squads.ContainsKey(SquadType.Professional))
            {
                Squads.Add(SquadType.Professional, new Squad(this, SquadType.Professional));
            }
            Squads[SquadType.Professional].kickers = value;
        }
    }

    public MatchClubCache MatchTeam
    {
        get
        {
            return GetSquad(SquadType.Professional).matchTeam;
        }
        set
        {
            if (!Squads.ContainsKey(SquadType.Professional))
            {
                Squads.Add(SquadType.Professional, new Squad(this, SquadType.Professional));
            }
            Squads[SquadType.Professional].matchTeam = value;
        }
    }

    public SquadNumberHolder SquadNumbers
    {
        get
        {
            return GetSquad(SquadType.Professional).SquadNumbers;
        }
        set
        {
            if (!Squads.ContainsKey(SquadType.Professional))
            {
                Squads.Add(SquadType.Professional, new Squad(this, SquadType.Professional));
            }
            Squads[SquadType.Professional].SquadNumbers = value;
        }
    }

    /// <summary>
    /// Builds a new list from the seven youth squads A to G on each read. Adding to or removing
    /// from the result does not change any squad, and each read may create missing youth squads.
    /// </summary>
    public List<Kicker> YouthKickers
    {
        get
        {
            List<Kicker> allYouthKickers = new List<Kicker>();
            allYouthKickers.AddRange(YouthKickersA);
            allYouthKickers.AddRange(YouthKickersB);
            allYouthKickers.AddRange(YouthKickersC);
            allYouthKickers.AddRange(YouthKickersD);
            allYouthKickers.AddRange(YouthKickersE);
            allYouthKickers.AddRange(YouthKickersF);
            allYouthKickers.AddRange(YouthKickersG);
            return allYouthKickers;
        }
    }

    /// <summary>
    /// The same pattern holds for B to G and for U23: the getter uses GetKickers, and the private
    /// setter creates the squad if needed before storing the list.
    /// </summary>
    public List<Kicker> YouthKickersA
    {
        get
        {
            return GetKickers(SquadType.AYouth);
        }
        private set
        {
            if (!Squads.ContainsKey(SquadType.AYouth))
            {
                Squads.Add(SquadType.AYouth, new Squad(this, SquadType.AYouth));
            }
            Squads[SquadType.AYouth].kickers = value;
        }
    }
    public List<Kicker> YouthKickersB
    {
        get
        {
            return GetKickers(SquadType.BYouth);
        }
        private set
        {
            if (!Squads.ContainsKey(SquadType.BYouth))
            {
                Squads.Add(SquadType.BYouth, new Squad(this, SquadType.BYouth));
            }
            Squads[SquadType.BYouth].kickers = value;
        }
    }
    public List<Kicker> YouthKickersC
    {
        get
        {
            return GetKickers(SquadType.CYouth);
        }
        private set
        {
            if (!Squads.ContainsKey(SquadType.CYouth))
            {
                Squads.Add(SquadType.CYouth, new Squad(this, SquadType.CYouth));
            }
            Squads[SquadType.CYouth].kickers = value;
        }
    }
    public List<Kicker> YouthKickersD
    {
        get
        {
            return GetKickers(SquadType.DYouth);
        }
        private set
        {
            if (!Squads.ContainsKey(SquadType.DYouth))
            {
                Squads.Add(SquadType.DYouth, new Squad(this, SquadType.DYouth));
            }
            Squads[SquadType.DYouth].kickers = value;
        }
    }
    public List<Kicker> YouthKickersE
    {
        get
        {
            return GetKickers(SquadType.EYouth);
        }
        private set
        {
            if (!Squads.ContainsKey(SquadType.EYouth))
            {
                Squads.Add(SquadType.EYouth, new Squad(this, SquadType.EYouth));
            }
            Squads[SquadType.EYouth].kickers = value;
        }
    }
    public List<Kicker> YouthKickersF
    {
        get
        {
            return GetKickers(SquadType.FYouth);
        }
        private set
        {
            if (!Squads.ContainsKey(SquadType.FYouth))
            {
                Squads.Add(SquadType.FYouth, new Squad(this, SquadType.FYouth));
            }
            Squads[SquadType.FYouth].kickers = value;
        }
    }
    public List<Kicker> YouthKickersG
    {
        get
        {
            return GetKickers(SquadType.GYouth);
        }
        private set
        {
            if (!Squads.ContainsKey(SquadType.GYouth))
            {
                Squads.Add(SquadType.GYouth, new Squad(this, SquadType.GYouth));
            }
            Squads[SquadType.GYouth].kickers = value;
        }
    }

    /// <summary>
    /// Reading this can generate kickers, because GetKickers regenerates the U23 squad whenever it
    /// is empty.
    /// </summary>
    public List<Kicker> U23Kickers
    {
        get
        {
            return GetKickers(SquadType.U23);
        }
        private set
        {
            if (!Squads.ContainsKey(SquadType.U23))
            {
                Squads.Add(SquadType.U23, new Squad(this, SquadType.U23));
            }
            Squads[SquadType.U23].kickers = value;
        }
    }

    /// <summary>
    /// The getter goes through GetSquad, but the setter indexes Squads directly. That works because
    /// Initialize has already created the Professional squad through the SquadNumbers and MatchTeam
    /// setters.
    /// </summary>
    public AmCup CurrentAMCup
    {
        get
        {
            return GetSquad(SquadType.Professional).CurrentAMCup;
        }
        set
        {
            Squads[SquadType.Professional].CurrentAMCup = value;
        }
    }

    public NatCup CurrentNatCup
    {
        get
        {
            return GetSquad(SquadType.Professional).CurrentNatCup;
        }
        set
        {
            Squads[SquadType.Professional].CurrentNatCup = value;
        }
    }

    /// <summary>
    /// Indexes Squads directly through GetLeagueOfSquadType, unlike the lazy GetSquad.
    /// </summary>
    public LeaguesV2.ILeague CurrentLeague
    {
        get { return GetLeagueOfSquadType(SquadType.Professional); }
        set { SetLeagueOfSquadType(SquadType.Professional, value); }
    }

    public int CurrentRankInLeague
    {
        get { return CurrentLeague.GetPositionOfClub(this); }
    }

    public float AverageStrength { get; set; }

    /// <summary>
    /// For example, a base mood of -2 plus a MoodBonus of 3 gives 1.
    /// </summary>
    public int Mood
    {
        get
        {
            return GetBaseMood() + MoodBonus;
        }
    }

    private int _moodBonus = 0;
    /// <summary>
    /// The setter clamps at zero, so assigning -5 stores 0 and the bonus can only raise the mood.
    /// </summary>
    public int MoodBonus
    {
        get
        {
            return _moodBonus;
        }
        set
        {
            _moodBonus = Mathf.Max(0, value);
        }
    }

    /// <summary>
    /// Builds a new FairnessStats on each read by summing the current yellow, yellow-red and red
    /// cards of the Professional kickers only.
    /// </summary>
    public FairnessStats Fairness
    {
        get
        {
            FairnessStats fairness = new FairnessStats();
            foreach (var kicker in Kickers)
            {
                fairness.YellowCards += kicker.Statistics.GetCurrentYellowCards();
                fairness.YellowRedCards += kicker.Statistics.GetCurrentYellowRedCards();
                fairness.RedCards += kicker.Statistics.GetCurrentRedCards();
            }
            return fairness;
        }
    }

    public int PrestigeNational { get; set; }
    public int PrestigeInternational { get; set; }

    /// <summary>
    /// Delegates to Club(int), so a club built this way has ID 0 until Load sets it.
    /// </summary>
    public Club() : this(0)
    {

    }

    /// <summary>
    /// ID is assigned before Initialize, which does not touch ID.
    /// </summary>
    public Club(int id)
    {
        ID = id;
        Initialize();
    }

    /// <summary>
    /// Initialize must run first so that Squads exists before the Kickers setter adds the
    /// Professional squad. ID keeps its default of 0.
    /// </summary>
    public Club(string name, List<Kicker> kickers)
    {
        Initialize();
        this.Name = name;
        Kickers = kickers;
    }

    /// <summary>
    /// Stores each given list as the kickers of its squad, creating the U23 and youth squads in the
    /// order of the parameters.
    /// </summary>
    public Club(string name, List<Kicker> kickers, List<Kicker> u23Kickers, List<Kicker> youthKickersA, List<Kicker> youthKickersB,
               List<Kicker> youthKickersC, List<Kicker> youthKickersD, List<Kicker> youthKickersE, List<Kicker> youthKickersF, List<Kicker> youthKickersG)
    {
        Initialize();
        this.Name = name;
        Kickers = kickers;
        U23Kickers = u23Kickers;
        YouthKickersA = youthKickersA;
        YouthKickersB = youthKickersB;
        YouthKickersC = youthKickersC;
        YouthKickersD = youthKickersD;
        YouthKickersE = youthKickersE;
        YouthKickersF = youthKickersF;
        YouthKickersG = youthKickersG;
    }

    public override string ToString()
    {
        return string.Format("{0} ({1})", Name, ID);
    }

    /// <summary>
    /// Throws KeyNotFoundException for a squad type that has not been created yet, because it does
    /// not go through GetSquad.
    /// </summary>
    public LeaguesV2.ILeague GetLeagueOfSquadType(SquadType type)
    {
        return Squads[type].CurrentLeague;
    }
    public void SetLeagueOfSquadType(SquadType type, LeaguesV2.ILeague league)
    {
        Squads[type].CurrentLeague = league;
    }

    /// <summary>
    /// Replaces the whole U23 list with newly generated amateur kickers for the club's nation.
    /// </summary>
    public void GenerateU23()
    {
        U23Kickers = GameDesignData.KickerGeneration.Config.GenerateAmateurKickers(Nation);
    }

    /// <summary>
    /// An empty U23 list is generated from scratch. Otherwise the kickers returned by AmateurRules
    /// for the current list are appended to it.
    /// </summary>
    public void FillUpAmateurs()
    {
        if (U23Kickers.Count == 0)
        {
            GenerateU23();
            return;
        }
        U23Kickers.AddRange(AmateurRules.Instance.FillUpAmateurs(Nation, U23Kickers));
    }

    /// <summary>
    /// Creates and stores a missing squad. While the squad's addedToSave flag is false and a
    /// GameManager exists, SetOther is called on every access.
    /// </summary>
    public Squad GetSquad(SquadType type)
    {
        if (!Squads.ContainsKey(type))
        {
            Squad squad = new Squad(this, type);
            Squads.Add(type, squad);
        }
        if (!Squads[type].addedToSave && GameManager.Instance != null)
            Squads[type].SetOther();
        return Squads[type];
    }

    /// <summary>
    /// Indexes directly, so it throws for a squad type never created and never calls SetOther.
    /// </summary>
    public Squad GetSquadByType(SquadType type)
    {
        return Squads[type];
    }

    /// <summary>
    /// Always the Professional squad, read without creating it.
    /// </summary>
    public Squad CurrentSquad() // Squad, der aktuell im Match gespielt wird.
    {
        return Squads[SquadType.Professional];
    }

    /// <summary>
    /// Only the U23 squad regenerates when empty. An empty youth or Professional squad is returned
    /// as it is.
    /// </summary>
    public List<Kicker> GetKickers(SquadType type)
    {
        if (type == SquadType.U23 && GetSquad(type).kickers.Count == 0)
        {
            GenerateU23();
        }
        return GetSquad(type).kickers;
    }

    /// <summary>
    /// Concatenates the kickers of every squad created so far, in the dictionary's enumeration
    /// order. Squads never requested contribute nothing.
    /// </summary>
    public List<Kicker> GetKickersFromAllSquads()
    {
        List<Kicker> kickers = new List<Kicker>();

        foreach (var item in Squads)
        {
            kickers.AddRange(item.Value.kickers);
        }

        return kickers;
    }


    /// <summary>
    /// Seeds a new Random with the current millisecond (0 to 999), so calls within the same
    /// millisecond pick the same index. For an empty squad, Next(0, 0) returns 0 and the list index
    /// throws.
    /// </summary>
    public Kicker GetRandomKicker(SquadType sType = SquadType.Professional)
    {
        List<Kicker> kickers = GetSquadByType(sType).kickers;

        return kickers[new System.Random(DateTime.Now.Millisecond).Next(0, kickers.Count)];
    }

    /// <summary>
    /// Shuffles a copy, so the squad's own list keeps its order. Amount is clamped to the squad
    /// size: asking for 30 from 25 kickers returns 25, and a negative amount returns an empty list.
    /// </summary>
    public List<Kicker> GetRandomKickers(int amount, SquadType sType = SquadType.Professional)
    {
        List<Kicker> kickers = new List<Kicker>();

        kickers.AddRange(GetSquadByType(sType).kickers);
        kickers = kickers.Shuffle().ToList();

        amount = Mathf.Clamp(amount, 0, kickers.Count);

        return kickers.Take(amount).ToList();
    }


    /// <summary>
    /// FullStrength and its count come from a plain sum, while AverageStrength comes from
    /// ClubHelper's DefaultStrength average. A later AddKicker or RemoveKicker overwrites
    /// AverageStrength with FullStrength divided by the count.
    /// </summary>
    public void CalculateClubStrength()
    {
        float strength = 0;
        int count = 0;
        for (int i = 0; i < Kickers.Count; i++)
        {
            strength += Kickers[i].Strength;
            count += 1;
        }
        FullStrength = strength;
        FullStrengthKickerCount = count;
        AverageStrength = ClubHelper.GetAvgSquadStrengthOfClub(this, CoreSystem.StrengthTypes.DefaultStrength);
    }

    /// <summary>
    /// Returns null for any club but the current user's. On first use it makes sure a U23 squad
    /// exists. If there is no AYouth squad, it builds the manager with false and copies its
    /// generated youth lists into the squads; otherwise it builds the manager with true. The field
    /// must be assigned before GenerateInitialYouth runs, because that method reads it. The stored
    /// youthBudget is then handed to the manager and applied.
    /// </summary>
    public YouthKickerManager GetYouthKickerManager()
    {
        if (GameManager.Instance.GetClubOfCurrentUser() != this)
        {
            return null;
        }
        if (youthKickerManager == null)
        {
            if (!Squads.ContainsKey(SquadType.U23))
            {
                GenerateU23();
            }
            Squad u23squad = GetSquad(SquadType.U23);
            if (!Squads.ContainsKey(SquadType.AYouth))
            {
                youthKickerManager = new YouthKickerManager(this, false);
                GenerateInitialYouth();
            } else
            {
                youthKickerManager = new YouthKickerManager(this, true);
            }
            youthKickerManager.youthBudget = youthBudget;
            youthKickerManager.SetYouthBudget();
        }
        return youthKickerManager;
    }

    /// <summary>
    /// Casts i from 2 to 8 to AYouth through GYouth and reads the manager's list at i - 2. For
    /// example, i = 2 gives AYouth list 0 and i = 8 gives GYouth list 6. It needs
    /// youthKickerManager to be set.
    /// </summary>
    public void GenerateInitialYouth()
    {
        for (int i = 2; i < 9; i++)
        {
            GetSquad((SquadType)i).kickers = youthKickerManager.youthKickers[i-2];
        }
    }

    /// <summary>
    /// Starts from a sentinel of 99999, so an empty Professional squad returns 0 instead of the
    /// sentinel.
    /// </summary>
    public float GetWeakestKickerStrength()
    {
        float weakestKickerStrength = 99999;
        int count = 0;
        for (int i = 0; i < Kickers.Count; i++)
        {
            if (Kickers[i].Strength < weakestKickerStrength) weakestKickerStrength = Kickers[i].Strength;
            count += 1;
        }
        if (weakestKickerStrength == 99999)
        {
            return 0;
        }
        return weakestKickerStrength;
    }

    /// <summary>
    /// Uses the same 2 to 8 mapping as GenerateInitialYouth, but indexes Squads directly, so all
    /// seven youth squads must already exist.
    /// </summary>
    public void UpdateYouthKickers()
    {
        for (int i = 2; i < 9; i++)
        {
            Squads[(SquadType)i].kickers = youthKickerManager.youthKickers[i - 2];
        }
    }

    public float GetAverageClubStrength(SquadType type = SquadType.Professional)
    {
        // FullStrength is the Professional total; when it was never stored (0), or another squad
        // is asked for, the squad's strength is summed instead; that sum is int, so the division
        // drops the fraction, and an empty squad gives 0.
        if (FullStrength == 0 || type != SquadType.Professional)
        {
            // used for old saves (strength not saved) and the other squads -> calculate strength
            int strength = 0;
            foreach (var kicker in GetKickers(type))
            {
                strength += kicker.Strength;
            }
            // For example, strengths 70 and 71 sum to 141, and 141 / 2 gives 70.
            return GetKickers(type).Count == 0 ? 0 : strength / GetKickers(type).Count;
        }

        // For example, a FullStrength of 1500 over 20 Professional kickers gives 75.0.
        return FullStrength / GetKickers(type).Count;
    }

    public decimal GetClubInfrastructureMarketworth()
    {
        decimal output = 0;

        // Every stadium building is included; a building at stage 0 adds nothing.
        foreach (var b in Stadium.Buildings.Values)
        {
            var configContainer = b.ConfigContainer;

            var level = b.CurrentStage;
            // Adds the cost of each stage built, from stage 1 up to the current stage.
            for (int i = 0; i < level; i++)
            {
                output += configContainer.GetBuildingConfig<BuildingConfig>(i + 1).ConstructionCost;
            }
        }

        return output;
    }

    /// <summary>
    /// Indexes Squads directly, so unlike GetKickers it neither creates the squad nor generates U23
    /// kickers.
    /// </summary>
    public decimal GetClubKickerMarketworth(SquadType type = SquadType.Professional)
    {
        decimal output = 0;
        foreach (var kicker in Squads[type].kickers)
        {
            output += kicker.MarketWorth;
        }

        return output;
    }

    public decimal GetAverageKickerAge(SquadType type = SquadType.Professional)
    {
        decimal output = 0;

        // The decimal sum keeps the fraction: ages 20 and 21 average to 20.5.
        foreach (var kicker in GetKickers(type))
        {
            output += kicker.Age;
        }

        // An empty squad gives 0, as its average strength does.
        return GetKickers(type).Count == 0 ? 0 : output / GetKickers(type).Count;
    }

    /// <summary>
    /// Same sum as GetAverageKickerAge, done in float: ages 20, 21 and 23 give about 21.33.
    /// </summary>
    public float GetAverageKickerAge_Float(SquadType type = SquadType.Professional)
    {
        float output = 0;

        foreach (var kicker in GetKickers(type))
        {
            output += kicker.Age;
        }

        return output / GetKickers(type).Count;
    }

    /// <summary>
    /// Uses a strict greater-than starting from 0, so the first of several equal strengths wins. It
    /// returns null when the squad is empty, when no strength is above 0, or for a strength type
    /// other than the two tested.
    /// </summary>
    public Kicker GetStrongestKicker(CoreSystem.StrengthTypes strengthType, SquadType type = SquadType.Professional)
    {
        float strength = 0;
        Kicker kicker = null;
        foreach (var k in GetKickers(type))
        {
            if (strengthType == StrengthTypes.ActualStrength && k.ActualStrength > strength)
            {
                strength = k.ActualStrength;
                kicker = k;
            }
            else if (strengthType == StrengthTypes.DefaultStrength && k.Strength > strength)
            {
                strength = k.Strength;
                kicker = k;
            }
        }
        return kicker;
    }

    /// <summary>
    /// Squads must be created before the SquadNumbers and MatchTeam setters, which add the
    /// Professional squad to it. One ClubSkill at level 0 is added for each index from 0 to the
    /// number of Skills.ID names minus one, cast to the enum.
    /// </summary>
    private void Initialize()
    {
        Squads = new Dictionary<SquadType, Squad>();
        LentKicker = new List<Kicker>();
        FormerKickers = new List<Kicker>();
        SquadNumbers = new SquadNumberHolder(this);
        History = new List<ClubHistory>();
        MatchTeam = new MatchClubCache(this);
        ClubSkills = new Dictionary<Clubs.Skills.ID, ClubSkill>();
        for (int i = 0; i < Enum.GetNames(typeof(Clubs.Skills.ID)).Length; i++)
            ClubSkills.Add((Clubs.Skills.ID)i, new ClubSkill((Clubs.Skills.ID)i, 0f));
        FinanceData = new Dictionary<int, FinancesData>();
    }

    /// <summary>
    /// Throws only on a null kicker. Going over the squad limit is logged, but the kicker is still
    /// added.
    /// </summary>
    public void AddKicker(Kicker kicker, GameManager gm = null, SquadType type = SquadType.Professional)
    {
        if (kicker == null)
        {
            throw new Exception("Kicker is null, should never happen");
        }
        if (!Squads.ContainsKey(type))
        {
            Squads.Add(type, new Squad(this, type));
        }

        if (!CanAddKicker(type))
        {
            Debug.LogError(string.Format("Club {0} has {1} kickers in their {2} squad. This should not be possible! Max is: {3}! Tried to transfer: {4}",
                                              Name, Squads[type].kickers.Count, type, GameDesignData.KickerGeneration.Config.MaxKickersPerClub, kicker.GetFullFormattedName()));
        }

        Squads[type].kickers.Add(kicker);
        if (type == SquadType.Professional)
        {
            // The switch matches only the exact NumberAlreadyInUse value. In that case the number
            // is reset to 0 and the next free number is assigned.
            SquadNumberHolder.DuplicateResultFlags result = Squads[type].SquadNumbers.FoundDuplicateSquadNumber(kicker);
            switch (result)
            {
                case SquadNumberHolder.DuplicateResultFlags.NumberAlreadyInUse:
                    kicker.SetSquadNumber(0);
                    if (type == SquadType.Professional)
                    {
                        Squads[type].SquadNumbers.AssignKickerNextAvailableNumber(kicker);
                    }
                    else
                    {
                        Squads[type].SquadNumbers.GenerateNumber(kicker);
                    }
                    break;

                // Any other flag combination lands here. The number is registered unless the flags
                // say the kicker was already in the squad.
                default:
                    if (!result.HasFlag(SquadNumberHolder.DuplicateResultFlags.KickerAlreadyInSquad))
                        Squads[type].SquadNumbers.AddKicker(kicker, kicker.SquadNumber);
                    break;
            }
        }

        if (gm != null)
        {
            User user = gm.GetCurrentUser();
            if (user != null)
            {
                if (user.currentClub != null)
                {
                    if (user.currentClub.ID == ID)
                    {
                        // The quest check is skipped for a club whose name contains the user
                        // club's name followed by " Youth ". Team tasks are still updated.
                        if (!Name.Contains(user.currentClub.Name + " Youth "))
                        {
                            GameManager.Instance.QuestMgr.QuestCompl.OnDemandCompl.CheckSquadAndYouthTeamQuest(user.userID, kicker);
                        }
                        user.userSettings.AddKickerToTeamTasks(kicker);
                    }
                }
            }
        }
        // Keeps the running totals from CalculateClubStrength in step; they hold the Professional
        // squad only.
        if (type == SquadType.Professional)
        {
            // For example, a FullStrength of 1500 over 20 kickers plus a kicker of strength 80
            // gives 1580 / 21, about 75.24.
            FullStrength += kicker.Strength;
            FullStrengthKickerCount++;
            AverageStrength = FullStrength / FullStrengthKickerCount;
        }
    }

    /// <summary>
    /// Indexes Squads directly, so the squad must exist. With a limit of 30, a squad of 29 returns
    /// true and a squad of 30 returns false.
    /// </summary>
    public bool CanAddKicker(SquadType type)
    {
        return Squads[type].kickers.Count < GameDesignData.KickerGeneration.Config.MaxKickersPerClub;
    }

    /// <summary>
    /// Removes the kicker from the given squad, but always from the Professional squad numbers. The
    /// kicker is also cleared from the user's team tasks (player coach only), from every individual
    /// line-up of the current user, from the coach's selected line-up and from youth mentoring.
    /// </summary>
    public void RemoveKicker(Kicker kicker, SquadType type = SquadType.Professional)
    {
        GetKickers(type).Remove(kicker);
        SquadNumbers.RemoveSquadNumber(kicker);

        if (Coach.IsPlayer)
        {
            GameManager gm = GameManager.Instance;
            if (gm != null)
            {
                gm.GetCurrentUser().userSettings.RemoveKickerFromTeamTasks(kicker);
            }
        }

        foreach (var ls in GameManager.Instance.GetCurrentUser().userSettings.IndividualLineUps)
        {
            ls.Value.RemoveKicker(kicker);
        }
        if (Coach.PlayStyle.HasSelectedLineUp)
        {
            Coach.PlayStyle.SelectedLineUp.RemoveKicker(kicker);
        }

        RemoveKickerAsMentor(kicker);
        // Mirrors AddKicker, for the Professional squad only; with no kicker left the count is 0,
        // and the float division gives infinity or NaN instead of throwing.
        if (type == SquadType.Professional)
        {
            FullStrength -= kicker.Strength;
            FullStrengthKickerCount--;
            AverageStrength = FullStrength / FullStrengthKickerCount;
        }
    }

    private void RemoveKickerAsMentor(Kicker kicker)
    {
        if (youthKickerManager != null)
        {
            // Iterates over a copy, so clearing a mentor through the manager cannot change the
            // collection being enumerated.
            foreach (var y in new List<Kicker>(youthKickerManager.GetYouthInMentoring()))
            {
                if (y.selectedMentor == kicker)
                {
                    youthKickerManager.SetMentorForYouthKicker(y, null);
                }
            }
        }
    }

    public int GetMaxReachedRoundInCup(int cupid)
    {
        return 0;
    }

    /// <summary>
    /// Sums the Strength of the first eleven kickers in the strength-ordered list. A squad with
    /// fewer than eleven kickers sums all of them.
    /// </summary>
    public int GetStrengthDummy(SquadType type = SquadType.Professional) {
        List<Kicker> orderedKickers = ListOrderers.Kickers.GetOrderedList(GetKickers(type), ListOrderers.Kickers.OrderAttribute.Strength, true);
        int strength = 0;
        for (int i = 0; i < 11; i++) {
            if (i < orderedKickers.Count)
            {
                strength += orderedKickers[i].Strength;
            }
        }
        return strength;
    }

    public int GetBestLineUpStrength(SquadType type = SquadType.Professional)
    {
        Dictionary<Kicker.NewPositions, List<Kicker>> kickersByPosition = new Dictionary<Kicker.NewPositions, List<Kicker>>();
        foreach (var p in (Kicker.NewPositions[])Enum.GetValues(typeof(Kicker.NewPositions)))
        {
            kickersByPosition.Add(p, new List<Kicker>());
        }
        foreach (var k in GetKickers(type))
        {
            kickersByPosition[k.newPosition].Add(k);
        }
        foreach (var k in new List<Kicker.NewPositions>(kickersByPosition.Keys))
        {
            kickersByPosition[k] = ListOrderers.Kickers.GetOrderedList(kickersByPosition[k], ListOrderers.Kickers.OrderAttribute.Strength, true);
        }
        return 0;
    }

    /// <summary>
    /// Goes through GetKickers, so asking for an empty U23 squad generates it first.
    /// </summary>
    public int GetSquadSize(SquadType type = SquadType.Professional)
    {
        return GetKickers(type).Count;
    }

    /// <summary>
    /// The user's club uses the coach's selected line-up and returns 0 when none is set. Any other
    /// club uses a line-up computed for strength.
    /// </summary>
    public int GetAverageCondition()
    {
        int total = 0;
        LineUp lineUp;
        if (ID == GameManager.Instance.GetClubOfCurrentUser().ID)
        {
            // If Userlineup is not set, return 0
            if (Coach.PlayStyle.SelectedLineUp != null && Coach.PlayStyle.SelectedLineUp.GetKickerCount() > 0)
            {
                lineUp = Coach.PlayStyle.SelectedLineUp;
            }
            else
            {
                return total;
            }
        } else
        {
            lineUp = KIHelper.GetOptimalPlayStyleBasedLineUp(this, LineUpHelper.LineUpOption.Strength);
        }
        var kickersInLineUp = lineUp.GetAllFieldKickers();
        foreach (var item in kickersInLineUp)
        {
            if (item.Key != null)
            {
                total += item.Key.Stamina;
            }
        }
        // The divisor counts every field entry, including null keys that added nothing. For
        // example, ten kickers at stamina 90 plus one empty slot gives 900 / 11 = 81.
        total /= kickersInLineUp.Count;

        //Clamp is necessary when the team has passes a perfect match day, stamina can be dropped and gets set to 100 again, thus stamina can be greater than 100 in lineup
        total = Mathf.Clamp(total, -100, 100);

        return total;
    }

    /// <summary>
    /// Same line-up choice and averaging as GetAverageCondition, applied to Freshness.
    /// </summary>
    public int GetAverageFreshness()
    {
        int total = 0;
        LineUp lineUp;
        if (ID == GameManager.Instance.GetClubOfCurrentUser().ID)
        {
            // If Userlineup is not set, return 0
            if (Coach.PlayStyle.SelectedLineUp != null && Coach.PlayStyle.SelectedLineUp.GetKickerCount() > 0)
            {
                lineUp = Coach.PlayStyle.SelectedLineUp;
            }
            else
            {
                return total;
            }
        }
        else
        {
            lineUp = KIHelper.GetOptimalPlayStyleBasedLineUp(this, LineUpHelper.LineUpOption.Strength);
        }
        var kickersInLineUp = lineUp.GetAllFieldKickers();
        foreach (var item in kickersInLineUp)
        {
            if (item.Key != null)
            {
                total += item.Key.Freshness;
            }
        }
        total /= kickersInLineUp.Count;
        total = Mathf.Clamp(total, -100, 100);

        return total;
    }

    public int GetTeamTrust()
    {
        return TeamTrust;
    }

    /// <summary>
    /// Same line-up choice and averaging as GetAverageCondition, using Motivation; the result feeds
    /// Mood.
    /// </summary>
    private int GetBaseMood()
    {
        int total = 0;
        LineUp lineUp;
        if (ID == GameManager.Instance.GetClubOfCurrentUser().ID)
        {
            // If Userlineup is not set, return 0
            if (Coach.PlayStyle.SelectedLineUp != null && Coach.PlayStyle.SelectedLineUp.GetKickerCount() > 0)
            {
                lineUp = Coach.PlayStyle.SelectedLineUp;
            }
            else
            {
                return total;
            }
        }
        else
        {
            lineUp = KIHelper.GetOptimalPlayStyleBasedLineUp(this, LineUpHelper.LineUpOption.Strength);
        }
        var kickersInLineUp = lineUp.GetAllFieldKickers();
        foreach (var item in kickersInLineUp)
        {
            if (item.Key != null)
            {
                total += item.Key.Motivation;
            }
        }
        total /= kickersInLineUp.Count;

        // Centres the average motivation on 50 and scales it by 0.2, truncating toward zero. An
        // average of 80 gives 6, 40 gives -2, and 100 gives 10.
        total = (int)((total - 50) * 0.2f);
        return total;
    }

    public int GetTeamRespect()
    {

        // Reads the lower and upper respect limits from the first two entries of
        // RespectBoundaries.
        int maxRespect = GameDesignData.Training.ClubSkills.RespectBoundaries[1];
        int minRespect = GameDesignData.Training.ClubSkills.RespectBoundaries[0];
        int range = maxRespect - minRespect;

        // Rank Based System: Get Club with the worst monetary reputation and best reputation as two poles, divide max reputation into equal chunks based off amount of clubs and find the club rank. Assign respect points based on that, starting with minRespect for the weakest club
        Dictionary<int, Country> countries = GameManager.Instance.Data.Countries;
        int rank = 1;
        int groupCount = 0;
        // Rank starts at 1 and goes up by one for each club, across every league of every country,
        // whose total reputation is below this club's. GroupCount adds up all group sizes, so a
        // club that sits in several groups is counted once per group.
        foreach (KeyValuePair<int, Country> ct in countries)
        {
            foreach (LeaguesV2.ILeague l in ct.Value.leagues)
            {
                groupCount += l.Group.Count;
                foreach (Club c in l.Group)
                {
                    if (c.CurrentTotalReputation < this.CurrentTotalReputation)
                    {
                        rank++;
                    }
                }
            }
        }

        int segmentSize = Mathf.RoundToInt((float) groupCount / (float)range);
        // Rank / segmentSize is an integer division done before the float cast: a rank of 45 with
        // a segment size of 20 gives 2.
        int respect = Mathf.RoundToInt((float)(rank / segmentSize)) - maxRespect;
        respect = Mathf.Clamp(respect, minRespect, maxRespect);

        
        // Benefit for winning; Malus for losing    
        var lastMatches = CurrentLeague.LatestStatistics.GetLastMatchesOfClub(this, 0, 0, ELocation.Both );
        // Series becomes non-zero only when a streak at the end of the match list is broken by the
        // opposite result.
        int series = 0;
        if (lastMatches.Count > 0)
        {
            int lossSeries = 0;
            int winSeries = 0;
            // Walks the list from its last entry backwards. Draws extend whichever streak has
            // started and are skipped before the first win or loss. For example, reading back L,
            // L, D, L, W counts four losses, and the win then sets series to -3.
            for (int i = lastMatches.Count; i > 0; i--)
            {
                MatchData match = lastMatches[i - 1];
                if (match.Winner == null)
                {
                    // if this is a draw , it does not affect the series, and 0-0 counters will not cause the loop to break, draws are not considered breaks
                    if (winSeries > 0 && lossSeries == 0)
                    {
                        winSeries++;
                    }
                    else if (lossSeries > 0 && winSeries == 0)
                    {
                        lossSeries++;
                    }
                    else if (lossSeries > 0 && winSeries > 0)
                    {
                        Debug.LogError("Error: Series counter can't be both greater 0, loop should be exited before!");
                        break;
                    }
                    continue;
                }

                // Winner is compared by ID, so the comparison does not depend on the two club
                // objects being the same instance.
                if (match.Winner.ID == this.ID)
                {
                    // this club has won this match
                    winSeries++;
                    // if last match was a loss, amount of matches that were lost prior will affect positively
                    if (lossSeries > 0)
                    {
                        series = (lossSeries - 1) * -1;
                        break;
                    }
                }
                else
                {
                    // the other club has won this match, so this club has lost
                    lossSeries++;
                    // if last match was a win, amount of matches that were won prior will affect negatively
                    if (winSeries > 0)
                    {
                        // For example, three trailing wins followed by a loss give series = 2.
                        series = winSeries - 1;
                        break;
                    }
                }
            }
        }
        // The streak adjustment is applied after the rank-based value, and the sum is clamped to
        // the same limits again.
        respect += series;
        respect = Mathf.Clamp(respect, minRespect, maxRespect);

        return respect;
    }

    /// <summary>
    /// A player coach's jerseys come from UserJerseys keyed by the current user; other clubs'
    /// jerseys come from Jerseys keyed by club ID. Index 0 is home and index 1 is away.
    /// </summary>
    public Jersey GetJersey(bool home = true)
    {
        if (Coach.IsPlayer)
        {
            return GameManager.Instance.Data.UserJerseys[GameManager.Instance.GetCurrentUser()][home ? 0 : 1];
        }
        else
        {
            return GameManager.Instance.Data.Jerseys[ID][home ? 0 : 1];
        }
    }

    /// <summary>
    /// JerseyColorID indexes a different palette depending on the owner: the user-selectable
    /// colours for a player coach, or the base colours otherwise.
    /// </summary>
    public Color GetJerseyColor(bool home = true)
    {
        Jersey j = GetJersey(home);
        if (Coach.IsPlayer)
        {
            return SettingsService.Instance.JerseyUtils.UserSelectableColors.Colors[j.JerseyColorID];
        }
        else
        {
            return SettingsService.Instance.JerseyUtils.BaseColors.Colors[j.JerseyColorID];
        }
    }

    /// <summary>
    /// Depends only on isEnemy, not on any state of this club.
    /// </summary>
    public Color GetClubBackgroundColor(bool isEnemy = false)
    {
        return GUIUtilities.GetEnemyOrUserColor(isEnemy);
    }

    /// <summary>
    /// Returns true when the league's last match day differs from its current one and the league
    /// reports a last opponent. The AM cup and the national cup are checked the same way, but only
    /// when they are set.
    /// </summary>
    public bool HasClubPlayedAnOfficialMatchThisSeason()
    {
        Club enemy = CurrentLeague.GetLastEnemy(this);
        if (CurrentLeague.GetLastMatchDayCount() != CurrentLeague.GetCurrentMatchDayCount() && enemy != null)
        {
            return true;
        }
        if (CurrentAMCup != null)
        {
            if (CurrentAMCup.GetLastMatchDayCount() != CurrentAMCup.GetCurrentMatchDayCount())
            {
                enemy = CurrentAMCup.GetLastEnemy(this);
                if (enemy != null)
                {
                    return true;
                }
            }
        }
        if (CurrentNatCup != null)
        {
            if (CurrentNatCup.GetLastMatchDayCount() != CurrentNatCup.GetCurrentMatchDayCount())
            {
                enemy = CurrentNatCup.GetLastEnemy(this);
                if (enemy != null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    #region ClubCompare Methods

    /// <summary>
    /// Returns a ordered list by passed attribute. Characters are also sorted by this vlaue
    /// </summary>
    /// <param name="targetList">Clubs to be ordered</param>
    /// <param name="targetValue">Attribute</param>
    /// <param name="descending">true = descending; false = ascending</param>
    /// <returns>returns the provided list in a ordered form</returns>
    public static List<Club> GetOrderedList(List<Club> targetList, OrderAttribute targetValue, bool descending = false)
    {
        // The squad type is always Professional here, which matters for the SquadSize key.
        SquadType type = SquadType.Professional;
        return OrderListBasedOnTarget(targetList, targetValue, descending, type);
    }

    private static List<Club> OrderListBasedOnTarget(List<Club> clubs, OrderAttribute target, bool descending, SquadType type = SquadType.Professional)
    {
        switch (target)
        {
            case OrderAttribute.None:
                // Returns the same list instance, not a sorted copy.
                return clubs;

            case OrderAttribute.SquadSize:
                return SmartOrder(clubs, x => x.Squads[type].kickers.Count, descending);

            case OrderAttribute.StadiumSize:
                return SmartOrder(clubs, x => x.Stadium.Size, descending);

            case OrderAttribute.Fans:
                break;

            case OrderAttribute.FinancialPower:
                break;

            case OrderAttribute.AverageAge:
                // Compares the age rounded to one decimal as text. The direction is flipped, so
                // descending = true puts the lowest average age first.
                return SmartOrder(clubs, x => Math.Round(x.GetAverageKickerAge(), 1).ToString(), !descending);

            case OrderAttribute.AverageStrength:
                return SmartOrder(clubs, x => x.AverageStrength, descending);

            case OrderAttribute.MarketWorth:
                return SmartOrder(clubs, x => x.GetClubKickerMarketworth(), descending);

            case OrderAttribute.Points:
                return SmartOrder(clubs, x => x.CurrentLeague.LatestStatistics.GetStandings(x).Points, descending);

            case OrderAttribute.PointsPlusHistory:
                // A club with no entry in EternalData adds 0 points to its current league points.
                return SmartOrder(clubs, x => x.CurrentLeague.LatestStatistics.GetStandings(x).Points + (EternalData.EternalDatas.ContainsKey(x.ID) ? EternalData.EternalDatas[x.ID].points : 0), descending);

            case OrderAttribute.EternalRankings:
                return SmartOrder(clubs, x => (EternalData.EternalDatas.ContainsKey(x.ID) ? EternalData.EternalDatas[x.ID].points : 0), descending);

            default:
                break;
        }

        return null;
    }

    /// <summary>
    /// LINQ's OrderBy and OrderByDescending are stable, so clubs with equal keys keep their input
    /// order. A new list is returned each time.
    /// </summary>
    public static List<Club> SmartOrder<T>(List<Club> kickers, Func<Club, T> keySelector, bool descending, IComparer<T> comparer = null)
    {
        if (comparer == null)
        {
            if (!descending)
            {
                return kickers.OrderBy(keySelector).ToList();
            }
            else
            {
                return kickers.OrderByDescending(keySelector).ToList();
            }
        }
        else
        {
            if (!descending)
            {
                return kickers.OrderBy(keySelector, comparer).ToList();
            }
            else
            {
                return kickers.OrderByDescending(keySelector, comparer).ToList();
            }
        }
    }

    #endregion

    #region Load/Save

    /// <summary>
    /// Returns false for any negative ID before any other field is set. Null Placement, Region and
    /// YouthBudget fall back to 0, an empty string and 0. The league ID and placement go into the
    /// Professional squad, which GetSquad creates if needed.
    /// </summary>
    public bool Load(System.Data.DataRow dataRow, CoreData tempCoreData)
    {
        ID = Convert.ToInt32(dataRow["ID"]);
        if (ID < 0) return false;

        Name = dataRow["Name"].ToString();
        NationID = Convert.ToInt32(dataRow["NationIDFMZocker"]);
        Balance = Convert.ToInt32(dataRow["Balance"]);

        DarkColorString = dataRow["darkColor"].ToString();
        LightColorString = dataRow["lightColor"].ToString();

        object realPlacement = dataRow["Placement"];
        GetSquad(SquadType.Professional).CurrentPlacementInLeague = (System.DBNull.Value != realPlacement) ? Convert.ToInt32(realPlacement) : 0;
        object region = dataRow["Region"];
        Region = (System.DBNull.Value != region) ? region.ToString() : "";
        GetSquad(SquadType.Professional).CurrentLeagueID = Convert.ToInt32(dataRow["currentLeagueID"]);

        object youthBudgetValue = dataRow["YouthBudget"];
        youthBudget = System.DBNull.Value != youthBudgetValue ? Convert.ToInt32(youthBudgetValue) : 0;

        PrestigeNational = Convert.ToInt32(dataRow["PrestigeNational"]);
        PrestigeInternational = Convert.ToInt32(dataRow["PrestigeInternational"]);

        return true;
    }

    /// <summary>
    /// Reads from the static DBBase.reader, not from the passed reader. Column ordinals are looked
    /// up on every call. All values are read before any field is assigned, so a row with ID -1
    /// returns false and leaves the club unchanged.
    /// </summary>
    public bool Load(System.Data.IDataReader reader, CoreData tempCoreData)
    {
        int ID_C = DBBase.reader.GetOrdinal("ID");
        int NAME_C = DBBase.reader.GetOrdinal("Name");
        int NATIONID_C = DBBase.reader.GetOrdinal("NationIDFMZocker");
        int BALANCE_C = DBBase.reader.GetOrdinal("Balance");
        int CURRENTLEAGUEID_C = DBBase.reader.GetOrdinal("currentLeagueID");
        int PLACEMENT_C = DBBase.reader.GetOrdinal("Placement");
        int REGION_C = DBBase.reader.GetOrdinal("Region");
        int DARKCOLOR_C = DBBase.reader.GetOrdinal("DarkColor");
        int LIGHTCOLOR_C = DBBase.reader.GetOrdinal("LightColor");

        int YOUTHBUDGET_C = DBBase.reader.GetOrdinal("YouthBudget");

        int id = DBBase.reader.GetInt32(ID_C);
        if (id == -1) return false;

        string name = DBBase.reader.GetString(NAME_C);
        int nationid = DBBase.reader.GetInt32(NATIONID_C);
        // Balance is read as an int, held as decimal, then cast back to int when assigned.
        decimal balance = DBBase.reader.GetInt32(BALANCE_C);
        int currentleagueid = DBBase.reader.GetInt32(CURRENTLEAGUEID_C);
        int placement = (DBBase.reader.IsDBNull(PLACEMENT_C)) ? 0 : DBBase.reader.GetInt32(PLACEMENT_C);
        string region = (DBBase.reader.IsDBNull(REGION_C)) ? "" : DBBase.reader.GetString(REGION_C);
        string darkColor = (DBBase.reader.IsDBNull(DARKCOLOR_C)) ? "" : DBBase.reader.GetString(DARKCOLOR_C);
        string lightColor = (DBBase.reader.IsDBNull(LIGHTCOLOR_C)) ? "" : DBBase.reader.GetString(LIGHTCOLOR_C);

        int youthBudget = (DBBase.reader.IsDBNull(YOUTHBUDGET_C)) ? 0 : DBBase.reader.GetInt32(YOUTHBUDGET_C);

        ID = id;
        Balance = (int)balance;
        Name = name;
        NationID = nationid;
        GetSquad(SquadType.Professional).CurrentPlacementInLeague = placement;
        Region = region;
        GetSquad(SquadType.Professional).CurrentLeagueID = currentleagueid;
        DarkColorString = darkColor;
        LightColorString = lightColor;

        this.youthBudget = youthBudget;
        return true;
    }

    /// <summary>
    /// Parameters are positional: ID, name, nation, squad size, balance, league ID, league rank,
    /// region, the two colour strings and the youth budget. CurrentLeague must be set before
    /// calling.
    /// </summary>
    public void Save(System.Data.IDbCommand dbcmd, List<string> parameters)
    {
        DBBase.SetParameterValue(parameters[0], ID);
        DBBase.SetParameterValue(parameters[1], Name);
        DBBase.SetParameterValue(parameters[2], NationID);
        DBBase.SetParameterValue(parameters[3], Kickers.Count);
        DBBase.SetParameterValue(parameters[4], Balance);
        DBBase.SetParameterValue(parameters[5], CurrentLeague.ID);
        DBBase.SetParameterValue(parameters[6], CurrentRankInLeague);
        DBBase.SetParameterValue(parameters[7], Region);
        DBBase.SetParameterValue(parameters[8], DarkColorString);
        DBBase.SetParameterValue(parameters[9], LightColorString);
        // Only the user's club has a manager, so parameter 10 is set only for that club. Calling
        // GetYouthKickerManager here can create the manager on first use.
        if (GetYouthKickerManager() != null)
        {
            DBBase.SetParameterValue(parameters[10], GetYouthKickerManager().youthBudget);
        }

        dbcmd.ExecuteNonQuery();
    }

    #endregion
}
