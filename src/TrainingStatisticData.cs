using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;

/// <summary>
/// Training statistics of the user's club for the running season: the daily team averages shown in
/// the training graphs, the training units of each finished week, this week's training influence
/// of every kicker and the kicker values of last Sunday, against which the weekly changes are
/// reported. Saved as the single row of the trainingstatistics table.
/// </summary>
public class TrainingStatisticData
{
    /// <summary>
    /// The values of a kicker that the weekly training performance compares.
    /// </summary>
    public struct KickerValues
    {
        public int Motivation;
        public int Form;
        public int Stamina;
        public int Freshness;
    }

    /// <summary>
    /// One entry per day of the season, added at the start of each turn.
    /// </summary>
    public List<float> DailyAverageTeamFreshnessCurrentSeason = new List<float>();
    public List<float> DailyAverageTeamStaminaCurrentSeason = new List<float>();
    public List<float> DailyAverageTeamFormCurrentSeason = new List<float>();
    public List<float> DailyAverageTeamMotivationCurrentSeason = new List<float>();
    public List<float> DailyAverageInjuredKickerCountCurrentSeason = new List<float>();

    /// <summary>
    /// The count of each training unit per finished week; index 0 is the first week of the season.
    /// </summary>
    public List<Dictionary<TrainingIDSystem.TrainingUnits, int>> WeeklyTrainingUnitsCurrentSeason = new List<Dictionary<TrainingIDSystem.TrainingUnits, int>>();

    /// <summary>
    /// The training influence (KickerStatus) of each kicker of the user's club in the current week.
    /// </summary>
    public Dictionary<Kicker, TrainingInfluences.Type> CurrentWeekTrainingInfluencePerKicker = new Dictionary<Kicker, TrainingInfluences.Type>();

    /// <summary>
    /// The values of the user's kickers as they were at the end of last Sunday.
    /// </summary>
    public Dictionary<Kicker, KickerValues> LastWeeksKickerValues = new Dictionary<Kicker, KickerValues>();

    private static List<Kicker> UserKickers => GameManager.Instance.GetClubOfCurrentUser().Kickers;

    /// <summary>
    /// Adds today's team averages and takes over the current training influence of every kicker.
    /// </summary>
    public void OnTurnStart()
    {
        List<Kicker> kickers = UserKickers;
        if (kickers.Count == 0)
        {
            return;
        }

        DailyAverageTeamFreshnessCurrentSeason.Add((float)kickers.Average(k => k.Freshness));
        DailyAverageTeamStaminaCurrentSeason.Add((float)kickers.Average(k => k.Stamina));
        DailyAverageTeamFormCurrentSeason.Add((float)kickers.Average(k => k.Form));
        DailyAverageTeamMotivationCurrentSeason.Add((float)kickers.Average(k => k.Motivation));
        DailyAverageInjuredKickerCountCurrentSeason.Add(kickers.Count(k => k.Injured));

        CurrentWeekTrainingInfluencePerKicker.Clear();
        foreach (Kicker kicker in kickers)
        {
            CurrentWeekTrainingInfluencePerKicker[kicker] = kicker.KickerStatus;
        }
    }

    /// <summary>
    /// Stores the training units of the week that has just ended.
    /// </summary>
    public void StartNewWeek(Dictionary<TrainingIDSystem.TrainingUnits, int> unitsOfLastWeek)
    {
        WeeklyTrainingUnitsCurrentSeason.Add(unitsOfLastWeek);
    }

    /// <summary>
    /// Keeps the current values of the user's kickers for next week's comparison.
    /// </summary>
    public void SaveCurrentKickerValues()
    {
        LastWeeksKickerValues.Clear();
        foreach (Kicker kicker in UserKickers)
        {
            LastWeeksKickerValues[kicker] = new KickerValues
            {
                Motivation = kicker.Motivation,
                Form = kicker.Form,
                Stamina = kicker.Stamina,
                Freshness = kicker.Freshness
            };
        }
    }

    /// <summary>
    /// The season statistics start anew each season.
    /// </summary>
    public void OnSeasonEnd()
    {
        DailyAverageTeamFreshnessCurrentSeason.Clear();
        DailyAverageTeamStaminaCurrentSeason.Clear();
        DailyAverageTeamFormCurrentSeason.Clear();
        DailyAverageTeamMotivationCurrentSeason.Clear();
        DailyAverageInjuredKickerCountCurrentSeason.Clear();
        WeeklyTrainingUnitsCurrentSeason.Clear();
    }

    public int GetMotivationUpdateSinceLastWeek() => GetUpdateSinceLastWeek(k => k.Motivation, v => v.Motivation);

    public int GetFormUpdateSinceLastWeek() => GetUpdateSinceLastWeek(k => k.Form, v => v.Form);

    public int GetStaminaUpdateSinceLastWeek() => GetUpdateSinceLastWeek(k => k.Stamina, v => v.Stamina);

    public int GetFreshnessUpdateSinceLastWeek() => GetUpdateSinceLastWeek(k => k.Freshness, v => v.Freshness);

