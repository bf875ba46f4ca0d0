/*
 * Builds a club's first contract offer to a coach. The salary comes from the club's professional
 * squad strength and the coach level, scaled by a random factor tied to the club's financial
 * power. Each bonus is a fixed share of that salary, rounded to tens. The season goal, duration
 * and club option are then added. The offer object must exist before the salary step runs, because
 * that step also writes the salary ceiling into it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClubOfferCalculator
{
    /// <summary>
    /// Index order matters: each bonus method reads its own fixed slot in this array.
    /// </summary>
    private decimal[] _bonusMultiplicators = new decimal[]
    {
        0.02M, // Points
        0.05M, // Cup Round
        0.16M, // Title / Promotion
        0.08M // Quest
    };

    private ClubOffer _contractOfferCache;
    /// <summary>
    /// Key and Value are the lower and upper bounds of the random salary multiplier.
    /// </summary>
    private Dictionary<Enums.Club.FinancialPower, KeyValuePair<float, float>> _financialPowerToMultiplicator;
    private ClubNegotiationSalaryConfigObj _salaryObj;
    private float _averageValueCache;
    
    public ClubOffer CalcualteInitialClubOffer(Club interestedClub, Coach userCoach)
    {
        _financialPowerToMultiplicator = GameDesignData.ClubNegotiationConfigs.FinancialPowerToMultiplicator;
        // A new offer is made on every call, so offers returned earlier are not changed by later
        // calls.
        _contractOfferCache = new ClubOffer();
        // Salary is set first because every bonus below is derived from it.
        _contractOfferCache.YearlySalary = CalculateOfferedSalary(interestedClub, userCoach.Level);
        _contractOfferCache.PointsBonus = CalculateOfferedPointBonus(_contractOfferCache.YearlySalary);
        _contractOfferCache.CupRoundBonus = CalculateOfferedCupRoundBonus(_contractOfferCache.YearlySalary);
        _contractOfferCache.TitleOrPromotionBonus = CalculateOfferedChampionOrPromotionBonus(_contractOfferCache.YearlySalary);
        _contractOfferCache.SeasonGoalBonus = CalculateOfferedQuestSuccessBonus(_contractOfferCache.YearlySalary);
        _contractOfferCache.SeasonGoal = DetermineSeasonalQuest(interestedClub);
        _contractOfferCache.Duration = CalculateContractDuration(interestedClub);
        _contractOfferCache.OptionForClub = CalculateOptionForClub(interestedClub);
        return _contractOfferCache;
    }

    private decimal CalculateOfferedSalary(Club club, int coachLevel)
    {
        // For example, a squad strength of 70 and a coach level of 50 average to 60, which selects
        // the salary class.
        _averageValueCache = (club.GetAverageClubStrength(Club.SquadType.Professional) + coachLevel) / 2f;
        _salaryObj = GameDesignData.ClubNegotiationConfigs.GetSalaryClassByStrengthValue(_averageValueCache);
        _contractOfferCache.MaxPossibleYearlySalary = GameDesignData.ClubNegotiationConfigs.GetMaximumCoachSalary();
        // Midpoint of the class times the random factor, clamped into the class range. For a range
        // of 100000 to 200000, a factor of 1.2 gives 180000, while 1.5 gives 225000, which is
        // clamped to 200000.
        return decimal.Round(
            (decimal)Mathf.Clamp((_salaryObj.MinPossibleSalary + _salaryObj.MaxPossibleSalary) / 2 * SetRandomMultiplicatorOfRange(_financialPowerToMultiplicator[club.FinancialPower]), _salaryObj.MinPossibleSalary, _salaryObj.MaxPossibleSalary));
    }

    private decimal CalculateOfferedPointBonus(decimal salary)
    {
        // For example, a salary of 180000 times 0.02 gives 3600.
        var bonus = decimal.Round(salary * _bonusMultiplicators[0]);
        return RoundToZeroAsLastDigit(bonus);
    }
    
    private decimal CalculateOfferedCupRoundBonus(decimal salary)
    {
        var bonus = decimal.Round(salary * _bonusMultiplicators[1]);
        return RoundToZeroAsLastDigit(bonus);
    }
    
    private decimal CalculateOfferedChampionOrPromotionBonus(decimal salary)
    {
        var bonus = decimal.Round(salary * _bonusMultiplicators[2]);
        return RoundToZeroAsLastDigit(bonus);
    }
    
    private decimal CalculateOfferedQuestSuccessBonus(decimal salary)
    {
        var bonus = decimal.Round(salary * _bonusMultiplicators[3]);
        return RoundToZeroAsLastDigit(bonus);
    }

    private SeasonLeagueQuest DetermineSeasonalQuest(Club club)
    {
        return GameManager.Instance.QuestMgr.GetQuestForCoachContract(GameManager.Instance.GetCurrentUser(), club);
    }

    private int CalculateContractDuration(Club club)
    {
        return 10;
    }

    private int CalculateOptionForClub(Club club)
    {
        var chairmenOptionData = GameDesignData.ClubNegotiationConfigs.ClubOptionData[club.Chairmen.ChairmenCharacter];
        // Cumulative pick: with weights 0.5 and 0.3, a roll of 0.6 returns 1, and a roll above 0.8
        // returns 2.
        var value = Random.Range(0.0f, 1.0f);

        if (value <= chairmenOptionData[0])
        {
            return 0;
        }
        if(value <= chairmenOptionData[0] + chairmenOptionData[1])
        {
            return 1;
        }
        return 2;
    }

    private decimal RoundToZeroAsLastDigit(decimal value)
    {
        // Rounds to the nearest ten using decimal.Round's default to-even rule, so 1234 becomes
        // 1230, 1235 becomes 1240 and 1225 becomes 1220.
        return decimal.Round( value / new decimal(10), 0) * new decimal(10);
    }

    private float SetRandomMultiplicatorOfRange(KeyValuePair<float, float> multiplicatorRange)
    {
        return Random.Range(multiplicatorRange.Key, multiplicatorRange.Value);
    }
    
}
