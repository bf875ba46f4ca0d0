/*
 * Keeps one training week per week of the season, plus a short-term copy of one week that the user
 * may edit. The weeks are 52 separately instantiated TrainingWeek assets, indexed 0 to 51. The
 * current index comes from the game's training manager, so building a plan needs
 * GameManager.Instance to be ready. Weeks passed in from outside are stored as Instantiate copies.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Linq;
using TMPro;
using static TrainingIDSystem;
using static TrainingWeek;
using Career;
using Enums.Training;

public class TrainingPlan
{
    /// <summary>
    /// Indexed by week in season; the constructor always fills exactly 52 entries, while
    /// ResetTrainingWeeksToDefault makes the count match the default list.
    /// </summary>
    public List<TrainingWeek> TrainingWeeks { get; set; }

    [JsonProperty("ShortTerm")]
    public TrainingWeek ShortTermTrainingWeek { get; set; }
    /// <summary>
    /// Only when true does GetActualTrainingWeekForUse return the short-term copy; SetShortTermWeek
    /// sets it back to false.
    /// </summary>
    public bool ShortTermWasModifiedByUser { get; set; }

    public TrainingPlan(List<TrainingWeek> TrainingWeeks = null)
    {
        this.TrainingWeeks = new List<TrainingWeek>();
        for (int i = 0; i < 52; i++)
        {
            this.TrainingWeeks.Add(ScriptableObject.CreateInstance<TrainingWeek>());
        }

        // Passed weeks overwrite the blank ones by position: a list of 40 fills weeks 0 to 39 and
        // leaves 40 to 51 blank, and entries from index 52 on are logged and dropped.
        if (TrainingWeeks != null)
        {
            for (int i = 0; i < TrainingWeeks.Count; i++)
            {
                if (i >= this.TrainingWeeks.Count)
                {
                    Debug.LogError("Passed WeekList exceeds 52 weeks! Week past 52:" + TrainingWeeks[i].TrainingWeekID);
                    continue;
                }
                //Make a copy off all the week objects to avoid copy of reference where we shouldn't have one
                this.TrainingWeeks[i] = UnityEngine.Object.Instantiate<TrainingWeek>(TrainingWeeks[i]);
            }
        }

        // Runs last because it reads the filled week list at the current week's index.
        SetShortTermWeekToCurrentWeek();
    }

    public void SetShortTermWeekToCurrentWeek()
    {
        // A current week whose ID is None gets a copy of the first default week instead.
        if (GetCurrentTrainingWeek().TrainingWeekID != TrainingIDSystem.TrainingWeeks.None)
        {
            SetShortTermWeek(GetCurrentTrainingWeek());
        }
        else
        {
            SetShortTermWeek(GameDesignData.Training.AllDefaultTrainingWeeks[0]);
        }
    }

    public void SetShortTermWeek(TrainingWeek tw)
    {
        ShortTermTrainingWeek = UnityEngine.Object.Instantiate<TrainingWeek>(tw);
        ShortTermWasModifiedByUser = false;
    }

    /// <summary>
    /// Swaps each slot for a new blank instance and keeps the count; with a null or empty list it
    /// only logs.
    /// </summary>
    public void EmptyTrainingPlan()
    {
        if (TrainingWeeks != null && TrainingWeeks.Count > 0)
        {
            for (var i = 0; i < TrainingWeeks.Count; i++)
            {
                TrainingWeeks[i] = ScriptableObject.CreateInstance<TrainingWeek>();
            }
        }
        else
        {
            Debug.LogError("TrainingWeeks not initialized properly. Check constructor.");
        }
    }

    public void ResetTrainingWeeksToDefault()
    {
        foreach (TrainingWeek tw in TrainingWeeks)
        {
            // Old instances are destroyed before clearing, then the list is refilled with copies
            // of the design defaults.
            UnityEngine.Object.Destroy(tw);
        }
        TrainingWeeks.Clear();
        foreach (TrainingWeek tw in GameDesignData.Training.DefaultFiftyTwoTrainingWeekList.WeekList)
        {
            TrainingWeeks.Add(UnityEngine.Object.Instantiate<TrainingWeek>(tw));
        }
    }

    //Internally, 0-51 is used as ID for the WeekIDs in TrainingPlan.
    public TrainingWeek GetCurrentTrainingWeek()
    {
        // Unlike GetTrainingWeek this does not clamp, so an out-of-range game week ID throws.
        return TrainingWeeks[GameManager.Instance.TrainingMgr2.GetCurrentGameWeekID()];
    }

    public TrainingWeek GetActualTrainingWeekForUse()
    {
        if (ShortTermWasModifiedByUser)
        {
            return ShortTermTrainingWeek;
        }
        else
        {
            return GetCurrentTrainingWeek();

        }
    }

    //Internally, 0-51 is used as ID for the WeekIDs in TrainingPlan.
    public TrainingWeek GetTrainingWeek(int weekInSeason)
    {
        // With 52 weeks, 60 becomes 51 and -3 becomes 0, after a warning.
        if (weekInSeason < 0 || weekInSeason > TrainingWeeks.Count -1)
        {
            Debug.LogWarning("Trying to fetch non existent week (0-51). Clamping week index to closest number.");
        }

        int clampedWeekIndex = Mathf.Clamp(weekInSeason, 0, TrainingWeeks.Count -1);

        return TrainingWeeks[clampedWeekIndex];
    }

    //Make a copy off a empty training week
    public TrainingWeek GetEmptyTrainingWeek()
    {
        // Starts from a copy of the first default week and sets every unit to Free, so the day
        // layout stays but nothing is scheduled.
        TrainingWeek tw = GameObject.Instantiate<TrainingWeek>(GameDesignData.Training.AllDefaultTrainingWeeks[0]);
        foreach (TrainingDay td in tw.Days)
        {
            foreach (TrainingUnitData tu in td.TrainingUnits)
            {
                tu._unitType = TrainingUnits.Free;
            }
        }
        tw.CustomWeekName = "";
        tw.SetKickerInSpecialTraining(null);
        tw.TrainingWeekID = TrainingIDSystem.TrainingWeeks.Basics;
        return tw;
    }

    //Internally, 0-51 is used as ID for the WeekIDs in TrainingPlan.
    public void SetTrainingWeek(int weekInSeason, TrainingWeek week)
    {
        if (weekInSeason < 0 || weekInSeason > TrainingWeeks.Count - 1)
        {
            Debug.LogWarning("Trying to set non existent week (0-51). Clamping week index to closest number.");
        }

        // Clamps like GetTrainingWeek, then stores a copy, so later edits to the passed week don't
        // reach the plan.
        int clampedWeekIndex = Mathf.Clamp(weekInSeason, 0, TrainingWeeks.Count - 1);

        //Magic
        TrainingWeeks[clampedWeekIndex] = UnityEngine.Object.Instantiate<TrainingWeek>(week);
    }

    public void RemoveKickerFromSpecialTraining(Kicker k)
    {
        //for every week, if the kicker is in their special training, reset that training to null
        foreach (TrainingWeek tw in TrainingWeeks)
        {
            // Only the stored weeks are checked; the short-term copy is left as it is.
            if (tw.KickerIDInSpecialTraining == k.ID)
            {
                tw.SetKickerInSpecialTraining(null);
            }
        }
    }

    public List<TrainingUnit> GetAllTrainingUnitsFromWeek(int weekInSeason)
    {
        return GetTrainingWeek(weekInSeason).GetAllTrainingUnitsInWeek();
    }


}
