/*
 * Pre-calculates the fouls, cards and foul injuries for the rest of a match when the match state
 * machine enters this singleton state, then hands control to ME_InjuryPreCalculation within the
 * same entry. EnterState rolls match-wide totals minute by minute and splits them per team into
 * the owner's CacheContainer count arrays. It then tries to book a time slot for every counted
 * foul: regular slots become FoulRecords in MatchActions, and stoppage fouls go to
 * OvertimeMatchActions. When MatchActions holds any FoulRecord, it marks injuries, yellow,
 * yellow-red and red cards on those records through per-half cursors into shuffled foul lists.
 * Team index 0 is home and 1 is away, while _timeOfActionsByTeam keys home as true. The cursors
 * and the yellow-card lists are shared fields rebuilt in a fixed order on each entry.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

namespace StateMachines.MatchStates
{
    /// <summary>
    /// MatchState for Pre Calculation Fouls
    /// </summary>
    public class ME_FoulPreCalculation : State<MatchEngineProcessor>
    {
        //singleton
        private static ME_FoulPreCalculation _instance;

        /// <summary>
        /// Set on each EnterState and read by every helper for caches, modules and configs, so no
        /// helper may run before EnterState has stored it.
        /// </summary>
        private MatchEngineProcessor _owner;

        /// <summary>
        /// Match-wide totals rolled by DetermineAmounts and reset on each entry.
        /// GetOvertimeFoulInfo also raises _totalFouls when it has to create a stoppage foul.
        /// </summary>
        private int _totalFouls = 0;
        private int _totalYellowCards = 0;
        private int _totalYellowRedCards = 0;
        private int _totalRedCards = 0;
        private int _totalInjuries = 0;
        /// <summary>
        /// Regular-time foul slot keys per team, keyed true for home and false for away. Rebuilt on
        /// each entry that finds a FoulRecord, and read by the availability check and the half
        /// choice.
        /// </summary>
        private Dictionary<bool, List<int>> _timeOfActionsByTeam = new Dictionary<bool, List<int>>();
        /// <summary>
        /// Per team (0 home, 1 away), the shuffled slot keys into MatchActions that card and injury
        /// placement walk through with the cursors below.
        /// </summary>
        private List<List<int>> _shuffledActionsPerTeam = new List<List<int>>();

        private int _teamIndex;
        /// <summary>
        /// Last uniform roll in [0,1]. It is written by DistibuteFoulActionsByProbability and by
        /// GetOvertimeFoulInfo, whose value flows on into WhichHalfCheck.
        /// </summary>
        private float _randomPercentage;
        private MatchSegment _segment;
        private int _randomActionSlot;
        /// <summary>
        /// Half chosen for the latest stoppage foul. It is kept between calls, so the non-stoppage
        /// return of GetOvertimeFoulInfo carries an earlier value that its callers do not use.
        /// </summary>
        private Enums.MatchEngine.MatchHalf _halfCacheForOvertime;
        private int _remainingMinutesCache;

        /// <summary>
        /// Per team, two positions into that team's shuffled list: [0] walks first-half fouls from
        /// 0, and [1] walks second-half fouls from the first-half count. Card placement advances
        /// them.
        /// </summary>
        private List<List<int>> _currentSetIndexForShuffledActions = new();
        /// <summary>
        /// Same layout as the card cursors, but only injuries advance it. An injury can therefore
        /// land on a foul that also receives a card.
        /// </summary>
        private List<List<int>> _currentSetIndexForShuffledInjuryActions = new();
        /// <summary>
        /// Per team, the number of cards placed in regular time for each half, zeroed by
        /// InitializeDistributionLists.
        /// </summary>
        private List<List<int>> _distributedCardsPerTeam = new();
        /// <summary>
        /// Yellow-carded fouls per team (0 home, 1 away). UpdateFoulRecord appends to it, and
        /// DistributeYellowRedCardToYellowCardFouls consumes entries two at a time.
        /// </summary>
        private Dictionary<int, List<FoulRecord>> _distributedYellowCards = new();
        /// <summary>
        /// Number of each team's regular-time fouls before the first-half end. It marks where the
        /// second half begins in the shuffled lists and seeds the second-half cursors.
        /// </summary>
        private int _foulsFirstHalfHome;
        private int _foulsSecondHalfHome;
        private int _foulsFirstHalfAway;
        private int _foulsSecondHalfAway;

        /// <summary>
        /// The first constructed object registers itself as the instance; any later construction
        /// leaves _instance unchanged.
        /// </summary>
        private ME_FoulPreCalculation()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        /// <summary>
        /// Lazily creates the single instance on first read. The constructor stores itself in
        /// _instance, so the result of the new expression is not needed.
        /// </summary>
        public static ME_FoulPreCalculation Instance
        {
            get
            {
                if (_instance == null)
                    new ME_FoulPreCalculation();
                return _instance;
            }
        }

        //MatchState - Part of Singleton
        public override void EnterState(MatchEngineProcessor owner)
        {
            // Every helper below reads the match through this owner reference.
            _owner = owner;

            // Must run before distribution, because UpdateFoulRecord appends yellow-carded fouls
            // to these lists during this entry.
            InitializeDistributionLists();

            //#1 Determines the amount of fouls and cards to be distributed
            _remainingMinutesCache = _owner.CacheContainer.IsInExtraTime ? 
                _owner.MatchEndingMinute + _owner.ExtraTimeDuration - _owner.CurrentMinute : 
                _owner.MatchEndingMinute - _owner.CurrentMinute;

            // Remaining minutes run to the end of regular time, or to the end of extra time when
            // extra time is on. For example, ending minute 90 at minute 30 gives 60, and ending 90
            // with 30 extra minutes at minute 100 gives 20. Zero or a negative value rolls no
            // fouls.
            DetermineAmounts(_remainingMinutesCache);

            // Adds the per-team shares to the CacheContainer arrays with ++; it does not overwrite
            // them.
            SetFoulsCardsAndInjuriesPerTeam(_owner.LiveMatchDataHandler.Home, _owner.LiveMatchDataHandler.Away, _totalFouls, _totalYellowCards, _totalYellowRedCards, _totalRedCards, _totalInjuries);

            //#2 Distribute foul actions over match time legth
            SetTimingOfFouls(_owner.CacheContainer.FoulsCache);

            //#3 Distribute cards and injuries to the foul actions
            _owner.TimeOfAction = _owner.ActionSlotOccupationModule.SortByActionSlots(_owner.MatchActions);
            // Cleared before the Adds below, since Dictionary.Add throws on a key left from an
            // earlier entry.
            _timeOfActionsByTeam.Clear();
            // Step 3 runs only when MatchActions holds at least one FoulRecord, from this entry or
            // an earlier one. Otherwise the card and injury counts stay as counts, and no record
            // is marked.
            if (IsFoulRecordInMatchActionsRegularTime())
            {
                // Away fouls go under key false and home fouls under key true;
                // DetermineFoulVariables and WhichHalfCheck rely on that mapping.
                _timeOfActionsByTeam.Add(false, _owner.ActionSlotOccupationModule.FilterAndSortTimingsForTeam(_owner.ActionSlotOccupationModule.FilterDictionaryRegulaTimeForActions(_owner.MatchActions, false), false));
                _timeOfActionsByTeam.Add(true, _owner.ActionSlotOccupationModule.FilterAndSortTimingsForTeam(_owner.ActionSlotOccupationModule.FilterDictionaryRegulaTimeForActions(_owner.MatchActions, false), true));
                // Must precede ShuffleActions and PrepareStartIndicesForShuffledActions, because
                // both use the first-half counts computed here.
                DetermineFoulVariables(_timeOfActionsByTeam);

                // Each team's first-half count is passed so the shuffle knows where that team's
                // first half ends.
                _shuffledActionsPerTeam = _owner.ActionSlotOccupationModule.ShuffleActions(_timeOfActionsByTeam, _foulsFirstHalfAway, _foulsFirstHalfHome);
                // Card and injury counts come from the team caches filled in step 1, not from the
                // match-wide totals.
                DistributeCardsAndInjuriesToFouls(_owner.CacheContainer.YellowCardsCache, _owner.CacheContainer.YellowRedCardsCache, _owner.CacheContainer.RedCardsCache, _owner.CacheContainer.FoulInjuriesCache);
            }

            // The transition happens inside EnterState, so this state never stays active between
            // calls.
            _owner.stateMachine.ChangeState(ME_InjuryPreCalculation.Instance, true, true);
        }

        /// <summary>
        /// Nothing to undo: all working data lives in fields that the next EnterState resets.
        /// </summary>
        public override void ExitState(MatchEngineProcessor owner)
        {

        }

        /// <summary>
        /// Scans every value in MatchActions and returns true at the first FoulRecord; an empty
        /// dictionary gives false. ElementAt re-walks the collection on each step, so the scan is
        /// quadratic in the number of actions.
        /// </summary>
        private bool IsFoulRecordInMatchActionsRegularTime()
        {
            for (int i = 0; i < _owner.MatchActions.Values.Count; i++)
            {
                ME_Action action = _owner.MatchActions.Values.ElementAt(i);
                if (action is FoulRecord) 
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Initializes lists for cards distribution.
        /// </summary>
        private void InitializeDistributionLists()
        {
            // Builds two teams with two zeroed halves each, matching the [team][half] indexing in
            // DistributeCardsToFoul.
            _distributedCardsPerTeam.Clear();

            _distributedCardsPerTeam.Add(new List<int>());
            _distributedCardsPerTeam.Add(new List<int>());

            _distributedCardsPerTeam[0].Add(0);
            _distributedCardsPerTeam[0].Add(0);

            _distributedCardsPerTeam[1].Add(0);
            _distributedCardsPerTeam[1].Add(0);

            // Cleared and re-added, because Dictionary.Add throws if keys 0 and 1 are still
            // present.
            _distributedYellowCards.Clear();

            _distributedYellowCards.Add(0, new List<FoulRecord>());
            _distributedYellowCards.Add(1, new List<FoulRecord>());
        }

        /// <summary>
        /// Resets the fould values.
        /// </summary>
        private void ResetFoulValues()
        {
            _totalFouls = 0;
            _totalYellowCards = 0;
            _totalYellowRedCards = 0;
            _totalRedCards = 0;
            _totalInjuries = 0;
            _randomPercentage = 0;
        }

        /// <summary>
        /// Determines the amount of fouls and cards to be distributed for the remaining match minutes.
        /// </summary>
        /// <param name="remainingMinutes"> minutes left until MatchEnd</param>
        private void DetermineAmounts(int remainingMinutes)
        {
            // Totals are accumulated with += below, so they must start from zero on each entry.
            ResetFoulValues();

            //Fouls
            for (int i = 0; i < remainingMinutes; i++)
            {
                // One Bernoulli roll per remaining minute. The expected count is FoulProbability ×
                // minutes, for example 0.2 × 60 ≈ 12 fouls.
                _totalFouls += UnityEngine.Random.Range(0f, 1f) < _owner.MatchprobabilitiesAndValuesObject.FoulProbability ? 1 : 0;
            }

            //Cards and Injuries
            for (int i = 0; i < _totalFouls; i++)
            {
                // Each foul rolls each outcome independently, so one roll round can raise several
                // totals. These are counts only; no foul is tied to a card here.
                _totalYellowCards += UnityEngine.Random.Range(0f, 1f) < _owner.MatchprobabilitiesAndValuesObject.YellowCardProbability ? 1 : 0;
                _totalYellowRedCards += UnityEngine.Random.Range(0f, 1f) < _owner.MatchprobabilitiesAndValuesObject.YellowRedCardProbability ? 1 : 0;
                _totalRedCards += UnityEngine.Random.Range(0f, 1f) < _owner.MatchprobabilitiesAndValuesObject.RedCardProbability ? 1 : 0;
                // The per-foul chance is AverageFoulInjuries divided by the foul count, so the
                // expected injury total is about the average: 0.5 over 10 fouls gives 0.05 per
                // foul. The loop only runs with at least one foul, so the division never sees
                // zero. An average at or above the foul count makes every roll succeed.
                _totalInjuries += UnityEngine.Random.Range(0f, 1f) < _owner.ProbabilityConfigs.KeyValuesConfig.KeyValueHolder.AverageFoulInjuries.Value / _totalFouls ? 1 : 0;
            }

            // Yellow-red rolls are counted as red cards, and the yellow-red total is then zeroed,
            // so no yellow-red cards are split per team from these totals.
            _totalRedCards += _totalYellowRedCards;
            _totalYellowRedCards = 0;

            if (_totalYellowRedCards * 2 > _totalYellowCards)
                _totalYellowCards = _totalYellowRedCards * 2;

            // When outcomes outnumber fouls, their sum is added to the fouls. For example, 3 fouls
            // and 4 outcomes give 7 fouls, so afterwards fouls are at least the outcome count.
            if (_totalFouls < _totalYellowCards + _totalYellowRedCards + _totalRedCards + _totalInjuries)
                _totalFouls += _totalYellowCards + _totalYellowRedCards + _totalRedCards + _totalInjuries;
        }

        /// <summary>
        /// Sets the number of fouls, cards, and injuries per team for the remaining match minutes.
        /// </summary>
        /// <param name="homeTeam"> home team cache</param>
        /// <param name="awayTeam"> away team cache</param>
        /// <param name="numberOfFouls">number of fouls</param>
        /// <param name="numberOfYellowCards">number of yellow cards</param>
        /// <param name="numberOfYellowRedCards">number of yellow red cards</param>
        /// <param name="numberOfRedCards">number of red cards</param>
        /// <param name="numberOfInjuries">number of injuries</param>
        private void SetFoulsCardsAndInjuriesPerTeam(MatchClubCache homeTeam, MatchClubCache awayTeam, int numberOfFouls, int numberOfYellowCards, int numberOfYellowRedCards, int numberOfRedCards, int numberOfInjuries)
        {
            // Index 0 of the strength cache is home and 1 is away.
            int homeTeamStrength = _owner.CacheContainer.TeamStrengthCache[0];
            int awayTeamStrength = _owner.CacheContainer.TeamStrengthCache[1];

            // This is the chance that one item goes to home. Equal strength gives 0.5, a stronger
            // home gets only 0.33, and a stronger away gives home 0.66. For example, home 80
            // against away 70 sends a roll of 0.5 to away.
            float teamStrengthProbability = 0.5f;

            if (homeTeamStrength > awayTeamStrength)
                teamStrengthProbability = 0.33f;
            else if (homeTeamStrength < awayTeamStrength)
                teamStrengthProbability = 0.66f;

            // Injuries are split evenly and ignore team strength.
            DistibuteFoulActionsByProbability(numberOfInjuries, 0.5f, Enums.MatchEngine.FoulOutcome.Injury);
            // The order matters. Yellow-red precedes yellow so the yellow top-up sees yellow-red
            // counts, and fouls come last so their top-up covers every card and injury.
            DistibuteFoulActionsByProbability(numberOfRedCards, teamStrengthProbability, Enums.MatchEngine.FoulOutcome.RedCard);
            DistibuteFoulActionsByProbability(numberOfYellowRedCards, teamStrengthProbability, Enums.MatchEngine.FoulOutcome.YellowRedCard);
            DistibuteFoulActionsByProbability(numberOfYellowCards, teamStrengthProbability, Enums.MatchEngine.FoulOutcome.YellowCard);
            DistibuteFoulActionsByProbability(numberOfFouls, teamStrengthProbability, Enums.MatchEngine.FoulOutcome.Default);
        }

        /// <summary>
        /// Applies Trait and Skill modifications, adjusting fouls and cards for the remaining minutes.
        /// Bonuses for cards or less fouls are applied for the opponent (bonus related to the home team are applied to the away team).
        /// </summary>
        private void TraitAndSkillModification(int remainingMinutes)
        {
            var additonalFoulCountPerTeam = new int[2];
            var additionalYellowCardCountPerTeam = new int[2];

            var homeTuple = _owner.SkillTraitModule.GetTraitFoulBonus(_owner.LiveMatchDataHandler.Home);
            additonalFoulCountPerTeam[0] += homeTuple.Item1[0];
            additonalFoulCountPerTeam[1] += homeTuple.Item1[1];
            additionalYellowCardCountPerTeam[0] += homeTuple.Item2[0];
            additionalYellowCardCountPerTeam[1] += homeTuple.Item2[1];

            var awayTuple = _owner.SkillTraitModule.GetTraitFoulBonus(_owner.LiveMatchDataHandler.Away);
            additonalFoulCountPerTeam[0] += awayTuple.Item1[1];
            additonalFoulCountPerTeam[1] += awayTuple.Item1[0];
            additionalYellowCardCountPerTeam[0] += awayTuple.Item2[1];
            additionalYellowCardCountPerTeam[1] += awayTuple.Item2[0];

            _totalFouls += additonalFoulCountPerTeam[0] + additonalFoulCountPerTeam[1];

            _owner.CacheContainer.FoulsCache[0] += additonalFoulCountPerTeam[0];
            _owner.CacheContainer.FoulsCache[1] += additonalFoulCountPerTeam[1];
            _owner.CacheContainer.YellowCardsCache[0] += additionalYellowCardCountPerTeam[0];
            _owner.CacheContainer.YellowCardsCache[1] += additionalYellowCardCountPerTeam[1];
        }

        /// <summary>
        /// Distributes foul actions based on probability for a given team strength.
        /// </summary>
        /// <param name="numberActions"> the actions to distribute</param>
        /// <param name="teamStrengthProbability">probability of team strength</param>
        /// <param name="outcome">type of the distributed action</param>
        private void DistibuteFoulActionsByProbability(int numberActions, float teamStrengthProbability, Enums.MatchEngine.FoulOutcome outcome)
        {
            // One roll per item picks the receiving team before the outcome-specific handling.
            for (int i = 0; i < numberActions; i++)
            {
                //Determines which is the receiving team
                _randomPercentage = UnityEngine.Random.Range(0f, 1f);
                // A roll equal to the probability still goes to home (index 0).
                _teamIndex = _randomPercentage <= teamStrengthProbability ? 0 : 1;

                //Adds the action based on type
                switch (outcome)
                {
                    case Enums.MatchEngine.FoulOutcome.YellowCard:
                        // Home gets the yellow while it has fewer than twice its yellow-red count,
                        // then away under the same rule, and otherwise the rolled team does. For
                        // example, home with 1 yellow-red and 0 yellows takes the next two
                        // yellows, whatever the roll.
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
                            _owner.CacheContainer.YellowCardsCache[_teamIndex]++;
                        }
                        break;

                    case Enums.MatchEngine.FoulOutcome.YellowRedCard:
                        _owner.CacheContainer.YellowRedCardsCache[_teamIndex]++;
                        break;

                    case Enums.MatchEngine.FoulOutcome.RedCard:
                        _owner.CacheContainer.RedCardsCache[_teamIndex]++;
                        break;

                    case Enums.MatchEngine.FoulOutcome.Injury:
                        // The count is stored under the index that CoreUtils.SwitchBinaryIndex
                        // returns for the rolled team, not under the rolled index itself.
                        _owner.CacheContainer.FoulInjuriesCache[CoreUtils.SwitchBinaryIndex(_teamIndex)]++;
                        break;

                    case Enums.MatchEngine.FoulOutcome.Default:

                        // Fouls fill home until its fouls reach its cards plus injuries, then
                        // away, and only then follow the roll. For example, home with 2 outcomes
                        // and 1 foul takes the next foul.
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
                        // Any other outcome value throws and aborts EnterState before the state
                        // change.
                        throw new Exception($"Outcome {outcome} is not existing.");
                }
            }
        }

        /// <summary>
        /// Checks if there are less yellow cards than yellow red cards for the specified team index in the container.
        /// </summary>
        /// <param name="container"> The container holding team cards</param>
        /// <param name="teamIndex">The index of the team</param>
        /// <returns></returns>
        private bool AreLessYellowThanYellowRed(ME_CacheContainer container, int teamIndex)
        {
            // Compares against twice the yellow-red count. For example, 1 yellow-red and 1 yellow
            // gives 1 < 2, which is true.
            if (container.YellowCardsCache[teamIndex] < container.YellowRedCardsCache[teamIndex] * 2)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True while the team's foul count is below the sum of its yellow, yellow-red, red and
        /// injury counts from the cache.
        /// </summary>
        private bool AreLessFoulsThanOutcomes(ME_CacheContainer container, int teamIndex)
        {
            if (container.FoulsCache[teamIndex] <
                container.YellowCardsCache[teamIndex] + 
                container.YellowRedCardsCache[teamIndex] + 
                container.RedCardsCache[teamIndex] +
                container.FoulInjuriesCache[teamIndex])
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the timing of fouls for the given list.
        /// </summary>
        /// <param name="fouls">The list of fouls to set timing for.</param>
        private void SetTimingOfFouls(int[] fouls)
        {
            // teams 0 is home and 1 is away, and the loop books one slot attempt per foul counted
            // in the cache.
            for (int teams = 0; teams < fouls.Length; teams++)
            {
                for (int numberOfFouls = 0; numberOfFouls < fouls[teams]; numberOfFouls++)
                {
                    // A null segment leaves the foul without a slot or record, although the cache
                    // still counts it.
                    _segment = _owner.ProbabilityConfigs.MatchSectionsConfig.ReturnRandomAvailableMatchSegment(_owner);

                    if (_segment != null)
                    {
                        // An end value of -1 marks a stoppage segment. Its foul goes to
                        // OvertimeMatchActions at fixed slot 181 for the first half and 361
                        // otherwise, never into MatchActions.
                        if (_segment.EndTimeValue == -1)
                        {
                            _owner.OvertimeMatchActions[_segment.Half].Add(new FoulRecord(_segment.Half == Enums.MatchEngine.MatchHalf.FirstHalf ? 181 : 361, _segment.Half, teams == 0 ? _owner.LiveMatchDataHandler.Home : _owner.LiveMatchDataHandler.Away, false, false, false, false));
                            Debug.Log("OvertimeFoul");
                        }
                        else
                        {
                            // Books the segment range, rolls one slot inside it, then marks that
                            // slot used. Later rolls skip the slot, so the dictionary key added
                            // below stays unique.
                            _owner.ActionSlotOccupationModule.CreateToBookActionTimeSlot(_segment.StartTimeValue, _segment.EndTimeValue);
                            _randomActionSlot = _owner.ActionSlotOccupationModule.RollRandomActionSlot(_owner.ActionSlotOccupationModule.ToBookActionSegmentSlots);

                            _owner.ActionSlotOccupationModule.DefineMinuteAsUsed(_randomActionSlot);

                            // Once the segment has no free slot left, it is recorded in
                            // OccupiedSegments.
                            if (_owner.ActionSlotOccupationModule.IsSegmentNowFull(_segment.StartTimeValue, _segment.EndTimeValue))
                            {
                                _owner.ActionSlotOccupationModule.OccupiedSegments.Add(_segment);
                            }

                            AddNewFoulToDictionary(teams, _owner.MatchActions, _randomActionSlot);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new foul to the specified dictionary of actions based on the team and action slot. <br></br><br></br>
        /// Should only be used for Fouls of MatchActionSystem. Not in Overtime.
        /// </summary>
        /// <param name="team"> The team (0 for home team, 1 for away team)</param>
        /// <param name="actions">The dictionary of actions to add the foul to</param>
        /// <param name="actionSlot"> The action slot where the foul occurred</param>
        private void AddNewFoulToDictionary(int team, Dictionary<int, ME_Action> actions, int actionSlot)
        {
            Enums.MatchEngine.MatchHalf half;

            // Slot bounds scale minutes by SlotsPerMinute. With 2 slots per minute, half-time 45,
            // ending 90 and 30 extra minutes: slots up to 90 are the first half, up to 180 the
            // second, up to (90 + 15) × 2 = 210 the first extra half, and beyond that the second.
            // An odd extra-time duration is halved with integer division.
            if(actionSlot <= _owner.MatchHalfTimeMinute * _owner.SlotsPerMinute)
                half = Enums.MatchEngine.MatchHalf.FirstHalf;
            else if(actionSlot <= _owner.MatchEndingMinute * _owner.SlotsPerMinute)
                half = Enums.MatchEngine.MatchHalf.SecondHalf;
            else if(actionSlot <= (_owner.MatchEndingMinute + _owner.ExtraTimeDuration / 2) * _owner.SlotsPerMinute)
                half = Enums.MatchEngine.MatchHalf.ExtraTimeFirstHalf;
            else
                half = Enums.MatchEngine.MatchHalf.ExtraTimeSecondHalf;

            if (team == 0)
            {
                // Dictionary.Add throws if the slot already holds an action, so the slot must be
                // one not yet used.
                actions.Add(actionSlot, new FoulRecord(actionSlot, half, _owner.LiveMatchDataHandler.Home, false, false, false, false));
            }
            else
            {
                actions.Add(actionSlot, new FoulRecord(actionSlot, half, _owner.LiveMatchDataHandler.Away, false, false, false, false));
            }
        }   

        /// <summary>
        /// Determines foul variables using the provided foulsByTeam dictionary.
        /// </summary>
        /// <param name="foulsByTeam">A dictionary containing fouls categorized by team.</param>
        private void DetermineFoulVariables(Dictionary<bool, List<int>> foulsByTeam)
        {
            // Home reads key true and away reads key false, matching how EnterState filled the
            // dictionary.
            DeterimineFoulVariablesByTeam(foulsByTeam[true], ref _foulsFirstHalfHome, ref _foulsSecondHalfHome);
            DeterimineFoulVariablesByTeam(foulsByTeam[false], ref _foulsFirstHalfAway, ref _foulsSecondHalfAway);
        }

        /// <summary>
        /// Determines foul variables for a specific team's fouls list.
        /// Distinction between fould for you and fouls for the opponent.
        /// </summary>
        /// <param name="foulsByTeam">A list of fouls for a specific team.</param>
        /// <param name="foulsFirstHalf">The number of fouls in the first half.</param>
        /// <param name="foulsSecondHalf">The number of fouls in the second half.</param>
        private void DeterimineFoulVariablesByTeam(List<int> foulsByTeam, ref int foulsFirstHalf, ref int foulsSecondHalf)
        {
            // The default with no split found is all fouls in the first half and none in the
            // second.
            foulsFirstHalf = foulsByTeam.Count;
            foulsSecondHalf = foulsByTeam.Count - foulsFirstHalf;

            for (int i = 0; i < foulsByTeam.Count; i++)
            {
                // The first slot past the configured first-half end splits the list, which relies
                // on ascending slots. For example, [10, 50, 200, 300] with an end of 180 gives 2
                // first-half and 2 second-half fouls.
                if (foulsByTeam[i] > _owner.ProbabilityConfigs.MatchSectionsConfig.MatchSegmentProbabilityHolder.FirstHalfEnding.EndTimeValue)
                {
                    foulsFirstHalf = i;
                    foulsSecondHalf = foulsByTeam.Count - foulsFirstHalf;
                    break;
                }
            }
        }

        private void DistributeCardsAndInjuriesToFouls(int[] yellowCards, int[] yellowRedCards, int[] redCards, int[] injuries)
        {
            // The cursors must be reset from the fresh first-half counts before any card or injury
            // is placed.
            PrepareStartIndicesForShuffledActions();

            // Injuries and yellows come first. Yellow-red cards are then taken from pairs of the
            // yellows just placed, which is why the yellow lists are ordered before them, and reds
            // come last.
            IterateThroughFoulOutcomes(injuries, Enums.MatchEngine.FoulOutcome.Injury);
            IterateThroughFoulOutcomes(yellowCards, Enums.MatchEngine.FoulOutcome.YellowCard);

            ///Prepare list and correct for cases in which a 3rd card is drawn directly after a second card
            PrepareDistributedYellowCardsForTeam(0);
            PrepareDistributedYellowCardsForTeam(1);

            IterateThroughFoulOutcomes(yellowRedCards, Enums.MatchEngine.FoulOutcome.YellowRedCard);
            IterateThroughFoulOutcomes(redCards, Enums.MatchEngine.FoulOutcome.RedCard);
        }

        /// <summary>
        /// Iterates through the provided foul outcomes based on the specified foul outcome type.
        /// </summary>
        /// <param name="foulOutcomes"> List of foul outcomes</param>
        /// <param name="foulOutcome"> Type of foul outcome<</param>
        private void IterateThroughFoulOutcomes(int[] foulOutcomes, Enums.MatchEngine.FoulOutcome foulOutcome)
        {
            // i is the team index (0 home, 1 away), and the inner loop places that team's count
            // one at a time.
            for (int i = 0; i < foulOutcomes.Length; i++)
            {
                for (int j = 0; j < foulOutcomes[i]; j++)
                {
                    if (foulOutcome == Enums.MatchEngine.FoulOutcome.Injury)
                    {
                        DistributeInjuryToFoul(i);
                    }
                    else if (foulOutcome == Enums.MatchEngine.FoulOutcome.YellowRedCard)
                    {
                        DistributeYellowRedCardToYellowCardFouls(i);
                    }
                    else
                    {
                        DistributeCardsToFoul(i, foulOutcome);
                    }
                }
            }
        }

        private void DistributeInjuryToFoul(int teamIndex)
        {
            // Decides between a stoppage foul and a regular one, and supplies the roll used for
            // the half choice.
            var probabilityInfo = GetOvertimeFoulInfo(teamIndex, Enums.MatchEngine.FoulOutcome.Injury);

            if (probabilityInfo.Item1)
            {
                // Range with int bounds excludes the upper bound, so the roll is a valid position
                // among this team's unmarked stoppage fouls. GetOvertimeFoulIndices throws when
                // there are none.
                var freeIndices = GetOvertimeFoulIndices(probabilityInfo.Item3, Enums.MatchEngine.FoulOutcome.Injury, teamIndex);
                var roll = UnityEngine.Random.Range(0, freeIndices.Count);
                UpdateFoulRecord(_owner.OvertimeMatchActions[probabilityInfo.Item3][freeIndices[roll]] as FoulRecord, Enums.MatchEngine.FoulOutcome.Injury);
                // A stoppage foul is counted in the per-half slot of its regular half: 0 for
                // FirstHalf and 1 for anything else.
                HalfTimeCacheSetting(Enums.MatchEngine.FoulOutcome.Injury, probabilityInfo.Item3 == Enums.MatchEngine.MatchHalf.FirstHalf ? 0 : 1, teamIndex);
            }
            else
            {
                // The roll from GetOvertimeFoulInfo decides the half, corrected for halves with no
                // fouls or no foul left.
                var halfResult = WhichHalfCheck(probabilityInfo.Item2, teamIndex, _foulsFirstHalfHome, _foulsFirstHalfAway, true);
                // The chain is cursor → position in the shuffled list → slot key → FoulRecord in
                // MatchActions.
                UpdateFoulRecord(_owner.MatchActions[_shuffledActionsPerTeam[teamIndex][_currentSetIndexForShuffledInjuryActions[teamIndex][halfResult]]] as FoulRecord, Enums.MatchEngine.FoulOutcome.Injury);  
                // Advancing the injury cursor makes the next injury in this half take the next
                // shuffled foul.
                _currentSetIndexForShuffledInjuryActions[teamIndex][halfResult]++;
                HalfTimeCacheSetting(Enums.MatchEngine.FoulOutcome.Injury, halfResult, teamIndex);
            }
        }

        /// <summary>
        /// Distributes a foul to a random team and updates the corresponding team statistics.
        /// </summary>
        private void DistributeCardsToFoul(int teamIndex, Enums.MatchEngine.FoulOutcome foulOutcome)
        {
            // Same stoppage-or-regular decision as for injuries, made per card.
            var probabilityInfo = GetOvertimeFoulInfo(teamIndex, foulOutcome);

            if (probabilityInfo.Item1)
            {
                // GetOvertimeFoulIndices throws when the team has no unmarked stoppage foul for
                // this outcome.
                var freeIndices = GetOvertimeFoulIndices(probabilityInfo.Item3, foulOutcome, teamIndex);
                var roll = UnityEngine.Random.Range(0, freeIndices.Count);
                UpdateFoulRecord(_owner.OvertimeMatchActions[probabilityInfo.Item3][freeIndices[roll]] as FoulRecord, foulOutcome);
                HalfTimeCacheSetting(foulOutcome, probabilityInfo.Item3 == Enums.MatchEngine.MatchHalf.FirstHalf ? 0 : 1, teamIndex);
            }
            else
            {
                // The card cursors are checked for exhaustion, separately from the injury cursors.
                var halfResult = WhichHalfCheck(probabilityInfo.Item2, teamIndex, _foulsFirstHalfHome, _foulsFirstHalfAway, false);
                // Marking a yellow here also appends the record to _distributedYellowCards for the
                // later yellow-red pass.
                UpdateFoulRecord(_owner.MatchActions[_shuffledActionsPerTeam[teamIndex][_currentSetIndexForShuffledActions[teamIndex][halfResult]]] as FoulRecord, foulOutcome);
                _distributedCardsPerTeam[teamIndex][halfResult]++;
                // Moves this half's card cursor on, so the next card in the same half lands on a
                // different foul.
                _currentSetIndexForShuffledActions[teamIndex][halfResult]++;
                HalfTimeCacheSetting(foulOutcome, halfResult, teamIndex);
            }
        }

        /// <summary>
        /// Distributes a yellow-red card to an existing yellow card on a specified team.
        /// </summary>
        /// <param name="teamIndex">The team index: 0 for home, 1 for away.</param>
        private void DistributeYellowRedCardToYellowCardFouls(int teamIndex)
        {
            // Integer Range excludes its upper bound, so random lies in 0..count-2 and random+1 in
            // 1..count-1. The later of two adjacent yellows becomes the yellow-red. For example,
            // [A@20, B@90, C@150] with a roll of 1 marks C, then removes C and B, leaving [A].
            int random = UnityEngine.Random.Range(0, _distributedYellowCards[teamIndex].Count - 1);

            try
            {
                UpdateFoulRecord(_distributedYellowCards[teamIndex][random + 1], Enums.MatchEngine.FoulOutcome.YellowRedCard);
                // The higher index is removed first so the lower index still points at the earlier
                // yellow.
                _distributedYellowCards[teamIndex].RemoveAt(random + 1);
                _distributedYellowCards[teamIndex].RemoveAt(random);
            }
            catch
            {
                // With fewer than two yellows the indexing throws. The exception is caught and the
                // lists are logged, and no yellow-red is placed for this card.
                DebugForYellowRedCards(teamIndex, random);
            }
        }

        /// <summary>
        /// Adjusts the order of distributed YellowCards fot the specifie team on overtime.
        /// </summary>
        /// <param name="teamIndex">The team index: 0 for home, 1 for away.</param>
        private void PrepareDistributedYellowCardsForTeam(int teamIndex)
        {
            // Sorting by slot makes adjacent entries consecutive in time, which the yellow-red
            // pairing depends on.
            _distributedYellowCards[teamIndex] = _distributedYellowCards[teamIndex].OrderBy(x => x.ActionSlot).ToList();

            List<FoulRecord> overtimeYellowCardsToBeMovedUp = new List<FoulRecord>();

            for (int i = 0; i < _distributedYellowCards[teamIndex].Count; i++)
            {
                // First-half stoppage yellows sit at slot 181 with Half FirstHalf; they are pulled
                // out so they can be re-inserted below.
                if (_distributedYellowCards[teamIndex][i].ActionSlot == 181 && _distributedYellowCards[teamIndex][i].Half == Enums.MatchEngine.MatchHalf.FirstHalf)
                { 
                    overtimeYellowCardsToBeMovedUp.Add(_distributedYellowCards[teamIndex][i]);
                    _distributedYellowCards[teamIndex].RemoveAt(i);
                    // Stepping back after RemoveAt keeps the element that shifted into position i
                    // from being skipped.
                    i--;
                }
            }

            if (overtimeYellowCardsToBeMovedUp.Count > 0)
            {
                foreach (var entry in overtimeYellowCardsToBeMovedUp)
                {
                    // Each entry goes before the first record with a slot above 180, so it follows
                    // every slot up to 180. A previously inserted 181 entry counts as above 180,
                    // so several such entries end up in reverse order.
                    int insertIndex = _distributedYellowCards[teamIndex].FindIndex(x => x.ActionSlot > 180);

                    if (insertIndex >= 0)
                    {
                        _distributedYellowCards[teamIndex].Insert(insertIndex, entry);
                    }
                    else
                    {
                        // When no record lies past slot 180, the entry is appended at the end.
                        _distributedYellowCards[teamIndex].Add(entry);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the flag for the outcome on the shared record; the same object is referenced from
        /// MatchActions or OvertimeMatchActions.
        /// </summary>
        private void UpdateFoulRecord(FoulRecord record, Enums.MatchEngine.FoulOutcome foulOutcome)
        {
            switch (foulOutcome)
            {
                case Enums.MatchEngine.FoulOutcome.YellowCard:
                    record.ResultIsYellowCard = true;
                    // The team comes from the record itself, not from the caller's team index.
                    int teamIsHomeTeam = record.Team.IsHomeTeam ? 0 : 1;
                    _distributedYellowCards[teamIsHomeTeam].Add(record);
                    break;
                case Enums.MatchEngine.FoulOutcome.YellowRedCard:
                    record.ResultIsYellowRedCard = true;
                    break;
                case Enums.MatchEngine.FoulOutcome.RedCard:
                    record.ResultIsRedCard = true;
                    break;
                case Enums.MatchEngine.FoulOutcome.Injury:
                    record.ResultIsInjury = true;
                    break;
                default:
                    throw new Exception($"Wrong card type of {foulOutcome} has been passed.");
            }
        }

        /// <summary>
        /// Returns positions within the half's stoppage list where this team's fouls lack the flag
        /// for this outcome. For cards only that card's own flag is checked. The caller draws a
        /// random position from the result.
        /// </summary>
        private List<int> GetOvertimeFoulIndices(Enums.MatchEngine.MatchHalf whichMatchHalf, Enums.MatchEngine.FoulOutcome foulOutcome, int teamIndex)
        {
            List<int> foulIndices = new();

            for (int i = 0; i < _owner.OvertimeMatchActions[whichMatchHalf].Count; i++)
            {
                if (_owner.OvertimeMatchActions[whichMatchHalf][i] is FoulRecord fr && fr.Team.IsHomeTeam == (teamIndex == 0))
                {
                    switch (foulOutcome)
                    {
                        case Enums.MatchEngine.FoulOutcome.YellowCard:
                            if (!fr.ResultIsYellowCard)
                                foulIndices.Add(i);
                            break;

                        case Enums.MatchEngine.FoulOutcome.YellowRedCard:
                            if (!fr.ResultIsYellowRedCard)
                                foulIndices.Add(i);
                            break;

                        case Enums.MatchEngine.FoulOutcome.RedCard:
                            if (!fr.ResultIsRedCard)
                                foulIndices.Add(i);
                            break;

                        case Enums.MatchEngine.FoulOutcome.Injury:
                            if (!fr.ResultIsInjury)
                                foulIndices.Add(i);
                            break;
                    }
                }
            }

            // An empty result throws, so callers reach this only after GetOvertimeFoulInfo has
            // found or created a suitable stoppage foul.
            if (foulIndices.Count == 0)
                throw new Exception($"FoulIndices Count for {foulOutcome} in Overtime is 0 {_owner.OvertimeMatchActions[whichMatchHalf].Count} {whichMatchHalf}");

            return foulIndices;
        }

        /// <summary>
        /// Increases the per-half counter of the given outcome for the given team.
        /// </summary>
        /// <param name="foulOutcome"></param>
        /// <param name="whichHalf">0: First Half | 1: Second Half | 2: OvertimeFirstHalf | 3: OvertimeSecondHalf</param>
        /// <param name="team">0 = Home | 1 = Away</param>
        private void HalfTimeCacheSetting(Enums.MatchEngine.FoulOutcome foulOutcome, int whichHalf, int team)
        {
            // Adds one to the per-half array of the outcome for the team. A team other than 0 or
            // 1, or an outcome not listed, changes nothing.
            switch (foulOutcome)
            {
                case Enums.MatchEngine.FoulOutcome.YellowCard:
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
                    break;

                case Enums.MatchEngine.FoulOutcome.YellowRedCard:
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
                    break;

                case Enums.MatchEngine.FoulOutcome.RedCard:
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
                    break;

                case Enums.MatchEngine.FoulOutcome.Injury:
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
                    break;
            }
        }

        /// <summary>
        /// Returns 0 for the first half or 1 for the second. The result is used directly as the
        /// index into the cursor lists.
        /// </summary>
        private int WhichHalfCheck(float randomPercentage, int teamIndex, int possibilitiesFirstHalfHome, int possibilitiesFirstHalfAway, bool isInjury)
        {
            // teamIndex 0 is home, which matches key true in _timeOfActionsByTeam.
            var justTeamList = teamIndex == 0 ? _timeOfActionsByTeam[true] : _timeOfActionsByTeam[false];
            // This team's first-half foul count, which is also where its second-half cursor
            // starts.
            int foulsForCurrentTeam = teamIndex == 0 ? possibilitiesFirstHalfHome : possibilitiesFirstHalfAway;

            // No first-half fouls force the second half, and all fouls in the first half force the
            // first. For an empty list both tests hold, and the second one wins with 0.
            randomPercentage = foulsForCurrentTeam == 0 ? 1f : randomPercentage;
            randomPercentage = foulsForCurrentTeam == justTeamList.Count ? 0f : randomPercentage;

            // A roll of 0.45 or less picks the first half, otherwise the second.
            int result = randomPercentage <= 0.45f ? (int)Enums.MatchEngine.MatchHalf.FirstHalf : (int)Enums.MatchEngine.MatchHalf.SecondHalf;

            if (isInjury)
            {
                // An exhausted half is redirected to the other one. A second-half cursor at the
                // end of the list forces the first half, and a first-half cursor at or past the
                // first-half count forces the second half.
                randomPercentage = result == 1 && (_currentSetIndexForShuffledInjuryActions[teamIndex][result] >= justTeamList.Count) ? 0f :
                    result == 0 && (_currentSetIndexForShuffledInjuryActions[teamIndex][result] >= foulsForCurrentTeam) ? 1f : randomPercentage;
            }
            else
            {
                // The card cursors are checked here, so running out of fouls for cards and running
                // out for injuries are tracked apart.
                randomPercentage = result == 1 && (_currentSetIndexForShuffledActions[teamIndex][result] >= justTeamList.Count) ? 0f :
                 result == 0 && (_currentSetIndexForShuffledActions[teamIndex][result] >= foulsForCurrentTeam) ? 1f : randomPercentage;
            }

            // Recomputed after redirection. For example, home with 3 first-half fouls, first-half
            // cursor at 3 and a roll of 0.2 is redirected to the second half.
            result = randomPercentage <= 0.45f ? (int)Enums.MatchEngine.MatchHalf.FirstHalf : (int)Enums.MatchEngine.MatchHalf.SecondHalf;

            return result;
        }

        /// <summary>
        /// Returns (place in stoppage time, roll for WhichHalfCheck, stoppage half). The roll is -1
        /// when an existing stoppage foul is picked, since callers do not read it then.
        /// </summary>
        private (bool, float, Enums.MatchEngine.MatchHalf) GetOvertimeFoulInfo(int teamIndex, Enums.MatchEngine.FoulOutcome foulOutcome)
        {
            bool shouldFoulBeInOvertime;
            bool shouldFoulBeForFirstHalf;

            // True when the roll is at or below the first-half share; the callers roll in [0,
            // total] for this.
            bool scheduleForFirstHalf(float roll, float min)
            {
                if (roll <= min)
                    return true;

                return false;
            }

            // Availability is checked per team and outcome: for injuries a foul without an injury,
            // for cards a foul without any card consequence.
            var isOvertimeFoulAvailableFirstHalf = IsOvertimeFoulAvailableForTeam(_owner.OvertimeMatchActions[Enums.MatchEngine.MatchHalf.FirstHalf], teamIndex == 0, foulOutcome);
            var isOvertimeFoulAvailableSecondHalf = IsOvertimeFoulAvailableForTeam(_owner.OvertimeMatchActions[Enums.MatchEngine.MatchHalf.SecondHalf], teamIndex == 0, foulOutcome);
            var isRegularTimeFoulAvailable = IsRegularTimeFoulAvailable(_timeOfActionsByTeam, teamIndex == 0, foulOutcome);
            var firstHalfProbability = _owner.ProbabilityConfigs.MatchSectionsConfig.ReturnOvertimeProbabilityOfHalf(Enums.MatchEngine.MatchHalf.FirstHalf);
            var secondHalfProbability = _owner.ProbabilityConfigs.MatchSectionsConfig.ReturnOvertimeProbabilityOfHalf(Enums.MatchEngine.MatchHalf.SecondHalf);
            // The sum of both halves' configured probabilities is the chance of stoppage
            // placement, for example 0.1 + 0.05 = 0.15.
            var overtimeTotal = firstHalfProbability + secondHalfProbability;
            // This roll is kept for the half choice in regular time; a separate roll on the next
            // line decides stoppage placement.
            _randomPercentage = UnityEngine.Random.Range(0f, 1f);
            bool isOvertimeRolled = UnityEngine.Random.Range(0f, 1f) <= overtimeTotal;

            // Stoppage placement is forced whenever the team has no free regular foul left for
            // this outcome.
            if (isOvertimeRolled || !isRegularTimeFoulAvailable)
            {
                shouldFoulBeInOvertime = true;
            }
            else
            {
                shouldFoulBeInOvertime = false;
            }

            if (shouldFoulBeInOvertime)
            {
                if (isOvertimeFoulAvailableFirstHalf && isOvertimeFoulAvailableSecondHalf)
                {
                    // Choose random half if both halves are available
                    var random = UnityEngine.Random.Range(0f, overtimeTotal);
                    // The draw is scaled to the total so halves keep their relative shares. For
                    // example, first 0.1 and second 0.05 give a total of 0.15, and a draw of 0.08
                    // lands in the first half.
                    shouldFoulBeForFirstHalf = scheduleForFirstHalf(random, firstHalfProbability);
                    _halfCacheForOvertime = shouldFoulBeForFirstHalf == true ? Enums.MatchEngine.MatchHalf.FirstHalf : Enums.MatchEngine.MatchHalf.SecondHalf;
                    return (true, -1f, _halfCacheForOvertime);
                }
                else if (isOvertimeFoulAvailableFirstHalf && !isOvertimeFoulAvailableSecondHalf)
                {
                    // Schedule for first half
                    _halfCacheForOvertime = Enums.MatchEngine.MatchHalf.FirstHalf;
                    return (true, -1f, _halfCacheForOvertime);
                }
                else if (!isOvertimeFoulAvailableFirstHalf && isOvertimeFoulAvailableSecondHalf)
                {
                    // Schedule for second half
                    _halfCacheForOvertime = Enums.MatchEngine.MatchHalf.SecondHalf;
                    return (true, -1f, _halfCacheForOvertime);
                }
                else if (!isOvertimeFoulAvailableFirstHalf && !isOvertimeFoulAvailableSecondHalf && isRegularTimeFoulAvailable)
                {
                    // Add a new overtime foul to a random half
                    var random = UnityEngine.Random.Range(0f, overtimeTotal);
                    shouldFoulBeForFirstHalf = scheduleForFirstHalf(random, firstHalfProbability);
                    _halfCacheForOvertime = shouldFoulBeForFirstHalf == true ? Enums.MatchEngine.MatchHalf.FirstHalf : Enums.MatchEngine.MatchHalf.SecondHalf;
                    // A new stoppage foul is appended so GetOvertimeFoulIndices can find it next.
                    // _totalFouls is raised, but the team caches are not.
                    _owner.OvertimeMatchActions[_halfCacheForOvertime].Add(new FoulRecord(_halfCacheForOvertime == Enums.MatchEngine.MatchHalf.FirstHalf ? 181 : 361, _halfCacheForOvertime, 
                        teamIndex == 0 ? _owner.LiveMatchDataHandler.Home : _owner.LiveMatchDataHandler.Away, false, false, false, false));
                    _totalFouls++;
                    return (true, _randomPercentage, _halfCacheForOvertime);
                }
                else if (!isOvertimeFoulAvailableFirstHalf && !isOvertimeFoulAvailableSecondHalf && !isRegularTimeFoulAvailable)
                {
                    // Add a new overtime foul to a random half and count it for the team
                    var random = UnityEngine.Random.Range(0f, overtimeTotal);
                    shouldFoulBeForFirstHalf = scheduleForFirstHalf(random, firstHalfProbability);
                    _halfCacheForOvertime = shouldFoulBeForFirstHalf == true ? Enums.MatchEngine.MatchHalf.FirstHalf : Enums.MatchEngine.MatchHalf.SecondHalf;
                    _owner.OvertimeMatchActions[_halfCacheForOvertime].Add(new FoulRecord(_halfCacheForOvertime == Enums.MatchEngine.MatchHalf.FirstHalf ? 181 : 361, _halfCacheForOvertime, 
                        teamIndex == 0 ? _owner.LiveMatchDataHandler.Home : _owner.LiveMatchDataHandler.Away, false, false, false, false));
                    _totalFouls++;
                    // With no free foul anywhere, the new foul and its outcome are also counted in
                    // the team caches, so the per-team totals include it.
                    _owner.CacheContainer.FoulsCache[teamIndex]++;

                    switch (foulOutcome)
                    {
                        case Enums.MatchEngine.FoulOutcome.YellowCard:
                            _owner.CacheContainer.YellowCardsCache[teamIndex]++;
                            break;

                        case Enums.MatchEngine.FoulOutcome.YellowRedCard:
                            _owner.CacheContainer.YellowRedCardsCache[teamIndex]++;
                            break;

                        case Enums.MatchEngine.FoulOutcome.RedCard:
                            _owner.CacheContainer.RedCardsCache[teamIndex]++;
                            break;

                        case Enums.MatchEngine.FoulOutcome.Injury:
                            _owner.CacheContainer.FoulInjuriesCache[teamIndex]++;
                            break;
                    }

                    return (true, _randomPercentage, _halfCacheForOvertime);
                }
                else
                {
                    // Only reached when the branches above do not cover the mix of flags.
                    throw new Exception($"1. Overtime was rolled, or no regular foul was available, but no foul in overtime is available. 2. No fouls available at all. Related Variables: {isOvertimeFoulAvailableFirstHalf} & {isOvertimeFoulAvailableSecondHalf} & {isRegularTimeFoulAvailable} & {isOvertimeRolled}");
                }
            }
            else
            {
                return (false, _randomPercentage, _halfCacheForOvertime);
            }
        }

        /// <summary>
        /// Returns true at the first matching foul of the team; an empty list or any other outcome
        /// gives false.
        /// </summary>
        private bool IsOvertimeFoulAvailableForTeam(List<ME_Action> actions, bool team, Enums.MatchEngine.FoulOutcome foulOutcome)
        {
            foreach (var entry in actions)
            {
                if (entry is FoulRecord)
                {
                    if (team == entry.Team.IsHomeTeam)
                    {
                        //If cards are being findout, then all that is wanted to know is if its plain foul, because cards already got distributed in regular time
                        if (foulOutcome == Enums.MatchEngine.FoulOutcome.Injury && !(entry as FoulRecord).ResultIsInjury)
                        {
                            return true;
                        }
                        else if(foulOutcome == Enums.MatchEngine.FoulOutcome.YellowCard || foulOutcome == Enums.MatchEngine.FoulOutcome.YellowRedCard || foulOutcome == Enums.MatchEngine.FoulOutcome.RedCard)
                        {
                            if(!(entry as FoulRecord).HasCardConsequence)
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
        /// Walks the team's regular slots and looks each record up in MatchActions; each key is
        /// expected to hold a FoulRecord.
        /// </summary>
        private bool IsRegularTimeFoulAvailable(Dictionary<bool, List<int>> timeOfActionsByTeam, bool team, Enums.MatchEngine.FoulOutcome foulOutcome)
        {
            if (timeOfActionsByTeam[team].Count > 0)
            {
                foreach (var entry in timeOfActionsByTeam[team])
                {
                    // The cast record is read directly, so a key holding a non-foul action would
                    // throw here.
                    if (foulOutcome == Enums.MatchEngine.FoulOutcome.Injury && ! (_owner.MatchActions[entry] as FoulRecord).ResultIsInjury)
                    {
                        return true;
                    }
                    else if(foulOutcome == Enums.MatchEngine.FoulOutcome.YellowCard || foulOutcome == Enums.MatchEngine.FoulOutcome.YellowRedCard || foulOutcome == Enums.MatchEngine.FoulOutcome.RedCard)
                    {
                        if (!(_owner.MatchActions[entry] as FoulRecord).HasCardConsequence)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Second-half cursors start at the first-half counts, so each half walks only its own
        /// section of the shuffled list.
        /// </summary>
        private void PrepareStartIndicesForShuffledActions()
        {
            _currentSetIndexForShuffledActions.Clear();

            _currentSetIndexForShuffledActions.Add(new List<int>());
            _currentSetIndexForShuffledActions.Add(new List<int>());

            _currentSetIndexForShuffledActions[0].Add(0);
            _currentSetIndexForShuffledActions[0].Add(_foulsFirstHalfHome);

            _currentSetIndexForShuffledActions[1].Add(0);
            _currentSetIndexForShuffledActions[1].Add(_foulsFirstHalfAway);

            _currentSetIndexForShuffledInjuryActions.Clear();

            _currentSetIndexForShuffledInjuryActions.Add(new List<int>());
            _currentSetIndexForShuffledInjuryActions.Add(new List<int>());

            _currentSetIndexForShuffledInjuryActions[0].Add(0);
            _currentSetIndexForShuffledInjuryActions[0].Add(_foulsFirstHalfHome);

            _currentSetIndexForShuffledInjuryActions[1].Add(0);
            _currentSetIndexForShuffledInjuryActions[1].Add(_foulsFirstHalfAway);
        }

        /// <summary>
        /// Logs both teams' yellow-card counts and slots, plus the failing team and roll, when a
        /// yellow-red could not be paired.
        /// </summary>
        private void DebugForYellowRedCards(int teamIndex, int random)
        {
            string yellowCardSlotsLog = string.Concat("YellowCounts: " ,    $"{_distributedYellowCards[0].Count}" ,    " | " ,    $"{_distributedYellowCards[1].Count}" ,    Environment.NewLine);

            yellowCardSlotsLog += $"HomeClub: {Environment.NewLine}";

            foreach(var entry in _distributedYellowCards[0])
            {
                yellowCardSlotsLog += $"{entry.ActionSlot}{Environment.NewLine}";
            }

            yellowCardSlotsLog += $"AwayClub: {Environment.NewLine}";

            foreach (var entry in _distributedYellowCards[1])
            {
                yellowCardSlotsLog += $"{entry.ActionSlot}{Environment.NewLine}";
            }

            Debug.LogError($"Team: {teamIndex} | Roll: {random} | CountOfYellowCardsForTeam: {_distributedYellowCards[teamIndex].Count}{Environment.NewLine}{yellowCardSlotsLog}");
        }

        /// <summary>
        /// Applies tactical setting bonus actions, including fouls, yellow cards, and red cards,
        /// based on the provided roughness settings and remaining minutes.
        /// </summary>
        private void ApplyTacticalSettingBonusActions(int remainingMinutes)
        {
            var roughnesSettings = _owner.GetRoughnessSettings();

            var additonalFoulCountPerTeam = GetBonusMalusAdditionalFouls(_owner.CacheContainer.FoulsCache, roughnesSettings);
            _totalFouls += additonalFoulCountPerTeam[0] + additonalFoulCountPerTeam[1];
            _owner.CacheContainer.FoulsCache[0] += additonalFoulCountPerTeam[0];
            _owner.CacheContainer.FoulsCache[1] += additonalFoulCountPerTeam[1];

            var bonusCards = GetRoughnessBonusYellowAndRedCards(roughnesSettings);
            _totalYellowCards += bonusCards.Item1[0] + bonusCards.Item1[1];
            _owner.CacheContainer.YellowCardsCache[0] += bonusCards.Item1[0];
            _owner.CacheContainer.YellowCardsCache[1] += bonusCards.Item1[1];
            _totalRedCards += bonusCards.Item2[0] + bonusCards.Item2[1];
            _owner.CacheContainer.RedCardsCache[0] += bonusCards.Item2[0];
            _owner.CacheContainer.RedCardsCache[1] += bonusCards.Item2[1];
        }

        /// <summary>
        /// Calculates and returns a tuple containing arrays for additional yellow card counts and red card counts for each team,
        /// based on the provided roughness settings.
        /// </summary>
        /// <param name="roughnesSettings">An array of RoughnessLevels representing the roughness settings for each team.</param>
        /// <returns>A tuple containing arrays of additional yellow card counts and red card counts for each team.</returns>
        private (int[], int[]) GetRoughnessBonusYellowAndRedCards(Enums.Tactics.RoughnessLevels[] roughnesSettings, int teamCount = 2)
        {
            var additionalYellowCardCountPerTeam = new int[2];
            var additionalRedCardCountPerTeam = new int[2];

            //0 = Home | 1 = Away
            for (int teamIndex = 0; teamIndex < teamCount; teamIndex++)
            {
                var roughnessObject = _owner.ProbabilityConfigs.TacticalSettingsConfig.GetRoughnessObject(roughnesSettings[teamIndex]);

                for (int i = 0; i < roughnessObject.NegativeModifier; i++)
                {
                    if (roughnessObject.IsForActionRemoval)
                    {
                        additionalYellowCardCountPerTeam[teamIndex] -= UnityEngine.Random.Range(0f, 1f) <= _owner.MatchprobabilitiesAndValuesObject.YellowCardProbability ? 1 : 0;
                        additionalRedCardCountPerTeam[teamIndex] -= UnityEngine.Random.Range(0f, 1f) <= _owner.MatchprobabilitiesAndValuesObject.RedCardProbability ? 1 : 0;
                    }
                    else
                    {
                        additionalYellowCardCountPerTeam[teamIndex] += UnityEngine.Random.Range(0f, 1f) <= _owner.MatchprobabilitiesAndValuesObject.YellowCardProbability ? 1 : 0;
                        additionalRedCardCountPerTeam[teamIndex] += UnityEngine.Random.Range(0f, 1f) <= _owner.MatchprobabilitiesAndValuesObject.RedCardProbability ? 1 : 0;
                    }
                }
            }

            return (additionalYellowCardCountPerTeam, additionalRedCardCountPerTeam);
        }

        /// <summary>
        /// Calculates and returns an array of additional fouls for each team,
        /// based on the provided roughness settings.
        /// </summary>
        /// <param name="foulsPerTeam">An array with the fouls per team</param>
        /// <param name="roughnesSettings">An array of RoughnessLevels representing the roughness settings for each team.</param>
        /// <returns>An array of additional fouls for each team.</returns>
        private int[] GetBonusMalusAdditionalFouls(int[] foulsPerTeam, Enums.Tactics.RoughnessLevels[] roughnesSettings)
        {
            var additonalFoulCountPerTeam = new int[2];
            var settingObjects = _owner.ProbabilityConfigs.TacticalSettingsConfig.GetActionAffectingSetingsObjects();

            for (int i = 0; i < foulsPerTeam.Length; i++)
            {
                foreach (TacticalSettingsObject entry in settingObjects)
                {
                    if (entry is TacticalRoghnessLevelObject rlo)
                    {
                        if (rlo.ID == roughnesSettings[i])
                        {
                            for (int j = 0; j < rlo.NegativeModifier; j++)
                            {
                                if (rlo.IsForActionRemoval)
                                    additonalFoulCountPerTeam[i] -= UnityEngine.Random.Range(0f, 1f) <= _owner.MatchprobabilitiesAndValuesObject.FoulProbability ? 1 : 0;
                                else
                                    additonalFoulCountPerTeam[i] += UnityEngine.Random.Range(0f, 1f) <= _owner.MatchprobabilitiesAndValuesObject.FoulProbability ? 1 : 0;
                            }
                        }
                    }
                }
            }

            return additonalFoulCountPerTeam;
        }
    }
}
