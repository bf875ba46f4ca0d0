/*
 * Asset of bonus-strength and team-effort tuning values whose lookups return 0 instead of throwing
 * when an index is past the end of its list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MotivationSettings", menuName = "Anstoss/MotivationSettings")]
public class TacticsSettings : ScriptableObject
{
    [Header("Parameters")]
    public float BonusStrengthTotalLimit = 100;
    public float BonusStrengthPremiumLimit = 50;
    public float BonusStrengthBaseValue = 10;

    public List<PremiumBonus> BonusStrengthPremium;

    [Header("---")]
    [SerializeField]private List<float> BonusStrengthTeamEffort = new List<float>();
    [SerializeField]private List<float> ConditionEffectTeamEffort = new List<float>();

    public List<string> SquadWinPremium;

    public float GetBonusStrengthPercent(int index){
        if (BonusStrengthTeamEffort.Count > 0 && index < BonusStrengthTeamEffort.Count)
        {
            return BonusStrengthTeamEffort[index];
        }
        return 0.0f;
    }

    public float GetConditionEffect(int index){
        if (ConditionEffectTeamEffort.Count > 0 && index < ConditionEffectTeamEffort.Count)
        {
            return ConditionEffectTeamEffort[index];
        }
        return 0.0f;
    }

    /// <summary>
    /// One-based: index 1 reads the first PremiumBonus and draws a fresh random value on every
    /// call; 0, negatives and indexes above the count give 0.
    /// </summary>
    public float GetBonusStrengthFromPremium(int index){
        float val = 0;
        if(BonusStrengthPremium.Count > 0 && index <= BonusStrengthPremium.Count && index > 0){
            val = BonusStrengthPremium[index -  1].GetValue();
        }
        return val;
    }

    public int GetBonusStrengthFromPremiumAsInt(int index){
        // Scales by 10 and rounds with RoundToInt, which sends halves to the even integer; e.g.
        // 1.25 gives 12.5 and then 12, while 1.75 gives 17.5 and then 18.
        return Mathf.RoundToInt(GetBonusStrengthFromPremium(index) * 10);
    }
}
