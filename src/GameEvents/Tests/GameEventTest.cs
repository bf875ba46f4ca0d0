/*
 * Debug entry points that create game events on demand through GameEventScheduler, either started
 * at once or queued on future dates. The category tests pull every event type of a category from
 * EnumHelper and fire them one by one. Before firing, they replace the kicker and training event
 * target lists with a roster that has each trait on both sides. BuildTestEvent assembles
 * placeholder events from the action builder, with random consequences and one or several choices,
 * for the schedule and instant tests.
 */
using System;
using Enums.Training;
using GameEvents;
using GameEvents.GameEventCollection;
using GameEvents.GameEventEnums;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

namespace GameEvents.Tests
{
    public static class GameEventTest
    {
        public static void TrainingCampEventTest()
        {
            var trainingCampManager = GameManager.Instance.TrainingCampMgr;
            
            // When no camp exists, the user's camp settings are filled in so that the camp events
            // below have a camp to act on.
            if (trainingCampManager.CurrentCamp == null)
            {
                // no camp was selected!
                // chose random settings!
                TrainingCampUserSettings settings = GameManager.Instance.GetCurrentUser().userSettings.TrainingCampSettings;
                settings.CampWasSelected = true;
                // Random.Range with int bounds excludes the upper bound, so each state is picked
                // from the values 0, 1 and 2.
                settings.FoodType = (TrainingCampManager.CampFoodStates)Random.Range(0, 3);
                settings.ControlType = (TrainingCampManager.CampControlStates) Random.Range(0, 3);
                settings.FreedomType = (TrainingCampManager.CampFreedomStates) Random.Range(0, 3);
                settings.SelectedTrainingCamp = trainingCampManager.CampList.Last();


                // Camp dates start from a copy of the current date, with 15 passed as the second
                // argument.
                trainingCampManager.SetTrainingCampDates(new CalDate(GameManager.Instance.Calendar.GetCurrentDate()), 15);
            }

            // Both camp event types are started directly, the random one followed by the special
            // one.
            GameEventScheduler.StartEvent(GameEventEnums.GameEventType.TrainingCamp_RandomEvent);
            GameEventScheduler.StartEvent(GameEventEnums.GameEventType.TrainingCamp_SpecialEvent);
        }

        public static void TrainingEventTest()
        {
            List<GameEventEnums.GameEventType> trainingEvents =
                EnumHelper.GetEventTypesByCategory((GameEventEnums.GameEventCategory.Training));

            // The override is assigned before any event starts, so every training event below
            // draws its targets from the trait-complete roster.
            GameEvents.GameEventCollection.GE_TrainingEvents.DEBUG_OverrideTargetKickers =
                GetKickerListWithEveryTrait(300);
            
            int spawnedEvents = 0;
            // Walks the sorted list backwards, so the highest-numbered types are started first.
            // The counter counts each start attempt whether or not an event was returned.
            for (var i = trainingEvents.Count-1; i >= 0; i--)
            {
                // Messages go through LogError so they are listed as errors in the console.
                Debug.LogError($"Spawned {trainingEvents[i]} Training Test Event!");
                bool startedEvent = GameEventScheduler.StartEvent(trainingEvents[i]) != null;
                spawnedEvents++;
            }

            Debug.LogError($"Created {spawnedEvents} Training Test Events!");
        }

        public static void KickerEventTest()
        {
            List<GameEventEnums.GameEventType> kickerEvents =
                EnumHelper.GetEventTypesByCategory((GameEventEnums.GameEventCategory.Kicker));

            // Same procedure as the training test, but with the kicker category and the kicker
            // event override list.
            GameEvents.GameEventCollection.GE_KickerEvents.DEBUG_OverrideTargetKickers =
                GetKickerListWithEveryTrait(300);

            int spawnedEvents = 0;

            for (var i = kickerEvents.Count - 1; i >= 0; i--)
            {
                Debug.LogError($"Spawned {kickerEvents[i]} Kicker Test Event!");
                bool startedEvent = GameEventScheduler.StartEvent(kickerEvents[i]) != null;
                spawnedEvents++;
            }

            Debug.LogError($"Created {spawnedEvents} Kicker Test Events!");
        }

        
        public static void BaseTest()
        {
            ScheduleEventTest();
            InstantEventTest();
        }

        
        /// <summary>
        /// Builds a self-contained dummy event. Each of its three consequences is, with 50% odds,
        /// either a templated line with three arguments or a plain line. All actions share one
        /// response. With more than one choice each action gets its own label; otherwise a single
        /// unlabeled action is built. A multiple-choice event receives the whole action list, and a
        /// no-choice event only the first action.
        /// </summary>
        private static GameEvent BuildTestEvent(bool multipleChoice, int someID, int choices, CalDate date)
        {
            var localizedDescription = GameEventActionBuilder.BuildDescription(
                "It's {0}'s birthday! His age increased by {1} and he is excited for his next one on {2}", "Bodo Kickermann", "10%", new CalDate().ToString("d"));

            List<(string, string[])> consequences = new List<(string, string[])>();
            for (int j = 0; j < 3; j++)
            {
                if (UnityEngine.Random.value <= 0.5f)
                {
                    consequences.Add(GameEventActionBuilder.BuildConsequence(
                        "{0}'s age inscreased by {1}! He'll age again on the {2}! " + j, $"Bodo Kickermann The {j+1}.", (j * 10).ToString(),
                        new CalDate().ToString("d")));
                }
                else
                {
                    consequences.Add(GameEventActionBuilder.BuildConsequence($"Prepare for unforseen consequences {j}", null));
                }

            }

            var eventConsequence = GameEventActionBuilder.BuildConsequences(consequences);
            var response = GameEventActionBuilder.BuildGameEventResponse(localizedDescription, eventConsequence);
            List<GameEventAction> choiceGameEventActions = new List<GameEventAction>();
            //build a choice or just the ok buttons
            if (choices > 1)
            {
                for (int i = 0; i < choices; i++)
                {
                    // The loop variable is copied so that each lambda captures its own value;
                    // otherwise every callback could log the final index.
                    int tempI = i;
                    choiceGameEventActions.Add(GameEventActionBuilder.BuildGameEventAction(($"Choice {i + 1} for Event {someID}", null),
                        () => { Debug.LogError($"Accepted Choice {tempI + 1} for Event {someID}"); }, response));
                }
            }

            else
            {
                choiceGameEventActions.Add(GameEventActionBuilder.BuildGameEventAction(
                    () => { Debug.LogError("This was an event without choices"); }, response));
            }
                                    


            if (multipleChoice)
            {
                // If multipleChoice is set while choices is 1 or less, the list holds only the
                // single unlabeled action.
                return new GameEvent("Multiple Choice!",
                    ($"This is a MULTIPLE CHOICE event #{someID} of date {date}. This events effect will be determined after the " +
                     $"user has selected an option below and clicken ond Ok/Confirm. The consequences should be displayed in a new popup right after this one.", null),
                    choiceGameEventActions,null);
            }

            else
            {
                return new GameEvent("No choice!",
                    ($"This is a NO CHOICE event #{someID} of date {date}. This events effect has been predetermined without user input. " +
                     $"The consequences should be displayed at the bottom.", null),
                    choiceGameEventActions[0],null);
            }


        }

