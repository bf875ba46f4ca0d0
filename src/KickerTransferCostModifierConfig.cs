/*
 * Maps kicker strength to a transfer cost multiplier through a designer-set list of inclusive
 * strength ranges; the struct is the serializable list entry.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct TransferCostKickerStrengthModifier
{
    public TransferCostKickerStrengthModifier(int lowerStrengthRange, int higherStrengthRange, float costMod)
    {
        LowerStrengthRange = lowerStrengthRange;
        HigherStrengthRange = higherStrengthRange;
        CostModifier = costMod;
    }

    public int LowerStrengthRange;

    public int HigherStrengthRange;

    public float CostModifier;
}

[CreateAssetMenu(fileName = "KickerTransferCostModifierConfig", menuName = "Anstoss/Negotiations/KickerTransferCostModifierConfig")]
public class KickerTransferCostModifierConfig : ScriptableObject
{
    [SerializeField]
    private List<TransferCostKickerStrengthModifier> KickerStrengthCostModifier = new List<TransferCostKickerStrengthModifier>();

    public decimal GetKickerStrengthCostModifier(int kickerStrength)
    {
        for (int i = 0; i < KickerStrengthCostModifier.Count; i++)
        {
            // The first range containing the strength wins, so overlaps resolve by list order:
            // with 0–50 at 0.8 and 51–100 at 1.2, strength 51 gives 1.2.
            if(kickerStrength >= KickerStrengthCostModifier[i].LowerStrengthRange && kickerStrength <= KickerStrengthCostModifier[i].HigherStrengthRange)
            {
                return (decimal)KickerStrengthCostModifier[i].CostModifier;
            }
        }

        // A strength outside every range leaves the cost unchanged.
        return 1.0m;
    }
}
