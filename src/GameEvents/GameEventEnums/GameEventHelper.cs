/*
 * Extension methods on event types, split into two groups. One group builds localization keys by
 * appending fixed suffixes to the enum member's name. The other gives each event type its
 * category, the kicker trait it requires and its trigger probability. Categories come from the
 * enum's numeric ranges, and GetEventTypesByCategory filters every enum value through GetCategory.
 * CountChoices probes the localization table using the same keys that GetChoiceLocaKey produces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Enums.Training;
using GameEvents.GameEventCollection;

namespace GameEvents.GameEventEnums
{
    public static class GameEventLocalization
    {
        public static string GetTitleLocaKey(this GameEventType eventType)
        {
            return eventType.ToString() + "_Title";
        }

        /// <summary>
        /// A null index is treated as 0, so Foo with null gives "Foo_Description_0".
        /// </summary>
        public static string GetResponseDescriptionLocaKey(this GameEventType eventType, int? descriptionIndex)
        {
            descriptionIndex = descriptionIndex ?? 0;

            return eventType.ToString() + "_Description_" + descriptionIndex.Value;
        }

        public static string GetDescriptionLocaKey(this GameEventType eventType)
        {

            return eventType.ToString() + "_Description_Start";
        }

        /// <summary>
        /// Keys take the form member name, "_Choice_", then the index, for example "Foo_Choice_2";
        /// a null index gives "_Choice_0".
        /// </summary>
        public static string GetChoiceLocaKey(this GameEventType eventType, int? choiceIndex)
        {
            choiceIndex = choiceIndex ?? 0;

            return eventType.ToString() + "_Choice_" + choiceIndex.Value;
        }
        
        //call ONLY ONCE PER EVENT AND CACHE RESULT!
        public static int CountChoices(this GameEventType eventType)
        {
            // These two types are treated as having no choices without any lookup.
            if (eventType == GameEventEnums.GameEventType.Test_Placeholder
                || eventType == GameEventEnums.GameEventType.TrainingCamp_RandomEvent
                ) return 0;

            int count = 0;
            // Scans indices 0 to 9 and stops at the first missing key or the first whose text
            // contains "UNUSED" or "Localized". The result is that index: if choices 0 and 1 exist
            // and 2 is missing, the count is 2.
            for (int i = 0; i < 10; i++)
            {
                if (SettingsService.Localization.TryGetLocalizedValue(GetChoiceLocaKey(eventType, i),
                    LocalizationManager.Category.Phrases, out string result))
                {
                    // A found text without either marker is a real choice, so the scan continues
                    // to the next index.
                    if (!result.Contains("UNUSED") && !result.Contains("Localized")) continue;

                    count = i;
                    break;
                }

                count = i;
                break;
            }

            return count;
        }



    }

    public static class EnumHelper
    {
        
        public static float GetProbability(this GameEventType gEventType)
        {
            // The same rate is returned for every event type; the argument is not read.
            return 0.02f;

        }



        /// <summary>
        /// Gives the trait pair a target kicker must have, together with a flag picking one side of
        /// that pair. This is the same true/false that HasTrait takes in the test helper. Null
        /// means no trait restriction, both for the explicit case below and for any type not
        /// listed.
        /// </summary>
        public static (TrainingEnums.KickerTraits, bool)? GetRequiredTrait(this GameEventType gEventType)
        {

            switch (gEventType)
            {
                //----------------------------------------
                //KICKER EVENTS
                //----------------------------------------
                case GameEventType.Kicker_Event_GhostHour:
                    return (TrainingEnums.KickerTraits.HotHeadOrOversensitive, false);
                
                case GameEventType.Kicker_Event_YouShouldBeGlad:
                    return (TrainingEnums.KickerTraits.OptimistOrTroublemaker, true);
                
                case GameEventType.Kicker_Event_ColdWeather:
                    return (TrainingEnums.KickerTraits.HomeOrNiceWeather, false);
                
                case GameEventType.Kicker_Event_Loyality:
                    return (TrainingEnums.KickerTraits.LoyalistOrMercenary, true);
                
                //Allow for all
                case GameEventType.Kicker_Event_KickInTime:
                    return null;
                
                
                //----------------------------------------
                //TRAINING EVENTS
                //----------------------------------------

                case GameEventType.Training_Event_BrutalHonesty:
                    return (TrainingEnums.KickerTraits.NervousOrLightfoot, true);
               
                case GameEventType.Training_Event_ButterflyEffect:
                    return (TrainingEnums.KickerTraits.OptimistOrTroublemaker, true);
                
                case GameEventType.Training_Event_GroundedDiscourse:
                    return (TrainingEnums.KickerTraits.FairOrUnfair, true);
                
                case GameEventType.Training_Event_YogaInitiative:
                    return (TrainingEnums.KickerTraits.LeaderOrFollower, true);
                
                case GameEventType.Training_Event_SpeechPerformer:
                    return (TrainingEnums.KickerTraits.LeaderOrFollower, true);
                
                case GameEventType.Training_Event_BrokenShowerProfessional:
                    return (TrainingEnums.KickerTraits.ProfessionallOrScandalmagnet, true);
                
                case GameEventType.Training_Event_BrokenShowerScandalMagnet:
                    return (TrainingEnums.KickerTraits.ProfessionallOrScandalmagnet, false);
                
                case GameEventType.Training_Event_BrokenShowerHotHead:
                    return (TrainingEnums.KickerTraits.HotHeadOrOversensitive, true);
                
                case GameEventType.Training_Event_Unreasonable:
                    return (TrainingEnums.KickerTraits.HotHeadOrOversensitive, true);
                
                case GameEventType.Training_Event_GhostHour:
                    return (TrainingEnums.KickerTraits.HotHeadOrOversensitive, false);
                
                case GameEventType.Training_Event_Lazy:
                    return (TrainingEnums.KickerTraits.HardworkingOrLazy, false);
                
                case GameEventType.Training_Event_FreshVigor:
                    return (TrainingEnums.KickerTraits.HardworkingOrLazy, false);
                
                case GameEventType.Training_Event_BrokenShowerTrainingChamp:
                    return (TrainingEnums.KickerTraits.HardworkingOrLazy, true);
                
                case GameEventType.Training_Event_ALotHelpsALot:
                    return (TrainingEnums.KickerTraits.HardworkingOrLazy, true);
                
            }

            return null;


        }
        
        
        
        
        //----------------------------------------
        //-+-+-+-+-+-+-+-+-+-+-
        //GAMEPLAY / GENERIC HELPER
        //-+-+-+-+-+-+-+-+-+-+-
        //----------------------------------------
        
        
        public static GameEventCategory GetCategory(this GameEventType gEventType)
        {
            // Categories come from the numeric value in blocks of 1000: for example, 1500 is
            // Kicker, 2005 is Training and 3999 is MatchDay.
            int val = (int) gEventType;

            if (val < 1000)
            {
                // Below 1000 only these two types are mapped; any other low value falls through to
                // the -1 result.
                if (gEventType == GameEventType.Test_Placeholder
                    || gEventType == GameEventType.TrainingCamp_RandomEvent) return GameEventCategory.TrainingCamp;
            }
            else if (val >= 1000 && val < 2000)
            {
                return GameEventCategory.Kicker;
            }

            else if (val >= 2000 && val < 3000)
            {
                return GameEventCategory.Training;
            }

            else if (val >= 3000 && val < 4000)
            {
                return GameEventCategory.MatchDay;
            }

            // An out-of-range value, such as 4000 or above or an unlisted low value, yields an
            // undefined category of -1, which matches no named category in the filter below.
            return (GameEventCategory) (-1);
        }

        public static List<GameEventType> GetEventTypesByCategory(this GameEventCategory gEventCategory)
        {
            // Starts from every enum value and keeps those whose GetCategory equals the requested
            // one, then sorts by numeric value. A category that no type maps to gives an empty
            // list.
            List<GameEventType> eventTypes = ((GameEventType[])Enum.GetValues(typeof(GameEventType))).ToList();
            eventTypes.RemoveAll(x => x.GetCategory() != gEventCategory);

            return eventTypes.OrderBy(x => (int) x).ToList();
        }




    }
}
