using System;
using System.Collections.Generic;
using System.Linq;
using Enums.Training;
using GameEvents;
using GameEvents.GameEventCollection;
using LeaguesV2;
using MoonSharp.Interpreter;
using UnityEngine;

/// <summary>
/// Exposed to MoonSharp scripts as user data. Camp days live in CampDays while a camp runs and move
/// to CampDayHistory and TrainingCampHistory when it is cleared.
/// </summary>
[MoonSharpUserData]
public class TrainingCampManager : MonoBehaviour
{
    public MatchTrainingRatingBonus MatchTrainingRating;

    ///Training Camp selected by the user in the TrainingCampOverview    
    public TrainingCampUserSettings TrainingCampUserSettings => GameManager.Instance.GetCurrentUser().userSettings.TrainingCampSettings;  
    
    /// <summary>
    /// Training camp days, which are currently in progress.
    /// </summary>
    public List<CalDate> CampDays = new List<CalDate>();

    /// <summary>
    /// List of all camps defined in the gdd 
    /// </summary>
    public List<TrainingCamp> CampList => GameDesignData.Training.TrainingCamps.Camps;

    public struct AttributeRelevantData
    {
        public TrainingCampContainer.CampCondition CampCondition;
        public TrainingCampManager.CampFoodStates CampFoodState;                        
        public TrainingCampManager.CampFreedomStates CampFreedomState;                        
        public TrainingCampManager.CampControlStates CampControlState;
        public TrainingIDSystem.TrainingAspects TrainingFocus;
    }

    /// <summary>
    /// Camps that happened historically, by their start day.
    /// </summary>
    public Dictionary<CalDate, TrainingCamp> TrainingCampHistory = new Dictionary<CalDate, TrainingCamp>();

    /// <summary>
    /// List of Camp Days that happened historically. All our user's days that were done in the "past" training camps.
    /// </summary>
    public List<CalDate> CampDayHistory = new List<CalDate>();

    public TrainingCamp CurrentCamp
    {
        get { return GameManager.Instance.GetCurrentUser().userSettings.TrainingCampSettings.SelectedTrainingCamp; }
    }        

    private CalDate currentCampStartDay;
    private CalendarManager calendarManager;
    private Club userClub;

    public void Start()
    {
        MatchTrainingRating = GameDesignData.Training.MatchTrainingRatingBoni;
        calendarManager = GameManager.Instance.Calendar;
    }

    [Serializable]
    public enum CampControlStates
    {
        LongLeash,
        Normal,
        Barracks
    }

    [Serializable]
    public enum CampFoodStates
    {
        FastFood,
        Normal,
        Healthy
    }

    [Serializable]
    public enum CampFreedomStates
    {
        OpenEnd,
        Normal,
        Sandman
    }

