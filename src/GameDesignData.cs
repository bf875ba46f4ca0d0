/*
 * Holds the game's design configuration as one scene component and lets other code read each part
 * through a static property, such as GameDesignData.Staff, without holding a reference to the
 * object. Most configuration objects are serialized fields assigned in the Unity inspector. Each
 * static property reaches its field through the lazily resolved Instance, and most pass the field
 * through Verify with a label string before returning it. Flags, CreditLimitSettings and
 * SeasonData are plain static members rather than serialized fields, so they are not stored with
 * the component. Awake prepares the tip messages when Unity wakes the component.
 */
using UnityEngine;
using System;
using Career;

public class GameDesignData : MonoBehaviour
{

#region Singleton
    /// <summary>
    /// Cached singleton reference, null until the first Instance access. Unity's overloaded ==
    /// makes a destroyed component compare equal to null, so the next access after destruction
    /// searches the scene again instead of returning the dead object.
    /// </summary>
    private static GameDesignData instance = null;

    /// <summary>
    /// Resolves the component lazily. The first access scans the loaded scenes with
    /// FindObjectOfType and caches the result. If no active GameDesignData exists, it throws, so
    /// every static accessor below fails the same way when the component is missing from the scene.
    /// </summary>
    public static GameDesignData Instance
    {
        get
        {

            if (instance == null)
            {
                // If several GameDesignData components exist, FindObjectOfType returns one of them
                // with no guaranteed choice, and the others are never reached through Instance.
                instance = FindObjectOfType<GameDesignData>();
                if (instance == null)
                {
                    // Nothing here creates a GameDesignData on demand, so a scene must already
                    // contain one before any accessor is read.
                    throw new Exception("GameDesignData was not set as Singleton-Instance.");
                }
            }

            return instance;
        }
    }
#endregion

    /// <summary>
    /// Must equal the number of members in Continents, which is six (Europe through Oceania). The
    /// compiler does not link the two, so adding or removing a continent means changing both.
    /// </summary>
    public const int ContinentCount = 6;
    public enum Continents
    {
        Europe,
        Southamerica,
        Northamerica,
        Africa,
        Asia,
        Oceania
    }

#region Farben
    //Game-Colors
    [SerializeField]
    private ColorConfigs colors;



    #endregion

    #region Localization
    [SerializeField]
    private LocalizationConfigs localization;
    #endregion

    #region Flags

    /// <summary>
    /// Static and initialized when the class is first used, so it exists independently of any scene
    /// object and is not saved with the component.
    /// </summary>
    public static CountryFlags Flags = new CountryFlags();
    #endregion

    #region Filter
    [SerializeField]
    private FilterConfigs filter;
    #endregion

    #region Training
    /// <summary>
    /// The Header attributes only group fields under labels in the inspector and have no effect at
    /// runtime.
    /// </summary>
    [Header("Training")]
    [SerializeField]
    private TrainingConfigs training;
    [SerializeField]
    private TrainingInfluences trainingInfluences;
    #endregion

    #region KickerData
    [Header("Kicker Data")]
    [SerializeField]
    private KickerGenerationConfigs kickerGeneration;
    [SerializeField]
    private KickerAttributesConfigs kickerAttributes;
    #endregion

    #region LeagueLogos
    [Header("League Logos")]
    [SerializeField]
    private LeagueLogoHandler leagueLogos;
    #endregion

    #region League
    [Header("League Data")]
    [SerializeField]
    private LeagueConfigs league;
    #endregion

    #region Reputation
    [Header("Reputation")]
    [SerializeField]
    private ReputationConfigs reputation;
    #endregion

    #region Competition
    [Header("Competition")]
    [SerializeField]
    private CompetitionConfigs competition;
    #endregion

    #region Staff
    [Header("Staff")]
    [SerializeField]
    private StaffConfigs staff;
    #endregion

    #region Medicine
    [Header("Medicine")]
    [SerializeField]
    private MedicalConfigs medicine;
    #endregion

    #region Statistics
    [Header("Statistics")]
    [SerializeField]
    private StatisticConfigs statistics;
    #endregion

    #region Finances
    [Header("Finances")]
    [SerializeField]
    private SponsorConfigs sponsors;

    [SerializeField]
    private MerchandiseConfigs merchandise;

    [SerializeField]
    private TicketPriceSettings ticketPriceSettings;
    #endregion

    #region Stadium
    [Header("Stadium")]
    [SerializeField]
    private StadiumConfigs stadium;
    #endregion

