/*
 * Holds tunable values for training, set per asset: thresholds, probabilities and signed
 * multiplicators for player states, trainer-count and trainer-skill modifiers, intensity mods,
 * side-position learning modifiers and injury chances. GetTrainingInfluenceMultiplicator is the
 * only method. It turns an influence type into its multiplicator, and the other values are only
 * stored here.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TrainingInfluences", menuName = "Anstoss/Training/TrainingInfluences")]
public class TrainingInfluences : ScriptableObject
{
    /// <summary>
    /// NoInfluence, Injured and HomeSick have no multiplicator and fall through to 0 in
    /// GetTrainingInfluenceMultiplicator.
    /// </summary>
    public enum Type
    {
        NoInfluence,
        Injured,
        Unmotivated,
        Motivated,
        Tired,
        Rested,
        NotFit,
        Fit,
        WantsToPlay,
        WillPlay,
        BadMood,
        GoodMood,
        WantsToTransfer,
        PrivateProblems,
        HomeSick
    }
    /// <summary>
    /// Unlike the other fields, MoodTreshold and BuildUpNegativeMod have no initializer, so they
    /// stay 0 unless set on the asset.
    /// </summary>
    [Header("Mood")]
    public int MoodTreshold;
    public float BuildUpNegativeMod;
    [Header("Motivation")]
    public int MotivationTreshold = 100;
    public float UnMotivatedProbability = 0.1f;
    public float UnMotivatedMultiplicator = -0.2f;
    public float MotivatedProbability = 0.02f;
    public float MotivatedMultiplicator = 0.2f;

    [Header("Freshness")]
    public int RestTreshold = 50;
    public float TiredProbability = 0.05f;
    public float TiredMultiplicator = -0.2f;
    public float RestedProbability = 0.05f;
    public float RestedMultiplicator = 0.2f;

    [Header("Stamina")]
    public int FitnessTreshold = 5;
    public float NotFitProbability = 0.05f;
    public float NotFitMultiplicator = -0.2f;
    public float FitProbability = 0.05f;
    public float FitMultiplicator = 0.2f;


    [Header("LineUpStatus")]
    public float WillPlayProbability = 0.1f;
    public float WillPlayMultiplicator = 0.3f;
    public float WantsToPlayProbability = 0.1f;
    public float WantsToPlayMultiplicator = -0.3f;
    /// <summary>
    /// The mood multiplicators have no probability field of their own in this class.
    /// </summary>
    public float GoodMoodMultiplicator = 0.1f;
    public float BadMoodMultiplicator = -0.1f;

    [Header("Transfer")]
    public int TransferTreshold = 81;
    public float TransferProbability = 0.1f;
    public float TransferMultiplicator = -0.5f;

    [Header("PrivateProblems")]
    public float PrivateProblemProbability = 0.01f;
    public float PrivateProblemMultiplicator = -0.4f;



    /// <summary>
    /// Gains shrink with each added trainer: 0.05, 0.09, 0.12, 0.14, then a flat 0.15 for five and
    /// for more than five.
    /// </summary>
    [Header("TrainerCountModifiers")]
    public float OneTrainerAvailable = 0.05f;
    public float TwoTrainersAvailable = 0.09f;
    public float ThreeTrainersAvailable = 0.12f;
    public float FourTrainersAvailable = 0.14f;
    public float FiveTrainersAvailable = 0.15f;
    public float MoreThanFiveAvailable = 0.15f;

    [Header("TrainerSkills")]
    public float CoTrainerStaminaSkillMod = 0.08f;
    public float CoTrainerFreshnessSkillMod = 0.08f;
    public float GKTrainerStaminaSkillMod = 0.02f;
    public float GKTrainerFreshnessSkillMod = 0.02f;

    [Header("Buildings")]
    public float TierFourTrainingBuildingAvailableMod = 0.2f;
    


    /// <summary>
    /// Positive mods rise from 0.025 for Easy to 0.125 for Hard, and negative mods from 0.05 to
    /// 0.15. The talent mod stays at 0.005 for every intensity.
    /// </summary>
    [Header("Intensity")]
    public float BuildUpPositiveMod = 0.025f;
    public float BuildUpTalentMod = 0.005f;
    [Space]
    public float EasyPositiveMod = 0.025f;
    public float EasyNegativeMod = 0.05f;
    public float EasyTalentMod = 0.005f;    
    [Space]
    public float NormalPositiveMod = 0.075f;
    public float NormalNegativeMod = 0.1f;
    public float NormalTalentMod = 0.005f;    
    [Space]
    public float HardPositiveMod = 0.125f;
    public float HardNegativeMod = 0.15f;
    public float HardTalentMod = 0.005f;


    /// <summary>
    /// The flexible and allrounder entries are -5. The static, specialist and hard-change entries
    /// are +5, set against a default of 10.
    /// </summary>
    [Header("SidePositions (Days to train)")]
    public int DefaultNeededMatchesToLearn = 10;
    public int FlexibleSkillModifier = -5;
    public int StaticSkillModifier = 5;
    public int AllrounderTraitModifier = -5;
    public int SpecialistTraitModifier = 5;
    public int HardPositionChangeModifier = 5;

    /// <summary>
    /// The eight group chances fall from 0.22 to 0.03 and sum to exactly 1.00.
    /// InjuryChanceDuringTraining is a separate, much smaller value.
    /// </summary>
    [Header("Injuries")]
    public float InjuryChanceDuringTraining = 0.0025f;
    public float Group1InjuryChance = 0.22f;
    public float Group2InjuryChance = 0.19f;
    public float Group3InjuryChance = 0.17f;
    public float Group4InjuryChance = 0.14f;
    public float Group5InjuryChance = 0.11f;
    public float Group6InjuryChance = 0.08f;
    public float Group7InjuryChance = 0.06f;
    public float Group8InjuryChance = 0.03f;


    /// <summary>
    /// Each case returns its own field. WantsToTransfer maps to TransferMultiplicator and
    /// PrivateProblems maps to PrivateProblemMultiplicator; any unlisted type returns 0.
    /// </summary>
    public float GetTrainingInfluenceMultiplicator(Type influece)
    {
        switch (influece)
        {
            case Type.Unmotivated:
                return UnMotivatedMultiplicator;
            case Type.Motivated:
                return MotivatedMultiplicator;
            case Type.Tired:
                return TiredMultiplicator;
            case Type.Rested:
                return RestedMultiplicator;
            case Type.NotFit:
                return NotFitMultiplicator;
            case Type.Fit:
                return FitMultiplicator;
            case Type.WantsToPlay:
                return WantsToPlayMultiplicator;
            case Type.WillPlay:
                return WillPlayMultiplicator;
            case Type.BadMood:
                return BadMoodMultiplicator;
            case Type.GoodMood:
                return GoodMoodMultiplicator;
            case Type.WantsToTransfer:
                return TransferMultiplicator;
            case Type.PrivateProblems:
                return PrivateProblemMultiplicator;
            default:
                break;
        }

        return 0.0f;
    }
}