    public void OnTurnStart()
    {
        if (userClub == null)
        {
            userClub = GameManager.Instance.GetClubOfCurrentUser();
        }

        if (CurrentCamp != null)
        {
            var currentCalendarState = calendarManager.GetCurrentDate();
            // Fires only on the final camp day. Assumes CampDays is non-empty whenever CurrentCamp
            // is set, otherwise the index is -1 and this throws.
            if (currentCalendarState == CampDays[CampDays.Count - 1])
            {
                GameEventScheduler.StartEvent_RNG(CurrentCamp.SpecialEventProbability, GE_TrainingCampEvents.BuildTrainingCampSpecialEvent(CurrentCamp));
            }

            // Once the day after the last camp day is reached, the camp is archived and reset
            // instead of rolling another event.
            if (CampDays.Last() < calendarManager.GetCurrentDate())
            {
                ClearCurrentTrainingCamp();
            }
            else
            {
                // Per-day event chance scales with duration: a 5-day camp gives 5 * 0.001 = 0.005
                // each turn.
                GameEventScheduler.StartEvent_RNG(TrainingCampUserSettings.Duration * 0.001f, GE_TrainingCampEvents.BuildTrainingCampSpecialEvent(CurrentCamp));
            }
        }
        else 
        {
            // Booking is offered only in the first year, on the Sunday after the club's last
            // league match of the first half, and only when the coming seven days carry no season
            // event.
            if (userClub.CurrentLeague.IsFirstSeasonHalfDone() &&
                IsNextSundayAfterLastLeagueMatch() &&
                IsNextWeekFreeOfEvents(calendarManager.GetCurrentDate()) &&
                calendarManager.GetCurrentYear() == calendarManager.GetStartYear())
            {
                GameManager.Instance.GetCurrentUser().userSettings.ResetAtlantisChance();
                GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.TrainingCampBooking).GetComponent<CWTrainingCampView>().InitializeGUIAsPopUp();
            }
        }
    }

    /// <summary>
    /// Determines whether the next Sunday is taken by the league's last game. For safety reasons we do not accept booking the training camp on Sundays.
    /// </summary>
    /// <returns><c>true</c> if this instance is next sunday after last league match; otherwise, <c>false</c>.</returns>
    public bool IsNextSundayAfterLastLeagueMatch()
    {
        // Uses the club's last scheduled league match; Last() throws if the club has no matches.
        var lastLeagueMatchDate = userClub.CurrentLeague.GetMatchesOfClub(userClub).Last().Date;
        var nextSunday = DateTimeHelper.FindNextDayOfWeek(lastLeagueMatchDate, DayOfWeek.Sunday);

        return nextSunday == calendarManager.Today;
    }

    public bool IsTodayTrainingCampDay()
    {
        return CampDays.Contains(GameManager.Instance.Calendar.GetCurrentDate());
    }

    /// <summary>
    /// Determines whether the day given by startDate as well as the rest of the next week are free of events.
    /// This is a safety measure to ensure no training camp will be booked over events like cups or national team matches.
    /// </summary>
    /// <returns><c>true</c> if this instance is next week free of events; otherwise, <c>false</c>.</returns>
    public bool IsNextWeekFreeOfEvents(CalDate startDate)
    {
        var testDate = new CalDate(startDate);

        // Checks startDate plus the next six days, seven days in all.
        for (var i = 0; i < 7; i++)
        {
            if (testDate.Event != EventDefinitions.Season.None)
            {
                return false;
            }

            // Later days are taken from the calendar, so their own events count as well.
            testDate = calendarManager.GetCalDate(testDate.AddDays(1));
        }

        return true;
    }

    public bool IsTodayTrainingCampDay(out TrainingCamp camp)
    {
        camp = CurrentCamp;        
        return IsTodayTrainingCampDay();
    }

    public bool IsDateATrainingCampDay(CalDate date)
    {
        return CampDays.Contains(date);
    }

    public bool IsDateATrainingCampDay(CalDate date, out TrainingCamp camp)
    {
        camp = CurrentCamp;
        return IsDateATrainingCampDay(date);
    }

    public bool HasDateEverBeenATrainingCampDay(CalDate date, bool includeCurrentCamp = false)
    {
        bool hasDateBeenTrainingCampDayInThePast = CampDayHistory.Contains(date);
        // The current CampDays are consulted only when includeCurrentCamp is true.
        if (includeCurrentCamp)
            return hasDateBeenTrainingCampDayInThePast || IsDateATrainingCampDay(date);

        return hasDateBeenTrainingCampDayInThePast;
    }

    public TrainingCamp GetCampByIndex( int Index)
    {
        // Out-of-range indices clamp to the first or last camp instead of throwing; an empty camp
        // list still throws.
        return GameDesignData.Training.TrainingCamps.Camps[Mathf.Clamp(Index, 0, GameDesignData.Training.TrainingCamps.Camps.Count - 1)];
    }

    public TrainingCamp GetCampByID( TrainingEnums.TrainingCamps ID )
    {
        foreach( TrainingCamp camp in CampList)
        {
            if (camp.CampID == ID )
            {
                return camp;
            }
        }
        // Returns null for IDs with no camp, including INVALID.
        return null;
    }

    public AttributeRelevantData GetAttributeTrainingRelevantData()
    {
        // Requires a selected camp; CurrentCamp is dereferenced without a null check.
        var attributeRelevantData = new AttributeRelevantData()
        {
            CampCondition = CurrentCamp.CampCondition,
            CampFoodState = TrainingCampUserSettings.FoodType,
            CampFreedomState = TrainingCampUserSettings.FreedomType,
            CampControlState = TrainingCampUserSettings.ControlType,
            TrainingFocus = CurrentCamp.CampFocus
        };

        return attributeRelevantData;
    }

    /// <summary>
    /// Days start the day after startDate: start on the 10th with duration 3 gives the 11th, 12th
    /// and 13th. Days are appended, so call after ClearCurrentTrainingCamp to avoid mixing camps.
    /// </summary>
    public void SetTrainingCampDates(CalDate startDate, int duration)
    {
        currentCampStartDay = startDate;
        for(int i = 0; i < duration; i++)
        {
            CampDays.Add(new CalDate(startDate.AddDays(i + 1), EventDefinitions.Season.None));
        }
    }

    public void ClearCurrentTrainingCamp()
    {
        if(CurrentCamp == null)
        {
            return;
        }

        CampDayHistory.AddRange(CampDays);
        // Dictionary.Add throws if a camp with the same start day is already in the history.
        TrainingCampHistory.Add(currentCampStartDay, CurrentCamp);

        // Replacing the settings resets the selected ID to INVALID, so CurrentCamp becomes null
        // and the next turn takes the booking branch.
        GameManager.Instance.GetCurrentUser().userSettings.TrainingCampSettings = new TrainingCampUserSettings();
        CampDays.Clear();
        currentCampStartDay = null;
    }
}
