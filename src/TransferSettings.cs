/*
 * Holds asset-editable transfer market values: request counts, age limits, club and league
 * strength offsets, feature switches, transfer window dates and squad size limits.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TransferSettings", menuName = "Anstoss/Transfermarket/(NEO) TransferSettings")]
public class TransferSettings : ScriptableObject
{
    public int DailyUserRequestAmount = 3;

    public int KickerAgeLimit = 36;
    public int KickerTransfermarketAgeLimit = 40;

    public int ContractDuration = 1;

    public int BenchKickers = 7;

    public float UpperClubOffsetPercentage = 10.0f;
    public float LowerClubOffsetPercentage = 2.5f;

    public float LowerLeagueStrengthOffsetPercentage = 5.0f;
    public float UpperLeagueStrengthOffsetPercentage = 5.0f;

    public bool UseDynamicClubStrength = true;
    public bool GenerateReplacementKickers = true;

    public int MaximumDailyUserTransferRequests = 3;
    public int SkipRequestFulfillmentChance = 10;

    /// <summary>
    /// Winter has a single month with start and end days, while summer has separate start and end
    /// months.
    /// </summary>
    public int WinterPeriodStartDay = 1;
    public int WinterPeriodEndDay = 31;
    public int WinterPeriodMonth = 1;

    public int SummerPeriodStartDay = 1;
    public int SummerPeriodEndDay = 31;
    public int SummerPeriodStartMonth = 7;
    public int SummerPeriodEndMonth = 8;

    public int[] SquadSizeLimits = new int[2];
}