    /// <summary>
    /// The change of the team average since last Sunday, over the kickers that were there then.
    /// </summary>
    private int GetUpdateSinceLastWeek(Func<Kicker, int> currentValue, Func<KickerValues, int> lastValue)
    {
        List<Kicker> kickers = UserKickers.Where(k => LastWeeksKickerValues.ContainsKey(k)).ToList();
        if (kickers.Count == 0)
        {
            return 0;
        }

        return (int)Math.Round(kickers.Average(k => currentValue(k) - lastValue(LastWeeksKickerValues[k])));
    }

    public string GetWeeklyAverageFreshnessString(int weekID) => GetWeeklyAverageString(DailyAverageTeamFreshnessCurrentSeason, weekID);

    public string GetWeeklyAverageStaminaString(int weekID) => GetWeeklyAverageString(DailyAverageTeamStaminaCurrentSeason, weekID);

    /// <summary>
    /// The average of the seven days of the given week of the season, or "-" for a week not yet
    /// played.
    /// </summary>
    private static string GetWeeklyAverageString(List<float> dailyValues, int weekID)
    {
        List<float> week = dailyValues.Skip(weekID * 7).Take(7).ToList();
        if (week.Count == 0)
        {
            return "-";
        }

        return ((int)Math.Round(week.Average())).ToString();
    }

    public void Load(DataRow dataRow, CoreData tempCoreData)
    {
        DailyAverageInjuredKickerCountCurrentSeason = JsonConvert.DeserializeObject<List<float>>(Convert.ToString(dataRow["InjuryAverage"])) ?? new List<float>();
        DailyAverageTeamFreshnessCurrentSeason = JsonConvert.DeserializeObject<List<float>>(Convert.ToString(dataRow["FreshnessAverage"])) ?? new List<float>();
        DailyAverageTeamStaminaCurrentSeason = JsonConvert.DeserializeObject<List<float>>(Convert.ToString(dataRow["StaminaAverage"])) ?? new List<float>();
        DailyAverageTeamFormCurrentSeason = JsonConvert.DeserializeObject<List<float>>(Convert.ToString(dataRow["FormAverage"])) ?? new List<float>();
        DailyAverageTeamMotivationCurrentSeason = JsonConvert.DeserializeObject<List<float>>(Convert.ToString(dataRow["MotivationAverage"])) ?? new List<float>();
        WeeklyTrainingUnitsCurrentSeason = JsonConvert.DeserializeObject<List<Dictionary<TrainingIDSystem.TrainingUnits, int>>>(Convert.ToString(dataRow["TrainingUnitsSeason"])) ?? new List<Dictionary<TrainingIDSystem.TrainingUnits, int>>();

        // Kickers are saved by ID; IDs of kickers no longer in the game are dropped.
        CurrentWeekTrainingInfluencePerKicker.Clear();
        var influences = JsonConvert.DeserializeObject<Dictionary<int, TrainingInfluences.Type>>(Convert.ToString(dataRow["TrainingInfluenceWeek"]));
        if (influences != null)
        {
            foreach (var entry in influences)
            {
                if (tempCoreData.Kickers.TryGetValue(entry.Key, out Kicker kicker))
                {
                    CurrentWeekTrainingInfluencePerKicker[kicker] = entry.Value;
                }
            }
        }

        LastWeeksKickerValues.Clear();
        var lastValues = JsonConvert.DeserializeObject<Dictionary<int, KickerValues>>(Convert.ToString(dataRow["LastWeekKickerValues"]));
        if (lastValues != null)
        {
            foreach (var entry in lastValues)
            {
                if (tempCoreData.Kickers.TryGetValue(entry.Key, out Kicker kicker))
                {
                    LastWeeksKickerValues[kicker] = entry.Value;
                }
            }
        }
    }

    /// <summary>
    /// parameters names the eight columns in the order InjuryAverage, FreshnessAverage,
    /// StaminaAverage, FormAverage, MotivationAverage, TrainingInfluenceWeek, TrainingUnitsSeason,
    /// LastWeekKickerValues; the command is executed here.
    /// </summary>
    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        DBBase.SetParameterValue(parameters[0], JsonConvert.SerializeObject(DailyAverageInjuredKickerCountCurrentSeason));
        DBBase.SetParameterValue(parameters[1], JsonConvert.SerializeObject(DailyAverageTeamFreshnessCurrentSeason));
        DBBase.SetParameterValue(parameters[2], JsonConvert.SerializeObject(DailyAverageTeamStaminaCurrentSeason));
        DBBase.SetParameterValue(parameters[3], JsonConvert.SerializeObject(DailyAverageTeamFormCurrentSeason));
        DBBase.SetParameterValue(parameters[4], JsonConvert.SerializeObject(DailyAverageTeamMotivationCurrentSeason));
        DBBase.SetParameterValue(parameters[5], JsonConvert.SerializeObject(CurrentWeekTrainingInfluencePerKicker.ToDictionary(entry => entry.Key.ID, entry => entry.Value)));
        DBBase.SetParameterValue(parameters[6], JsonConvert.SerializeObject(WeeklyTrainingUnitsCurrentSeason));
        DBBase.SetParameterValue(parameters[7], JsonConvert.SerializeObject(LastWeeksKickerValues.ToDictionary(entry => entry.Key.ID, entry => entry.Value)));
        dbcmd.ExecuteNonQuery();
    }
}