    #region Negotiation
    /// <summary>
    /// The two negotiation objects have different types and are exposed separately as Negotiation
    /// and NewNegotiationConfigs, so each needs its own inspector assignment.
    /// </summary>
    [Header("Negotiations")]
    [SerializeField]
    private NegotiationConfigContainer negotiation;

    [SerializeField]
    private NegotiationConfigs newNegotiationConfigs;
    #endregion

    #region Animation
    [Header("Animation")]
    [SerializeField]
    private AnimationConfigs animationConfigs;
    #endregion

    #region MatchEngine
    [Header("MatchEngine")]
    [SerializeField]
    private MatchEngineProbabilityConfigs matchEngineProbabilityConfigs;

    [SerializeField]
    private TextModeConfig textModeConfig;
    #endregion

    #region TacticsBoard
    [Header("TacticsBoard")]
    [SerializeField]
    private TacticsBoardConfig tacticsBoardConfig;

    [SerializeField]
    private SubstitutionConfig substitutionConfig;
    #endregion

    #region Tactics
    [Header("Tactics")]
    [SerializeField]
    private PlayStyleSettingList playStyleSettings;
    [SerializeField]
    private TacticsSettings tacticsSettings;
    #endregion
    
    #region Career

    [Header("Career")]
    [SerializeField]
    private QuestConfigs questConfigurations;

    [SerializeField]
    private ClubNegotiationConfigs clubNegotiationConfigs;

    /// <summary>
    /// Static and starting out null, and nothing in this class assigns it, so readers get null
    /// until other code sets it.
    /// </summary>
    public static CreditLimitSettings CreditLimitSettings = null;
    #endregion

    [SerializeField]
    private ProgressConfig progressionConfigurations;


    #region MatchDay
    [Header("MatchDay")]
    [SerializeField]
    private WeatherProbabilities weatherProbabilities;

    #endregion

    #region Pallino Tips Messages
    [Header("Pallino Tips Messages")]
    [SerializeField]
    private PallinoTipsMessages pallinoTipsMessages;

    #endregion

    #region Misc
    [Header("Misc")]
    [SerializeField]
    private Difficulties difficulties;

    [SerializeField]
    private AllVisitorBaseValues allVisitorBaseValues;

    /// <summary>
    /// League ticket values come as one container for all leagues, while the two cups below each
    /// get their own per-league object of a different type.
    /// </summary>
    [SerializeField]
    private TicketValueContainer allLeagueTicketValues;

    [SerializeField]
    private TicketValuePerLeague amCupTicketValues;

    [SerializeField]
    private TicketValuePerLeague internationalCupTicketValues;

    [SerializeField]
    private LeaguePositionFactors leaguePositionFactors;

    [SerializeField]
    private RelegationValueRangeContainer relegationValueRanges;

    /// <summary>
    /// These three fields share the ValueContainer type, so swapping them in the inspector compiles
    /// and loads without complaint. Only the values reveal the mix-up.
    /// </summary>
    [SerializeField]
    private ValueContainer euCupVisitorBase;

    [SerializeField]
    private ValueContainer strengthMultiplicatorForVisitorBonus;

    [SerializeField]
    private ValueContainer strengthTresholdsForVisitorBonus;

    [SerializeField]
    private LeagueDifferenceBonusFactorContainer leagueDifferenceBonusFactorContainer;
    #endregion

    /// <summary>
    /// Static auto-property with a public setter, starting out null. Its value is shared by all
    /// code and is not tied to any GameDesignData instance.
    /// </summary>
    public static SeasonData SeasonData { get; set; }

    #region ClubOffer
    [SerializeField]
    private ClubOfferSettings clubOffer;
    #endregion

    #region LicensesData
    [SerializeField]
    private LicenseContainer licensesData;
    #endregion

    #region LineupPositionArrowData
    [SerializeField]
    private LineUpPositionArrowContainer lineUpPositionArrowContainer;
    #endregion

    #region PositionPreferenceMalusMultiplicators
    [SerializeField]
    private PositionPreferenceMalusMultiplicators positionPreferenceMalusMultiplicators;
    #endregion
    #region TransferMarketSettings
    [SerializeField]
    private TransferSettings transferMarketSettings;
    #endregion

    #region DevSettings
    [SerializeField]
    private DeveloperSettings devSettings;
    #endregion

    #region KickerAchievementsMarketworthBoni
    [SerializeField]
    private KickerAchievementsMarketworthBoni kickerAchievementsMarketworthBoni;
    #endregion

    #region Scouting
    [SerializeField]
    private ScoutingConfig scouting;
    #endregion

