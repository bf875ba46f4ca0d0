/*
 * Computes kicker money values from designer-set tables. Salary comes from a strength-indexed
 * list. Market worth starts from a strength-indexed base price scaled by the square of strength,
 * then takes age and talent multipliers inside their limits and, for contracted kickers, a loyalty
 * multiplier and a bonus from career statistics. Strength is remapped to a 0–250 scale before
 * either table is indexed, so each list must be sized to cover every index its lookup can produce.
 */
using System.Collections.Generic;
using UnityEngine;
using DorlaRen.Math;

[CreateAssetMenu(fileName = "KickerTransactionValueConfig", menuName = "Anstoss/Negotiations/KickerTransactionValueConfig")]
public class KickerTransactionValueConfig : ScriptableObject
{
    /// <summary>
    /// Read at the remapped strength minus 9, clamped to 0–240, so it needs at least 241 entries.
    /// </summary>
    [SerializeField]
    private List<int> kickerBaseSalariesBasedOnStrength = new List<int>();

    /// <summary>
    /// Read at indices 0–185 by GetBaseKickerMarketworth, so it needs at least 186 entries.
    /// </summary>
    [SerializeField]
    private List<int> kickerBaseMarketworthBasedOnStrength = new List<int>();

    /// <summary>
    /// One entry per age from 20 through 37, which makes 18 entries, read at age minus 20 with both
    /// ends clamped.
    /// </summary>
    [SerializeField]
    private List<float> kickerAgeMarketworthModifier = new List<float>();

    [SerializeField]
    private List<float> kickerTalentMarketworthModifier = new List<float>();

    [SerializeField]
    private List<int> expectedGoalKeeperGames = new List<int>();

    [SerializeField]
    private List<int> expectedDefenderGames = new List<int>();

    [SerializeField]
    private List<int> expectedMidfieldGames = new List<int>();

    [SerializeField]
    private List<int> expectedStrikerGames = new List<int>();

    /// <summary>
    /// Indexed by whole contract years clamped to 0–4, so it needs five entries.
    /// </summary>
    [SerializeField]
    private List<float> kickerLoyaltyBonus = new List<float>();

    [SerializeField]
    private float kickerBonusRandomizerLowerValue;

    [SerializeField]
    private float kickerBonusRandomizerHigherValue;

    /// <summary>
    /// Ages strictly below LowerAgeModifier.Age or strictly above UpperAgeModifier.Age use that
    /// band's modifiers; ages in between keep 1.0.
    /// </summary>
    [SerializeField]
    private AgeToContractDurModifiers LowerAgeModifier;

    [SerializeField]
    private AgeToContractDurModifiers UpperAgeModifier;

    /// <summary>
    /// Age scaling applies from the lower limit inclusive up to the higher limit exclusive; talent
    /// scaling below needs both strength and age strictly under their limits.
    /// </summary>
    [SerializeField]
    private int AgeModifierLowerStrengthLimit;

    [SerializeField]
    private int AgeModifierHigherStrengthLimit;

    [SerializeField]
    private int TalentModifierStrengthLimit;

    [SerializeField]
    private int TalentModifierAgeLimit;

    /// <summary>
    /// Multiplies the base worth by strength/10 twice: strength 80 with a base of 1000 gives 1000 ×
    /// 8 × 8 = 64000 before the other factors. The achievements sum is added after every
    /// multiplication, so it is not scaled.
    /// </summary>
    public decimal GetCalculatedKickermarketworth(Kicker kicker)
    {
        decimal calculatedMarketworth = (decimal)GetBaseKickerMarketworth(kicker.Strength) * (kicker.Strength * 0.1m);
       
        calculatedMarketworth *= kicker.Strength * 0.1m;
        if (kicker.Strength >= AgeModifierLowerStrengthLimit && kicker.Strength < AgeModifierHigherStrengthLimit) 
        {
            calculatedMarketworth *= (decimal)GetMarketworthAgeModifier(kicker.Age);
        }
        if (kicker.Strength < TalentModifierStrengthLimit && kicker.Age < TalentModifierAgeLimit)
        {
            calculatedMarketworth *= (decimal)GetMarketworthTalentModifier(kicker.Talent);
        }
        if (kicker.GetCurrentContract() != null)
        {
            calculatedMarketworth *= (decimal)GetKickerLoyaltyModifier(kicker.GetCurrentContract());
            calculatedMarketworth += GetKickerPersonalAchievements(kicker, kicker.Statistics.GetCombinedKickerStats(kicker.CurrentClub));
        }

        return calculatedMarketworth;
    }

