using System;
using System.Collections.Generic;
using System.Linq;
using GameEvents.GameEventEnums;
using UnityEngine;

namespace GameEvents
{
    public static class GameEventScheduler
    {
        /// <summary>
        /// Events are keyed by date, so CalDate equality and hashing decide which events share a
        /// day.
        /// </summary>
        private static readonly Dictionary<CalDate, List<GameEvent>> eventSchedule = new();
        
        private static CalendarManager Calendar => GameManager.Instance.Calendar;
        private static CalDate CurrentDate => Calendar.GetCurrentDate();
        private static PopUpManager PopupManager => GUIManager.Instance.PopUpMgr;

        /// <summary>
        /// Logic to get triggered on turn start.
        /// Starts the events scheduled for the current date and removes passed dates.
        /// </summary>
        public static void OnTurnStart()
        {
            if (eventSchedule.TryGetValue(CurrentDate, out var gameEvents))
            {
                // Reverse changes the stored list in place. It is removed right after, so this
                // only changes the order in which popups spawn.
                gameEvents.Reverse();
                foreach (var evt in gameEvents)
                {
                    StartEvent(evt);
                }
            }
            // Every date up to today is dropped, so events scheduled for past days that were never
            // reached are discarded without running.
            RemovePassedDates();
        }

        /// <summary>
        /// Generate and starts an event immediately.
        /// </summary>
        public static GameEvent StartEvent(GameEventType eType)
        {
            return (StartEvent(CreateEventByType(eType)));
        }

        /// <summary>
        /// Generates and starts an event immediately
        /// based on a random chance
        /// </summary>
        public static bool StartEvent_RNG(float chance, GameEventType evt)
        {
            // If the random value is above the chance, nothing happens. A chance of 1 always fires
            // and 0 almost never does.
            if (UnityEngine.Random.value > chance)
                return false;
            StartEvent(evt);
            return true;
        }

        /// <summary>
        /// Generates event by eType and schedules it for the specific date.
        /// </summary>
        public static GameEvent ScheduleEvent(GameEventType eType, CalDate date)
        {
            return ScheduleEvent(CreateEventByType(eType), date);
        }

        /// <summary>
        /// Generates event by eType and schedules
        /// It for the specific date if rng returns true, otherwise
        /// you just lost an event?
        /// </summary>
        public static bool ScheduleEvent_RNG(float chance, GameEventType eType, CalDate date)
        {
            if (UnityEngine.Random.value > chance)
                return false;
            ScheduleEvent(eType, date);
            return true;
        }

        /// <summary>
        ///     Starts the event immediately.
        /// </summary>
        public static GameEvent StartEvent(GameEvent evt)
        {
            // A null event, such as an unsupported type, spawns no popup and is returned as null.
            if (evt != null) SpawnEventPopup().Init(evt);
            return evt;
        }

        /// <summary>
        /// Starts an event immediately
        /// based on a random chance
        /// </summary>
        public static bool StartEvent_RNG(float chance, GameEvent evt)
        {
            if ((evt is null) || (UnityEngine.Random.value > chance))
                return false;
            StartEvent(evt);
            return true;
        }
        
        /// <summary>
        ///     Schedules an event for a specific date and starts it if date is null or smaller or equals current date.
        /// </summary>
        /// <returns>Event</returns>
        public static GameEvent ScheduleEvent(GameEvent evt, CalDate date)
        {
            if (evt is null) return evt;
            // A null date or one not in the future starts the event now instead of storing it;
            // only future dates are queued.
            if (date is null || date <= CurrentDate)
            {
                return StartEvent(evt);
            }
            
            if (!eventSchedule.ContainsKey(date))
                eventSchedule[date] = new List<GameEvent>();
            eventSchedule[date].Add(evt);

            return evt;
        }

        /// <summary>
        /// Schedules an event for a specific date
        /// but only if the rng deems it to be true,
        /// otherwise: lose the event? o-o
        /// </summary>
        public static bool ScheduleEvent_RNG(float chance, GameEvent evt, CalDate date)
        {
            if ((evt is null) || (UnityEngine.Random.value > chance))
                return false;
            ScheduleEvent(evt, date);
            return true;
        }

        /// <summary>
        ///     Checks if a GameEventType is already scheduled.
        /// </summary>
        public static bool IsAlreadyScheduled(this GameEventType eType, out CalDate date)
        {
             // Checks only queued future events; events already shown are not counted. Date is
             // null when nothing matches.
             if (eventSchedule.Count <= 0)
             {
                 date = null;
                 return false;
             }
             foreach (var currentDate in eventSchedule.Keys)
                foreach (var gameEvent in eventSchedule[currentDate])
                    if (gameEvent.GEventType != null)
                        if (gameEvent.GEventType.Value == eType)
                        {
                            date = currentDate;
                            return true;
                        }
            date = null;
            return false;
        }

        /// <summary>
        ///     Checks if a GameEventType is already scheduled.
        /// </summary>
        public static bool IsAlreadyScheduled(this GameEventType evt)
        {
            return evt.IsAlreadyScheduled(out _);
        }

        /// <summary>
        /// Spawns a new instance of the GameEventPopup.
        /// Note: Visual settings are decoupled from GameEvent class.
        /// </summary>
        public static EventPopUp SpawnEventPopup()
        {
            return PopupManager.SpawnPopUp(PopupManager.GameEventPopUp).GetComponent<EventPopUp>();
        }

        /// <summary>
        /// Seperated, because we need this many times + a switch is more convenient here.
        /// </summary>
        public static GameEvent CreateEventByType(GameEventType geType)
        {
            // The numeric id is used only in the error messages.
            var gid = (int)geType;
            var category = geType.GetCategory();
            switch (category)
            {
                case GameEventCategory.Kicker:
                    return GameEventCollection.GE_KickerEvents.BuildKickerEvent(geType);
                case GameEventCategory.TrainingCamp:
                    return geType switch
                    {
                        GameEventType.TrainingCamp_SpecialEvent => GameEventCollection.GE_TrainingCampEvents.BuildTrainingCampSpecialEvent(
                            GameManager.Instance.TrainingCampMgr.CurrentCamp),
                        GameEventType.TrainingCamp_RandomEvent => GameEventCollection.GE_TrainingCampEvents.BuildTrainingCampRandomEvent(
                            GameManager.Instance.TrainingCampMgr.CurrentCamp),
                        _ => null
                    };
                case GameEventCategory.Training:
                    return GameEventCollection.GE_TrainingEvents.BuildTrainingEvent(geType);
                case GameEventCategory.MatchDay:
                    Debug.LogException(new NotImplementedException($"MatchDay events are not yet implemented! ID: {gid} ({geType})"));
                    return null;
                default:
                    Debug.LogException(new NotImplementedException($"Events are not yet implemented! ID: {gid} ({geType})"));
                    return null;
            }
        }

        private static void RemovePassedDates()
        {
            // Keys are copied to a list first, because removing from a dictionary while
            // enumerating its keys throws.
            eventSchedule.Keys.Where(key => key <= CurrentDate).ToList()
                .ForEach(key => eventSchedule.Remove(key));
        }
    }
}