    #region ActiveLineUpUsageBonus

    /// <summary>
    /// A single FloatVariable asset rather than a config object, exposed as ActiveLineUpUsageBonus.
    /// </summary>
    [SerializeField]
    private FloatVariable activeLineUpUsageBonus;
    #endregion

    #region TransferKickerAI
    [SerializeField]
    private TransferKickerAI transferKickerAI;
    #endregion

    #region Talents
    [SerializeField]
    private TalentsConfig managerTalents;
    #endregion

    #region Social Media
    [Header("Social Media Links")]
    [SerializeField]
    private SocialMediaLinksList socialMediaLinksList;
    #endregion

    #region Default GameSettings
    [Header("Default GameSettings")]
    [SerializeField]
    private DefaultSettings defaultSettings;
    #endregion

    #region My Page
    [SerializeField]
    private MyPageStandardSettings myPageSettings;
    #endregion


    /// <summary>
    /// Unlike the other accessors, this one does not use Verify. When colors is null, the getter
    /// throws the exception returned by NotSetException. Instance is resolved once for each
    /// operand.
    /// </summary>
    public static ColorConfigs Colors => Instance.colors ?? throw Instance.colors.NotSetException();
    /// <summary>
    /// Pattern for the accessors that follow: each call resolves Instance (scene search on first
    /// use, exception if absent), passes the serialized field and a label string to Verify, and
    /// returns Verify's result. Every read goes through this path, so callers that need a value
    /// often may cache it.
    /// </summary>
    public static LocalizationConfigs Localization => Instance.localization.Verify("localization");
    public static FilterConfigs Filter => Instance.filter.Verify("filter");
    public static TrainingConfigs Training => Instance.training.Verify("");
    public static TrainingInfluences TrainingInfluences => Instance.trainingInfluences.Verify("");
    public static KickerGenerationConfigs KickerGeneration => Instance.kickerGeneration.Verify("kickerGeneration");
    /// <summary>
    /// Returns the field directly without Verify, so an unassigned kickerAttributes reaches the
    /// caller as null instead of being checked here.
    /// </summary>
    public static KickerAttributesConfigs KickerAttributes => Instance.kickerAttributes;
    /// <summary>
    /// Creates a new CountryRegionsTools on every access instead of reading a stored object, so
    /// state kept in one returned object is not seen through a later call.
    /// </summary>
    public static CountryRegionsTools CountryRegions => new CountryRegionsTools();
    public static LeagueLogoHandler LeagueLogos => Instance.leagueLogos.Verify("leagueLogos");
    public static LeagueConfigs League => Instance.league.Verify("competition");
    public static ReputationConfigs Reputation => Instance.reputation.Verify("reputation");
    public static CompetitionConfigs Competition => Instance.competition.Verify("competition");
    public static StaffConfigs Staff => Instance.staff.Verify("staff");
    public static MedicalConfigs Medicine => Instance.medicine.Verify("medicine");
    public static StatisticConfigs Statistics => Instance.statistics.Verify("statistics");
    public static SponsorConfigs Sponsors => Instance.sponsors.Verify("sponsors");
    public static MerchandiseConfigs Merchandise => Instance.merchandise.Verify("merchandise");
    public static TicketPriceSettings TicketPriceSettings => Instance.ticketPriceSettings.Verify("ticketPriceSettings");
    public static StadiumConfigs Stadium => Instance.stadium.Verify("stadium");
    public static NegotiationConfigContainer Negotiation => Instance.negotiation.Verify("negotiation");

