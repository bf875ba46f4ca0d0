/*
 * Builds the ordered list of training units for one training aspect from settings rows set in the
 * inspector. GetOrderedListOfUnits picks the CategorySettings row whose Category matches. For
 * Condition it then picks a CategorySetting by the current game week through GetWeekRule; for
 * other aspects it takes the first entry. It copies that unit list and, for Technique and
 * Playstyles, sorts it by club skill progress. For Condition, AddConditionalUnitsToList may insert
 * extra units. The units are then interleaved round by round, and ten Free units are appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "AutomationSettings", menuName = "Anstoss/Training/AutomationSettings")]
public class AutomationSettings : ScriptableObject
{
    /// <summary>
    /// Values other than None are used directly as indices into CategorySettings.Settings, so a
    /// Condition row needs at least five entries; GetWeekRule never returns None.
    /// </summary>
    private enum WeekRule
    {
        None = -1,
        OneOrTwentySeven = 0,
        TwoOrTwentyEight = 1,
        ThreeOrTwentyNine = 2,
        FourOrThirty = 3,
        AllOtherWeeks = 4
    }

    [SerializeField]
    List<CategorySettings> Settings;

    /// <summary>
    /// Returns the first row whose Category matches, or null when none does.
    /// </summary>
    public CategorySettings GetDefaultSettings(TrainingIDSystem.TrainingAspects category)
    {
        foreach (var row in Settings)
        {
            if (row.Category == category)
            {
                return row;
            }
        }
        return null;
    }

    public List<TrainingUnit> GetOrderedListOfUnits(TrainingIDSystem.TrainingAspects category, Club club = null)
    {
        TrainingManager2 tm2 = GameManager.Instance.TrainingMgr2;
        Club clubToUse = club != null ? club : GameManager.Instance.GetClubOfCurrentUser();
        List<TrainingUnit> returnUnits = new List<TrainingUnit>();
        CategorySetting categorySettings = null;

        // The loop does not break, so if several rows share a category the last one wins; if none
        // matches, categorySettings stays null and the ConvertAll below throws.
        foreach (var row in Settings)
        {
            if (row.Category == category)
            {
                if(category == TrainingIDSystem.TrainingAspects.Condition)
                {
                    categorySettings = row.Settings[(int)GetWeekRule(tm2.GetCurrentGameWeekID())];
                }
                else
                {
                    categorySettings = row.Settings[0];
                }
            }
        }

        // Copying keeps the inserts and sorting below from touching the serialized asset list.
        var unitList = categorySettings.UnitList.ConvertAll((element) =>
        {
            return new UnitAndAmount { Amount = element.Amount, Unit = element.Unit };
        });//copy

        if (category == TrainingIDSystem.TrainingAspects.Technique || category == TrainingIDSystem.TrainingAspects.Playstyles)//order the lists by clubskill progress
        {
            // OrderBy sorts ascending and keeps ties in order, so club skill units with the lowest
            // progress come first; every other unit gets key 0.
            unitList = unitList.OrderBy(val =>
                {
                    if (tm2.GetUnitByType(val.Unit).GetType() == typeof(TrainingUnit_Clubskill))//sorting only by clubskill units
                    {
                        var clubskill = (TrainingUnit_Clubskill)tm2.GetUnitByType(val.Unit);
                        return clubToUse.ClubSkills[clubskill.ClubSkillType].Progress;
                    }
                    return 0f;
                }
            ).ToList();
        }

        // The sum counts only configured units, not conditionally inserted ones, and sets the
        // number of rounds in the interleaving loop.
        int UnitSum = 0;
        foreach (var unit in categorySettings.UnitList)
        {
            UnitSum += unit.Amount;
        }

        AddConditionalUnitsToList(ref unitList, category, clubToUse);

        // Holds only countdown amounts, index-aligned with unitList, so decrementing them leaves
        // unitList intact.
        List<UnitAndAmount> tempUnitList = unitList.ConvertAll((element) =>
        {
            return new UnitAndAmount { Amount = element.Amount };
        });//copy


        // Each round emits one unit per entry with amount left, so units interleave: A×2 and B×1
        // give rounds = 3 and the output A, B, A.
        for (int i = 0; i < UnitSum; i++)//order the Units by looping over all Units
        {
            // Loops over every entry of unitList, including inserted units.
            for (int j = 0; j < unitList.Count; j++)
            {
                if (tempUnitList[j].Amount > 0)
                {
                    returnUnits.Add(tm2.GetUnitByType(unitList[j].Unit));
                    tempUnitList[j].Amount -= 1;
                }
            }
        }

        // Pads the plan with ten Free units after the ordered ones.
        for (int i = 0; i < 10; i++)//free for rest
        {
            returnUnits.Add(tm2.GetUnitByType(TrainingIDSystem.TrainingUnits.Free));
        }

        return returnUnits;
    }

    /// <summary>
    /// Inserts at index 0, so when both apply, Sprints ends up before StrengthTraining, and both
    /// come before the configured units. Each inserted unit has amount 2 and is added only while
    /// that club skill's progress is below 1.
    /// </summary>
    private void AddConditionalUnitsToList(ref List<UnitAndAmount> list, TrainingIDSystem.TrainingAspects category, Club club)
    {
        if (category == TrainingIDSystem.TrainingAspects.Condition)
        {
            if (club.ClubSkills[Clubs.Skills.ID.Shots].Progress < 1f)
            {
                list.Insert(0, new UnitAndAmount { Amount = 2, Unit = TrainingIDSystem.TrainingUnits.StrengthTraining });
            }
            if (club.ClubSkills[Clubs.Skills.ID.Running].Progress < 1f)
            {
                list.Insert(0, new UnitAndAmount { Amount = 2, Unit = TrainingIDSystem.TrainingUnits.Sprints });
            }
        }
    }

    /// <summary>
    /// Weeks 0–3 and 26–29 each get their own rule; for example, week 27 maps to TwoOrTwentyEight,
    /// which is index 1. Every other week maps to AllOtherWeeks, index 4.
    /// </summary>
    private WeekRule GetWeekRule(int weekInSeason)
    {
        if (weekInSeason == 0 || weekInSeason == 26)
        {
            return WeekRule.OneOrTwentySeven;
        }
        else if (weekInSeason == 1 || weekInSeason == 27)
        {
            return WeekRule.TwoOrTwentyEight;
        }
        else if (weekInSeason == 2 || weekInSeason == 28)
        {
            return WeekRule.ThreeOrTwentyNine;
        }
        else if (weekInSeason == 3 || weekInSeason == 29)
        {
            return WeekRule.FourOrThirty;
        }

        return WeekRule.AllOtherWeeks;
    }
}

/// <summary>
/// One settings row per training aspect; Settings holds one variant, or, for Condition, one per
/// week rule.
/// </summary>
[Serializable]
public class CategorySettings
{
    [SerializeField]
    string description;

    public TrainingIDSystem.TrainingAspects Category;

    [Header("Always set:")]
    public TrainingIDSystem.TrainingUnits Unit;

    [Header("On:")]
    [Space(-10)]
    public DayOfWeek Day;

    [Space(20)]
    public List<CategorySetting> Settings;

    [Header("In:")]
    [Space(-10)]
    [Range(0, 2)]
    public int Slot = 1;

}

[Serializable]
public class CategorySetting
{
    [SerializeField]
    string description;

    [SerializeField]
    public List<UnitAndAmount> UnitList;
}

/// <summary>
/// Amount is how many times the unit appears in the ordered list.
/// </summary>
[Serializable]
public class UnitAndAmount
{
    public int Amount;
    public TrainingIDSystem.TrainingUnits Unit;
}