    public float GetKickerBonusRandomizerLowerValue()
    {
        return kickerBonusRandomizerLowerValue;
    }

    public float GetKickerBonusRandomizerHigherValue()
    {
        return kickerBonusRandomizerHigherValue;
    }

    /// <summary>
    /// Outside the two bands' age bounds it starts from that band's defaultModifier and takes the
    /// AgeModifier of any entry whose ContractDur equals the duration. If several entries match,
    /// the last one wins.
    /// </summary>
    public float GetNegotiationKickerAgeModifier(int kickerAge, int contractDuration)
    {
        float ageModifier = 1.0f;
        void IterateOverModifiers(AgeToContractDurModifiers mod)
        {
            ageModifier = mod.defaultModifier;
            for (int i = 0; i < mod.modifiers.Count; i++)
            {
                if (contractDuration == mod.modifiers[i].ContractDur)
                {
                    ageModifier = mod.modifiers[i].AgeModifier;
                }
            }
        }

        if (kickerAge < LowerAgeModifier.Age)
        {
            IterateOverModifiers(LowerAgeModifier);
        }
        else if (kickerAge > UpperAgeModifier.Age)
        {
            IterateOverModifiers(UpperAgeModifier);
        }



        return ageModifier;
    }


    public int GetBaseKickerSalary(int kickerStrength)
    {
        //transform kickerStrength to a space of 0 to 250 to match list index
        kickerStrength = MathExtension.RemapRange(kickerStrength, 0, 100, 0, 250);
        //clamp to a range 0 to 240 to avoid out of index error
        int index = Mathf.Clamp(kickerStrength - 9, 0, 240);
        
        // The index is the remapped value minus 9: a remapped 100 reads index 91, values up to 9
        // read index 0, and values of 249 or more read index 240.
        return kickerBaseSalariesBasedOnStrength[index];
    }

    private int GetBaseKickerMarketworth(int kickerStrength)
    {
        int index = 0;
        //transform kickerStrength to space of 0 to 250 to match list index
        kickerStrength = MathExtension.RemapRange(kickerStrength, 0, 100, 0, 250);

        // Below remapped 200, 100 reads 81 and 199 reads 180. From 200 up, the first term is
        // pinned at 180, and integer division adds one step per ten points, clamped to 1–5: 200
        // reads 181, 230 reads 184 and 250 reads 185.
        if (kickerStrength < 200)
        {
            index = Mathf.Clamp(kickerStrength - 19, 0, 180);
        }
        else
        {
            index = Mathf.Clamp(kickerStrength - 19, 0, 180) + Mathf.Clamp(Mathf.FloorToInt(kickerStrength / 10 - 19), 1, 5);
        }

        return kickerBaseMarketworthBasedOnStrength[index];
    }

    private float GetMarketworthAgeModifier(int kickerAge)
    {
        // Age 28 reads index 8; ages up to 20 share index 0, and ages from 37 share index 17.
        return kickerAgeMarketworthModifier[Mathf.Clamp(kickerAge - 20, 0, 17)];
    }

    private float GetMarketworthTalentModifier(int kickerTalent)
    {
        // Talent below 1 or beyond the list length throws ArgumentOutOfRangeException.
        return kickerTalentMarketworthModifier[kickerTalent - 1];
    }

    private float GetKickerLoyaltyModifier(KickerContract contract)
    {
        // Integer division gives whole years: 30 months gives 2, and the result is capped at 4;
        // under 12 months it is 0. The year count indexes the loyalty bonus list.
        return kickerLoyaltyBonus[Mathf.Clamp(contract.Duration / 12, 0, 4)];
    }

