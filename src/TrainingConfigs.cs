/*
 * Collects training design data set in the Inspector: club skills, the default training week list,
 * training units and weeks, automation limits, match rating bonuses, training camp data and
 * progress ranges. Each private serialized reference is exposed through a read-only property that
 * first passes it to Verify with a name string. On Awake the component has the training camp
 * container build its dictionary, so camp data is indexed as soon as the component wakes.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrainingConfigs : MonoBehaviour
{    
    [Header("Club Skills")]
    [SerializeField]
    private ClubSkillsConfig clubSkills;
    public ClubSkillsConfig ClubSkills { get { return clubSkills.Verify("clubSkills"); } }

    [Header("TrainingData")]
    [SerializeField]
    private TrainingWeekList defaultFiftyTwoTrainingWeekList;
    public TrainingWeekList DefaultFiftyTwoTrainingWeekList { get { return defaultFiftyTwoTrainingWeekList.Verify("defaultFiftyTwoTrainingWeekList"); } }

    [SerializeField]
    private List<TrainingUnit> allTrainingUnits;
    public List<TrainingUnit> AllTrainingUnits { get { return allTrainingUnits.Verify("allTrainingUnits"); } }

    [SerializeField]
    private List<TrainingWeek> allDefaultTrainingWeeks;
    public List<TrainingWeek> AllDefaultTrainingWeeks { get { return allDefaultTrainingWeeks.Verify("allDefaultTrainingWeeks"); } }

    [SerializeField]
    private AutomationSettings automationSettings;
    public AutomationSettings AutomationSettings { get { return automationSettings.Verify("automationSettings"); } }

    /// <summary>
    /// These are day-count limits for automated training; the default of 5 lies between the minimum
    /// of 5 and the maximum of 6.
    /// </summary>
    [Space]
    public int MinAutomatedTrainingDays = 5;
    public int MaxAutomatedTrainingDays = 6;
    public int DefaultAutomTrainingDays = 5;

    /// <summary>
    /// MinAutomatedTrainingUnits has no initializer, so it is 0 unless set in the Inspector. The
    /// six-day cap of 18 exceeds the general cap of 15, and the default of 10 sits below both.
    /// </summary>
    public int MinAutomatedTrainingUnits;
    public int MaxAutomatedTrainingUnits = 15;
    public int MaxAutomatedTrainingUnitsSixDays = 18;
    public int DefaultAutomTrainingUnits = 10;

    [SerializeField]
    private MatchTrainingRatingBonus matchTrainingRatingBoni;
    public MatchTrainingRatingBonus MatchTrainingRatingBoni { get { return matchTrainingRatingBoni.Verify("matchTrainingRatingBoni"); } }

    [SerializeField]
    private ProbabilityContainerNew kickerSkillTrainingDurationModifier;
    public ProbabilityContainerNew KickerSkillTrainingDurationModifier { get { return kickerSkillTrainingDurationModifier.Verify("kickerSkillTrainingDurationModifier"); } }

    [Header("Training Camp")]
    [SerializeField]
    private TrainingCampBonusData _trainingsCampBonusData;
    /// <summary>
    /// The property name TrainingsBonusData differs from its field name, so callers reach this data
    /// under that name.
    /// </summary>
    public TrainingCampBonusData TrainingsBonusData { get { return _trainingsCampBonusData.Verify("_trainingsCampBonusData"); } }

    [SerializeField]
    private TrainingCampContainer trainingCamps;
    public TrainingCampContainer TrainingCamps { get { return trainingCamps.Verify("trainingCamps"); } }

    [SerializeField]
    private CampDurationModifier campDurationModifier;
    public CampDurationModifier CampDurationModifier { get { return campDurationModifier.Verify("campDurationModifier"); } }

    [SerializeField]
    private TrainingCampStrengthBonusContainer trainingCampStrengthBonusContainer;
    public TrainingCampStrengthBonusContainer TrainingCampBonusStrengthContainer { get { return trainingCampStrengthBonusContainer.Verify("trainingCampStrengthBonusContainer"); } }

    [SerializeField]
    private ProbabilityContainerNew trainingCampBonusStrengthProbability;
    public ProbabilityContainerNew TrainingCampBonusStrengthProbability { get { return trainingCampBonusStrengthProbability.Verify("trainingCampStrengthBonusContainer"); } }

    [SerializeField]
    private RangeContainer freshnessProgressRange;
    public RangeContainer FreshnessProgressRange { get { return freshnessProgressRange.Verify("freshnessProgressRange"); } }

    [SerializeField]
    private RangeContainer staminaProgressRange;
    public RangeContainer StaminaProgressRange { get { return staminaProgressRange.Verify("staminaProgressRange"); } }

    [SerializeField]
    private RangeContainer trainingProgressRange;
    public RangeContainer TrainingProgressRange { get { return trainingProgressRange.Verify("trainingProgressRange"); } }

    [SerializeField]
    private RangeContainer moraleProgressRange;
    public RangeContainer MoraleProgressRange { get { return moraleProgressRange.Verify("moraleProgressRange"); } }

    [SerializeField]
    private ProbabilityContainerNew u25TrainingBonus;
    public ProbabilityContainerNew U25TrainingBonus { get { return u25TrainingBonus.Verify("u25TrainingBonus"); } }

    /// <summary>
    /// Calls through the TrainingCamps property, so Verify runs before
    /// InitializeTrainingCampDictionary. Unity runs Awake for components in a loaded scene before
    /// any Start, so Start code elsewhere finds the dictionary already built.
    /// </summary>
    private void Awake()
    {
        TrainingCamps.InitializeTrainingCampDictionary();
    }
}
