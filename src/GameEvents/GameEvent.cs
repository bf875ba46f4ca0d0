using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using GameEvents.GameEventEnums;
using System;

namespace GameEvents
{
    /// <summary>
    ///     This struct represents the Choice and Response the option causes.
    ///     First string field is a choice "caption", like "Yes", "No" or "Give Me Money"
    ///     Second string field is the result of that choice, expressed like "You got 50 billion $"
    /// </summary>
    public struct GameEventAction
    {
        /// <summary>
        /// Null means no choice caption; single-option events use this.
        /// </summary>
        public (string locaKey, string[] localizationParameters)? choiceLocaKey;
        public UnityAction eventAction;
        public GameEventResponse eventResponse;

        public override bool Equals(object obj)
        {
            // Actions are compared by delegate equality and the tuple's array by reference, so two
            // actions built separately with equal contents are not equal.
            return obj is GameEventAction other &&
                   EqualityComparer<(string locaKey, string[] localizationParameters)?>.Default.Equals(choiceLocaKey, other.choiceLocaKey) &&
                   EqualityComparer<UnityAction>.Default.Equals(eventAction, other.eventAction) &&
                   EqualityComparer<GameEventResponse>.Default.Equals(eventResponse, other.eventResponse);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(choiceLocaKey, eventAction, eventResponse);
        }

        public static bool operator ==(GameEventAction a, GameEventAction b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(GameEventAction a, GameEventAction b)
        {
            return !a.Equals(b);
        }
    }

    /// <summary>
    ///     Represents an in-game event.
    /// </summary>
    public class GameEvent
    {
        /// <summary>
        /// LOCALIZATION KEY of the pop-up's title.
        /// </summary>
        public string GameEventTitleLocaKey { get; private set; }

        /// <summary>
        /// Description version of the event.
        /// LOCALIZATION KEY with optional localization parameters.
        /// </summary>
        public (string locaKey, string[] localizationParameters) GameEventDescription { get; private set; }

        /// <summary>
        /// Specifies the type of event.
        /// Is used to determine which Sprite to use for the Event Icon
        /// </summary>
        public GameEventType? GEventType { get; set; }

        /// <summary>
        /// Graphical version of the event.
        /// Can either be a specific sprite, or a sprite from a collection determined by further inputs.
        /// (i.e., some special events might require different pictures depending on the time/country/whateverr)
        /// </summary>
        public Sprite GameEventSprite
        {
            get
            {
                if (GEventType.HasValue)
                {
                    // Both training camp event types use the current camp's picture. This needs an
                    // active camp.
                    if ((GEventType.Value == GameEventType.TrainingCamp_SpecialEvent) || (GEventType == GameEventType.TrainingCamp_RandomEvent))
                    {
                       return SettingsService.Instance.GameEventPicUtils.GetSpriteTrainingCampSpecialEvent(GameManager.Instance.TrainingCampMgr.CurrentCamp.CampID);
                    }
                }
                return SettingsService.Instance.GameEventPicUtils.GetSprite(GEventType);
            }
        } 

        /// <summary>
        /// Indicates, whether or not this is an event with a single option.
        /// In other words: if this is an event without choices, this returns FALSE
        /// </summary>
        public bool IsMultipleChoice => EventActions.Count > 1;

        /// <summary>
        /// Complete collection of available choices for this event, using List as implementation.
        /// </summary>
        public List<GameEventAction> EventActions { get; private set; } = new();

        /// <summary>
        /// Constructor for a single choice event with no choices to be made.
        /// Leave the GameEventAction.Action field NULL.
        /// </summary>
        public GameEvent(string titleLocaKey, (string locaKey, string[] localizationParameters) eventDescription, GameEventAction gameEventAction, GameEventType? eventType = null)
        {
            GameEventTitleLocaKey = titleLocaKey;
            GameEventDescription = eventDescription;
            GEventType = eventType;
            
            EventActions.Add(gameEventAction);
        }

        /// <summary>
        /// Constructor for a multiple choice event.
        /// This assumes more than one GameEventAction.
        /// </summary>
        public GameEvent(string titleLocaKey, (string locaKey, string[] localizationParameters) eventDescription,
            List<GameEventAction> gameEventActions, GameEventType? eventType = null)
        {
            GameEventTitleLocaKey = titleLocaKey;
            GameEventDescription = eventDescription;
            GEventType = eventType;
            
            // Null or empty input only logs an error and does not throw. AddRange then throws on
            // null, while an empty list leaves an event with no actions.
            if (gameEventActions == null || gameEventActions.Count <= 0)
            {
                Debug.LogException(new ArgumentNullException("Created Multiple Choice GameEvent Object where choices are null or empty! That can't be right!"));
            }
            //this should give warning, but does not have to be a true exception (otherwise why did you program a multiple choice constructor?)
            else if (gameEventActions is {Count: <= 1})
            {
                Debug.LogError("Created Multiple Choice GameEvent Object where choices contain only 1 element! Are you sure you are using the right constructor? For single choice (no choice) events, user the overload without gameEventActions List!");
            }
            
            EventActions.AddRange(gameEventActions); 
        }
    }
}