    /// <summary>
    /// Walks every LeagueID value, using the loop counter both as the kStats index and as the
    /// league ID, so kStats must hold one slot per enum member in ID order; null slots are skipped.
    /// </summary>
    private decimal GetKickerPersonalAchievements(Kicker kicker, List<KickerStats> kStats)
    {
        decimal careerWealth = 0;
        int leaguesCount = System.Enum.GetValues(typeof(RulesStore.LeagueID)).Length;
        KickerAchievementsMarketworthBoni marketworthBoni = GameDesignData.KickerAchievementsMarketworthBoni;
        for (int i = 0; i < leaguesCount; i++)
        {
            KickerStats stat = kStats[i];
            if (stat != null)
            {
                switch ((RulesStore.LeagueID)i)
                {
                    case RulesStore.LeagueID.ForeignLeague:
                    case RulesStore.LeagueID.FirstLeague:
                    case RulesStore.LeagueID.SecondLeague:
                    case RulesStore.LeagueID.ThirdLeague:
                    case RulesStore.LeagueID.FourthLeague:
                    case RulesStore.LeagueID.FifthLeague:
                    case RulesStore.LeagueID.SixthLeague:
                    case RulesStore.LeagueID.SeventhLeague:
                    case RulesStore.LeagueID.EighthLeague:
                        // League rates fall by the league's numeric ID times the modifier: with
                        // AllGoalsBonus 1000, AllGoalsModifier 100 and ID 2, five goals add 5 ×
                        // (1000 − 200) = 4000. Substitutions in and out are subtracted.
                        careerWealth += (stat.MatchesPlayed * (marketworthBoni.AllMatchesBonus - (i * marketworthBoni.AllMatchesLeagueModifier)));
                        careerWealth += (stat.Assists * (marketworthBoni.AllAssistsBonus - (i * marketworthBoni.AllAssistsModifier)));
                        careerWealth += (stat.Goals * (marketworthBoni.AllGoalsBonus - (i * marketworthBoni.AllGoalsModifier)));
                        careerWealth -= (stat.SubstitutedIn * (marketworthBoni.AllInSubstitutionBonus - (i * marketworthBoni.AllInSubstitutionModifier)));
                        careerWealth -= (stat.SubstitutedOut * (marketworthBoni.AllOutSubstitutionBonus - (i * marketworthBoni.AllOutSubstitutionModifier)));
                        break;
                    // Cup competitions use flat per-event rates with no ID-based reduction;
                    // substitutions again reduce the total.
                    case RulesStore.LeagueID.ChampionsLeague:
                        careerWealth += (stat.MatchesPlayed * marketworthBoni.CLMatchesBonus);
                        careerWealth += (stat.Assists * marketworthBoni.CLAssistsBonus);
                        careerWealth += (stat.Goals * marketworthBoni.CLGoalsBonus);
                        careerWealth -= (stat.SubstitutedIn * marketworthBoni.CLInSubstitutionBonus);
                        careerWealth -= (stat.SubstitutedOut * marketworthBoni.CLOutSubstitutionBonus);
                        break;
                    case RulesStore.LeagueID.EuropaLeague:
                        careerWealth += (stat.MatchesPlayed * marketworthBoni.UEFAMatchesBonus);
                        careerWealth += (stat.Assists * marketworthBoni.UEFAAssistsBonus);
                        careerWealth += (stat.Goals * marketworthBoni.UEFAGoalsBonus);
                        careerWealth -= (stat.SubstitutedIn * marketworthBoni.UEFAInSubstitutionBonus);
                        careerWealth -= (stat.SubstitutedOut * marketworthBoni.UEFAOutSubstitutionBonus);
                        break;
                    case RulesStore.LeagueID.NationalCup:
                        careerWealth += (stat.MatchesPlayed * marketworthBoni.DFBMatchesBonus);
                        careerWealth += (stat.Assists * marketworthBoni.DFBAssistsBonus);
                        careerWealth += (stat.Goals * marketworthBoni.DFBGoalsBonus);
                        careerWealth -= (stat.SubstitutedIn * marketworthBoni.DFBInSubstitutionBonus);
                        careerWealth -= (stat.SubstitutedOut * marketworthBoni.DFBOutSubstitutionBonus);
                        break;
                    default:
                        break;
                }
            }
        }
        return careerWealth;
    }
}
