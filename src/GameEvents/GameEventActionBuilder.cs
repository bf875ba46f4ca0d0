using System.Collections.Generic;
using UnityEngine.Events;

namespace GameEvents
{
    /// <summary>
    /// Helper class to build GameEventActions that are later passed into GameEvent constructors
    /// </summary>
    public static class GameEventActionBuilder
    {
        /// <summary>
        /// It's merely an example for how to create GameEventActions with the BuildGameEventAction function.
        /// </summary>
        private static GameEventAction BuildExample()
        {
            (string locaKey, string[] localizationParameters) desc = BuildDescription("DescriptionLocaKey",
                "Bodo Kickermann", "10%", new CalDate().ToString("d"));
            
            // Builds three consequences, with parameters "... der 1." and "0", then "... der 2."
            // and "10", and so on.
            var consequenceList = new List<(string locaKey, string[] localizationParameters)>();
            for (var i = 0; i < 3; i++)
            {
                consequenceList.Add(BuildConsequence("ConsequenceLocaKey" + i,
                    $"Bodo Kickermann der {i + 1}.", (i * 10).ToString(), new CalDate().ToString("d")));
            }
            
            var consequences = BuildConsequences(consequenceList);
            var gameEventResponse = BuildGameEventResponse(desc, consequences);
            var gameEventAction = BuildGameEventAction(
                (choiceLocaKey: "ChoiceLocaKey", localizationParameters: null),
                () =>
                {
                    UnityEngine.Debug.Log("This happens if this coice is picked and OK was clicked in the popup. Or without choice, if there are no choices to be made");
                },
                gameEventResponse);
            return gameEventAction;
        }

        /// <summary>
        /// Builds a struct of type GameEventAction.
        /// LOCALIZATION KEY with optional localization parameters - choice.
        /// UnityAction - action to be triggered.
        /// GameEventResponse - result of action.
        /// </summary>
        public static GameEventAction BuildGameEventAction((string locaKey, string[] localizationParameters)? choiceLocaKeyAndParams,
            UnityAction uAction, GameEventResponse gameEventResponse)
        {
            var gEventAction = new GameEventAction
            {
                choiceLocaKey = choiceLocaKeyAndParams,
                eventAction = uAction,
                eventResponse = gameEventResponse
            };
            return gEventAction;
        }

        /// <summary>
        /// Does the same as the BuildGameEventAction(LOCA, LOCALIAZATION PARAMS, UnityAction, GameEventResponse)
        /// but is usable for events without choice.
        /// </summary>
        public static GameEventAction BuildGameEventAction(UnityAction uAction, GameEventResponse gameEventResponse)
        {
            // A null caption marks this as an action with no choice.
            return BuildGameEventAction(null, uAction, gameEventResponse);
        }

        public static GameEventResponse BuildGameEventResponse(
            (string locaKey, string[] localizationParameters) response, 
            (string[] consLocaKeys,string[][] consLocaParams) consequences)
        {
            GameEventResponse g = new GameEventResponse
            {
                description = response,
                consequences = consequences
            };
            return g;
        }
        
        /// <summary>
        /// similar to BuildConsequence/Response.
        /// It's exactly the same method, but omits the need to create a tuple struct by hand via code
        /// </summary>
        public static (string locaKey, string[] localizationParameters) BuildDescription(string locaKey, params string[] stringFormatParams)
        {
            // Params means no extra arguments give an empty array, not null.
            return (locaKey, stringFormatParams);
        }

        /// <summary>
        /// Builds a Tuple of (string, string[]).
        /// First string is LOCALIZATION KEY.
        /// Second string[] array of input strings. Is AUTOMATICALLY part of the constructed object (using string.Format in most situations)
        /// Example: Bodo is on Gum strains club for 10% => "Bodo ist für 10% auf Kaugummi gelandet" =>    LOCAKEY: "{0} is on {1} for {2}"
        /// </summary>
        public static (string locaKey, string[] localizationParameters) BuildConsequence(string locaKey, params string[] stringFormatParams)
        {
            return BuildDescription(locaKey, stringFormatParams);
        }

        /// <summary>
        /// Combines a List of consequences into an array of localization keys and an array of their parameters
        /// </summary>
        public static (string[] consLocaKeys, string[][] consLocaStrings) BuildConsequences(
            List<(string locaKey, string[] localizationParameters)> consequenceList)
        {
            // Splits the list into two parallel arrays, where index i of both belongs to
            // consequence i. Two entries give keys [k0, k1] and params [p0, p1].
            var locaKeys = new string[consequenceList.Count];
            var consLocaStrings = new string[consequenceList.Count][];
        
            for (var i = 0; i < consequenceList.Count; i++)
            {
                var consequence = consequenceList[i];
                locaKeys[i] = consequence.locaKey;
                consLocaStrings[i] = consequence.localizationParameters;
            }
        
            return (locaKeys, consLocaStrings);
        }
    }
}
