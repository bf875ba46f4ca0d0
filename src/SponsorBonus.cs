/*
 * Asset holding sponsor premium tables and turning them into the premiums for one match.
 * GetSponsorValueList picks a league's PremiumValue.MoneyValue list and either returns it, returns
 * QualificationValues, or builds a scaled copy through MultiplierList with a factor chosen by
 * match type. GetBasePremiumValue and GetModifier give direct access to a base entry and to a
 * national cup ratio. Every lookup indexes the serialized lists by position, so their order in the
 * Inspector decides which league each entry belongs to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SponsorBonus", menuName = "Anstoss/SponsorSettings")]
public class SponsorBonus : ScriptableObject
{
    [Header("For EU-Cuo, Cl-Cup and Relegations")]
    public Multiplier MyMultiplier;
    [Header("Variable for Qualification")]
    public List<float> QualificationValues;
    [Header("Basic Bonus Value")]
    public List<PremiumValue> PremiumValueList;
    public List<LigaClub> NationalCupParameters;
    [Header("Only the values \u200B\u200Blater to be divided from the base values")]
    public List<int> AmateuerCupParameters;
    public List<float> DifficultFaktorList;
    [Serializable]
    public class Multiplier
    {
        [Header("Indicates the multiplier with which the premier height is multiplied")]
        public int Eu_Cup = 2;
        public int Cl_Cup = 4;
        [Header("Defines the variables for Relegation 1 and 2")]
        public IntRange LowerLimit;
        public int BorderBetween;
        public IntRange UpperLimit;

    }

    [Serializable]
    public class IntRange
    {
        public int League;
        public int Multiplier;
    }

    [Serializable]
    public class NationCupMultiplier
    {
        public int Divisor;
        public int Multiplier;
        /// <summary>
        /// Hidden in the Inspector; GetModifier fills it on the copies it returns.
        /// </summary>
        [HideInInspector]public float result;
    }

    [Serializable]
    public class LigaClub{
        public int League;
        public List<NationCupMultiplier> OpposingLeague;
    }

    /// <summary>
    /// league and opponent are one-based and turned into indexes by subtracting one, so league 1
    /// reads PremiumValueList[0]. For MatchLeague and both qualification days the stored list
    /// itself is returned, so changing it changes the asset; the other cases build a new list, and
    /// a match type without a case returns an empty one.
    /// </summary>
    public List<float> GetSponsorValueList(EventDefinitions.Season gametyp, int league, int opponent)
    {
        int myLeague = league - 1;
        List<float> retList = new List<float>();
        switch (gametyp)
        {
            case EventDefinitions.Season.MatchLeague:
                retList = PremiumValueList[myLeague].MoneyValue;
                break;
            case EventDefinitions.Season.MatchRelegation:
                // E.g. with LowerLimit.League 2 and UpperLimit.League 3, league 1 uses the lower
                // multiplier, league 4 the upper one, and leagues 2 and 3 use BorderBetween.
                if (league < MyMultiplier.LowerLimit.League)
                {
                    MultiplierList(retList, myLeague, MyMultiplier.LowerLimit.Multiplier);
                }else if (league > MyMultiplier.UpperLimit.League)
                {
                    MultiplierList(retList, myLeague, MyMultiplier.UpperLimit.Multiplier);
                }
                else
                {
                    MultiplierList(retList, myLeague, MyMultiplier.BorderBetween);
                }
                break;
            case EventDefinitions.Season.QualiEUCLDayOne:
                retList = QualificationValues;
                break;

            case EventDefinitions.Season.QualiEUCLDayTwo:             
                retList = QualificationValues;
                break;

            case EventDefinitions.Season.MatchEuCup:
                MultiplierList(retList, myLeague, MyMultiplier.Eu_Cup);
                break;

            case EventDefinitions.Season.MatchClCup:
                MultiplierList(retList, myLeague, MyMultiplier.Cl_Cup);
                break;

            case EventDefinitions.Season.MatchNatCup:
                int localOpponent = opponent - 1;
                var cupMultiplier = NationalCupParameters[myLeague].OpposingLeague[localOpponent];
                // Float division, e.g. Multiplier 3 over Divisor 2 scales every money value by
                // 1.5; a Divisor of 0 yields Infinity or NaN instead of throwing.
                float cupRatio = (float)cupMultiplier.Multiplier / (float)cupMultiplier.Divisor;
                MultiplierList(retList, myLeague, cupRatio);
                break;
            case EventDefinitions.Season.MatchAmCup:
                int localAmOpponent = opponent - 1;
                // The amateur cup takes its ratio from the same NationalCupParameters entry and
                // then divides each scaled value by the matching AmateuerCupParameters entry; e.g.
                // base 1000, ratio 1.5 and divisor 3 give 500.
                var amCupMultiplier = NationalCupParameters[myLeague].OpposingLeague[localAmOpponent];
                float amCupRatio = (float)amCupMultiplier.Multiplier / (float)amCupMultiplier.Divisor;
                List<float>undividedValues = new List<float>();
                MultiplierList(undividedValues, myLeague, amCupRatio);                
                // The output has one entry per AmateuerCupParameters element, so that list may not
                // be longer than the league's money list.
                for (int i = 0; i < AmateuerCupParameters.Count; i++)
                {
                    retList.Add(undividedValues[i]/AmateuerCupParameters[i]);
                }
                break;
        }
        return retList;
    }

    /// <summary>
    /// Appends each money value of league index times value rather than replacing the contents, so
    /// an empty list yields exactly one entry per money value.
    /// </summary>
    private void MultiplierList(List<float> list, int index, float value){
        for (int i = 0; i < PremiumValueList[index].MoneyValue.Count; i++)
        {
            list.Add(PremiumValueList[index].MoneyValue[i] * value);
        }
    }

    /// <summary>
    /// Zero-based, unlike GetSponsorValueList; an out-of-range index returns null instead of
    /// throwing.
    /// </summary>
    public PremiumValue GetBasePremiumValue(int index){
        if(index < PremiumValueList.Count && index >= 0){
            return PremiumValueList[index];
        }
        return null;
    }

    /// <summary>
    /// Only national cup matches yield a modifier; league and opponent are used as zero-based
    /// indexes as given, and the result is a new copy with result set to Multiplier over Divisor.
    /// </summary>
    public NationCupMultiplier GetModifier(EventDefinitions.Season gametyp, int league, int opponent){
        if (gametyp == EventDefinitions.Season.MatchNatCup)
        {
            int localLeague = league;
            int localOpponent = opponent;
            var cupMultiplier = NationalCupParameters[localLeague].OpposingLeague[localOpponent];
            return  new NationCupMultiplier() {Multiplier = cupMultiplier.Multiplier, Divisor = cupMultiplier.Divisor, result = (float)cupMultiplier.Multiplier / (float)cupMultiplier.Divisor } ;
        }
        else
        {
            return null;
        }
    }
}
