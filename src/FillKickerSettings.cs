/*
 * Holds asset-editable limits for generated kickers: maximum skill and trait counts, and
 * two-element arrays for training, freshness, stamina, motivation, form and contract length in
 * semesters.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Kicker Fill Settings", menuName = "Anstoss/KickerGeneration/Kicker Fill Settings")]
public class FillKickerSettings : ScriptableObject
{
    public int SkillCountMaxAtGeneration;
    public int TraitCountMaxAtGeneration;

    public int[] TrainingRanges = new int[2];
    public int[] FreshnessRanges = new int[2];
    public int[] StaminaRanges = new int[2];
    public int[] MotivationRanges = new int[2];
    public int[] FormRanges = new int[2];
    public int[] ContractDurationInSemestersMinMax = new int[2];
}