    public static NegotiationConfigs NewNegotiationConfigs => Instance.newNegotiationConfigs.Verify("newNegotiationConfigs");
    public static AnimationConfigs AnimationConfigs => Instance.animationConfigs.Verify("animationConfigs");
    public static MatchEngineProbabilityConfigs MatchEngineProbabilityConfigs => Instance.matchEngineProbabilityConfigs.Verify("matchEngineProbabilityConfigs");
    public static TextModeConfig TextModeConfig => Instance.textModeConfig.Verify("textModeConfig");
    public static TacticsBoardConfig TacticsBoardConfig => Instance.tacticsBoardConfig.Verify("tacticsBoardConfig");
    public static SubstitutionConfig SubstitutionConfig => Instance.substitutionConfig.Verify("substitutionConfig");
    public static PlayStyleSettingList PlayStyleSettings => Instance.playStyleSettings.Verify("playStyleSettings");
    public static TacticsSettings TacticsSettings => Instance.tacticsSettings.Verify("tacticsSettings");
    public static QuestConfigs QuestConfigurations => Instance.questConfigurations.Verify("questConfigurations");
    public static ClubNegotiationConfigs ClubNegotiationConfigs => Instance.clubNegotiationConfigs.Verify("clubNegotiationConfigs");
    public static ProgressConfig ProgressionConfigurations => Instance.progressionConfigurations.Verify("progressionConfigurations");
    public static WeatherProbabilities WeatherProbabilities => Instance.weatherProbabilities.Verify("weatherProbabilities");
    public static PallinoTipsMessages PallinoTipsMessages => Instance.pallinoTipsMessages.Verify("pallinoTipsMessages");
    public static Difficulties Difficulties => Instance.difficulties.Verify("difficulties");
    public static AllVisitorBaseValues AllVisitorBaseValues => Instance.allVisitorBaseValues.Verify("allVisitorBaseValues");
    public static TicketValueContainer AllLeagueTicketValues => Instance.allLeagueTicketValues.Verify("allLeagueTicketValues");
    public static TicketValuePerLeague AmCupTicketValues => Instance.amCupTicketValues.Verify("amCupTicketValues");
    public static TicketValuePerLeague InternationalCupTicketValues => Instance.internationalCupTicketValues.Verify("internationalCupTicketValues");
    public static LeaguePositionFactors LeaguePositionFactorList => Instance.leaguePositionFactors.Verify("leaguePositionFactors");
    public static RelegationValueRangeContainer RelegationValueRanges => Instance.relegationValueRanges.Verify("relegationValueRanges");
    public static ValueContainer EUCupVisitorBase => Instance.euCupVisitorBase.Verify("euCupVisitorBase");
    public static ValueContainer StrengthMultiplicatorForVisitorBonus => Instance.strengthMultiplicatorForVisitorBonus.Verify("strengthMultiplicatorForVisitorBonus");
    public static ValueContainer StrengthTresholdsForVisitorBonus => Instance.strengthTresholdsForVisitorBonus.Verify("strengthTresholdsForVisitorBonus");
    public static LeagueDifferenceBonusFactorContainer LeagueDifferenceBonusFactorContainer => Instance.leagueDifferenceBonusFactorContainer.Verify("leagueDifferenceBonusFactorContainer");
    public static ClubOfferSettings ClubOffer => Instance.clubOffer.Verify("clubOffer");
    public static LicenseContainer LicensesData => Instance.licensesData.Verify("");
    public static LineUpPositionArrowContainer LineUpPositionArrowContainer => Instance.lineUpPositionArrowContainer.Verify("lineUpPositionArrowContainer");
    public static PositionPreferenceMalusMultiplicators PositionPreferenceMalusMultiplicators => Instance.positionPreferenceMalusMultiplicators.Verify("positionPreferenceMalusMultiplicators");
    public static TransferSettings TransferMarketSettings => Instance.transferMarketSettings.Verify("transferMarketSettings");
    public static DeveloperSettings DevSettings => Instance.devSettings.Verify("devSettings");
    public static KickerAchievementsMarketworthBoni KickerAchievementsMarketworthBoni => Instance.kickerAchievementsMarketworthBoni.Verify("kickerAchievementsMarketworthBoni");
    public static ScoutingConfig Scouting => Instance.scouting.Verify("scouting");
    /// <summary>
    /// Returns the FloatVariable asset itself, not a float, so callers read the number from the
    /// asset.
    /// </summary>
    public static FloatVariable ActiveLineUpUsageBonus => Instance.activeLineUpUsageBonus.Verify("activeLineUpUsageBonus");
    public static TransferKickerAI TransferKickerAIValues => Instance.transferKickerAI.Verify("transferKickerAI");
    public static TalentsConfig ManagerTalents => Instance.managerTalents.Verify("managerTalents");
    public static SocialMediaLinksList SocialMediaLinksList => Instance.socialMediaLinksList.Verify("socialMediaLinksList");
    public static DefaultSettings DefaultSettings => Instance.defaultSettings.Verify("defaultSettings");
    public static MyPageStandardSettings MyPageSettings => Instance.myPageSettings.Verify("myPageSettings");

    /// <summary>
    /// Reaches the tips through the static PallinoTipsMessages property, so Instance and Verify run
    /// here just as they do for an outside caller. If instance is not cached yet, the scene search
    /// runs during this Awake.
    /// </summary>
    private void Awake()
    {
        GameDesignData.PallinoTipsMessages.SetUpMessages();
    }
}
