/*
 * Draws random money values for club offers from per-league ranges. GetKreditValue returns 0 with
 * probability PercentNoCredit (95% by default), and otherwise a uniform value between the league's
 * Credit Min and Max. MoneyRequest.GetMoneyValue draws an integer amount and negates it unless a
 * second roll falls under PercentPositivValue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ClubOfferMoneyRequest", menuName = "Anstoss/ClubOffer/ClubOfferMoneyRequest")]
public class ClubOfferMoneyRequest : ScriptableObject
{
    [Header("Bank Balance")] public List<MoneyRequest> BankBalanceList;

    [Header("CreditValue")] public float PercentNoCredit = .95f;


    public List<FloatRange> Credit;

    /// <summary>
    /// Uses UnityEngine.Random for the no-credit roll but a new System.Random for the amount. With
    /// Min 1000, Max 5000 and NextDouble 0.25, the result is 2000. Every league passed in needs an
    /// entry in Credit.
    /// </summary>
    public decimal GetKreditValue(RulesStore.LeagueID league)
    {
        if (UnityEngine.Random.Range(0f, 1f) < PercentNoCredit) return 0;
        var item = Credit.Find(item => item.League == league);

        return (decimal) (
            (new System.Random().NextDouble() *
             (item.Max - item.Min))
            + item.Min);
    }


    [Serializable]
    public class MoneyRequest
    {
        public RulesStore.LeagueID League;
        public int MoneyMin;
        public int MoneyMax;
        public float PercentPositivValue = .5f;

        /// <summary>
        /// Unity's int Range excludes the maximum, so MoneyMin 100 and MoneyMax 200 give 100 to
        /// 199. With PercentPositivValue at 0.5, the sign is a coin flip.
        /// </summary>
        public decimal GetMoneyValue()
        {
            var value = (decimal) UnityEngine.Random.Range(MoneyMin, MoneyMax);
            if (UnityEngine.Random.Range(0f, 1f) < PercentPositivValue)
            {
                return value;
            }

            return value *= -1;
        }
    }

    [Serializable]
    public class FloatRange
    {
        public RulesStore.LeagueID League;
        public double Max;
        public double Min;
    }
}
