using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// attention: define History_SIZE as the same size as the HistoryFactor list!!!!
/// </summary>
[CreateAssetMenu(fileName ="new ReputationMainConfig",menuName ="Anstoss/Reputation/MainConfigFile")]
public class ReputationMainConfig : ScriptableObject
{
    /// <summary>
    /// Kicker strength below MinKickerStrength earns no bonus. MaxKickerStrength is the strength
    /// that earns the full bonus.
    /// </summary>
    [Header("Bounds for Kickers Transfer Reputation Bonus")]
    [SerializeField]
    private float MaxKickerStrength;
    [SerializeField]
    private float MinKickerStrength;


    [Header("Contract Renewal Bonus")]
    [SerializeField]
    private float MaxContractRenewalBonus;
    [SerializeField]
    private float ContractRenewalIncrement;

    [Header("Borrowed Kicker Bonus")]
    [SerializeField]
    private float MaxReputationBonusForBorrowedKicker;
    [SerializeField]
    private float BorrowedKickerIncrement;

    [Header("Transfer Kicker Bonus")]
    [SerializeField]
    private float MaxReputationBonusForTransfer;
    [SerializeField]
    private float TransferKickerIncrement;

    

    [Header("Define Size of History Entries")]
    [SerializeField]
    private int HistorySize;

    [Header("Define Factor for History Value Addition")]
    [SerializeField]
    /// <summary>
    /// Sequential totals of reputation, Total_per_history_factor = History_Entry * History_Factor from this list
    /// </summary>
    private List<float> HistoryFactor = new List<float>();

    /// <summary>
    /// Index i must be less than HistoryFactor.Count. Nothing here checks that HistorySize matches
    /// that count.
    /// </summary>
    public decimal GetHistoryFactor(int i) { return (decimal)HistoryFactor[i]; }

    public int GetHistorySize()
    {
        return HistorySize;
    }



    /// <summary>
    /// Contract Renewal bonus is added to the reputation value.
    /// </summary>
    /// <param name="kicker"></param>
    /// <returns>Bonus-Value is between 0% and 10%</returns>
    public decimal GetContractRenewalBonus(Kicker kicker)
    {
        // bonus = MaxContractRenewalBonus - (MaxKickerStrength - strength) *
        // ContractRenewalIncrement. For example, with max 0.1, strength two below max and
        // increment 0.01, the bonus is 0.08. Strength above max raises the result past the max,
        // and nothing clamps it.
        decimal bonus=0;
        if (kicker.Strength >= MinKickerStrength)
        {
            decimal kickerLossOffsetCalculator = (decimal)MaxKickerStrength - (decimal)kicker.Strength;
            bonus = (decimal)MaxContractRenewalBonus - (kickerLossOffsetCalculator * (decimal)ContractRenewalIncrement);
        }
        return bonus;
    }
    /// <summary>
    /// Borrowed kicker bonus is subtracted from the reputation value.
    /// </summary>
    /// <param name="kicker"></param>
    /// <returns>Bonus-Value is between 0% and 20%</returns>
    public decimal GetBorrowedKickerBonus(Kicker kicker)
    {
        // Same shape as the renewal bonus, using the borrowed-kicker max and increment. A large
        // gap between strengths can make the result negative.
        decimal bonus = 0;
        if (kicker.Strength >= MinKickerStrength)
        {
            decimal kickerLossOffsetCalculator = (decimal)MaxKickerStrength - (decimal)kicker.Strength;
            bonus = (decimal)MaxReputationBonusForBorrowedKicker - (kickerLossOffsetCalculator * (decimal)BorrowedKickerIncrement);
        }
        return bonus;
    }


    /// <summary>
    /// Transfer bonus is added to the reputation value.
    /// </summary>
    /// <param name="kicker"></param>
    /// <returns>Bonus-Value is between 0% and 25%</returns>
    public decimal GetBoughtSoldKickerBonus(Kicker kicker)
    {
        // Same shape, using the transfer max and increment. There is no clamp at 0 or at the max.
        decimal bonus = 0;
        if (kicker.Strength >= MinKickerStrength)
        {
            decimal kickerLossOffsetCalculator = (decimal)MaxKickerStrength - (decimal)kicker.Strength;
            bonus = (decimal)MaxReputationBonusForTransfer - (kickerLossOffsetCalculator * (decimal)TransferKickerIncrement);
        }
        return bonus;
    }

}