        /// <summary>
        /// Queues 30 events: three on each of ten days, placed 2 through 11 days after the current
        /// date. Each event has a 50% chance of being multiple-choice and has 2 or 3 choices.
        /// </summary>
        public static void ScheduleEventTest()
        {
            //Schedule some events
            for (int x = 1; x <= 10; x++)
            {
                CalDate scheduleDate =
                    new CalDate(GameManager.Instance.Calendar.GetCurrentDate().AddDays(x+1), EventDefinitions.Season.None);
                for (int i = 0; i < 3; i++)
                {
                    GameEventScheduler.ScheduleEvent(BuildTestEvent(UnityEngine.Random.value <= 0.5f, i, UnityEngine.Random.Range(2,4), scheduleDate),
                        scheduleDate);
                }
            }
        }

        public static void InstantEventTest()
        {
            // Passing 0 choices takes the single-action branch, so the first event is a plain
            // no-choice event.
            GameEventScheduler.StartEvent(BuildTestEvent(false, 0, 0, new CalDate()));
            GameEventScheduler.StartEvent(BuildTestEvent(true, 0, UnityEngine.Random.Range(2,4), new CalDate()));

        }

        /// <summary>
        /// For each trait, adds the first kicker found holding its positive side and the first
        /// holding its negative side. When none exists, it grants the trait to a random kicker:
        /// positives are drawn from indices 0 to count/2-1 and negatives from count/2+1 to count-1.
        /// With 100 kickers that is 0-49 and 51-99. A kicker may be added several times if it
        /// serves several traits.
        /// </summary>
        private static List<Kicker> GetKickerListWithEveryTrait(int paddingCount = 300)
        {

            List<Kicker> result = new List<Kicker>();

            var allKickers = GameManager.Instance.Data.Kickers.Values.ToList();
            
            Array traitIDs = Enum.GetValues(typeof(Enums.Training.TrainingEnums.KickerTraits));
            KickerTraitsList traitsList = GameDesignData.KickerAttributes.Config.TraitsList;

            foreach (TrainingEnums.KickerTraits id in traitIDs)
            {
                Kicker posKicker = allKickers.FirstOrDefault(x => x.HasTrait(id, true));
                Kicker negKicker = allKickers.FirstOrDefault(x => x.HasTrait(id, false));

                
                if (posKicker == null)
                {
                    Debug.LogError($"Could not find kicker with trait {id} (Good). Trait will be added to random kicker!");
                    var randomKicker = allKickers[Random.Range(0, (allKickers.Count / 2))];
                    randomKicker.AddTrait(KickerTraitObject.FromKickerTraitObject(traitsList.GetTrait(id), true));
                    result.Add(randomKicker);
                }
                else
                {
                    result.Add(posKicker);
                }

                if (negKicker == null)
                {
                    
                    Debug.LogError($"Could not find kicker with trait {id} (Bad). Trait will be added to random kicker!");
                    var randomKicker = allKickers[Random.Range((allKickers.Count / 2)+1, allKickers.Count)];
                    randomKicker.AddTrait(KickerTraitObject.FromKickerTraitObject(traitsList.GetTrait(id), false));
                    result.Add(randomKicker);
                }
                else
                {
                    result.Add(negKicker);
                }

            }



            // Kickers already chosen are excluded, and the rest are passed through Shuffle, with
            // up to paddingCount of them appended. With 20 chosen and 1000 kickers, 300 more are
            // added.
            var remainderKickers = new List<Kicker>(allKickers.Except(result)).Shuffle().ToList();
            remainderKickers = remainderKickers.Take(paddingCount).ToList();

            result.AddRange(remainderKickers);
            
            
            return result;

        }
        
        


    }
}
