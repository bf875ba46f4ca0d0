/*
 * Shared type definitions for the game, none of which contain logic. Serializable structs group
 * Unity UI references or tuning rows. Enums fix integer values in declaration order for data sets,
 * views, states, injuries, tactics, quests and club traits. Interfaces describe the competition
 * model. An ICompetition exposes its ruleset, competitors, results and schedule; an
 * ICompetitionScheduler builds or updates a schedule from an ISchedulingInfo; an
 * ICompetitionRankingStrategy turns added results into an IRanking. Competitors and venues are
 * reached through proxy interfaces whose Resolve returns the actual object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using MELVIREN.Negotiations;
using System;
using System.Linq;
using System.Collections;
using MELVIREN;
using System.Text.RegularExpressions;
using Enums.Club;
using Enums.Medicine;
using CoreSystem;
using Enums.MatchEngine;
using Enums.Tactics;
using Enums.Tactics.PlayStyle;
using Enums.LineUp.CoTrainer;
using Enums.Tactics.Move;
using Enums.Negotiation.Mood;
using Career;
using Clubs.Skills;
using Competitions;

/// <summary>
/// Pairs a position label with one of the simplified positions and an integer weight. Being a
/// serializable struct, Unity can edit it in the Inspector, and each copy is an independent value.
/// </summary>
[System.Serializable]
public struct PositionAmount
{
    /// <summary>
    /// The detailed position name
    /// </summary>
    public string Name;
    /// <summary>
    /// Simplified position (Goalkeeper, Defense, Midfield, Forward)
    /// </summary>
    public Kicker.NewPositions Position;
    public int RelativeFrequency;
}

#region Enumeration

/// <summary>
/// Its 63 members take the values 0 to 62 in declaration order, with Continent at 0 and
/// YouthMentoring at 62. Wherever these values are stored or used as indices, inserting or
/// reordering a member shifts every later value.
/// </summary>
public enum Option
{
    Continent,
    Country,
    CountryRegions,
    Leagues,
    Clubs,
    Stadiums,
    Kickers,
    KickerInjuries,
    KickerContracts,
    KickerAttributes,
    InjuriesNotifications,
    KickersTemp,
    KickersOld,
    Users,
    Currencies,
    Coaches,
    Jerseys,
    UserJerseys,
    Coach,
    SaveGameSnippet,
    Counts,
    SeasonData,
    StandingOrder,
    Staff,
    StaffCandidates,
    KickerTrainingProgress,
    UserSettings,
    PlayStyles,
    Quests,
    ClubTrainingProgress,
    SidePositionTracking,
    TrainingSettings,
    TrainingStatistics,
    FinanceData,
    ContestStatistics,
    ContenderStatistics,
    MatchDayStatistics,
    SponsorTemplates,
    SponsorContracts,
    SponsorsOfferings,
    Seasons,
    PrivateLifeAssets,
    EternalTableData,
    CreditLimitRules,
    Chairmen,
    UserCoach,
    UserCoachContract,
    Squads,
    InboxData,
    TicketDataHolder,
    MerchandiseUserSettings,
    MerchandiseProducts,
    StadiumUpgrades,
    Upgradables,
    ScoutMissions,
    Negotiations,
    Talents,
    LineUps,
    NatCups,
    NatCupCondenders,
    NatCupStatistics,
    NatCupPairings,
    YouthMentoring
}

/// <summary>
/// Promotion is 0 and None is 4, so default(Qualification), the value of an unassigned field, is
/// Promotion rather than None.
/// </summary>
public enum Qualification { Promotion, PromotionPlayOff, RelegationPlayOff, Relegation, None }

/// <summary>
/// None is 0, so an unassigned SMID reads as None. The 52 members run up to HistoryView at 51, and
/// views, pop-ups and processors all share this single value space.
/// </summary>
public enum SMID
{
    None,
    GameView,
    HomeView,
    TeamView,
    TransferView,
    ClubView,
    StadiumView,
    FinancesView,
    CareerView,
    NationalTeamView,
    StatisticsView,
    OptionView,
    Leave,
    LineUpView,
    TacticsView,
    TrainingView,
    YouthView,
    ScoutingView,
    SquadView,
    MerchandiseView,
    MerchTradeView,
    CupCompStatsView,
    LeagueStatsView,
    RankingsView,
    AchievementsView,
    GameMenuSettingsView,
    StartView,
    CreditsView,
    SettingsView,
    SaveGameView,
    EditorView,
    NewGameView,
    KickerDataPopUp,
    KickerDataTrainingPopUp,
    MerchandiseNegotiationsPopUp,
    SponsorNegotiationsPopUp,
    MatchLiveFeedView,
    MatchDayView,
    MatchDayEndScreenView,
    WeekView,
    WeekRoutineView,
    GroupDrawView,
    KoDrawView,
    SponsorNotificationView,
    PopUpProcessor,
    MatchEngineProcessor,
    TurnProcessor,
    PreseasonPreparationView,
    TrainingCampView,
    U23View,
    RecordsView,
    HistoryView
}

/// <summary>
/// A flat list of 120 values, with None at 0 and InterestedClubs at 119. Grouped names such as the
/// LineUp, Stats and MDES entries share one value space with the top-level names, so nothing in the
/// numbers encodes grouping.
/// </summary>
public enum StateIDs
{
    None,
    Home,
    Team,
    Transfer,
    Club,
    Stadium,
    Finances,
    Career,
    NationalTeam,
    Statistics,
    Options,
    Match,
    Ticker,
    MyPage,
    Calendar,
    Lineup,
    Tactics,
    Training,
    YouthKickers,
    Squad,
    Transfermarket,
    TransferMarketSearch,
    Scouting,
    Networking,
    ClubManagement,
    Coworkers,
    Reputation,
    Licenses,
    StadiumOverview,
    Tickets,
    Surrounding,
    FinanceOverview,
    Sponsors,
    Merchandising,
    PersonalView,
    TalentTree,
    Achievements,
    PrivateMatters,
    NationalTeamOverview,
    NationalTeamSquad,
    NationalTeamCompetitions,
    NationalTeamStatistics,
    Leagues,
    CupCompetitions,
    Rankings,
    Records,
    History,
    Settings,
    SaveGames,
    Credits,
    LineUpSquad,
    LineUpEnemy,
    LineUpMedical,
    LineUpFormation,
    LineUpTactics,
    LineUpCoTrainer,
    LineUpSave,
    TacticsSystemOfPlays,
    TacticsTacticalInstructions,
    TacticsMoveEditor,
    TrainingLongterm,
    TrainingShortterm,
    TrainingIndividual,
    TrainingStatistics,
    YouthManagement,
    YouthAcademy,
    YouthLeague,
    SquadPerformance,
    SquadMarketWorth,
    SquadPremiums,
    SquadContractData,
    SquadLentKickers,
    ScoutPlan,
    ScoutResult,
    StadiumBuildings,
    StadiumBlocks,
    StadiumInterior,
    FinanceSeasonsOverview,
    Finance12MonthsOverview,
    MerchandiseTrade,
    MerchandiseStatistics,
    TrainerAchievements,
    UserComparison,
    SeasonalRecords,
    Highscore,
    StatsFixture,
    StatsLeagueTable,
    StatsEternalTable,
    StatsAmCup,
    StatsNatCup,
    StatsEuCup,
    StatsCLCup,
    StatsRankClubs,
    StatsRankKickers,
    StatsRankFiveYear,
    StatsRankEternalTable,
    GameSettings,
    GameSettingsGeneral,
    ClubData,
    ClubSquad,
    ClubOverview,
    ClubHistory,
    PreseasonOverview,
    PreseasonJersey,
    PreseasonTrainingCamp,
    MatchDayEndScreens,
    MDESLeagueTable,
    MDESGoalScorer,
    MDESTopEleven,
    MDESStatistics,
    U23,
    U23Squad,
    U23Results,
    RecordsNational,
    RecordsInternational,
    HistoryNational,
    HistoryInternational,
    ClubStatistics,
    HistoryClub,
    InterestedClubs
}

#endregion

/// <summary>
/// Holds references to text fields and buttons. Copying this struct copies the references, so every
/// copy drives the same UI objects.
/// </summary>
[System.Serializable]
public struct RenovateGUI
{
    public TextMeshProUGUI TxtQualityValue;
    public TextMeshProUGUI TxtCostValue;
    public TextMeshProUGUI TxtDurationValue;
    public Button BtnRenovate;
    public Button BtnCancel;
}

/// <summary>
/// EqualStrength is a third outcome besides either side, and HomeTeam is the default value 0.
/// </summary>
public enum StrongTeam { HomeTeam, AwayTeam, EqualStrength }
#region StadiumConstruction
/// <summary>
/// Per sponsor type, holds bounds for the offer count and the duration plus a float multiplier. The
/// struct itself does not check that each min is no greater than its max.
/// </summary>
[System.Serializable]
public struct SponsorData
{
    public Sponsor.SponsorType type;
    public int minOfferCount;
    public int maxOfferCount;
    public int minDuration;
    public int maxDuration;
    public float multiplicator;
}
/// <summary>
/// One row linking a strength band to a band of float values. Nothing here enforces ordering or
/// non-overlap between rows.
/// </summary>
[System.Serializable]
public struct SponsorBaseOfferTable
{
    public int minStrength;
    public int maxStrength;    
    public float minValue;
    public float maxValue;
}

/// <summary>
/// Groups previous/next button pairs with a value text for stage, seats, roofs and security, plus
/// cost and duration texts and upgrade and cancel buttons. As with the other GUI structs, copies
/// share the referenced UI objects.
/// </summary>
[Serializable]
public struct UpgradeGUI
{
    public Button BtnPreviousStage;
    public Button BtnNextStage;
    public TextMeshProUGUI TxtStageValue;
    public Button BtnPreviousSeats;
    public Button BtnNextSeats;
    public TextMeshProUGUI TxtSeatsValue;
    public Button BtnPreviousRoofs;
    public Button BtnNextRoofs;
    public TextMeshProUGUI TxtRoofsValue;
    public Button BtnPreviousSecurity;
    public Button BtnNextSecurity;
    public TextMeshProUGUI TxtSecurityValue;
    public TextMeshProUGUI TxtCostValue;
    public TextMeshProUGUI TxtDurationValue;
    public Button BtnUpgrade;
    public Button BtnCancel;
}

/// <summary>
/// Sector stepping buttons with texts for quality and seat counts, a roof toggle, and two buttons
/// named for the upgrade and renovate menus.
/// </summary>
[Serializable]
public struct SectorGUI
{
    public Button BtnPreviousSector;
    public Button BtnNextSector;
    public TextMeshProUGUI TxtSelectedSector;
    public TextMeshProUGUI TxtCurrentQuality;
    public TextMeshProUGUI TxtSectorSeatCount;
    public TextMeshProUGUI TxtTotalSeatCount;
    public Toggle TglRoof;
    public Button BtnUpgradeMenu;
    public Button BtnRenovateMenu;
}
#endregion

/// <summary>
/// Copying this struct copies the two List references, so both copies read and edit the same left
/// and right config lists.
/// </summary>
[Serializable]
public struct TalentContainer
{
    public Career.ManagerTalentEnums.Tree Tree;
    public List<TalentConfig> LeftTalentConfigs;
    public List<TalentConfig> RightTalentConfigs;
    public TalentConfig MasteryTalentConfig;
}

[Serializable]
public struct TalentTierHolder
{
    public Career.ManagerTalentEnums.Tier Tier;
    public List<GameObject> TalentSlots;
}

/// <summary>
/// Nests TalentTierHolder lists, so a tree holds its tiers and each tier holds its slot
/// GameObjects.
/// </summary>
[Serializable]
public struct TalentTreeHolder
{
    public Career.ManagerTalentEnums.Tree Tree;
    public List<TalentTierHolder> TalentTiers;
}

#region TransferWindow
/// <summary>
/// Unlike the neighbouring structs, it has no Serializable attribute, so Unity neither shows nor
/// saves it in the Inspector. It carries a kicker, the source and target clubs, and the previous
/// and current contracts.
/// </summary>
public struct TransferData
{
    public Kicker kicker;
    public Club fromClub;
    public Club toClub;
    public KickerContract prevContract;
    public KickerContract currContract;
}
#endregion

namespace Enums.Medicine
{
    public enum DurationType
    {
        Days,
        Weeks,
        Months
    }
    public enum MessageType
    {
        Injured,
        Invalid,
        Healed,
        BuildUp
    }
    /// <summary>
    /// Other is 0, so an unassigned InjuryID reads as Other. The trailing comma after CalfRupture
    /// is legal C# and adds no member, which leaves 41 values from 0 to 40.
    /// </summary>
    public enum InjuryID
    {
        Other,
        Cold,
        Unwellness,
        MuscleContusion,
        PrivateProblems,
        MuscleHardening,
        NoseBridgeFracture,
        GastroIntestinalVirus,
        CalfConcussion,
        MuscleSpasms,
        TornMuscle,
        Tendonitis,
        Flu,
        ThighProblems,
        KneeJointContusion,
        HipContusion,
        DiscProblems,
        ToeInjury,
        HamstringProblems,
        LigamentElongation,
        MeniscusDamage,
        AbdominalMuscleInjury,
        KneeProblems,
        MuscleFibreRupture,
        CervicalProblems,
        BackProblems,
        BursaInjury,
        TornLigament,
        FatigueFracture,
        HandFracture,
        CruciateLigamentRupture,
        MuscleRupture,
        AnkleFracture,
        MetatarsalFracture,
        TornLigamentInAnkle,
        TendonMuscleTear,
        KneeCapContortion,
        LowerLegFracture,
        AcromioclavicularJointSeparation,
        ShoulderContortion,
        CalfRupture,
    }
    /// <summary>
    /// Apart from Other at 0, the members rise from VeryLight at 1 to Crippling at 8. Numeric
    /// comparison therefore follows the listed order, with Other below all of them.
    /// </summary>
    public enum InjurySeverity
    {
        Other,
        VeryLight,
        Light,
        Medium,
        SlightlyBad,
        Bad,
        VeryBad,
        Awful,
        Crippling
    }
    /// <summary>
    /// The values are written out explicitly, so they stay 0, 1 and 2 even if the members are
    /// reordered. Training is the default.
    /// </summary>
    public enum InjuryCause
    {
        Training = 0,
        Match = 1,
        Other = 2
    }
    public enum InjuryCategory
    {
        General,
        Tendon,
        Muscle,
        Bone
    }
}

/// <summary>
/// One row of a strength-to-multiplier table, pairing a kicker strength threshold with a float
/// modifier.
/// </summary>
[Serializable]
public struct TransferSumModifier
{
    public int KickerStrength; // KickerStrengthList must be ascending Value optimaly from 0 - 100
    public float Modifier;
}

#region Experimental GUIs
namespace MELVIREN.Negotiations
{
    /// <summary>
    /// Use this enum to define what kind of information shall be portrayed by a separate list-entry within a Kicker-Negotiation window
    /// </summary>
    public enum Info
    {
        /// <summary>
        /// The list-entry shall be legacy and NOT show anything
        /// </summary>
        None,
        /// <summary>
        /// The list-entry shall show just a bool
        /// </summary>
        OnlyBool,
        /// <summary>
        /// The list-entry shall show a bool with check and.. a amount, which vary in teir value
        /// </summary>
        NegativeBoolAndRange,
        /// <summary>
        /// The list-entry shall show a bool and.. a amount or other values, which add to the bools value
        /// </summary>
        PositiveBoolAndRange,
        /// <summary>
        /// The list-entry shall show a amount or other values
        /// </summary>
        Range
    }
}
#endregion

namespace Clubs.Skills
{
    /// <summary>
    /// The eight style members at the end follow the same order as Enums.Tactics.PlayStyle.ID, so
    /// each sits exactly 20 above its counterpart: LongBallsStyle is 20 where LongBalls is 0, and
    /// BlockStyle is 26 where Block is 6. Both namespaces are imported at the top of this file, so
    /// an unqualified ID there would be ambiguous and must be written with its namespace.
    /// </summary>
    public enum ID
    {
        InjuryProneness,
        Shots,
        Running,
        Header,
        Pass,
        Flanking,
        BallTechnique,
        ChanceCreation,
        ConversionRatio,
        Dribbling,
        Pressing,
        PressingAgainst,
        FallBack,
        DefensiveFormation,
        DefenseOfOffense,
        SavePlaymakingInDefense,
        WingPlay,
        DirectAttacks,
        Standards,
        IndividualPlays,
        LongBallsStyle,
        CounterPressingStyle,
        TikiTakaStyle,
        CounterStyle,
        WingPlayStyle,
        BallPossessionStyle,
        BlockStyle,
        IndividualStyle
    }
}

namespace Enums.Negotiation.Mood
{
    public enum Club_LeaguePosition {BestInLeague, AverageInLeague, WorstInLeague}
    public enum Country_KickerTraitAvailability {NoTrait, CountryLoyalist, Traveler}
    public enum Country_Perspective { TransferToDifferentCountry, TransferToSameCountry}
    /// <summary>
    /// Interested is 2 and Dismissive 4 here, but 1 and 5 in MoodState, so an int cast between the
    /// two enums does not map names to matching names.
    /// </summary>
    public enum InitialMoodState { Euphoric, Benevolent, Interested, Uninterested, Dismissive }
    public enum KickerTraitAvailability { Loyalist, Mercenary }
    public enum Kicker_Position { TopEleven, TopTwenty, TwentyOneAndAbove }
    /// <summary>
    /// Happy is 0 and Angry 7. Dismissive at 5 comes before Annoyed and Angry, unlike
    /// InitialMoodState, where it is the last member.
    /// </summary>
    public enum MoodState { Happy, Interested, Neutral, SlightlyNegative, Negative, Dismissive, Annoyed, Angry}
}

namespace Enums.Negotiation.UI
{
    public enum MorphFaceExpression { Happy, Neutral, Angry }
    public enum MorphFaceGender { Male, Female }
    public enum MorphFaceType { President, NegotiationPartner, Manager, Kicker }
    public enum NegotiationType {KickerPurchaseLease, KickerContractRenewal, Sponsor, ClubBuying, ClubSelling, Staff, StaffContractRenewal, Manager, ManagerContractRenewal}
}

namespace Enums.Tactics
{
    /// <summary>
    /// Each of these first four enums is a five-step scale with Normal at 2. Their default value 0
    /// is therefore an end of the scale (None, VeryLikely, Defensive or VeryConsiderate), not
    /// Normal.
    /// </summary>
    public enum Commitments { None, Less, Normal, AboveAverage, AllOut }
    public enum HoldingPositions { VeryLikely, Likely, Normal, UnLikely, VeryUnlikely }
    public enum PlayingTechniques { Defensive, Careful, Normal, Offensive,Aggressive }
    public enum RoughnessLevels { VeryConsiderate, Considerate, Normal, Rough, Brutal }
    /// <summary>
    /// Balanced is 0 and thus the default focus.
    /// </summary>
    public enum YouthTrainingFocus { Balanced,PlayingStrength, CharacterTraining, IndividualStrength }
}

namespace Enums.Tactics.Move
{
    public enum Category { Corners, FreeKicks, Goalkeeper, KickOff }
    public enum StartSituation { OffensivLeftSide, OffensivRightSide, PenaltyLineLeftSide, PenaltyLineRightSide, PenaltyLineCenterRight, PenaltyLineCenter, PenaltyLineCenterLeft, PenaltyLine, CenterSpot}
}

namespace Enums.Tactics.PlayStyle
{
    public enum AttackSides { left, right, middle }
    /// <summary>
    /// One member shares the enum's own name, so it is written DefensivePressing.DefensivePressing
    /// when qualified.
    /// </summary>
    public enum DefensivePressing { AttackPressing, MiddlefieldPressing, DefensivePressing }
    public enum DefensiveTurnUp { CounterPressing, PullBack }
    /// <summary>
    /// LongBalls is 0 and Individual 7, in the same order as the style members of Clubs.Skills.ID.
    /// </summary>
    public enum ID { LongBalls, CounterPressing, TikiTaka, Counter, WingPlay, BallPossession, Block, Individual }
    public enum OffensiveOpponentHalf { Dribblings, ShortPasses, Flanks, AlwaysShoot }
    public enum OffensiveOwnHalf { SlowBuildUp, KeepThePaceDown, VerticalPlaying, SecureOwnHalf }
    public enum OffensiveTurnUp { DirectAttack, BallCirculation }
    /// <summary>
    /// Middle is 0, so an unset shot height reads as Middle.
    /// </summary>
    public enum PenaltyShotHeight { Middle, High, Low }
}   

namespace Enums.LineUp.CoTrainer
{
    public enum Automations { CurrentPlayStyleAndFormation, FreePlayStyleAndFormation, LeastPlayedMatches, MostPlayedMatches, MostEnduringPlayers, MostFreshPlayers, MostMotivatedPlayers, LeastMotivatedPlayers, YoungestPlayers, MostExperiencedPlayer, ReplenishLineUp, EmptyLineUp}
}

namespace Enums.LineUp.EnemyAnalysis
{
    public enum CompareClubRowType { Strength, Stamina, Freshness, TeamTrust, Mood, WillToWin, Respect, StrongestPlayer, WeakestPlayer }
}

namespace Career.Quest
{
    public enum ClubAndFinancesQuestIDs
    {
        Bilance,
        Sponsoring,
        Transfer
    }
    public enum NextEnemyQuestIDs
    {
        MatchResult,
        Sportiness,
        Fairness
    }
    public enum NextEnemyQuestType
    {
        Default,
        DontConcedeAGoal,
        SubstitutionGoal,
        NoPunishments,
        NoInjuries
    }
    public enum ProgressType
    {
        Complete,
        InProgress,
        Failed
    }
    /// <summary>
    /// The leading commas are only layout; the members still run from SeasonLeague at 0 to
    /// SquadAndYouth at 6.
    /// </summary>
    public enum QuestContentTypes
    {
        SeasonLeague
            , SeasonNational
            , SeasonInternational
            , NextEnemy
            , ClubAndFinances
            , StadiumAndInfrastructure
            , SquadAndYouth
    }
    public enum QuestTypes
    {
        SeasonObjectiveQuest,
        SideQuest,
        MatchDayQuest,
        GradedQuest
    }
    public enum SeasonInternationalCupType
    {
        EuropeLeague,
        ChampionsLeague,
        WorldCup
    }
    /// <summary>
    /// Has the same member names and values as SeasonNationalCupQuestIDs but is a distinct type, so
    /// a value converts between the two only through an explicit cast.
    /// </summary>
    public enum SeasonInternationalQuestIDs
    {
        SeasonObjective,
        CupRound
    }
    public enum SeasonLeagueQuestIDs
    {
        SeasonObjective,
        Points,
        Goals
    }
    public enum SeasonNationalCupQuestIDs
    {
        SeasonObjective,
        CupRound
    }
    public enum SquadAndYouthQuestIDs
    {
        Squad,
        Youth,
        Team
    }
    public enum StadiumAndInfrastructureQuestIDs
    {
        Stadium, ClubGrounds, Merchandise
    }
}

namespace Enums.Club
{
    public enum ChairmenType
    {
        Undemanding,
        Loyal,
        Sovereign,
        Normal,
        Nervous,
        EjectionSeat,
        PowderKeg
    }
    /// <summary>
    /// NoFans is 0 and Hordes 6, so larger values match names further down the list.
    /// </summary>
    public enum FanRise { NoFans, Poor, Moderate, Average, High, VeryHigh, Hordes }
    public enum FanType { Normal, Loud, Spoiled, Demanding, Loyal, Hungry, Frustrated, Euphoric }
    /// <summary>
    /// Blessed is 0 and Minimal 6, running in the reverse direction to FanRise, where the empty end
    /// is 0.
    /// </summary>
    public enum FinancialPower { Blessed, Rich, Good, Solid, Little, Bad, Minimal}
}

namespace Enums.Finances.Merch
{
    public enum BatchOrderType { Small, Medium, Large, VeryLarge }
    /// <summary>
    /// Other is pinned to 99999 while the rest take 0 to 11, with Cups at 11. Arrays sized by
    /// member count or indexed by value cannot hold Other, and casting Other to int gives 99999,
    /// not 12.
    /// </summary>
    public enum Products { Jerseys, Flags, Shawls, Bedsheets, ToiletPaper, Umbrellas, Pennants, Plushies, BeachTowels, Socks, Pacifiers, Cups, Other = 99999 }
}

namespace Enums.LineUp
{
    /// <summary>
    /// Enums.MatchDay also declares a CompareRowType, so code importing both namespaces must
    /// qualify the name.
    /// </summary>
    public enum CompareRowType { Goalkeeper, Defense, Midfield, Forward, Total, Forecast }
    public enum TeamTasks { TeamCaptain, DirectFreeKick, CornerBallLeft, PenaltyKick, IndirectFreeKick, CornerBallRight }
}

namespace Enums.MatchEngine
{
    public enum FoulOutcome { Default, YellowCard, YellowRedCard, RedCard, Injury }
    public enum MatchHalf { FirstHalf, SecondHalf, ExtraTimeFirstHalf, ExtraTimeSecondHalf }
    public enum SoundActionType { Default, HomeGoal, AwayGoal, HomeChance, AwayChance, Foul, YellowCard, YellowRedCard, RedCard, Injury, KickoffWhistle, FinalWhistle, YellowCardWhistle, RedCardWhistle, GeneralWhistle, Applause, Whisteling }
    public enum TeamCluster { Default, Left, Middle, Right, Defence, HorizontalMidfield, Attack }
}

namespace Enums.MatchDay
{
    public enum CompareRowType { Goals, Chances, BallControl, TackleQuota, Fouls, PassQuota, RunPerformance }
}

namespace Competitions {
    /// <summary>
    /// Results are fed in one at a time through AddMatchResult and read back as an IRanking.
    /// Reevaluate is a separate call, so the interface itself does not say whether GetRanking
    /// reflects new results before it runs.
    /// </summary>
    public interface ICompetitionRankingStrategy
    {
        void AddMatchResult(IMatchResult matchResult);
        IRanking GetRanking();
        void Reevaluate();
    }

}
namespace Competitions {
    public interface ICompetitor
    {
        IVenue OwnedVenue{ get; }
        bool OwnsVenue (IVenue venue);
    }

    /// <summary>
    /// Repeats ICompetitor's venue members, so callers can ask ownership questions without
    /// resolving. Resolve returns the ICompetitor itself.
    /// </summary>
    public interface ICompetitorProxy
    {
        // For serialization
        ICompetitor Resolve();

        IVenue OwnedVenue { get; }
        bool OwnsVenue(IVenue venue);
    }

}
namespace CoreSystem
{
    public enum ClubStrengthDisplayTypes
    {
        TopLineup,
        BestEleven,
        BestElevenAverage,
        AverageSquadStrength,
        CurrentLineup
    }

    /// <summary>
    /// Weekly is 0 and therefore the default, so Never has to be set explicitly.
    /// </summary>
    public enum DeleteMailAutomatically { Weekly, Monthly, Never }

    #region Inbox
    /// <summary>
    /// None is 0, so an unassigned category reads as None.
    /// </summary>
    public enum InboxCategory
    {
        None, Team, Training, TrainingCamp, Transfermarket, Scouting, Club, Stadium, Finances, Marketing, Personal, Sport, Other
    }
    #endregion

    public enum SalaryTypes { Monthly, Weekly }

    public enum StrengthTypes { DefaultStrength, ActualStrength, ActualStrengthWithPositionModifier }

    /// <summary>
    /// Member names are lowercase, as they stand; hundred is 0 and the default.
    /// </summary>
    public enum StrengthSystems { hundred, thirteen }
}
namespace Competitions
{
    /// <summary>
    /// One side of a finished match: the competitor and the goals it scored.
    /// </summary>
    public interface ICompetitorResult
    {
        ICompetitor Competitor { get; }
        int Goals { get; }
    }

}
namespace Competitions
{
    /// <summary>
    /// Results enter through AddMatchResults as MatchAndResult items. The other members read state
    /// back: competitors as proxies, completed results, the current ranking, and the schedule
    /// either whole or for one day.
    /// </summary>
    public interface ICompetition
    {
        bool IsFinished { get; }
        string Name { get; }

        ICompetitionRuleset Ruleset { get; }

        void AddMatchResults(IEnumerable<MatchAndResult> results);
        IReadOnlyList<ICompetitorProxy> GetCompetitors();
        IReadOnlyList<IMatchResult> GetCompletedMatches();
        IRanking GetCurrentRanking();
        IEnumerable<IScheduledMatch> GetScheduledMatches();
        /// <summary>
        /// Takes a DateTime, while IScheduledMatch.Date may carry a kickoff time, so matching on a
        /// day means comparing the date part rather than the full timestamp.
        /// </summary>
        IReadOnlyList<IScheduledMatch> GetScheduledMatchesOnDay(DateTime date);

        bool IsCompeting(ICompetitor competitor);
    }

    /// <summary>
    /// The new members hide the base ones with typed versions. An implementer must supply both the
    /// typed and the untyped members, usually by implementing one set explicitly, and callers
    /// holding only ICompetition receive the untyped results.
    /// </summary>
    public interface ICompetition<Rules,Match>: ICompetition
        where Rules : ICompetitionRuleset
        where Match : IScheduledMatch
    {
        new Rules Ruleset { get; }
        new IEnumerable<Match> GetScheduledMatches();
        new IReadOnlyList<Match> GetScheduledMatchesOnDay(DateTime date);
    }

}
namespace Competitions
{
    public interface ICompetitionRuleset
    {
        ITimePeriod CompetitionDuration{ get; }

        /// <summary>
        /// How many competitors are allowed to compete at the same time
        /// </summary>
        int CompetitorCount { get; }

        /// <summary>
        /// Number of days in which at least one competitor does not play
        /// </summary>
        int MinRestDays { get; }

        /// <summary>
        /// Each returned ITimeConstraint exposes one TimePeriod through UnavailablePeriod; an empty
        /// list means no periods are blocked.
        /// </summary>
        IReadOnlyList<ITimeConstraint> GetUnavailableTime();
    }
}
namespace Competitions
{
    /// <summary>
    /// This interface is for letting the locations of competition matches decoupled from the Venue-Class.<br/>
    /// Otherwise this interface does not add any value, since the Venue can just implement it.<br/>
    /// IVenue:IVenueProxy
    /// </summary>
    public interface IVenueProxy
    {
        IVenue Resolve();
    }
}
namespace Competitions
{
    public interface ITimeConstraint
    {
        TimePeriod UnavailablePeriod { get; }
    }

}
namespace Competitions
{
    /// <summary>
    /// Being an IReadOnlyList, a ranking is indexed by position and has a Count. GetHighestAmong
    /// takes any number of competitors through params, including a ready-made array.
    /// </summary>
    public interface IRanking : IReadOnlyList<ICompetitor>
    {
        ICompetitor GetHighestAmong(params ICompetitor[] competitors);
    }
}
namespace Competitions
{
    /// <summary>
    /// A read-only view handed to a scheduler: ruleset, competitors, ranking and schedule, plus
    /// per-match checks. TryGetMatchResult hands its result back through the out parameter together
    /// with a bool.
    /// </summary>
    public interface ISchedulingInfo<Rules,Match> where Rules : ICompetitionRuleset
        where Match : IScheduledMatch
    {
        Rules Ruleset { get; }
        IReadOnlyList<ICompetitorProxy> GetCompetitors();
        IRanking GetCurrentRanking();
        IEnumerable<Match> GetScheduledMatches();
        bool IsMatchFinished(Match match);
        bool TryGetMatchResult(Match match, out IMatchResult matchResult);

    }
}
namespace Competitions {
    /// <summary>
    /// Describing interface of previously played matches
    /// </summary>
    public interface IMatchResult
    {
        ICompetitorResult Competitor1 { get; }
        ICompetitorResult Competitor2 { get; }
        DateTime Date { get; }
        bool IsDraw { get; }
        IVenue Venue { get; }

    }
}
namespace Competitions
{
    /// <summary>
    /// Both ScheduleMatches and UpdateSchedule return arrays of the concrete Match type.
    /// IsUpdateNeeded lets a caller check the same info before calling UpdateSchedule.
    /// </summary>
    public interface ICompetitionScheduler<Rules,Match> where Rules:ICompetitionRuleset where Match:IScheduledMatch
    {
        bool IsUpdateNeeded(ISchedulingInfo<Rules,Match> info);

        Match[] ScheduleMatches(ISchedulingInfo<Rules,Match> info);

        Match[] UpdateSchedule(ISchedulingInfo<Rules,Match> info);
    }

}
namespace Competitions
{
    public interface ICompetitorSelector
    {
        ICompetitor SelectFrom(ICompetition competition);
    }
}
namespace Competitions
{
    /// <summary>
    /// Exposes demotions for three leagues but promotions only for the second and third, matching a
    /// tier where the top league has nothing to be promoted into.
    /// </summary>
    public interface ILeagueSystem
    {
        ICompetitor[] GetDemotionsLeague1();
        ICompetitor[] GetDemotionsLeague2();

        ICompetitor[] GetDemotionsLeague3();
        ICompetition[] GetLeagues();
        ICompetitor[] GetPromotionsLeague2();

        ICompetitor[] GetPromotionsLeague3();
        ICompetition GetRelegationOf(ICompetition league);
        ICompetition[] GetRelegations();


    }

}
namespace Competitions
{
    /// <summary>
    /// Extends the base ruleset with counts of direct promotion and demotion places, a winter
    /// break, and a primary and a secondary match day period.
    /// </summary>
    public interface IEuropeanLeagueRuleset : ICompetitionRuleset
    {
        int DirectDemotionPlaces { get;  }
        int DirectPromotionPlaces { get;  }
        TimePeriod WinterBreak { get;  }
        IMatchDayPeriod MatchDayPeriod { get; }
        IMatchDayPeriod SecondaryMatchDayPeriod { get; }


    }

}
namespace Competitions
{
    /// <summary>
    /// DayOfWeek numbers Sunday as 0 through Saturday as 6. A period such as Friday to Monday
    /// therefore has End below Start, and a length computed from these two values has to allow for
    /// that wrap.
    /// </summary>
    public interface IMatchDayPeriod
    {
        DayOfWeek End { get; }
        DayOfWeek Start { get; }
        int GetLength();
    }

}
namespace Competitions
{
    /// <summary>
    /// Refers to competitors and the venue only through proxies. The two IsPlaying overloads let a
    /// caller test either a proxy or a resolved competitor.
    /// </summary>
    public interface IScheduledMatch
    {
        ICompetitorProxy Competitor1 { get;  }
        ICompetitorProxy Competitor2 { get;  }

        /// <summary>
        /// Date of the match being played.<br/>
        /// Only has a time component if the match has a specific kickoff time
        /// </summary>
        DateTime Date { get; }

        /// <summary>
        /// Convenience property
        /// </summary>
        bool IsCompetitor1Home { get; }

        /// <summary>
        /// Convenience property
        /// </summary>
        bool IsCompetitor2Home { get; }

        /// <summary>
        /// The index in the season through which competitors can be served matches at the same time.<br/>
        /// Independent of the actual seasons start date
        /// </summary>
        int MatchDay { get;  }

        IVenueProxy Venue { get;  }

        bool IsPlaying(ICompetitorProxy competitor);
        bool IsPlaying(ICompetitor competitor);
    }

}
