/*
 * Holds a week of training as an asset, with one entry per weekday that lists its training units
 * and whether the user may change them. Day lookups compare each entry's DayOfWeek with the
 * calendar's current date. When no entry matches, a lookup logs an error and falls back to the
 * first entry. The week also records which kicker is in special training, with -1 meaning none,
 * and adds up the stamina and freshness chances of all its units.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

[CreateAssetMenu(fileName = "TrainingWeek", menuName = "Anstoss/Training/Training Week")]
public class TrainingWeek : ScriptableObject
{
    public string
        WeekNameLocaKey;

    [HideInInspector] public string CustomWeekName;
    public TrainingIDSystem.TrainingWeeks TrainingWeekID = TrainingIDSystem.TrainingWeeks.None;

    [HideInInspector] public int KickerIDInSpecialTraining = -1; //Character special training

    public List<TrainingDay> Days = new List<TrainingDay>();

    /// <summary>
    /// Derived from CustomWeekName and left out of JSON, so it is not written when the week is
    /// serialized.
    /// </summary>
    [JsonIgnore]
    public bool HasCustomName =>
        !string.IsNullOrEmpty(CustomWeekName);
    [HideInInspector] public bool HasPassed = false;

    /// <summary>
    /// Unity appends "(Clone)" to instantiated copies; stripping it keeps the plain asset name.
    /// </summary>
    private void Awake()
    {
        name = name.Replace("(Clone)", "").Trim();
    }

    /// <summary>
    /// A custom name takes precedence over the localized default.
    /// </summary>
    public string GetWeekName()
    {
        return HasCustomName ? CustomWeekName : SettingsService.GetLocalizedText(WeekNameLocaKey, LocalizationManager.Category.Words);
    }

    public TrainingDay GetCurrentTrainingDay()
    {
        foreach (var day in Days)
        {
            if (day.Day == GameManager.Instance.Calendar.GetCurrentDate().GetDayOfWeek())
            {
                return day;
            }
        }

        Debug.LogError("Day does not exist? Shouldn't be possible. Result: " +
                       GameManager.Instance.Calendar.GetCurrentDate().GetDayOfWeek() +
                       "\n Returned the first day of the week!");
        return Days[0];
    }

    public Kicker GetKickerInSpecialTraining()
    {
        return KickerIDInSpecialTraining >= 0 ? GameManager.Instance.Data.Kickers[KickerIDInSpecialTraining] : null;
    }

    public TrainingDay GetPreviousTrainingDay()
    {
        System.DayOfWeek currentDay = GameManager.Instance.Calendar.GetCurrentDate().GetDayOfWeek();
        // DayOfWeek runs from Sunday (0) to Saturday (6), so Sunday wraps back to Saturday.
        System.DayOfWeek previousDay = currentDay - 1 < 0 ? System.DayOfWeek.Saturday : currentDay - 1;
        
        foreach (var day in Days)
        {
            if (day.Day == previousDay)
            {
                return day;
            }
        }

        Debug.LogError("Day does not exist? Shouldn't be possible. Result: " +
                       GameManager.Instance.Calendar.GetCurrentDate().GetDayOfWeek() +
                       "\n Returned the first day of the week!");
        return Days[0];
    }

    public TrainingDay GetTrainingDay(System.DayOfWeek dayOfWeek)
    {
        foreach (var day in Days)
        {
            if (day.Day == dayOfWeek)
            {
                return day;
            }
        }

        Debug.LogError("Day does not exist? Shouldn't be possible. Result: " +
                       GameManager.Instance.Calendar.GetCurrentDate().GetDayOfWeek() +
                       "\n Returned the first day of the week!");
        return Days[0];
    }

    /// <summary>
    /// Casts directly to DayOfWeek, so 0 means Sunday, not Monday.
    /// </summary>
    public TrainingDay GetTrainingDay(int dayOfWeek)
    {
        return GetTrainingDay((System.DayOfWeek) dayOfWeek);
    }

    public bool IsCurrentDayCustomizable()
    {
        return GetCurrentTrainingDay().IsCustomizable;
    }

    public List<TrainingUnitData> GetTrainingUnitsCurrentDay()
    {
        return GetCurrentTrainingDay().TrainingUnits;
    }
    public List<TrainingUnitData> GetTrainingUnitsPreviousDay()
    {
        return GetPreviousTrainingDay().TrainingUnits;
    }

    /// <summary>
    /// Flattens the units of all days in day order, taking each entry's Unit out of its data
    /// wrapper.
    /// </summary>
    public List<TrainingUnit> GetAllTrainingUnitsInWeek()
    {
        List<TrainingUnit> result = new List<TrainingUnit>();
        foreach (var day in Days)
        {
            foreach (var unit in day.TrainingUnits)
            {
                result.Add(unit.Unit);
            }
        }

        return result;
    }

    /// <summary>
    /// Adds the stamina chance of every unit in the week; the total is a sum, not an average, and
    /// is not capped.
    /// </summary>
    public float GetStaminaPointChanceForEntireWeek()
    {
        if (GetAllTrainingUnitsInWeek().Count <= 0)
        {
            return 0f;
        }

        float result = 0f;
        foreach (var unit in GetAllTrainingUnitsInWeek())
        {
            result += unit.StaminaChance;
        }

        return result;
    }

    /// <summary>
    /// Same sum as the stamina chance, but over each unit's freshness chance.
    /// </summary>
    public float GetFreshnessPointChanceForEntireWeek()
    {
        if (GetAllTrainingUnitsInWeek().Count <= 0)
        {
            return 0f;
        }

        float result = 0f;
        foreach (var unit in GetAllTrainingUnitsInWeek())
        {
            result += unit.FreshnessChance;
        }

        return result;
    }

    /// <summary>
    /// Slots run from 0 to 3; an out-of-range index gets a warning and is clamped, so 5 writes slot
    /// 3 and -1 writes slot 0.
    /// </summary>
    public void SetUnitInDay(System.DayOfWeek day, int unitSlotIndex, TrainingIDSystem.TrainingUnits unitType)
    {
        if (unitSlotIndex > 3 || unitSlotIndex < 0)
        {
            Debug.LogWarning(
                "Trying to set unit for non existent slot. Min = 0, Max = 3. Value has been clamped to the closest number.");
        }

        int safeIndex = Mathf.Clamp(unitSlotIndex, 0, 3);
        GetTrainingDay(day).TrainingUnits[safeIndex]._unitType = unitType;
    }

    /// <summary>
    /// A null kicker clears special training by storing -1.
    /// </summary>
    public void SetKickerInSpecialTraining(Kicker k)
    {
        if (k != null)
        {
            KickerIDInSpecialTraining = k.ID;
        }
        else
        {
            KickerIDInSpecialTraining = -1;
        }
    }

    public void SetKickerInSpecialTraining(int kickerID)
    {
        KickerIDInSpecialTraining = kickerID;
    }

    /// <summary>
    /// Copies of this struct share the same unit list, so writing into the list through a copy, as
    /// SetUnitInDay does, still changes the week.
    /// </summary>
    [System.Serializable]
    public struct TrainingDay
    {
        public System.DayOfWeek Day;
        public List<TrainingUnitData> TrainingUnits;
        public bool IsCustomizable;
    }
}
