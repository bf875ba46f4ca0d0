/*
 * Runs a large batch of simulated matches back to back to measure how the probability settings
 * spread goals, chances, fouls, cards and injuries, then switches to the debug UI state. Each
 * iteration resets the owner's caches and rolls per-minute counts. It splits those counts between
 * home and away by lineup strength and books each action into a timing slot, or into the overtime
 * lists for open-ended segments. It then marks some booked actions as goals or as card and injury
 * outcomes. The calculation steps pass data through shared instance fields, so their order inside
 * each Calculate method matters, and results accumulate into the canvas chosen by the testing
 * enum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static UnityEngine.Random;
using Enums;
using Random = UnityEngine.Random;
using TMPro;
using Enums.MatchEngine;

namespace StateMachines.MatchStates
{
    /// <summary>
    ///     MatchEngine State for testing purposes of any action calculation.
    /// </summary>
    public class ME_TestEverythingState : State<MatchEngineProcessor>
    {
        #region FIELDS

        #region SINGLETON

        /// <summary>
        /// Backing field for the singleton. The first constructed instance stores itself here, and
        /// Instance returns it.
        /// </summary>
        private static ME_TestEverythingState _instance;

        #endregion

        /// <summary>
        /// The processor handed in by EnterState. Every calculation reads configs, caches and
        /// action dictionaries through it, so it must be assigned before RunLoops starts.
        /// </summary>
        private MatchEngineProcessor _owner;

        #region GOALS AND CHANCE

        /// <summary>
        /// Keyed by home flag: true holds the home team's booked slots and false the away team's,
        /// each sorted by FilterAndSortTimingsForTeam. Both Calculate methods rebuild it.
        /// WhichHalfCheck and the regular-time availability checks read whichever version was built
        /// last.
        /// </summary>
        private Dictionary<bool, List<int>> _timeOfActionsByTeam = new Dictionary<bool, List<int>>();

        //SELECTED ACTIONS VARIABLES
        private List<List<int>> _shuffledActionsPerTeam = new List<List<int>>();

        /// <summary>
        /// Cursor table laid out as [team][half] into _shuffledActionsPerTeam. Half 0 starts at 0
        /// and half 1 starts at the team's first-half count, so second-half picks begin after the
        /// first-half block. Each regular-time goal or card advances the cursor of the half it
        /// landed in.
        /// </summary>
        private List<List<int>> _currentSetIndexForShuffledActions = new List<List<int>>();

        /// <summary>
        /// Same [team][half] layout as the shared cursors, but used only for injuries, so an injury
        /// and a card can land on the same foul. It is filled only when
        /// PrepareStartIndicesForShuffledActions runs for fouls.
        /// </summary>
        private List<List<int>> _currentSetIndexForShuffledInjuryActions = new List<List<int>>();
        /// <summary>
        /// Counters laid out as [team][half] for goals placed in regular time. InitializeLists
        /// rebuilds them as a 2x2 table of zeros for each goals calculation.
        /// </summary>
        private List<List<int>> _distributedGoalsPerTeam = new List<List<int>>();

        #endregion

        #region FOULS AND CARDS AND INJURIES

        /// <summary>
        /// Counters laid out as [team][half] for cards placed on regular-time fouls.
        /// InitializeLists rebuilds them as zeros for each foul calculation.
        /// </summary>
        private List<List<int>> _distributedCardsPerTeam = new List<List<int>>();

        #endregion

        #region TESTING VARIABLES

        /// <summary>
        /// Goal and chance totals for the current iteration. DetermineGoalsAndChancesCount zeroes
        /// and refills them. GetOvertimeGoalInfo can still raise the chance count later, when it
        /// creates an extra overtime chance.
        /// </summary>
        private int _numberOfGoals = 0;
        private int _numberOfChances = 0;
        /// <summary>
        /// Per-half chance counts for each side, written by reference in DetermineChanceVariables.
        /// They set the first-half block size for shuffling and for the cursor starts.
        /// </summary>
        private int _chancesFirstHalfAway = 0;
        private int _chancesSecondHalfAway = 0;
        private int _chancesFirstHalfHome = 0;
        private int _chancesSecondHalfHome = 0;
        /// <summary>
        /// Match totals for fouls and their outcomes. ResetFoulValues zeroes them and
        /// DetermineFoulsCardsAndInjuriesCounts refills them. GetOvertimeFoulInfo adds to the foul
        /// total when it creates a foul, and UpdateFoulUIValues adds all five totals onto the
        /// canvas.
        /// </summary>
        private int _totalFouls = 0;
        private int _totalYellowCards = 0;
        private int _totalYellowRedCards = 0;
        private int _totalRedCards = 0;
        private int _totalInjuries = 0;
        /// <summary>
        /// Per-half foul counts for each side, written by DetermineFoulVariables from the
        /// regular-time slot lists. They define the first-half block sizes that the foul cursors
        /// start from.
        /// </summary>
        private int _foulsFirstHalfHome = 0;
        private int _foulsSecondHalfHome = 0;
        private int _foulsFirstHalfAway = 0;
        private int _foulsSecondHalfAway = 0;

        //CACHES
        private int _homeStrength = 0;
        /// <summary>
        /// Lineup strengths cached by SetGoalsAndChancesCountPerTeam. UpdateGoalUIValues compares
        /// them when it classifies overtime chances by which side is stronger.
        /// </summary>
        private int _awayStrength = 0;
        /// <summary>
        /// Set to 0 when home is stronger, 1 when away is stronger and 2 when the strengths are
        /// equal. UpdateGoalUIValues casts it to StrongTeam and branches on it.
        /// </summary>
        private int _strongerClubID = 0;
        /// <summary>
        /// Shared scratch roll in the range 0 to 1. The distribute methods and the overtime info
        /// getters overwrite it, and DistributeGoals passes its current value on to
        /// DistributeGoalToPhases.
        /// </summary>
        private float _randomPercentage = 0;
        /// <summary>
        /// The slot index rolled for the current action inside SetTimingOfChances and
        /// SetTimingOfFouls, before the slot is marked as used.
        /// </summary>
        private int _randomActionSlot = 0;

        /// <summary>
        /// Scratch team index: 0 means home and 1 means away, matching the two entries of every
        /// per-team cache array.
        /// </summary>
        private int _teamIndex = 0;

        /// <summary>
        /// The segment most recently returned by ReturnRandomAvailableMatchSegment. A null here
        /// means no segment could be handed out for that action.
        /// </summary>
        private MatchSegment _segment;

        /// <summary>
        /// The half chosen most recently by the overtime info getters. It is also returned
        /// alongside a false flag, so in that case the third tuple item is whatever half an earlier
        /// call left.
        /// </summary>
        private MatchHalf _halfCacheForOvertime;

        //OVERTIME VARIABLES
        private GoalChanceRecord _chanceRecordCache;

        /// <summary>
        /// Scratch reference to the foul record being tallied in UpdateFoulUIValues, in both the
        /// regular-time loop and the overtime loop.
        /// </summary>
        private FoulRecord _foulRecordCache;
        /// <summary>
        /// Home team's share used to split goals and chances. A roll at or below this value goes to
        /// index 0: 0.66 when home is stronger, 0.33 when away is stronger, 0.5 when equal.
        /// </summary>
        private float _goalsAndChanceProbabilityCache = 0;

        #endregion

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Reachable only through Instance, because the constructor is private. It records the
        /// first object created as the singleton.
        /// </summary>
        private ME_TestEverythingState()
        {
            // A second construction leaves the registered instance untouched, so Instance keeps
            // returning the first object.
            if (_instance != null)
                return;
            _instance = this;
        }

        #endregion

        /// <summary>
        /// Creates the instance on first access. The returned value comes from _instance, which the
        /// constructor itself assigns; the getter does not keep the result of new.
        /// </summary>
        public static ME_TestEverythingState Instance
        {
            get
            {
                if (_instance == null)
                    new ME_TestEverythingState();
                return _instance;
            }
        }


        #region STATEMACHINE

        /// <summary>
        ///     Run Test Loop, Deactivate Ending Conditions, Print Results
        /// </summary>
        /// <param name="owner"></param>
        public override void EnterState(MatchEngineProcessor owner)
        {
            // The owner is stored before anything else runs, because every helper below reaches
            // configs, caches and dictionaries through _owner.
            _owner = owner;
            _owner.CanvasAccessor.InitiateUI();
            // All 100000 iterations run synchronously inside EnterState. The state switch below
            // happens only after the whole batch finishes, or never if an iteration throws.
            RunLoops(100000);
            // Ends the owner's calculation before the switch, so the debug UI state starts with
            // the batch already complete.
            _owner.StopCalculation();
            StateControl.Switch(_owner.stateMachine, ME_ShowDebugUI.Instance);
        }


        public override void ExitState(MatchEngineProcessor owner)
        {
            // Leaving this state stops the static live arrow visualization.
            LiveMatchArrowVisualization.StopLiveArrowVisualization();
        }

        /// <summary>
        /// Runs x independent simulated matches. Each iteration computes both goals and fouls, but
        /// adds only the category selected on the canvas to the UI counters, which keep growing
        /// across iterations.
        /// </summary>
        private void RunLoops(int x)
        {
            for (int i = 0; i < x; i++)
            {
                // Per-match owner caches and slot lists are reset first, so counts and occupied
                // slots from the previous iteration do not carry over.
                _owner.ResetCaches();
                _owner.ActionSlotOccupationModule.InitializeSlotOccupationLists();

                // Goals run before fouls. Both book into the same MatchActions and slot
                // occupation, so foul timings can only use slots the chances left free. The foul
                // pass then overwrites _timeOfActionsByTeam and _shuffledActionsPerTeam.
                CalculateGoalsAndChances();
                CalculateFoulsCardsAndInjuries();

                // The enum decides which canvas receives this iteration's tallies. Only Goals and
                // Fouls are handled.
                switch (_owner.CanvasAccessor.ActionCalculationToTest)
                {
                    case ProbabilityCanvasAccessor.TestingEnum.Goals:
                        UpdateGoalUIValues(_owner.CanvasAccessor.GoalsChancesCanvas);
                        break;
                    case ProbabilityCanvasAccessor.TestingEnum.Fouls:
                        UpdateFoulUIValues(_owner.CanvasAccessor.FoulsCardsAndInjuriesCanvas);
                        break;
                    default:
                        // Any other testing category throws and ends the whole batch inside
                        // EnterState.
                        throw new Exception("No Such Category");
                }
                
            }
        }

        #endregion

        #region ACTION CALCULATION METHODS

        #region GOALS

        /// <summary>
        ///     Manager Calculation Method for determine the number of goals and chances
        /// </summary>
        private void CalculateGoalsAndChances()
        {
            // Resets the goal counters, then runs a fixed pipeline: roll counts, split them per
            // team, book chance timings, sort and group the timings per team, count per half,
            // shuffle, and mark goals.
            InitializeLists(ProbabilityCanvasAccessor.TestingEnum.Goals);
            // Counts are rolled once per minute up to MatchEndingMinute.
            DetermineGoalsAndChancesCount(_owner.MatchEndingMinute);
            SetGoalsAndChancesCountPerTeam(_owner.LiveMatchDataHandler.Home, _owner.LiveMatchDataHandler.Away,
                _numberOfGoals, _numberOfChances);
            // Books one timing for each chance in GoalChancesCache, home entries first, then away.
            SetTimingOfChances(_owner.CacheContainer.GoalChancesCache);
            // Refreshes the owner's ordered view of all booked slots after the new chance records
            // are added.
            _owner.TimeOfAction = _owner.ActionSlotOccupationModule.SortByActionSlots(_owner.MatchActions);
            // Cleared before the two Adds, because Dictionary.Add throws on a key that already
            // exists.
            _timeOfActionsByTeam.Clear();
            _timeOfActionsByTeam.Add(false,
                _owner.ActionSlotOccupationModule.FilterAndSortTimingsForTeam(_owner.MatchActions, false));
            _timeOfActionsByTeam.Add(true,
                _owner.ActionSlotOccupationModule.FilterAndSortTimingsForTeam(_owner.MatchActions, true));
            // Per-half counts must exist before shuffling, since ShuffleActions and
            // PrepareStartIndicesForShuffledActions both use the first-half counts as block sizes.
            DetermineChanceVariables(_timeOfActionsByTeam);
            // The shuffled per-team lists are what DistributeGoalToPhases indexes with the
            // cursors. The away first-half count is passed before the home one.
            _shuffledActionsPerTeam = _owner.ActionSlotOccupationModule.ShuffleActions(_timeOfActionsByTeam,
                _chancesFirstHalfAway, _chancesFirstHalfHome);
            // Goals are marked last, once every chance exists and both the shuffled lists and the
            // half counts are ready.
            DistributeGoals(_owner.CacheContainer.GoalsCache);
        }

        /// <summary>
        ///     Manager Calculation Method for determine the number of fouls, cards and injuries
        /// </summary>
        private void CalculateFoulsCardsAndInjuries()
        {
            // Mirrors the goal pipeline for fouls. The outcome step at the end marks cards and
            // injuries on fouls that already exist instead of creating new actions.
            InitializeLists(ProbabilityCanvasAccessor.TestingEnum.Fouls);
            // ResetFoulValues runs inside this call, so the per-half card and injury caches are
            // zeroed before new fouls are booked.
            DetermineFoulsCardsAndInjuriesCounts(_owner.MatchEndingMinute);
            SetFoulsCardsAndInjuriesPerTeam(_owner.LiveMatchDataHandler.Home, _owner.LiveMatchDataHandler.Away,
                _totalFouls, _totalYellowCards, _totalYellowRedCards, _totalRedCards, _totalInjuries);
            // Books a timing for each foul in FoulsCache. Open-ended segments put their fouls into
            // OvertimeMatchActions instead of MatchActions.
            SetTimingOfFouls(_owner.CacheContainer.FoulsCache);
            _owner.TimeOfAction = _owner.ActionSlotOccupationModule.SortByActionSlots(_owner.MatchActions);
            _timeOfActionsByTeam.Clear();
            // Both team lists come from the regular-time filtered actions, so only regular-time
            // fouls enter the per-half counts and the shuffle.
            _timeOfActionsByTeam.Add(false,
                _owner.ActionSlotOccupationModule.FilterAndSortTimingsForTeam(
                    _owner.ActionSlotOccupationModule.FilterDictionaryRegulaTimeForActions(_owner.MatchActions, false), false));
            _timeOfActionsByTeam.Add(true,
                _owner.ActionSlotOccupationModule.FilterAndSortTimingsForTeam(
                    _owner.ActionSlotOccupationModule.FilterDictionaryRegulaTimeForActions(_owner.MatchActions, false), true));
            // Besides the per-half counts, this adds the regular-time fouls onto the per-half foul
            // caches that SetTimingOfFouls already raised for overtime fouls.
            DetermineFoulVariables(_timeOfActionsByTeam);
            _shuffledActionsPerTeam = _owner.ActionSlotOccupationModule.ShuffleActions(_timeOfActionsByTeam,
                _foulsFirstHalfAway, _foulsFirstHalfHome);
            // Outcomes are placed after the cursors exist. Injuries use their own cursors, and
            // cards share the regular cursors.
            DistributeCardsAndInjuriesToFouls(_owner.CacheContainer.YellowCardsCache,
                _owner.CacheContainer.YellowRedCardsCache, _owner.CacheContainer.RedCardsCache,
                _owner.CacheContainer.FoulInjuriesCache);
        }


        /// <summary>
        ///     Creates the number of chances and goals within a single match by probability
        /// </summary>
        /// <param name="matchminutes"></param>
        /// <returns></returns>
        private void DetermineGoalsAndChancesCount(int matchminutes)
        {
            // Zeroed first so that each call rolls a fresh match. Each minute gives one
            // independent chance roll and one goal roll, so with 90 minutes and
            // GoalChanceProbability 0.1 about nine chances are expected.
            _numberOfChances = 0;
            _numberOfGoals = 0;
            for (int i = 0; i < matchminutes; i++)
            {
                // Range(0f, 1f) is inclusive at both ends, and the test uses <=, so a probability
                // of 1 yields a chance every minute.
                _numberOfChances += UnityEngine.Random.Range(0f, 1f) <=
                                    _owner.MatchprobabilitiesAndValuesObject.GoalChanceProbability
                    ? 1
                    : 0;
                _numberOfGoals += UnityEngine.Random.Range(0f, 1f) <=
                                  _owner.MatchprobabilitiesAndValuesObject.GoalProbability
                    ? 1
                    : 0;
            }

            // A match that rolls no chances gets five, so the later steps always have some chance
            // records to work with.
            if (_numberOfChances == 0)
                _numberOfChances = 5;
            // Goals must sit on chances. When goals outnumber chances, the chance count becomes
            // goals plus 0 to 4, since the int Range excludes 5. For example, 4 goals and 2
            // chances give 4 to 8 chances.
            if (_numberOfChances < _numberOfGoals)
                _numberOfChances = _numberOfGoals + Random.Range(0, 5);
        }

        /// <summary>
        ///     Create the number of fouls and outcomes from those fouls per match
        /// </summary>
        /// <param name="minutes"></param>
        private void DetermineFoulsCardsAndInjuriesCounts(int minutes)
        {
            // Also zeroes the per-half card, yellow-red, red and injury caches in CacheContainer
            // that HalfTimeCacheSetting increments later.
            ResetFoulValues(); // manages the reset of all caches for additional time

          
            // The foul test uses a strict <, unlike the <= in the goal loop. Each minute adds at
            // most one foul.
            for (int i = 0; i < minutes; i++)
            {
                _totalFouls += UnityEngine.Random.Range(0f, 1f) <
                               _owner.MatchprobabilitiesAndValuesObject.FoulProbability
                    ? 1
                    : 0; // creates the overall number of fouls in a loop with probabilities for minutes
            }

            // Each outcome's chance per foul is its configured average divided by the foul total,
            // so the expected count stays near the average. For example, an average of 4 yellows
            // over 20 fouls gives 0.2 per foul. When no fouls were rolled, the loop body and its
            // division never run.
            for (int i = 0; i < _totalFouls; i++)
            {
                _totalYellowCards += UnityEngine.Random.Range(0f, 1f) <
                                     _owner.ProbabilityConfigs.KeyValuesConfig.KeyValueHolder.AverageYellowCards.Value /
                                     _totalFouls
                    ? 1
                    : 0; // generates yellowcards for fouls with probabilities
                _totalYellowRedCards += UnityEngine.Random.Range(0f, 1f) <
                                        _owner.ProbabilityConfigs.KeyValuesConfig.KeyValueHolder.AverageYellowRedCards
                                            .Value /
                                        _totalFouls
                    ? 1
                    : 0; // generates yellowred cards for fouls with probabilities
                _totalRedCards += UnityEngine.Random.Range(0f, 1f) <
                                  _owner.ProbabilityConfigs.KeyValuesConfig.KeyValueHolder.AverageRedCards.Value /
                                  _totalFouls
                    ? 1
                    : 0; // generates red cards for fouls with probabilities
                _totalInjuries += UnityEngine.Random.Range(0f, 1f) <
                                  _owner.ProbabilityConfigs.KeyValuesConfig.KeyValueHolder.AverageStandaloneInjuries
                                      .Value /
                                  _totalFouls
                    ? 1
                    : 0; // generates injured players for fouls with probabilities
            }

            // When yellow-reds outnumber yellows, the yellow count becomes twice the yellow-red
            // count. For example, 2 yellow-reds and 1 yellow give 4 yellows.
            if (_totalYellowRedCards > _totalYellowCards)
                _totalYellowCards = _totalYellowRedCards * 2; // prevents unchained yellowred cards
            // When the outcomes add up to more than the fouls, the whole outcome sum is added to
            // the fouls, not just the difference. For example, 5 fouls with 7 outcomes become 12.
            if (_totalFouls < _totalYellowCards + _totalYellowRedCards + _totalRedCards + _totalInjuries)
                _totalFouls += _totalYellowCards + _totalYellowRedCards + _totalRedCards +
                               _totalInjuries; // prevents that less fouls take place in a match as there are fouls with an action attached
        }

        /// <summary>
        ///     Sets the total number of goals and chances per team and handles the chance of goals and chances count for same values per team
        /// </summary>
        /// <param name="homeTeam"></param>
        /// <param name="awayTeam"></param>
        /// <param name="numberOfGoals"></param>
        /// <param name="numberOfChances"></param>
        private void SetGoalsAndChancesCountPerTeam(MatchClubCache homeTeam, MatchClubCache awayTeam,
            int numberOfGoals, int numberOfChances)
        {
            //DetermineStrongerTeam
            _homeStrength = homeTeam.GetCurrentLineUpStrength();
            // Strengths come from each side's current lineup and are cached in fields, which
            // UpdateGoalUIValues reads later.
            _awayStrength = awayTeam.GetCurrentLineUpStrength();
            // Every strength comparison lands in exactly one branch below, so this zero is always
            // replaced before use.
            _goalsAndChanceProbabilityCache = 0f;
            if (_homeStrength > _awayStrength)
            {
                // Home is stronger, so a roll at or below 0.66 assigns home, giving it roughly two
                // thirds of goals and chances.
                _goalsAndChanceProbabilityCache = 0.66f;
                _strongerClubID = 0;
            }
            else if (_homeStrength < _awayStrength)
            {
                // Away is stronger, so home keeps only rolls at or below 0.33.
                _goalsAndChanceProbabilityCache = 0.33f;
                _strongerClubID = 1;
            }
            else if (_homeStrength == _awayStrength)
            {
                _goalsAndChanceProbabilityCache = 0.5f;
                _strongerClubID = 2;
            }

            // Goals are split before chances, because DistributeChancesToTeams reads GoalsCache to
            // make sure each team gets at least as many chances as goals.
            DistributeGoalsToTeams(numberOfGoals, _goalsAndChanceProbabilityCache);
            DistributeChancesToTeams(numberOfChances, _goalsAndChanceProbabilityCache);
        }

        /// <summary>
        ///     Sets the total number of fouls, cards, and injuries per team and handles the chance of goals and chances count for same values per team
        /// </summary>
        /// <param name="homeTeam"></param>
        /// <param name="awayTeam"></param>
        /// <param name="numberOfFouls"></param>
        /// <param name="numberOfYellowCards"></param>
        /// <param name="numberOfYellowRedCards"></param>
        /// <param name="numberOfRedCards"></param>
        /// <param name="numberOfInjuries"></param>
        private void SetFoulsCardsAndInjuriesPerTeam(MatchClubCache homeTeam, MatchClubCache awayTeam,
            int numberOfFouls, int numberOfYellowCards, int numberOfYellowRedCards, int numberOfRedCards,
            int numberOfInjuries)
        {
            //DetermineStrongerTeam
            int _homeStrength = homeTeam.GetCurrentLineUpStrength();
            // These locals hide the fields of the same names, so the foul split does not change
            // the strengths cached for the goal UI.
            int _awayStrength = awayTeam.GetCurrentLineUpStrength();
            float _foulProbabilityCache = 0;
            if (_homeStrength > _awayStrength)
            {
                // Foul shares are the reverse of the goal shares: when home is stronger, home gets
                // about a third of the fouls and cards.
                _foulProbabilityCache = 0.33f;
            }
            else if (_homeStrength < _awayStrength)
            {
                _foulProbabilityCache = 0.66f;
            }
            else
            {
                _foulProbabilityCache = 0.5f;
            }

            //SetValues per team

            DistibuteFoulActionsByProbability(numberOfInjuries, 0.5f, FoulOutcome.Injury);
            // Injuries split evenly no matter the strength. The order matters: yellow-reds come
            // before yellows so the yellow top-up can see them, and plain fouls come last so
            // AreLessFoulsThanOutcomes sees every outcome.
            DistibuteFoulActionsByProbability(numberOfRedCards, _foulProbabilityCache, FoulOutcome.RedCard);
            DistibuteFoulActionsByProbability(numberOfYellowRedCards, _foulProbabilityCache, FoulOutcome.YellowRedCard);
            DistibuteFoulActionsByProbability(numberOfYellowCards, _foulProbabilityCache, FoulOutcome.YellowCard);
            DistibuteFoulActionsByProbability(numberOfFouls, _foulProbabilityCache, FoulOutcome.Default);
        }

        /// <summary>
        ///     Finalize the Distribution of the goal values to their respective teams according to probability
        /// </summary>
        /// <param name="goals"></param>
        /// <param name="teamStrengthProbability"></param>
        private void DistributeGoalsToTeams(int goals, float teamStrengthProbability)
        {
            // One independent roll per goal. The owner's GoalsCache accumulates by team index, so
            // it must start at zero for each match.
            for (int i = 0; i < goals; i++)
            {
                _randomPercentage = UnityEngine.Random.Range(0f, 1f);
                // A roll of 0.5 with a share of 0.66 gives index 0 (home). The same roll with a
                // share of 0.33 gives index 1 (away).
                _teamIndex = _randomPercentage <= teamStrengthProbability ? 0 : 1;
                _owner.CacheContainer.GoalsCache[_teamIndex]++;
            }
        }

        /// <summary>
        ///     Finalize the Distribution of the chances values to their respective teams according to probability
        /// </summary>
        /// <param name="Chances"></param>
        /// <param name="teamStrengthProbability"></param>
        private void DistributeChancesToTeams(int Chances, float teamStrengthProbability)
        {
            for (int i = 0; i < Chances; i++)
            {
                _randomPercentage = UnityEngine.Random.Range(0f, 1f);
                // Chances first make up for shortfalls: home takes chances while its chances are
                // fewer than its goals, then away does, and only after that is the roll used. With
                // goals 3 to 1 and 5 chances, three go to home, one to away and one is random.
                _teamIndex = _owner.CacheContainer.GoalChancesCache[0] < _owner.CacheContainer.GoalsCache[0]
                    ? 0
                    : _owner.CacheContainer.GoalChancesCache[1] < _owner.CacheContainer.GoalsCache[1]
                        ? 1
                        : _randomPercentage <= teamStrengthProbability
                            ? 0
                            : 1;
                _owner.CacheContainer.GoalChancesCache[_teamIndex]++;
            }
        }

        /// <summary>
        ///     Finalize the Distribution of the fouls and card values to their respective teams according to probability
        /// </summary>
        /// <param name="numberActions"></param>
        /// <param name="teamStrengthProbability"></param>
        /// <param name="outcome"></param>
        /// <exception cref="Exception"></exception>
        private void DistibuteFoulActionsByProbability(int numberActions, float teamStrengthProbability,
            FoulOutcome outcome)
        {
            // The team is rolled for every action, but the yellow and plain-foul branches can
            // override it to fill a shortfall first.
            for (int i = 0; i < numberActions; i++)
            {
                _randomPercentage = UnityEngine.Random.Range(0f, 1f);
                _teamIndex = _randomPercentage <= teamStrengthProbability ? 0 : 1;

                switch (outcome)
                {
                    case FoulOutcome.YellowCard:
                        // A team with fewer yellows than yellow-reds receives the yellow first,
                        // home before away. This keeps every yellow-red paired with a yellow where
                        // the count allows.
                        if (AreLessYellowThanYellowRed(_owner.CacheContainer, 0))
                        {
                            _owner.CacheContainer.YellowCardsCache[0]++;
                        }
                        else if (AreLessYellowThanYellowRed(_owner.CacheContainer, 1))
                        {
                            _owner.CacheContainer.YellowCardsCache[1]++;
                        }
                        else
                        {
                            // Once neither team has a shortfall, the yellow goes to the team
                            // picked by the roll.
                            _owner.CacheContainer.YellowCardsCache[_teamIndex]++;
                        }

                        break;
                    case FoulOutcome.YellowRedCard:
                        _owner.CacheContainer.YellowRedCardsCache[_teamIndex]++;
                        break;
                    case FoulOutcome.RedCard:
                        _owner.CacheContainer.RedCardsCache[_teamIndex]++;
                        break;
                    case FoulOutcome.Injury:
                        _owner.CacheContainer.FoulInjuriesCache[_teamIndex]++;
                        break;
                    case FoulOutcome.Default:
                        // Plain fouls first lift a team whose foul count is below its outcome
                        // count, home before away, so each team has a foul for each of its
                        // outcomes.
                        if (AreLessFoulsThanOutcomes(_owner.CacheContainer, 0))
                        {
                            _owner.CacheContainer.FoulsCache[0]++;
                        }
                        else if (AreLessFoulsThanOutcomes(_owner.CacheContainer, 1))
                        {
                            _owner.CacheContainer.FoulsCache[1]++;
                        }
                        else
                        {
                            _owner.CacheContainer.FoulsCache[_teamIndex]++;
                        }

                        break;
                    default:
                        // Only the five FoulOutcome values handled above are accepted; any other
                        // value throws.
                        throw new Exception($"Outcome {outcome} is not existing.");
                }
            }
        }


        /// <summary>
        ///     Verifies for each clubs that less Yellow Cards than Real Red Cards are available
        /// </summary>
        /// <param name="container"></param>
        /// <param name="teamIndex"></param>
        /// <returns></returns>
        private bool AreLessYellowThanYellowRed(ME_CacheContainer container, int teamIndex)
        {
            // True only when the yellows are strictly fewer than the yellow-reds for that team
            // index. Equal counts return false.
            if (container.YellowCardsCache[teamIndex] <
                container.YellowRedCardsCache[teamIndex])
                return true;
            return false;
        }

        /// <summary>
        ///     Verifies for each club if there are less fouls than there are outcomes derived
        /// </summary>
        /// <param name="container"></param>
        /// <param name="teamIndex"></param>
        /// <returns></returns>
        private bool AreLessFoulsThanOutcomes(ME_CacheContainer container, int teamIndex)
        {
            // Compares the team's fouls with the sum of its yellows, yellow-reds, reds and
            // injuries. Equal counts return false.
            if (container.FoulsCache[teamIndex] <
                container.YellowCardsCache[teamIndex] + container.YellowRedCardsCache[teamIndex] +
                container.RedCardsCache[teamIndex] + container.FoulInjuriesCache[teamIndex])
                return true;
            return false;
        }

        #endregion

        #region TIMING MANAGER METHODS

        #region SETTING INITIAL TIMINGS

        /// <summary>
        ///     Distributes the timing of goals and chances to certain action slots
        /// </summary>
        /// <param name="chances"></param>
        private void SetTimingOfChances(int[] chances)
        {
            // Logs the call through the project's LOG helper in red before booking.
            LOG.PrintSingle("SetTimingOfChances()", LOG.COLOR.red, "#LOG ");
            // The outer index is the team index, 0 for home and 1 for away. It decides which club
            // the created record belongs to.
            for (int i = 0; i < chances.Length; i++)
            {
                // Each chance asks for a random available segment. When none is returned, that
                // chance is not booked at all.
                for (int j = 0; j < chances[i]; j++)
                {
                    //TRIES TO GRAB A SEGMENT
                    _segment = _owner.ProbabilityConfigs.MatchSectionsConfig.ReturnRandomAvailableMatchSegment(_owner);

                    //CHECKS IF ANY SEGMENT COULD BE GRABBED
                    if (_segment != null)
                    {
                        //CHECKS IF ITS AN INDEFINITE SEGMENT
                        if (_segment.EndTimeValue == -1)
                        {
                            //CREATE POSSIBILITY AND ADD
                            _owner.OvertimeMatchActions[_segment.Half].Add(new GoalChanceRecord(null, false,
                                _segment.Half == MatchHalf.FirstHalf ? 181 : 361, i == 0
                                    ? _owner.LiveMatchDataHandler.Home
                                    : _owner.LiveMatchDataHandler.Away));
                        }
                        else
                        {
                            //HANDLES AS DEFINITE SEGMENT
                            _owner.ActionSlotOccupationModule.CreateToBookActionTimeSlot(_segment.StartTimeValue,
                                _segment.EndTimeValue);
                            // CreateToBookActionTimeSlot fills ToBookActionSegmentSlots for this
                            // segment's start and end, and the rolled slot is drawn from that
                            // list.
                            _randomActionSlot =
                                _owner.ActionSlotOccupationModule.RollRandomActionSlot(_owner.ActionSlotOccupationModule
                                    .ToBookActionSegmentSlots);
                            // The slot is marked as used before the fullness check, so a segment
                            // whose last slot was just taken is detected straight away.
                            _owner.ActionSlotOccupationModule.DefineMinuteAsUsed(_randomActionSlot);
                            if (_owner.ActionSlotOccupationModule.IsSegmentNowFull(_segment.StartTimeValue,
                                    _segment.EndTimeValue))
                                _owner.ActionSlotOccupationModule.OccupiedSegments.Add(_segment);
                            // A regular-time chance is keyed by its slot in MatchActions. A slot
                            // already present there throws inside AddNewGoalChance.
                            AddNewGoalChance(i, _owner.MatchActions, _randomActionSlot);
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Distributes the timing of fouls, cards and injuries to action slots
        /// </summary>
        /// <param name="fouls"></param>
        private void SetTimingOfFouls(int[] fouls)
        {
            // Same booking flow as for chances, with the outer index again 0 for home and 1 for
            // away.
            for (int i = 0; i < fouls.Length; i++)
            {
                for (int j = 0; j < fouls[i]; j++)
                {
                    //TRIES TO GRAB A SEGMENT
                    _segment = _owner.ProbabilityConfigs.MatchSectionsConfig.ReturnRandomAvailableMatchSegment(_owner);

                    //CHECKS IF ANY SEGMENT COULD BE GRABBED
                    if (_segment != null)
                    {
                        //CHECKS IF ITS AN INDEFINITE SEGMENT
                        if (_segment.EndTimeValue == -1)
                        {
                            // Overtime fouls go into the per-half foul caches right here.
                            // Regular-time fouls are counted later by DetermineFoulVariables,
                            // which adds onto these values.
                            if (i == 0)
                                _owner.CacheContainer.FoulsPerHalfHome[_segment.Half == MatchHalf.FirstHalf ? 0 : 1]++;
                            else
                                _owner.CacheContainer.FoulsPerHalfAway[_segment.Half == MatchHalf.FirstHalf ? 0 : 1]++;
                            // Overtime fouls start with all four outcome flags false, and the half
                            // is stored on the record as well as used as the list key.
                            _owner.OvertimeMatchActions[_segment.Half].Add(new FoulRecord(
                                _segment.Half == MatchHalf.FirstHalf ? 181 : 361, _segment.Half, i == 0
                                    ? _owner.LiveMatchDataHandler.Home
                                    : _owner.LiveMatchDataHandler.Away, false, false, false, false));
                        }
                        else
                        {
                            //HANDLES AS DEFINITE SEGMENT
                            _owner.ActionSlotOccupationModule.CreateToBookActionTimeSlot(_segment.StartTimeValue,
                                _segment.EndTimeValue);
                            // Slot rolling, marking and fullness handling match
                            // SetTimingOfChances, so fouls and chances share one occupation state.
                            _randomActionSlot =
                                _owner.ActionSlotOccupationModule.RollRandomActionSlot(_owner.ActionSlotOccupationModule
                                    .ToBookActionSegmentSlots);
                            _owner.ActionSlotOccupationModule.DefineMinuteAsUsed(_randomActionSlot);
                            if (_owner.ActionSlotOccupationModule.IsSegmentNowFull(_segment.StartTimeValue,
                                    _segment.EndTimeValue))
                                _owner.ActionSlotOccupationModule.OccupiedSegments.Add(_segment);
                            // A booked foul becomes a FoulRecord at that slot in MatchActions.
                            AddNewFoulToDictionary(i, _owner.MatchActions, _randomActionSlot);
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Takes the priorly distributed goal and chance times and turns them into the possibilities to add
        /// </summary>
        /// <param name="team"></param>
        /// <param name="actions"></param>
        /// <param name="actionSlot"></param>
        /// <exception cref="Exception"></exception>
        private void AddNewGoalChance(int team, Dictionary<int, ME_Action> actions, int actionSlot)
        {
            // Only a free slot gets a record. A taken slot throws with diagnostics, where the
            // minute is the slot divided by SlotsPerMinute; slot 90 with 2 slots per minute
            // reports minute 45.
            if (!actions.ContainsKey(actionSlot))
            {
                if (team == 0)
                {
                    actions.Add(actionSlot,
                        new GoalChanceRecord(null, false, actionSlot, _owner.LiveMatchDataHandler.Home));
                }
                else
                {
                    actions.Add(actionSlot,
                        new GoalChanceRecord(null, false, actionSlot, _owner.LiveMatchDataHandler.Away));
                }
            }
            else
            {
                throw new Exception("ActionSlot allready in use. Error relevant Data:"
                                    + Environment.NewLine
                                    + "ActionSlot: "
                                    + actionSlot
                                    + " = Minute: "
                                    + actionSlot / _owner.SlotsPerMinute
                                    + Environment.NewLine
                                    + "DictCount: "
                                    + _owner.MatchActions.Count
                                    + " | CurrentMinute: "
                                    + _owner.CurrentMinute);
            }
        }

        /// <summary>
        ///     Takes the priorly distributed foul times and turns them into the possibilities to add
        /// </summary>
        /// <param name="team"></param>
        /// <param name="actions"></param>
        /// <param name="actionSlot"></param>
        private void AddNewFoulToDictionary(int team, Dictionary<int, ME_Action> actions, int actionSlot)
        {
            // The half comes from slot thresholds. With halftime 45, end 90, extra time 30 and 2
            // slots per minute: slots up to 90 are FirstHalf, up to 180 SecondHalf, up to 210
            // ExtraTimeFirstHalf, and later slots ExtraTimeSecondHalf.
            MatchHalf whichHalfCache = actionSlot <= _owner.MatchHalfTimeMinute * _owner.SlotsPerMinute
                ? MatchHalf.FirstHalf
                : actionSlot <= _owner.MatchEndingMinute * _owner.SlotsPerMinute
                    ? MatchHalf.SecondHalf
                    : actionSlot <= (_owner.MatchEndingMinute + _owner.ExtraTimeDuration / 2) * _owner.SlotsPerMinute
                        ? MatchHalf.ExtraTimeFirstHalf
                        : MatchHalf.ExtraTimeSecondHalf;
            // Unlike AddNewGoalChance there is no ContainsKey check here, so Dictionary.Add throws
            // ArgumentException on a slot that is already keyed.
            if (team == 0)
            {
                actions.Add(actionSlot,
                    new FoulRecord(actionSlot, whichHalfCache, _owner.LiveMatchDataHandler.Home, false, false, false,
                        false));
            }
            else
            {
                actions.Add(actionSlot,
                    new FoulRecord(actionSlot, whichHalfCache, _owner.LiveMatchDataHandler.Away, false, false, false,
                        false));
            }
        }

        #endregion

        #region VARIABLE CALCULATORS

        /// <summary>
        ///     Determine how many chances per half each team has
        /// </summary>
        /// <param name="chancesByTeam"></param>
        private void DetermineChanceVariables(Dictionary<bool, List<int>> chancesByTeam)
        {
            // The true key holds the home list, so the home per-half fields are filled from it and
            // the away fields from the false key.
            DetermineActionsPerHalftimeByTeam(chancesByTeam[true], ref _chancesFirstHalfHome, ref _chancesSecondHalfHome);
            DetermineActionsPerHalftimeByTeam(chancesByTeam[false], ref _chancesFirstHalfAway, ref _chancesSecondHalfAway);
        }

        /// <summary>
        ///     Determine how many fouls per half each team has
        /// </summary>
        /// <param name="foulsByTeam"></param>
        private void DetermineFoulVariables(Dictionary<bool, List<int>> foulsByTeam)
        {
            DetermineActionsPerHalftimeByTeam(foulsByTeam[true], ref _foulsFirstHalfHome, ref _foulsSecondHalfHome);
            DetermineActionsPerHalftimeByTeam(foulsByTeam[false], ref _foulsFirstHalfAway, ref _foulsSecondHalfAway);
            // These use +=, so overtime fouls already counted in SetTimingOfFouls stay in the
            // per-half totals.
            _owner.CacheContainer.FoulsPerHalfHome[0] += _foulsFirstHalfHome;
            _owner.CacheContainer.FoulsPerHalfHome[1] += _foulsSecondHalfHome;
            _owner.CacheContainer.FoulsPerHalfAway[0] += _foulsFirstHalfAway;
            _owner.CacheContainer.FoulsPerHalfAway[1] += _foulsSecondHalfAway;
        }

        #endregion

        #region DIVIDER SEGMENT METHODS

        /// <summary>
        ///     Determine the priorly given goals to certain phases, based on the distribution and choosing a random team
        /// </summary>
        /// <param name="goals"></param>
        private void DistributeGoals(int[] goals)
        {
            // Sets the cursors for goals before any goal is placed; the second-half cursors start
            // at each team's first-half chance count.
            PrepareStartIndicesForShuffledActions(true);
            for (int i = 0; i < goals.Length; i++)
            {
                // The roll passed in is whatever _randomPercentage held before the call.
                // GetOvertimeGoalInfo rewrites the field only after the argument has been read.
                for (int j = 0; j < goals[i]; j++)
                {
                    // i is the team index, 0 for home and 1 for away.
                    DistributeGoalToPhases(_randomPercentage, i);
                }
            }
        }

        /// <summary>
        ///     Determine the priorly given cards to certain phases, based on the distribution and choosing a random team
        /// </summary>
        /// <param name="yellowCards"></param>
        /// <param name="yellowRedCards"></param>
        /// <param name="redCards"></param>
        /// <param name="injuries"></param>
        private void DistributeCardsAndInjuriesToFouls(int[] yellowCards, int[] yellowRedCards, int[] redCards,
            int[] injuries)
        {
            // Injury cursors are set up only for fouls. Injuries go first on their own cursors,
            // and the three card types then share the regular cursors, so each card takes a
            // different foul within its half.
            PrepareStartIndicesForShuffledActions(false);
            IterateThroughFoulOutcomes(injuries, FoulOutcome.Injury);
            IterateThroughFoulOutcomes(yellowCards, FoulOutcome.YellowCard);
            IterateThroughFoulOutcomes(yellowRedCards, FoulOutcome.YellowRedCard);
            IterateThroughFoulOutcomes(redCards, FoulOutcome.RedCard);
        }

        /// <summary>
        ///     This Method Iterates through the priorly created action times and distributes active actions
        /// </summary>
        /// <param name="foulOutcomes"></param>
        /// <param name="foulOutcome"></param>
        private void IterateThroughFoulOutcomes(int[] foulOutcomes, FoulOutcome foulOutcome)
        {
            // The outer index is the team index for both the injury path and the card path.
            for (int i = 0; i < foulOutcomes.Length; i++)
            {
                for (int j = 0; j < foulOutcomes[i]; j++)
                {
                    // Injuries and cards take different routes because they use different cursors
                    // and different availability checks.
                    if (foulOutcome == FoulOutcome.Injury)
                    {
                        DistributeInjuryToFoul(i);
                    }
                    else
                    {
                        DistributeCardsToFoul(i, foulOutcome);
                    }
                }
            }
        }

        #endregion

        #region CHECK METHODS

        /// <summary>
        /// True when any of the team's booked slots holds a GoalChanceRecord that is not yet a
        /// goal. An empty slot list returns false straight away.
        /// </summary>
        private bool IsARegulartimeChanceAvailable(Dictionary<bool, List<int>> timeOfActionsByTeam, bool team)
        {
            if (timeOfActionsByTeam[team].Count > 0)
            {
                foreach (int actionID in timeOfActionsByTeam[team])
                {
                    if (_owner.MatchActions[actionID] is GoalChanceRecord)
                    {
                        _chanceRecordCache = _owner.MatchActions[actionID] as GoalChanceRecord;
                        if (!_chanceRecordCache.ResultIsGoal)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }

            return false;
        }


        /// <summary>
        ///     Verifies if a goal is available for the team
        /// </summary>
        /// <param name="chances"></param>
        /// <param name="team"></param>
        /// <returns></returns>
        private bool IsAnOvertimeChanceAvailable(List<ME_Action> chances, bool team)
        {
            // The foreach casts every element to GoalChanceRecord, so the half list must contain
            // only chance records here; any other element type throws InvalidCastException.
            foreach (GoalChanceRecord action in chances)
            {
                if (team == action.Team.IsHomeTeam && !action.ResultIsGoal)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        ///     Verifies if a foul for the outcome and team is available
        /// </summary>
        /// <param name="actions"></param>
        /// <param name="team"></param>
        /// <param name="foulOutcome"></param>
        /// <returns></returns>
        private bool IsOvertimeFoulAvailableForTeam(List<ME_Action> actions, bool team, FoulOutcome foulOutcome)
        {
            // Non-foul entries are skipped. An injury is available on any of the team's fouls not
            // yet marked injured; a card of any type is available on any foul without a card
            // consequence.
            foreach (var action in actions)
            {
                if (action is FoulRecord)
                {
                    if (team == action.Team.IsHomeTeam)
                    {
                        // For injuries only the injury flag counts, so a foul that already has a
                        // card can still take an injury.
                        if (foulOutcome == FoulOutcome.Injury && !(action as FoulRecord).ResultIsInjury)
                        {
                            return true;
                        }

                        if (foulOutcome == FoulOutcome.YellowCard || foulOutcome == FoulOutcome.YellowRedCard ||
                            foulOutcome == FoulOutcome.RedCard)
                        {
                            if (!(action as FoulRecord).HasCardConsequence)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors the overtime check for the team's regular-time slots. Each slot is converted
        /// with as FoulRecord, so every listed slot must hold a foul.
        /// </summary>
        private bool IsRegularTimeFoulAvailable(Dictionary<bool, List<int>> timeOfActionsByTeam, bool team,
            FoulOutcome foulOutcome)
        {
            if (timeOfActionsByTeam[team].Count > 0)
            {
                foreach (int actionID in timeOfActionsByTeam[team])
                {
                    if (foulOutcome == FoulOutcome.Injury && !(_owner.MatchActions[actionID] as FoulRecord).ResultIsInjury)
                    {
                        return true;
                    }

                    if (foulOutcome == FoulOutcome.YellowCard || foulOutcome == FoulOutcome.YellowRedCard ||
                        foulOutcome == FoulOutcome.RedCard)
                    {
                        if (!(_owner.MatchActions[actionID] as FoulRecord).HasCardConsequence)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }

            return false;
        }
        #endregion

        #region OUTCOME DISTRIBUTION METHODS

        /// <summary>
        ///     This method distributes chances and goals for overtimes and regular times to the present and possible action slots per team
        /// </summary>
        /// <param name="randomPercentage"></param>
        /// <param name="teamIndex"></param>
        private void DistributeGoalToPhases(float randomPercentage, int teamIndex)
        {
            // Item1 says whether an overtime half takes this goal. Item3 names that half, and
            // Item2 is the roll used otherwise.
            ValueTuple<bool, float, MatchHalf> overtimeInfo = GetOvertimeGoalInfo(teamIndex);
            int index;
            if (overtimeInfo.Item1)
            {
                // Picks a random chance of this team in that half that is not yet a goal.
                List<int> openIndices = GetOvertimeChanceIndices(overtimeInfo.Item3, teamIndex);
                // The int Range excludes its upper bound, so any open index can be drawn.
                // GetOvertimeChanceIndices throws when the list would be empty.
                index = UnityEngine.Random.Range(0, openIndices.Count);

                (_owner.OvertimeMatchActions[overtimeInfo.Item3][openIndices[index]] as
                        GoalChanceRecord)
                    .ResultIsGoal = true;
            }
            else
            {
                // Picks the half from the roll, forcing the other half when the chosen half's
                // cursor has run out.
                int halfIndex = WhichHalfCheck(randomPercentage, teamIndex, _chancesFirstHalfHome, _chancesFirstHalfAway, false);

                // Reads the team's shuffled slot at the chosen half's cursor and marks its chance
                // as a goal.
                _chanceRecordCache =
                    _owner.MatchActions[_shuffledActionsPerTeam[teamIndex][_currentSetIndexForShuffledActions[teamIndex][halfIndex]]] as
                        GoalChanceRecord;

                _chanceRecordCache.ResultIsGoal = true;
                // The per-half goal counter and the cursor both advance, so the next goal in that
                // half takes the next shuffled chance.
                _distributedGoalsPerTeam[teamIndex][halfIndex]++;
                _currentSetIndexForShuffledActions[teamIndex][halfIndex]++;
            }
        }

        /// <summary>
        ///     This method distributes injuries to the present and possible action slots per team
        /// </summary>
        /// <param name="teamIndex"></param>
        private void DistributeInjuryToFoul(int teamIndex)
        {
            // Injuries pass FoulOutcome.Injury, so overtime availability looks only at fouls not
            // yet injured.
            ValueTuple<bool, float, MatchHalf> overtimeInfo = GetOvertimeFoulInfo(teamIndex, FoulOutcome.Injury);
            int index;
            if (overtimeInfo.Item1)
            {
                // The count comes from GetOvertimeFoulIndices, which throws when no foul of this
                // team in that half can take an injury.
                List<int> freeIndices = GetOvertimeFoulIndices(overtimeInfo.Item3, FoulOutcome.Injury, teamIndex);
                index = UnityEngine.Random.Range(0, freeIndices.Count);
                UpdateFoulRecord(
                    (_owner.OvertimeMatchActions[overtimeInfo.Item3][freeIndices[index]]
                        as FoulRecord)!, FoulOutcome.Injury);
                // Overtime uses MatchHalf.FirstHalf and SecondHalf as list keys, so the per-half
                // cache index is 0 for FirstHalf and 1 for the other half.
                HalfTimeCacheSetting(FoulOutcome.Injury, overtimeInfo.Item3 == MatchHalf.FirstHalf ? 0 : 1, teamIndex);
            }
            else
            {
                // Item2 holds the roll drawn inside GetOvertimeFoulInfo when the regular-time path
                // is taken.
                int halfIndex = WhichHalfCheck(overtimeInfo.Item2, teamIndex, _foulsFirstHalfHome, _foulsFirstHalfAway, true);
                UpdateFoulRecord(
                    _owner.MatchActions[
                            _shuffledActionsPerTeam[teamIndex][_currentSetIndexForShuffledInjuryActions[teamIndex][halfIndex]]]
                        as FoulRecord, FoulOutcome.Injury);

                // Only the injury cursor moves, leaving the card cursors free to reuse the same
                // fouls.
                _currentSetIndexForShuffledInjuryActions[teamIndex][halfIndex]++;
                HalfTimeCacheSetting(FoulOutcome.Injury, halfIndex, teamIndex);
            }
        }

        /// <summary>
        ///     This method distributes a foulOutcome to the present and possible action slots per team
        /// </summary>
        /// <param name="teamIndex"></param>
        /// <param name="foulOutcome"></param>
        private void DistributeCardsToFoul(int teamIndex, FoulOutcome foulOutcome)
        {
            // Cards take the same overtime or regular choice as injuries, but regular-time picks
            // move the shared card cursor.
            ValueTuple<bool, float, MatchHalf> overtimeInfo = GetOvertimeFoulInfo(teamIndex, foulOutcome);
            int index;
            if (overtimeInfo.Item1)
            {
                List<int> freeIndices = GetOvertimeFoulIndices(overtimeInfo.Item3, foulOutcome, teamIndex);
                index = UnityEngine.Random.Range(0, freeIndices.Count);
                UpdateFoulRecord(
                    (_owner.OvertimeMatchActions[overtimeInfo.Item3][freeIndices[index]] as FoulRecord)!,
                    foulOutcome);
                // Records the card in the per-half card cache for that team and half.
                HalfTimeCacheSetting(foulOutcome, overtimeInfo.Item3 == MatchHalf.FirstHalf ? 0 : 1, teamIndex);
            }
            else
            {
                int halfIndex = WhichHalfCheck(overtimeInfo.Item2, teamIndex, _foulsFirstHalfHome, _foulsFirstHalfAway, false);

                UpdateFoulRecord((_owner.MatchActions[
                        _shuffledActionsPerTeam[teamIndex][_currentSetIndexForShuffledActions[teamIndex][halfIndex]]]
                    as FoulRecord)!, foulOutcome);
                // Counts the placed card per team and half, then advances the shared cursor so the
                // next card in that half takes a different foul.
                _distributedCardsPerTeam[teamIndex][halfIndex]++;
                _currentSetIndexForShuffledActions[teamIndex][halfIndex]++;
                HalfTimeCacheSetting(foulOutcome, halfIndex, teamIndex);
            }
        }

        #endregion

        #region INDICES COLLECTORS

        /// <summary>
        ///     Returns the indices of the team's overtime chances that are not yet goals
        /// </summary>
        /// <param name="whichMatchHalf"></param>
        /// <param name="teamIndex"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private List<int> GetOvertimeChanceIndices(MatchHalf whichMatchHalf, int teamIndex)
        {
            // Collects the positions in the half's list of chance records that belong to the team
            // and are not yet goals.
            List<int> possibilities = new List<int>();

            for (int i = 0; i < _owner.OvertimeMatchActions[whichMatchHalf].Count; i++)
            {
                // The pattern match skips non-chance entries, and teamIndex 0 matches home
                // records.
                if (_owner.OvertimeMatchActions[whichMatchHalf][i] is GoalChanceRecord record && record.Team.IsHomeTeam == (teamIndex == 0) && !record.ResultIsGoal)
                {
                    possibilities.Add(i);
                }
            }

            // An empty result throws instead of returning, so callers can index into the list
            // without a count check.
            if (possibilities.Count == 0)
            {
                throw new Exception("ChanceIndices Count in Overtime is 0 " + whichMatchHalf);
            }

            return possibilities;
        }

        /// <summary>
        ///     Returns all indices for overtime fouls
        /// </summary>
        /// <param name="whichMatchHalf"></param>
        /// <param name="foulOutcome"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private List<int> GetOvertimeFoulIndices(MatchHalf whichMatchHalf, FoulOutcome foulOutcome, int teamIndex)
        {
            // Gathers the positions of the team's overtime fouls that can still take this outcome,
            // where each card type excludes only fouls already carrying that same card.
            List<int> possibilities = new List<int>();

            for (int i = 0; i < _owner.OvertimeMatchActions[whichMatchHalf].Count; i++)
            {
                if (_owner.OvertimeMatchActions[whichMatchHalf][i] is FoulRecord && _owner.OvertimeMatchActions[whichMatchHalf][i].Team.IsHomeTeam == (teamIndex == 0))
                {
                    FoulRecord foulRecordCache = (_owner.OvertimeMatchActions[whichMatchHalf][i] as FoulRecord);

                    // Inside the switch, continue jumps to the next list element and break only
                    // leaves the switch after adding the index.
                    switch (foulOutcome)
                    {
                        case FoulOutcome.YellowCard:
                            // A foul that already has a yellow can still be chosen for a
                            // yellow-red or a red in the cases below.
                            if (foulRecordCache.ResultIsYellowCard)
                            {
                                continue;
                            }
                            else
                            {
                                possibilities.Add(i);
                                break;
                            }

                        case FoulOutcome.YellowRedCard:
                            if (foulRecordCache.ResultIsYellowRedCard)
                            {
                                continue;
                            }
                            else
                            {
                                possibilities.Add(i);
                                break;
                            }

                        case FoulOutcome.RedCard:
                            if (foulRecordCache.ResultIsRedCard)
                            {
                                continue;
                            }
                            else
                            {
                                possibilities.Add(i);
                                break;
                            }

                        case FoulOutcome.Injury:
                            // Injuries exclude only fouls that are already injured.
                            if (!foulRecordCache.ResultIsInjury)
                            {
                                possibilities.Add(i);
                            }
                            else
                            {
                                continue;
                            }

                            break;
                        default:
                            // The Default outcome adds no index, so asking with it always ends in
                            // the throw below.
                            continue;
                    }
                }
            }

            // No candidate foul for this team and outcome throws, with the half's list size in the
            // message.
            if (possibilities.Count == 0)
            {
                throw new Exception("FoulIndices Count for " + foulOutcome + " in Overtime is 0 " +
                                    _owner.OvertimeMatchActions[whichMatchHalf].Count + " " + whichMatchHalf);
            }

            return possibilities;
        }

        #endregion

        #region FOUL PROBABILITIES AND OUTCOMES

        /// <summary>
        ///     Updates the foul records statuses to take reality as close as possible into account
        /// </summary>
        /// <param name="record"></param>
        /// <param name="foulOutcome"></param>
        private void UpdateFoulRecord(FoulRecord record, FoulOutcome foulOutcome)
        {
            // Sets exactly one flag per call. Flags set earlier on the same record stay as they
            // are, so a foul can carry several outcomes.
            switch (foulOutcome)
            {
                case FoulOutcome.YellowCard:
                    record.ResultIsYellowCard = true;
                    return;
                case FoulOutcome.YellowRedCard:
                    record.ResultIsYellowRedCard = true;
                    return;
                case FoulOutcome.RedCard:
                    record.ResultIsRedCard = true;
                    return;
                case FoulOutcome.Injury:
                    record.ResultIsInjury = true;
                    return;
                default:
                    // FoulOutcome.Default and any other value throw, since they have no flag to
                    // set.
                    throw new Exception("Wrong card type of " + foulOutcome + " has been passed.");
            }
        }

        #endregion

        #region MISCELLANEOUS METHODS

        /// <summary>
        ///     Resets the actions and their counters for new calculations
        /// </summary>
        private void ResetFoulValues()
        {
            // Zeroes the per-match totals and the shared roll before new counts are drawn.
            _totalFouls = 0;
            _totalYellowCards = 0;
            _totalYellowRedCards = 0;
            _totalRedCards = 0;
            _totalInjuries = 0;
            _randomPercentage = 0;
            // The per-half foul caches are zeroed here because SetTimingOfFouls and
            // DetermineFoulVariables only add to them.
            _owner.CacheContainer.FoulsPerHalfHome[0] = 0;
            _owner.CacheContainer.FoulsPerHalfHome[1] = 0;
            _owner.CacheContainer.FoulsPerHalfAway[0] = 0;
            _owner.CacheContainer.FoulsPerHalfAway[1] = 0;
            _owner.CacheContainer.YellowCardsPerHalfHome[0] = 0;
            _owner.CacheContainer.YellowCardsPerHalfHome[1] = 0;
            _owner.CacheContainer.YellowCardsPerHalfAway[0] = 0;
            _owner.CacheContainer.YellowCardsPerHalfAway[1] = 0;
            _owner.CacheContainer.YellowRedCardsPerHalfHome[0] = 0;
            _owner.CacheContainer.YellowRedCardsPerHalfHome[1] = 0;
            _owner.CacheContainer.YellowRedCardsPerHalfAway[0] = 0;
            _owner.CacheContainer.YellowRedCardsPerHalfAway[1] = 0;
            _owner.CacheContainer.RedCardsPerHalfHome[0] = 0;
            _owner.CacheContainer.RedCardsPerHalfHome[1] = 0;
            _owner.CacheContainer.RedCardsPerHalfAway[0] = 0;
            _owner.CacheContainer.RedCardsPerHalfAway[1] = 0;
            _owner.CacheContainer.InjuriesPerHalfHome[0] = 0;
            _owner.CacheContainer.InjuriesPerHalfHome[1] = 0;
            _owner.CacheContainer.InjuriesPerHalfAway[0] = 0;
            _owner.CacheContainer.InjuriesPerHalfAway[1] = 0;
        }

        /// <summary>
        ///     Returns all cached list for goal and keycalculations into action list for goals and fouls
        /// </summary>
        /// <param name="typeTested"></param>
        private void InitializeLists(ProbabilityCanvasAccessor.TestingEnum typeTested)
        {
            // Rebuilds only the counter table for the tested category as a 2x2 table of zeros; the
            // other category's table is left as it is.
            if (typeTested == ProbabilityCanvasAccessor.TestingEnum.Goals)
            {
                _distributedGoalsPerTeam.Clear();
               
                _distributedGoalsPerTeam.Add(new List<int>());
                _distributedGoalsPerTeam.Add(new List<int>());
                _distributedGoalsPerTeam[0].Add(0);
                _distributedGoalsPerTeam[0].Add(0);
                _distributedGoalsPerTeam[1].Add(0);
                _distributedGoalsPerTeam[1].Add(0);
            }
            else if (typeTested == ProbabilityCanvasAccessor.TestingEnum.Fouls)
            {
                _distributedCardsPerTeam.Clear();

                _distributedCardsPerTeam.Add(new List<int>());
                _distributedCardsPerTeam.Add(new List<int>());
                _distributedCardsPerTeam[0].Add(0);
                _distributedCardsPerTeam[0].Add(0);
                _distributedCardsPerTeam[1].Add(0);
                _distributedCardsPerTeam[1].Add(0);
            }
        }

        /// <summary>
        /// Builds the 2x2 cursor tables. For example, with 3 home first-half chances in a shuffled
        /// list of 5, home's first-half cursor starts at 0 and its second-half cursor at 3.
        /// </summary>
        private void PrepareStartIndicesForShuffledActions(bool isGoalChance)
        {
            _currentSetIndexForShuffledActions.Clear();
            _currentSetIndexForShuffledActions.Add(new List<int>());
            _currentSetIndexForShuffledActions.Add(new List<int>());
            _currentSetIndexForShuffledActions[0].Add(0);
            _currentSetIndexForShuffledActions[0].Add(isGoalChance ? _chancesFirstHalfHome : _foulsFirstHalfHome);
            _currentSetIndexForShuffledActions[1].Add(0);
            _currentSetIndexForShuffledActions[1].Add(isGoalChance ? _chancesFirstHalfAway : _foulsFirstHalfAway);
            // Injury cursors are rebuilt only for fouls, with the same starting values as the foul
            // cursors.
            if (!isGoalChance)
            {
                _currentSetIndexForShuffledInjuryActions.Clear();
                _currentSetIndexForShuffledInjuryActions.Add(new List<int>());
                _currentSetIndexForShuffledInjuryActions.Add(new List<int>());
                _currentSetIndexForShuffledInjuryActions[0].Add(0);
                _currentSetIndexForShuffledInjuryActions[0].Add(_foulsFirstHalfHome);
                _currentSetIndexForShuffledInjuryActions[1].Add(0);
                _currentSetIndexForShuffledInjuryActions[1].Add(_foulsFirstHalfAway);
            }
        }

        /// <summary>
        /// Splits a sorted slot list at the first slot after FirstHalfEnding.EndTimeValue. With
        /// [10, 50, 120, 200] and an end of 90, the first half gets 2 and the second half 2.
        /// </summary>
        private void DetermineActionsPerHalftimeByTeam(List<int> actionsByTeam, ref int actionsFirstHalf,
            ref int actionsSecondHalf)
        {
            actionsFirstHalf = actionsByTeam.Count;
            // Until a later slot is found, every action counts as first half and the second half
            // stays at 0.
            actionsSecondHalf = actionsByTeam.Count - actionsFirstHalf;
            for (int i = 0; i < actionsByTeam.Count; i++)
            {
                if (actionsByTeam[i] >
                    _owner.ProbabilityConfigs.MatchSectionsConfig.MatchSegmentProbabilityHolder.FirstHalfEnding
                        .EndTimeValue)
                {
                    // The loop index of the first later slot equals the number of earlier slots,
                    // because the list is sorted.
                    actionsFirstHalf = i;
                    actionsSecondHalf = actionsByTeam.Count - actionsFirstHalf;
                    return;
                }
            }
        }

        #endregion

        #region CACHE CHECKERS

        /// <summary>
        /// Adds one to the per-half cache for the outcome and team. A team index other than 0 or 1,
        /// or the Default outcome, changes nothing.
        /// </summary>
        private void HalfTimeCacheSetting(FoulOutcome foulOutcome, int whichHalf, int team)
        {
            switch (foulOutcome)
            {
                case FoulOutcome.YellowCard:
                    if (team == 0)
                    {
                        _owner.CacheContainer.YellowCardsPerHalfHome[whichHalf]++;
                        
                        return;
                    }
                    else if (team == 1)
                    {
                        _owner.CacheContainer.YellowCardsPerHalfAway[whichHalf]++;
                        return;
                    }

                    return;
                case FoulOutcome.YellowRedCard:
                    if (team == 0)
                    {
                        _owner.CacheContainer.YellowRedCardsPerHalfHome[whichHalf]++;
                        return;
                    }
                    else if (team == 1)
                    {
                        _owner.CacheContainer.YellowRedCardsPerHalfAway[whichHalf]++;
                        return;
                    }

                    return;
                case FoulOutcome.RedCard:
                    if (team == 0)
                    {
                        _owner.CacheContainer.RedCardsPerHalfHome[whichHalf]++;
                        return;
                    }
                    else if (team == 1)
                    {
                        _owner.CacheContainer.RedCardsPerHalfAway[whichHalf]++;
                        return;
                    }

                    return;
                case FoulOutcome.Injury:
                    if (team == 0)
                    {
                        _owner.CacheContainer.InjuriesPerHalfHome[whichHalf]++;
                        return;
                    }
                    else if (team == 1)
                    {
                        _owner.CacheContainer.InjuriesPerHalfAway[whichHalf]++;
                        return;
                    }

                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Maps the roll to a half: 0.45 or less gives the first half (0), anything higher the
        /// second (1). A team with no first-half actions is forced to the second half, and one with
        /// only first-half actions to the first.
        /// </summary>
        private int WhichHalfCheck(float randomPercentage, int teamIndex, int possibilitiesFirstHalfHome,
            int possibilitiesFirstHalfAway, bool isInjury)
        {
            List<int> actionList = new List<int>();
            // Index 0 reads the home list, stored under the true key.
            actionList = teamIndex == 0 ? _timeOfActionsByTeam[true] : _timeOfActionsByTeam[false];
            int possibilitiesFirstHalfTeam = teamIndex == 0 ? possibilitiesFirstHalfHome : possibilitiesFirstHalfAway;
            if (possibilitiesFirstHalfTeam == 0)
            {
                randomPercentage = 1;
            }

            // Checked after the zero test, so an empty list, where both counts are 0, ends up
            // forced to the first half.
            if (possibilitiesFirstHalfTeam == actionList.Count)
            {
                randomPercentage = 0;
            }
            // First pick before the cursor checks. With 2 first-half actions out of 5 and a roll
            // of 0.3, this gives 0.
            int cacheID = randomPercentage <= 0.45f?0:1;

            if (isInjury )
            {
                // When the chosen half's cursor has run past its range, the roll flips to the
                // other half. The second-half cursor is spent once it reaches the list count. The
                // first-half cursor is spent once it reaches the first-half count. Both halves are
                // not rechecked after the flip.
                if ((cacheID == 1 && _currentSetIndexForShuffledInjuryActions[teamIndex][cacheID] >= actionList.Count))
                {
                    randomPercentage = 0;
                }
                else if (cacheID == 0 && _currentSetIndexForShuffledInjuryActions[teamIndex][cacheID] >=
                         possibilitiesFirstHalfTeam)
                {
                    randomPercentage = 1;
                }
            }
            else
            {
                // Non-injury outcomes and goals check the shared cursors instead of the injury
                // cursors.
                if ((cacheID == 1 && _currentSetIndexForShuffledActions[teamIndex][cacheID] >= actionList.Count))
                {
                    randomPercentage = 0;
                }
                else if ((cacheID == 0 && _currentSetIndexForShuffledActions[teamIndex][cacheID] >=
                                possibilitiesFirstHalfTeam))
                {
                    randomPercentage = 1;
                }
            }
            // Recomputed after the forced values, so a flip from an exhausted cursor takes effect
            // in the returned half.
            cacheID = randomPercentage <= 0.45f ? 0 : 1;
            return cacheID;
        }

        /// <summary>
        /// Decides whether a team's goal goes to an overtime half. It returns (true, roll or -1,
        /// half) for overtime, or (false, roll, last half) for regular time.
        /// </summary>
        private ValueTuple<bool, float, MatchHalf> GetOvertimeGoalInfo(int teamIndex)
        {
            bool firstHalfGoalAvailable =
                IsAnOvertimeChanceAvailable(_owner.OvertimeMatchActions[MatchHalf.FirstHalf],
                    teamIndex == 0);
            bool secondHalfGoalAvailable =
                IsAnOvertimeChanceAvailable(
                    _owner.OvertimeMatchActions[MatchHalf.SecondHalf],
                    teamIndex == 0);
            // Regular availability reads _timeOfActionsByTeam, which holds the chance slots at
            // this point in the goals pipeline.
            bool regularGoalAvailable = IsARegulartimeChanceAvailable(
                _timeOfActionsByTeam,
                teamIndex == 0)
            ;

            float firsthalfprobability =
                _owner.ProbabilityConfigs.MatchSectionsConfig.ReturnOvertimeProbabilityOfHalf(
                    MatchHalf.FirstHalf);
            float secondhalfprobability =
                _owner.ProbabilityConfigs.MatchSectionsConfig.ReturnOvertimeProbabilityOfHalf(
                    MatchHalf.SecondHalf);
            // The two configured overtime probabilities are added together. The sum is both the
            // chance of choosing overtime and the upper bound of the half roll.
            float combinedprobability = firsthalfprobability + secondhalfprobability;

            _randomPercentage = UnityEngine.Random.Range(0f, 1f);
            float roll;
            // Overtime is taken when this roll is at or below the combined probability, or when
            // the team has no open regular chance.
            bool overridePenalties = UnityEngine.Random.Range(0f, 1f) <= combinedprobability;
            if (overridePenalties || !regularGoalAvailable)
            {
               
                if (firstHalfGoalAvailable && secondHalfGoalAvailable)
                {
                    // With first 0.1 and second 0.2, the combined value is 0.3. A roll of 0.08
                    // chooses the first half and 0.25 the second.
                    roll =  UnityEngine.Random.Range(0f, combinedprobability);
              
                    _halfCacheForOvertime = scheduleForFirstHalf(roll, firsthalfprobability) ? MatchHalf.FirstHalf : MatchHalf.SecondHalf;

                    // The -1 roll is not used, because DistributeGoalToPhases ignores Item2 on the
                    // overtime path.
                    return new ValueTuple<bool, float, MatchHalf>(true, -1, _halfCacheForOvertime);
                }
                else if (firstHalfGoalAvailable && !secondHalfGoalAvailable)
                {
                    _halfCacheForOvertime = MatchHalf.FirstHalf;

                    return new ValueTuple<bool, float, MatchHalf>(true, -1, _halfCacheForOvertime);
                }
                else if (!firstHalfGoalAvailable && secondHalfGoalAvailable)
                {
                    _halfCacheForOvertime = MatchHalf.SecondHalf;

                    return new ValueTuple<bool, float, MatchHalf>(true, -1, _halfCacheForOvertime);
                }
                else if (!firstHalfGoalAvailable && !secondHalfGoalAvailable && regularGoalAvailable)
                {
                    roll =  UnityEngine.Random.Range(0f, combinedprobability);
                    _halfCacheForOvertime = scheduleForFirstHalf(roll, firsthalfprobability) ? MatchHalf.FirstHalf : MatchHalf.SecondHalf;

                    _owner.OvertimeMatchActions[_halfCacheForOvertime].Add(new GoalChanceRecord(null, false,
                        _halfCacheForOvertime == MatchHalf.FirstHalf ? 181 : 361, teamIndex == 0
                            ? _owner.LiveMatchDataHandler.Home
                            : _owner.LiveMatchDataHandler.Away));
                    _numberOfChances++;
                    return new ValueTuple<bool, float, MatchHalf>(true, _randomPercentage, _halfCacheForOvertime);
                }
                else
                {
                    // Reached only when no chance is open anywhere for this team, which stops the
                    // batch.
                    throw new Exception("1. Overtime was rolled, or no regular foul was available, but no foul in overtime is available. 2. No fouls available at all. Related Variables: " +firstHalfGoalAvailable+" & "+secondHalfGoalAvailable +" & "+regularGoalAvailable + " & "+overridePenalties);
                }
            }

            // Regular-time path: the fresh roll comes back in Item2 for WhichHalfCheck.
            return new ValueTuple<bool, float, MatchHalf>(false, _randomPercentage, _halfCacheForOvertime);
        }

        /// <summary>
        /// True when the roll is at or below the first-half probability, inclusive, so a roll equal
        /// to it picks the first half.
        /// </summary>
        private bool scheduleForFirstHalf(float roll, float min)
        { 
           
                if (roll <= min)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            
        
        }

        /// <summary>
        /// Same decision as for goals, except that a foul record is always created when nothing is
        /// open anywhere, so an outcome never lacks a foul.
        /// </summary>
        private ValueTuple<bool, float, MatchHalf> GetOvertimeFoulInfo(int teamIndex, FoulOutcome foulOutcome)
        {
            bool firstHalfFoulAvailable =
                IsOvertimeFoulAvailableForTeam(_owner.OvertimeMatchActions[MatchHalf.FirstHalf], teamIndex == 0,
                    foulOutcome);
            bool secondHalfFoulAvailable =
                IsOvertimeFoulAvailableForTeam(_owner.OvertimeMatchActions[MatchHalf.SecondHalf],
                    teamIndex == 0, foulOutcome);
            bool regularFoulAvailable = IsRegularTimeFoulAvailable(_timeOfActionsByTeam, teamIndex == 0,
                foulOutcome);

            float firsthalfprobability =
                _owner.ProbabilityConfigs.MatchSectionsConfig.ReturnOvertimeProbabilityOfHalf(
                    MatchHalf.FirstHalf);
            float secondhalfprobability =
                _owner.ProbabilityConfigs.MatchSectionsConfig.ReturnOvertimeProbabilityOfHalf(
                    MatchHalf.SecondHalf);
            float combinedprobability = firsthalfprobability + secondhalfprobability;
            
            _randomPercentage = UnityEngine.Random.Range(0f, 1f);
            float roll;
            bool overridePenalties = UnityEngine.Random.Range(0f, 1f) <= combinedprobability;

            // Overtime is used when rolled or when no regular-time foul of this team can take the
            // outcome.
            if (overridePenalties || !regularFoulAvailable)
            {
               
                if (firstHalfFoulAvailable && secondHalfFoulAvailable)
                {
                    roll =  UnityEngine.Random.Range(0f, combinedprobability);
                    _halfCacheForOvertime = scheduleForFirstHalf(roll, firsthalfprobability) ? MatchHalf.FirstHalf : MatchHalf.SecondHalf;

                    return new ValueTuple<bool, float, MatchHalf>(true, -1, _halfCacheForOvertime);
                }
                else if (firstHalfFoulAvailable && !secondHalfFoulAvailable)
                {
                    _halfCacheForOvertime = MatchHalf.FirstHalf;

                    return new ValueTuple<bool, float, MatchHalf>(true, -1, _halfCacheForOvertime);
                }
                else if (!firstHalfFoulAvailable && secondHalfFoulAvailable)
                {
                    _halfCacheForOvertime = MatchHalf.SecondHalf;

                    return new ValueTuple<bool, float, MatchHalf>(true, -1, _halfCacheForOvertime);
                }
                else if (!firstHalfFoulAvailable && !secondHalfFoulAvailable && regularFoulAvailable)
                {
                    roll =  UnityEngine.Random.Range(0f, combinedprobability);
                     _halfCacheForOvertime = scheduleForFirstHalf(roll, firsthalfprobability) ? MatchHalf.FirstHalf : MatchHalf.SecondHalf;

                    _owner.OvertimeMatchActions[_halfCacheForOvertime].Add(new FoulRecord(
                        _halfCacheForOvertime == MatchHalf.FirstHalf ? 181 : 361, _halfCacheForOvertime, teamIndex == 0
                            ? _owner.LiveMatchDataHandler.Home
                            : _owner.LiveMatchDataHandler.Away, false, false, false, false));
                    // New fouls raise the match total, so the UI foul total includes fouls created
                    // to carry outcomes.
                    _totalFouls++;
                    return new ValueTuple<bool, float, MatchHalf>(true, _randomPercentage, _halfCacheForOvertime);
                }
                else if (!firstHalfFoulAvailable && !secondHalfFoulAvailable && !regularFoulAvailable)
                {
                    roll =  UnityEngine.Random.Range(0f, combinedprobability);
                    _halfCacheForOvertime = scheduleForFirstHalf(roll, firsthalfprobability) ? MatchHalf.FirstHalf : MatchHalf.SecondHalf;

                    _owner.OvertimeMatchActions[_halfCacheForOvertime].Add(new FoulRecord(
                        (_halfCacheForOvertime == MatchHalf.FirstHalf) ? 181 : 361, _halfCacheForOvertime, teamIndex == 0
                            ? _owner.LiveMatchDataHandler.Home
                            : _owner.LiveMatchDataHandler.Away, false, false, false, false));
                    _totalFouls++;
                    return new ValueTuple<bool, float, MatchHalf>(true, _randomPercentage, _halfCacheForOvertime);
                }
                else
                {
                    // Only reached when the branches above do not cover the mix of flags.
                    throw new Exception("1. Overtime was rolled, or no regular foul was available, but no foul in overtime is available. 2. No fouls available at all. Related Variables: " +firstHalfFoulAvailable+" & "+secondHalfFoulAvailable +" & "+regularFoulAvailable + " & "+overridePenalties);
                }
            }

            return new ValueTuple<bool, float, MatchHalf>(false, _randomPercentage, _halfCacheForOvertime);
        }

        /// <summary>
        /// Updates the Goal UI Objects, that measure accuracy of probability
        /// </summary>
        /// <param name="ui"></param>
        private void UpdateGoalUIValues(GoalsChancesCanvasScript ui)
        {
            //UPDATES RESULT DISTRIBUTION
            _owner.CanvasAccessor.GoalsChancesCanvas.Results.Add(new int[]{_owner.CacheContainer.GoalsCache[0], _owner.CacheContainer.GoalsCache[1]});
            // Each match's home and away goals are kept as a result pair and also handed to the
            // canvas's own distribution check together with the stronger-side value.
            _owner.CanvasAccessor.GoalsChancesCanvas.UIChecksAndDistribution(_owner.CacheContainer.GoalsCache[0], _owner.CacheContainer.GoalsCache[1],(StrongTeam)_strongerClubID);
            // The segment holder supplies the slot ranges used to bucket each chance into a phase.
            MatchSegmentProbabiltyHolder _holder =
                _owner.ProbabilityConfigs.MatchSectionsConfig.MatchSegmentProbabilityHolder;
            // Regular-time chances land in phases 0 to 2 (first half) and 4 to 6 (second half).
            // Phases 3 and 7 are filled by the overtime loop below.
            foreach (var actionEntry in _owner.MatchActions)
            {
                if (actionEntry.Value is GoalChanceRecord)
                {
                    _chanceRecordCache = (actionEntry.Value as GoalChanceRecord);
                    if (_chanceRecordCache.ResultIsGoal)
                    {
                        ui.TotalGoals++;
                    }

                    ui.TotalGoalChances++;
                    if (actionEntry.Key >= _holder.FirstHalfBeginning.StartTimeValue &&
                        actionEntry.Key <= _holder.FirstHalfBeginning.EndTimeValue)
                    {
                        _owner.CanvasAccessor.GoalsChancesCanvas.AmountOfGoalChancesPerPhase[0]++;
                        _owner.CanvasAccessor.GoalsChancesCanvas.ChancesFirstHalf++;

                        if (_chanceRecordCache.ResultIsGoal)
                        {
                            _owner.CanvasAccessor.GoalsChancesCanvas.AmountOfGoalsPerPhase[0]++;
                            _owner.CanvasAccessor.GoalsChancesCanvas.GoalsFirstHalf++;
                        }
                    }
                    else if (actionEntry.Key >= _holder.FirstHalfMiddle.StartTimeValue &&
                             actionEntry.Key <= _holder.FirstHalfMiddle.EndTimeValue)
                    {
                        _owner.CanvasAccessor.GoalsChancesCanvas.AmountOfGoalChancesPerPhase[1]++;
                        _owner.CanvasAccessor.GoalsChancesCanvas.ChancesFirstHalf++;
                        if (_chanceRecordCache.ResultIsGoal)
                        {
                            _owner.CanvasAccessor.GoalsChancesCanvas.AmountOfGoalsPerPhase[1]++;
                            _owner.CanvasAccessor.GoalsChancesCanvas.GoalsFirstHalf++;
                        }
                    }
                    else if (actionEntry.Key >= _holder.FirstHalfEnding.StartTimeValue &&
                             actionEntry.Key <= _holder.FirstHalfEnding.EndTimeValue)
                    {
                        _owner.CanvasAccessor.GoalsChancesCanvas.AmountOfGoalChancesPerPhase[2]++;
                        _owner.CanvasAccessor.GoalsChancesCanvas.ChancesFirstHalf++;
                        if (_chanceRecordCache.ResultIsGoal)
                        {
                            _owner.CanvasAccessor.GoalsChancesCanvas.AmountOfGoalsPerPhase[2]++;
                            _owner.CanvasAccessor.GoalsChancesCanvas.GoalsFirstHalf++;
                        }
                    }
                    else if (actionEntry.Key >= _holder.SecondHalfBeginning.StartTimeValue &&
                             actionEntry.Key <= _holder.SecondHalfBeginning.EndTimeValue)
                    {
                        _owner.CanvasAccessor.GoalsChancesCanvas.AmountOfGoalChancesPerPhase[4]++;
                        _owner.CanvasAccessor.GoalsChancesCanvas.ChancesSecondHalf++;
                        if (_chanceRecordCache.ResultIsGoal)
                        {
                            _owner.CanvasAccessor.GoalsChancesCanvas.AmountOfGoalsPerPhase[4]++;
                            _owner.CanvasAccessor.GoalsChancesCanvas.GoalsSecondHalf++;
                        }
                    }
                    else if (actionEntry.Key >= _holder.SecondHalfMiddle.StartTimeValue &&
                             actionEntry.Key <= _holder.SecondHalfMiddle.EndTimeValue)
                    {
                        _owner.CanvasAccessor.GoalsChancesCanvas.AmountOfGoalChancesPerPhase[5]++;
                        _owner.CanvasAccessor.GoalsChancesCanvas.ChancesSecondHalf++;
                        if (_chanceRecordCache.ResultIsGoal)
                        {
                            _owner.CanvasAccessor.GoalsChancesCanvas.AmountOfGoalsPerPhase[5]++;
                            _owner.CanvasAccessor.GoalsChancesCanvas.GoalsSecondHalf++;
                        }
                    }
                    else if (actionEntry.Key >= _holder.SecondHalfEnding.StartTimeValue &&
                             actionEntry.Key <= _holder.SecondHalfEnding.EndTimeValue)
                    {
                        _owner.CanvasAccessor.GoalsChancesCanvas.AmountOfGoalChancesPerPhase[6]++;
                        _owner.CanvasAccessor.GoalsChancesCanvas.ChancesSecondHalf++;
                        if (_chanceRecordCache.ResultIsGoal)
                        {
                            _owner.CanvasAccessor.GoalsChancesCanvas.AmountOfGoalsPerPhase[6]++;
                            _owner.CanvasAccessor.GoalsChancesCanvas.GoalsSecondHalf++;
                        }
                    }
                    else
                    {
                        // A chance whose slot falls outside every configured segment is only
                        // logged with its slot and is left out of all phase counts.
                        Debug.Log(actionEntry.Key);
                    }

                    #region Home Strong

                    // Strength totals: slots up to 181 add to the first-half fields for both
                    // teams, while later slots add only the stronger team's second-half fields.
                    if (_strongerClubID == 0)
                    {
                        if (actionEntry.Key <= 181)
                        {
                            if (actionEntry.Value.Team == _owner.LiveMatchDataHandler.Home)
                            {
                                if (_chanceRecordCache.ResultIsGoal)
                                {
                                    ui.TotalStrongTeamGoalsFirstHalf++;
                                    ui.TotalGoalsFirstHalf++;
                                }

                                ui.TotalStrongTeamGoalChancesFirstHalf++;
                                ui.TotalChancesFirstHalf++;
                            }
                            else
                            {
                                if (_chanceRecordCache.ResultIsGoal)
                                {
                                    ui.TotalGoalsFirstHalf++;
                                }

                                ui.TotalChancesFirstHalf++;
                            }
                        }
                        else // Irrelevant for now
                        {
                            if (actionEntry.Value.Team == _owner.LiveMatchDataHandler.Home)
                            {
                                if (_chanceRecordCache.ResultIsGoal)
                                {
                                    ui.TotalStrongTeamGoalsSecondHalf++;
                                }

                                ui.TotalStrongTeamChancesSecondHalf++;
                            }
                        }
                    }

                    #endregion

                    #region Away Strong

                    else if (_strongerClubID == 1)
                    {
                        // Mirror of the home-strong branch, counting away records as the strong
                        // team's.
                        if (actionEntry.Key <= 181)
                        {
                            if (actionEntry.Value.Team == _owner.LiveMatchDataHandler.Away)
                            {
                                if (_chanceRecordCache.ResultIsGoal)
                                {
                                    ui.TotalStrongTeamGoalsFirstHalf++;
                                    ui.TotalGoalsFirstHalf++;
                                }

                                ui.TotalStrongTeamGoalChancesFirstHalf++;
                                ui.TotalChancesFirstHalf++;
                            }
                            else
                            {
                                if (_chanceRecordCache.ResultIsGoal)
                                {
                                    ui.TotalGoalsFirstHalf++;
                                }

                                ui.TotalChancesFirstHalf++;
                            }
                        }
                        else // Irrelevant for now
                        {
                            if (actionEntry.Value.Team == _owner.LiveMatchDataHandler.Away)
                            {
                                if (_chanceRecordCache.ResultIsGoal)
                                {
                                    ui.TotalStrongTeamGoalsSecondHalf++;
                                }

                                ui.TotalStrongTeamChancesSecondHalf++;
                            }
                        }
                    }

                    #endregion

                    #region Equal Strength

                    else
                    {
                        // Equal strength: every chance counts in the equal-strength fields,
                        // whichever team it belongs to.
                        if (actionEntry.Key <= 181)
                        {
                            if (_chanceRecordCache.ResultIsGoal)
                            {
                                ui.TotalEqualGoalsFirstHalf++;
                                ui.TotalGoalsFirstHalf++;
                            }

                            ui.TotalEqualChancesFirstHalf++;
                            ui.TotalChancesFirstHalf++;
                        }

                        else // Irrelevant for now
                        {
                            if (_chanceRecordCache.ResultIsGoal)
                            {
                                ui.TotalEqualGoalsSecondHalf++;
                            }

                            ui.TotalEqualChancesSecondHalf++;
                        }
                    }

                    #endregion
                }
            }

            // Overtime chances are tallied separately because they are not in MatchActions. The
            // direct strength comparison gives the same grouping as _strongerClubID, since both
            // come from the same cached strengths.
            foreach (var overtimeHalf in _owner.OvertimeMatchActions)
            {
                foreach (var overtimeAction in overtimeHalf.Value)
                {
                    #region Overtime Variables but only for goals

                    if (overtimeAction is GoalChanceRecord)
                    {
                        _chanceRecordCache = (overtimeAction as GoalChanceRecord);

                        #region Home Strong

                        if (_homeStrength > _awayStrength)
                        {
                            if (_chanceRecordCache.ActionSlot <= 181)
                            {
                                if (_chanceRecordCache.Team == _owner.LiveMatchDataHandler.Home)
                                {
                                    if (_chanceRecordCache.ResultIsGoal)
                                    {
                                        ui.TotalStrongTeamGoalsFirstHalf++;
                                        ui.TotalGoalsFirstHalf++;
                                    }

                                    ui.TotalStrongTeamGoalChancesFirstHalf++;
                                    ui.TotalChancesFirstHalf++;
                                }
                                else
                                {
                                    if (_chanceRecordCache.ResultIsGoal)
                                    {
                                        ui.TotalGoalsFirstHalf++;
                                    }

                                    ui.TotalChancesFirstHalf++;
                                }
                            }
                            else // Irrelevant for now
                            {
                                if (_chanceRecordCache.Team == _owner.LiveMatchDataHandler.Home)
                                {
                                    if (_chanceRecordCache.ResultIsGoal)
                                    {
                                        ui.TotalStrongTeamGoalsSecondHalf++;
                                    }

                                    ui.TotalStrongTeamChancesSecondHalf++;
                                }
                            }
                        }

                        #endregion

                        #region Away Strong

                        else if (_homeStrength < _awayStrength)
                        {
                            // Overtime chance records created in this file carry slot 181 or 361,
                            // so the == 181 test here and the <= 181 test above split them the
                            // same way.
                            if (_chanceRecordCache.ActionSlot == 181)
                            {
                                if (_chanceRecordCache.Team == _owner.LiveMatchDataHandler.Away)
                                {
                                    if (_chanceRecordCache.ResultIsGoal)
                                    {
                                        ui.TotalStrongTeamGoalsFirstHalf++;
                                        ui.TotalGoalsFirstHalf++;
                                    }

                                    ui.TotalStrongTeamGoalChancesFirstHalf++;
                                    ui.TotalChancesFirstHalf++;
                                }
                                else
                                {
                                    if (_chanceRecordCache.ResultIsGoal)
                                    {
                                        ui.TotalGoalsFirstHalf++;
                                    }

                                    ui.TotalChancesFirstHalf++;
                                }
                            }
                            else // Irrelevant for now
                            {
                                if (_chanceRecordCache.Team == _owner.LiveMatchDataHandler.Away)
                                {
                                    if (_chanceRecordCache.ResultIsGoal)
                                    {
                                        ui.TotalStrongTeamGoalsSecondHalf++;
                                    }

                                    ui.TotalStrongTeamChancesSecondHalf++;
                                }
                            }
                        }

                        #endregion

                        #region Equal Strength

                        else
                        {
                            if (_chanceRecordCache.ActionSlot == 181)
                            {
                                if (_chanceRecordCache.ResultIsGoal)
                                {
                                    ui.TotalEqualGoalsFirstHalf++;
                                    ui.TotalGoalsFirstHalf++;
                                }

                                ui.TotalEqualChancesFirstHalf++;
                                ui.TotalChancesFirstHalf++;
                            }

                            else // Irrelevant for now
                            {
                                if (_chanceRecordCache.ResultIsGoal)
                                {
                                    ui.TotalEqualGoalsSecondHalf++;
                                }

                                ui.TotalEqualChancesSecondHalf++;
                            }
                        }

                        #endregion

                        #region Overtime variable stuff

                        // Overtime chances at OvertimeFirstHalf's start slot count as phase 3, and
                        // every other overtime chance as phase 7.
                        if (_chanceRecordCache.ActionSlot ==
                            _holder.OvertimeFirstHalf.StartTimeValue)
                        {
                            _owner.CanvasAccessor.GoalsChancesCanvas.AmountOfGoalChancesPerPhase[3]++;
                            _owner.CanvasAccessor.GoalsChancesCanvas.ChancesFirstHalf++;
                            if (_chanceRecordCache.ResultIsGoal)
                            {
                                _owner.CanvasAccessor.GoalsChancesCanvas.AmountOfGoalsPerPhase[3]++;
                                _owner.CanvasAccessor.GoalsChancesCanvas.GoalsFirstHalf++;
                            }
                        }

                        else
                        {
                            _owner.CanvasAccessor.GoalsChancesCanvas.AmountOfGoalChancesPerPhase[7]++;
                            _owner.CanvasAccessor.GoalsChancesCanvas.ChancesSecondHalf++;
                            if (_chanceRecordCache.ResultIsGoal)
                            {
                                _owner.CanvasAccessor.GoalsChancesCanvas.AmountOfGoalsPerPhase[7]++;
                                _owner.CanvasAccessor.GoalsChancesCanvas.GoalsSecondHalf++;
                            }
                        }

                        #endregion
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Updates the variables for showing foul ui values
        /// </summary>
        /// <param name="ui"></param>
        private void UpdateFoulUIValues(FoulsCardsInjuriesCanvasScript ui)
        {
            // Fouls are tallied per match and added onto counters that keep growing over the whole
            // batch.
            MatchSegmentProbabiltyHolder _holder =
                _owner.ProbabilityConfigs.MatchSectionsConfig.MatchSegmentProbabilityHolder;
            // Local strengths are read again from the lineups, separate from the cached fields, to
            // choose the strength group for every foul.
            int _homeStrength = _owner.LiveMatchDataHandler.Home.GetCurrentLineUpStrength();
            int _awayStrength = _owner.LiveMatchDataHandler.Away.GetCurrentLineUpStrength();
            // The rolled totals, including fouls created during outcome placement, are added once
            // per match.
            ui.TotalFouls += _totalFouls;
            ui.TotalYellowCards += _totalYellowCards;
            ui.TotalYellowRedCards += _totalYellowRedCards;
            ui.TotalRedCards += _totalRedCards;
            ui.TotalInjuries += _totalInjuries;
            // Only FoulRecord entries in MatchActions count here. Overtime fouls are handled in
            // the second loop.
            foreach (var actionEntry in _owner.MatchActions)
            {

                if (actionEntry.Value is FoulRecord)
                {
                    _foulRecordCache = (actionEntry.Value as FoulRecord);
                    // In each strength group, index 0 collects the home team's fouls and outcomes
                    // and index 1 the away team's.
                    if (_homeStrength > _awayStrength)
                    {
                        if (_foulRecordCache.Team == _owner.LiveMatchDataHandler.Home)
                        {
                            ui.TotalHomeStrongFouls[0] += 1;
                            if (_foulRecordCache.ResultIsYellowCard)
                            {
                                ui.TotalHomeStrongYellowCards[0] += 1;
                            }

                            if (_foulRecordCache.ResultIsYellowRedCard)
                            {
                                ui.TotalHomeStrongYellowRedCards[0] += 1;
                            }

                            if (_foulRecordCache.ResultIsRedCard)
                            {
                                ui.TotalHomeStrongRedCards[0] += 1;
                            }

                            if (_foulRecordCache.ResultIsInjury)
                            {
                                ui.TotalHomeStrongInjuries[0] += 1;
                            }
                        }
                        else
                        {
                            // Away fouls in a home-strong match go to slot 1 of the same arrays.
                            ui.TotalHomeStrongFouls[1] += 1;
                            if (_foulRecordCache.ResultIsYellowCard)
                            {
                                ui.TotalHomeStrongYellowCards[1] += 1;
                            }

                            if (_foulRecordCache.ResultIsYellowRedCard)
                            {
                                ui.TotalHomeStrongYellowRedCards[1] += 1;
                            }

                            if (_foulRecordCache.ResultIsRedCard)
                            {
                                ui.TotalHomeStrongRedCards[1] += 1;
                            }

                            if (_foulRecordCache.ResultIsInjury)
                            {
                                ui.TotalHomeStrongInjuries[1] += 1;
                            }
                        }
                    }
                    else if (_homeStrength == _awayStrength)
                    {
                        // Equal strength uses its own arrays, with the same home-at-0, away-at-1
                        // layout.
                        if (_foulRecordCache.Team == _owner.LiveMatchDataHandler.Home)
                        {
                            ui.TotalEqualStrengthFouls[0] += 1;
                            if (_foulRecordCache.ResultIsYellowCard)
                            {
                                ui.TotalEqualStrengthYellowCards[0] += 1;
                            }

                            if (_foulRecordCache.ResultIsYellowRedCard)
                            {
                                ui.TotalEqualStrengthYellowRedCards[0] += 1;
                            }

                            if (_foulRecordCache.ResultIsRedCard)
                            {
                                ui.TotalEqualStrengthRedCards[0] += 1;
                            }

                            if (_foulRecordCache.ResultIsInjury)
                            {
                                ui.TotalEqualStrengthInjuries[0] += 1;
                            }
                        }
                        else
                        {
                            ui.TotalEqualStrengthFouls[1] += 1;
                            if (_foulRecordCache.ResultIsYellowCard)
                            {
                                ui.TotalEqualStrengthYellowCards[1] += 1;
                            }

                            if (_foulRecordCache.ResultIsYellowRedCard)
                            {
                                ui.TotalEqualStrengthYellowRedCards[1] += 1;
                            }

                            if (_foulRecordCache.ResultIsRedCard)
                            {
                                ui.TotalEqualStrengthRedCards[1] += 1;
                            }

                            if (_foulRecordCache.ResultIsInjury)
                            {
                                ui.TotalEqualStrengthInjuries[1] += 1;
                            }
                        }
                    }
                    else
                    {
                        // Away-strong matches also index by team, so index 0 still means the home
                        // team's fouls, even though home is the weaker side here.
                        if (_foulRecordCache.Team == _owner.LiveMatchDataHandler.Home)
                        {
                            ui.TotalAwayStrongFouls[0] += 1;
                            if (_foulRecordCache.ResultIsYellowCard)
                            {
                                ui.TotalAwayStrongYellowCards[0] += 1;
                            }

                            if (_foulRecordCache.ResultIsYellowRedCard)
                            {
                                ui.TotalAwayStrongYellowRedCards[0] += 1;
                            }

                            if (_foulRecordCache.ResultIsRedCard)
                            {
                                ui.TotalAwayStrongRedCards[0] += 1;
                            }

                            if (_foulRecordCache.ResultIsInjury)
                            {
                                ui.TotalAwayStrongInjuries[0] += 1;
                            }
                        }
                        else
                        {
                            ui.TotalAwayStrongFouls[1] += 1;
                            if (_foulRecordCache.ResultIsYellowCard)
                            {
                                ui.TotalAwayStrongYellowCards[1] += 1;
                            }

                            if (_foulRecordCache.ResultIsYellowRedCard)
                            {
                                ui.TotalAwayStrongYellowRedCards[1] += 1;
                            }

                            if (_foulRecordCache.ResultIsRedCard)
                            {
                                ui.TotalAwayStrongRedCards[1] += 1;
                            }

                            if (_foulRecordCache.ResultIsInjury)
                            {
                                ui.TotalAwayStrongInjuries[1] += 1;
                            }
                        }
                    }

                    // Each phase array uses index 0 for fouls, 1 for yellows, 2 for yellow-reds, 3
                    // for reds and 4 for injuries. One foul can raise several of these indices.
                    if (_foulRecordCache.ActionSlot >= _holder.FirstHalfBeginning.StartTimeValue &&
                        _foulRecordCache.ActionSlot <= _holder.FirstHalfBeginning.EndTimeValue)
                    {
                        ui.PhaseOneActionCounts[0]++;
                        if (_foulRecordCache.ResultIsYellowCard)
                        {
                            ui.PhaseOneActionCounts[1]++;
                        }

                        if (_foulRecordCache.ResultIsYellowRedCard)
                        {
                            ui.PhaseOneActionCounts[2]++;
                        }

                        if (_foulRecordCache.ResultIsRedCard)
                        {
                            ui.PhaseOneActionCounts[3]++;
                        }

                        if (_foulRecordCache.ResultIsInjury)
                        {
                            ui.PhaseOneActionCounts[4]++;
                        }
                    }
                    else if (_foulRecordCache.ActionSlot >= _holder.FirstHalfMiddle.StartTimeValue &&
                             _foulRecordCache.ActionSlot <= _holder.FirstHalfMiddle.EndTimeValue)
                    {
                        ui.PhaseTwoActionCounts[0]++;
                        if (_foulRecordCache.ResultIsYellowCard)
                        {
                            ui.PhaseTwoActionCounts[1]++;
                        }

                        if (_foulRecordCache.ResultIsYellowRedCard)
                        {
                            ui.PhaseTwoActionCounts[2]++;
                        }

                        if (_foulRecordCache.ResultIsRedCard)
                        {
                            ui.PhaseTwoActionCounts[3]++;
                        }

                        if (_foulRecordCache.ResultIsInjury)
                        {
                            ui.PhaseTwoActionCounts[4]++;
                        }
                    }
                    else if (_foulRecordCache.ActionSlot >= _holder.FirstHalfEnding.StartTimeValue &&
                             _foulRecordCache.ActionSlot <= _holder.FirstHalfEnding.EndTimeValue)
                    {
                        // First-half ending fouls fill phase three, with the same five-index
                        // layout.
                        ui.PhaseThreeActionCounts[0]++;
                        if (_foulRecordCache.ResultIsYellowCard)
                        {
                            ui.PhaseThreeActionCounts[1]++;
                        }

                        if (_foulRecordCache.ResultIsYellowRedCard)
                        {
                            ui.PhaseThreeActionCounts[2]++;
                        }

                        if (_foulRecordCache.ResultIsRedCard)
                        {
                            ui.PhaseThreeActionCounts[3]++;
                        }

                        if (_foulRecordCache.ResultIsInjury)
                        {
                            ui.PhaseThreeActionCounts[4]++;
                        }
                    }
                    else if (_foulRecordCache.ActionSlot >= _holder.SecondHalfBeginning.StartTimeValue &&
                             _foulRecordCache.ActionSlot <= _holder.SecondHalfBeginning.EndTimeValue)
                    {
                        // The regular second half fills phases five to seven; phase four is left
                        // for overtime fouls below.
                        ui.PhaseFiveActionCounts[0]++;
                        if (_foulRecordCache.ResultIsYellowCard)
                        {
                            ui.PhaseFiveActionCounts[1]++;
                        }

                        if (_foulRecordCache.ResultIsYellowRedCard)
                        {
                            ui.PhaseFiveActionCounts[2]++;
                        }

                        if (_foulRecordCache.ResultIsRedCard)
                        {
                            ui.PhaseFiveActionCounts[3]++;
                        }

                        if (_foulRecordCache.ResultIsInjury)
                        {
                            ui.PhaseFiveActionCounts[4]++;
                        }
                    }
                    else if (_foulRecordCache.ActionSlot >= _holder.SecondHalfMiddle.StartTimeValue &&
                             _foulRecordCache.ActionSlot <= _holder.SecondHalfMiddle.EndTimeValue)
                    {
                        ui.PhaseSixActionCounts[0]++;
                        if (_foulRecordCache.ResultIsYellowCard)
                        {
                            ui.PhaseSixActionCounts[1]++;
                        }

                        if (_foulRecordCache.ResultIsYellowRedCard)
                        {
                            ui.PhaseSixActionCounts[2]++;
                        }

                        if (_foulRecordCache.ResultIsRedCard)
                        {
                            ui.PhaseSixActionCounts[3]++;
                        }

                        if (_foulRecordCache.ResultIsInjury)
                        {
                            ui.PhaseSixActionCounts[4]++;
                        }
                    }
                    else if (_foulRecordCache.ActionSlot >= _holder.SecondHalfEnding.StartTimeValue &&
                             _foulRecordCache.ActionSlot <= _holder.SecondHalfEnding.EndTimeValue)
                    {
                        // A foul outside every segment range is counted in the strength groups but
                        // in no phase array.
                        ui.PhaseSevenActionCounts[0]++;
                        if (_foulRecordCache.ResultIsYellowCard)
                        {
                            ui.PhaseSevenActionCounts[1]++;
                        }

                        if (_foulRecordCache.ResultIsYellowRedCard)
                        {
                            ui.PhaseSevenActionCounts[2]++;
                        }

                        if (_foulRecordCache.ResultIsRedCard)
                        {
                            ui.PhaseSevenActionCounts[3]++;
                        }

                        if (_foulRecordCache.ResultIsInjury)
                        {
                            ui.PhaseSevenActionCounts[4]++;
                        }
                    }
                }
            }

            // Overtime fouls use the same strength grouping as regular-time fouls, but they go
            // into the overtime phases four and eight.
            foreach (var overtimeHalf in _owner.OvertimeMatchActions)
            {
                foreach (var overtimeAction in overtimeHalf.Value)
                {
                    if (overtimeAction is FoulRecord)
                    {
                        _foulRecordCache = (overtimeAction as FoulRecord);
                        if (_homeStrength > _awayStrength)
                        {
                            if (_foulRecordCache.Team == _owner.LiveMatchDataHandler.Home)
                            {
                                ui.TotalHomeStrongFouls[0] += 1;
                                if (_foulRecordCache.ResultIsYellowCard)
                                {
                                    ui.TotalHomeStrongYellowCards[0] += 1;
                                }

                                if (_foulRecordCache.ResultIsYellowRedCard)
                                {
                                    ui.TotalHomeStrongYellowRedCards[0] += 1;
                                }

                                if (_foulRecordCache.ResultIsRedCard)
                                {
                                    ui.TotalHomeStrongRedCards[0] += 1;
                                }

                                if (_foulRecordCache.ResultIsInjury)
                                {
                                    ui.TotalHomeStrongInjuries[0] += 1;
                                }
                            }
                            else
                            {
                                ui.TotalHomeStrongFouls[1] += 1;
                                if (_foulRecordCache.ResultIsYellowCard)
                                {
                                    ui.TotalHomeStrongYellowCards[1] += 1;
                                }

                                if (_foulRecordCache.ResultIsYellowRedCard)
                                {
                                    ui.TotalHomeStrongYellowRedCards[1] += 1;
                                }

                                if (_foulRecordCache.ResultIsRedCard)
                                {
                                    ui.TotalHomeStrongRedCards[1] += 1;
                                }

                                if (_foulRecordCache.ResultIsInjury)
                                {
                                    ui.TotalHomeStrongInjuries[1] += 1;
                                }
                            }
                        }
                        else if (_homeStrength == _awayStrength)
                        {
                            if (_foulRecordCache.Team == _owner.LiveMatchDataHandler.Home)
                            {
                                ui.TotalEqualStrengthFouls[0] += 1;
                                if (_foulRecordCache.ResultIsYellowCard)
                                {
                                    ui.TotalEqualStrengthYellowCards[0] += 1;
                                }

                                if (_foulRecordCache.ResultIsYellowRedCard)
                                {
                                    ui.TotalEqualStrengthYellowRedCards[0] += 1;
                                }

                                if (_foulRecordCache.ResultIsRedCard)
                                {
                                    ui.TotalEqualStrengthRedCards[0] += 1;
                                }

                                if (_foulRecordCache.ResultIsInjury)
                                {
                                    ui.TotalEqualStrengthInjuries[0] += 1;
                                }
                            }
                            else
                            {
                                ui.TotalEqualStrengthFouls[1] += 1;
                                if (_foulRecordCache.ResultIsYellowCard)
                                {
                                    ui.TotalEqualStrengthYellowCards[1] += 1;
                                }

                                if (_foulRecordCache.ResultIsYellowRedCard)
                                {
                                    ui.TotalEqualStrengthYellowRedCards[1] += 1;
                                }

                                if (_foulRecordCache.ResultIsRedCard)
                                {
                                    ui.TotalEqualStrengthRedCards[1] += 1;
                                }

                                if (_foulRecordCache.ResultIsInjury)
                                {
                                    ui.TotalEqualStrengthInjuries[1] += 1;
                                }
                            }
                        }
                        else
                        {
                            if (_foulRecordCache.Team == _owner.LiveMatchDataHandler.Home)
                            {
                                ui.TotalAwayStrongFouls[0] += 1;
                                if (_foulRecordCache.ResultIsYellowCard)
                                {
                                    ui.TotalAwayStrongYellowCards[0] += 1;
                                }

                                if (_foulRecordCache.ResultIsYellowRedCard)
                                {
                                    ui.TotalAwayStrongYellowRedCards[0] += 1;
                                }

                                if (_foulRecordCache.ResultIsRedCard)
                                {
                                    ui.TotalAwayStrongRedCards[0] += 1;
                                }

                                if (_foulRecordCache.ResultIsInjury)
                                {
                                    ui.TotalAwayStrongInjuries[0] += 1;
                                }
                            }
                            else
                            {
                                ui.TotalAwayStrongFouls[1] += 1;
                                if (_foulRecordCache.ResultIsYellowCard)
                                {
                                    ui.TotalAwayStrongYellowCards[1] += 1;
                                }

                                if (_foulRecordCache.ResultIsYellowRedCard)
                                {
                                    ui.TotalAwayStrongYellowRedCards[1] += 1;
                                }

                                if (_foulRecordCache.ResultIsRedCard)
                                {
                                    ui.TotalAwayStrongRedCards[1] += 1;
                                }

                                if (_foulRecordCache.ResultIsInjury)
                                {
                                    ui.TotalAwayStrongInjuries[1] += 1;
                                }
                            }
                        }


                        // Slots from OvertimeFirstHalf's start up to one before
                        // OvertimeSecondHalf's start count as phase four, and any other overtime
                        // foul as phase eight.
                        if (_foulRecordCache.ActionSlot >= _holder.OvertimeFirstHalf.StartTimeValue &&
                            _foulRecordCache.ActionSlot <= _holder.OvertimeSecondHalf.StartTimeValue - 1)
                        {
                            ui.PhaseFourActionCounts[0]++;
                            if (_foulRecordCache.ResultIsYellowCard)
                            {
                                ui.PhaseFourActionCounts[1]++;
                            }

                            if (_foulRecordCache.ResultIsYellowRedCard)
                            {
                                ui.PhaseFourActionCounts[2]++;
                            }

                            if (_foulRecordCache.ResultIsRedCard)
                            {
                                ui.PhaseFourActionCounts[3]++;
                            }

                            if (_foulRecordCache.ResultIsInjury)
                            {
                                ui.PhaseFourActionCounts[4]++;
                            }
                        }
                        else
                        {
                            // Phase eight takes every overtime foul outside that range, including
                            // the records created at slot 361.
                            ui.PhaseEightActionCounts[0]++;
                            if (_foulRecordCache.ResultIsYellowCard)
                            {
                                ui.PhaseEightActionCounts[1]++;
                            }

                            if (_foulRecordCache.ResultIsYellowRedCard)
                            {
                                ui.PhaseEightActionCounts[2]++;
                            }

                            if (_foulRecordCache.ResultIsRedCard)
                            {
                                ui.PhaseEightActionCounts[3]++;
                            }

                            if (_foulRecordCache.ResultIsInjury)
                            {
                                ui.PhaseEightActionCounts[4]++;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
