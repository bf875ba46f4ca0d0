using System.Collections.Generic;
using UnityEngine;

namespace StateMachines.MatchStates
{
    /// <summary>
    /// State that plans the remaining chances and goals once on entry, then hands over straight to
    /// foul pre-calculation; UpdateState and ExitState do nothing.
    /// </summary>
    public class ME_GoalPreCalculation : State<MatchEngineProcessor>
    {
        #region StateClass Initialization

        /// <summary>
        /// Single shared instance; all per-match fields below are reset or overwritten in
        /// EnterState, so state from a previous match carries over only where EnterState does not
        /// touch it.
        /// </summary>
        private static ME_GoalPreCalculation _instance;

        /// <summary>
        /// Private so the only way to get an instance is the Instance property; a second
        /// construction leaves the first instance in place.
        /// </summary>
        private ME_GoalPreCalculation()
        {
            if (_instance != null)
            {
                return;
            }

            _instance = this;
        }

        public static ME_GoalPreCalculation Instance
        {
            get
            {
                if (_instance == null)
                {
                    new ME_GoalPreCalculation();
                }

                return _instance;
            }
        }

        #endregion StateClass Initialization

        #region State Variables

        private MatchEngineProcessor _owner;
        /// <summary>
        /// Totals for the remaining match; they are overwritten on each entry and may grow during
        /// extra-time goal placement.
        /// </summary>
        private int _numberOfGoals;
        private int _numberOfChances;

        private int _chancesFirstHalfAway;
        private int _chancesSecondHalfAway;

        private int _chancesFirstHalfHome;
        private int _chancesSecondHalfHome;
        private int _remainingMinutesCache;

        private float _randomPercentage;
        private int _randomActionSlot;

        private int _teamIndex;

        private MatchSegment _segment;

        private MatchClubCache[] _matchClubs;
        private Enums.MatchEngine.MatchHalf _halfCacheForOvertime;
        private GoalChanceRecord _chanceRecordCache;

        private float _homeGoalsAndChanceProbabilityCache;
        private float[] _bonusTacticalSettingsGoalProbabilities;

        #region Lists

        /// <summary>
        /// Key true holds home action slots and false holds away, both sorted by time.
        /// </summary>
        private Dictionary<bool, List<int>> _timeOfActionsByTeam = new Dictionary<bool, List<int>>();
        private List<List<int>> _shuffledActionsPerTeam = new List<List<int>>();
        /// <summary>
        /// Per team, the cursor into the shuffled actions for each half; index 0 starts at 0, index
        /// 1 starts after that team's first-half chances.
        /// </summary>
        private List<List<int>> _currentSetIndexForShuffledActions = new List<List<int>>();
        /// <summary>
        /// Per team (0 home, 1 away), goals already placed per half (0 first, 1 second).
        /// </summary>
        private List<List<int>> _distributedGoalsPerTeam = new List<List<int>>();

        #endregion Lists

        #endregion State Variables


        public override void EnterState(MatchEngineProcessor owner)
        {
            _owner = owner;

            // initialize the slot occupation lists and the distributed goals per team
            InitializeLists();

            //Shorthand access to club objects
            _matchClubs = new MatchClubCache[2] { _owner.LiveMatchDataHandler.Home, _owner.LiveMatchDataHandler.Away };

            //Get the turnup, style and overall settings goal Probability Increase and increase remaining chances and final goals based on it - Randomly. 
            _bonusTacticalSettingsGoalProbabilities = GetBonusGoalProbabilityOrChanceCount(
                _owner.MatchprobabilitiesAndValuesObject.GoalProbability,
                GetHomeAndAwayOffensiveTurnupSettings(),
                GetHomeAndAwayDefensiveTurnupSettings(), true);

            //will adjust the skill cache and trait cache values for the club and match engine usage
            _owner.SkillTraitModule.SetTraitAndSkillKickers(_matchClubs);


            // define the number of goal chances and number of goals for the remaining match duration
            if (SettingsService.Instance.ForceExtraTime && !_owner.CacheContainer.IsInExtraTime || _owner.CacheContainer.IsInExtraTime && SettingsService.Instance.ForcePenalties)
            {
                _owner.LiveMatchDataHandler.MatchStats.IsDrawAllowed = false;
                _numberOfGoals = 2;
                _numberOfChances = 16;
            }
            else
            {
                // Remaining minutes run to the match end in regular time, and to the match end
                // plus the extra-time length during extra time.
                _remainingMinutesCache = !_owner.CacheContainer.IsInExtraTime ? _owner.MatchEndingMinute - _owner.CurrentMinute : _owner.MatchEndingMinute + _owner.ExtraTimeDuration - _owner.CurrentMinute;
                // The counters must be zeroed because the loop in DetermineGoalsAndChancesCount
                // adds to them and this instance is kept between matches.
                ResetAmmountCaches();
                DetermineGoalsAndChancesCount(_remainingMinutesCache);
            }

            // distribute the goals among both teams
            SetGoalsAndChancesCountPerTeam(_owner.LiveMatchDataHandler.Home, _owner.LiveMatchDataHandler.Away, _numberOfGoals, _numberOfChances);

            // set the times of the goal chances in the cache container
            SetTimingOfChances(_owner.CacheContainer.GoalChancesCache);

            // sort the list of Actions by action slots in ascending order
            _owner.TimeOfAction = _owner.ActionSlotOccupationModule.SortByActionSlots(_owner.MatchActions);

            // filter actions by team for home and away separately
            _timeOfActionsByTeam.Clear();
            // Goals are marked on chances only when at least one chance record is in the action
            // dictionary; otherwise the goal caches stay set but no record is marked as a goal.
            if (IsGoalChanceRecordInMatchActionsRegularTime())
            {
                _timeOfActionsByTeam.Add(false, _owner.ActionSlotOccupationModule.FilterAndSortTimingsForTeam(_owner.ActionSlotOccupationModule.FilterDictionaryRegulaTimeForActions(_owner.MatchActions, true), false));
                _timeOfActionsByTeam.Add(true, _owner.ActionSlotOccupationModule.FilterAndSortTimingsForTeam(_owner.ActionSlotOccupationModule.FilterDictionaryRegulaTimeForActions(_owner.MatchActions, true), true));

                // shuffle the actions for both teams to have a random distribution of goals for each team
                DetermineChanceVariables(_timeOfActionsByTeam);

                // The first-half counts are passed in so the shuffle can keep the halves apart,
                // which the start indices in PrepareStartIndicesForShuffledActions depend on.
                _shuffledActionsPerTeam = _owner.ActionSlotOccupationModule.ShuffleActions(_timeOfActionsByTeam, _chancesFirstHalfAway, _chancesFirstHalfHome);

                // distribute the goals to the half times
                DistributeGoals(_owner.CacheContainer.GoalsCache);
            }

            // switch to the next state
            _owner.stateMachine.ChangeState(ME_FoulPreCalculation.Instance, true, true);
        }

        public override void UpdateState(MatchEngineProcessor owner)
        {
        }

        public override void ExitState(MatchEngineProcessor owner)
        {
        }

        #region Helper methods

        private bool IsGoalChanceRecordInMatchActionsRegularTime()
        {
            foreach (var action in _owner.MatchActions.Values)
            {
                if (action is GoalChanceRecord)
                {
                    return true;
                }
            }

            return false;
        }

        private void ResetAmmountCaches()
        {
            _numberOfGoals = 0;
            _numberOfChances = 0;
        }

        private void InitializeLists()
        {
            _owner.ActionSlotOccupationModule.InitializeSlotOccupationLists();

            _distributedGoalsPerTeam.Clear();

            _distributedGoalsPerTeam.Add(new List<int>());
            _distributedGoalsPerTeam.Add(new List<int>());
            _distributedGoalsPerTeam[0].Add(0);
            _distributedGoalsPerTeam[0].Add(0);

            _distributedGoalsPerTeam[1].Add(0);
            _distributedGoalsPerTeam[1].Add(0);
        }

        private void SetSkillAndTacticalSettingsInducedBonusChancesAndGoals(int remainingMinutes)
        {
            //Only once between Minute 15 and 75 should do check for bonus chances
            if (remainingMinutes > 15)
            {
                //1. Check for Goal Chance Bonus based on
                //a) Skill based, and Rolled.
                var skillInducedGoalChanceCount = _owner.SkillTraitModule.GetSkillBonusGoalChances(_matchClubs);

                //b) And Probability Based (Stuff Settings)
                var tacticalSettingsProbabilityGoalChanceCount = GetBonusGoalProbabilityOrChanceCount(
                    _owner.MatchprobabilitiesAndValuesObject.GoalProbability,
                    GetHomeAndAwayOffensiveTurnupSettings(),
                    GetHomeAndAwayDefensiveTurnupSettings(), false);

                for (var i = 0; i < _matchClubs.Length; i++)
                {
                    // A positive value adds 0 to that value in chances. A value at or below 0 adds
                    // 0 down to minus that value (Random.Range with int bounds excludes the upper
                    // bound), so a value of -2 adds 0 to 1 rather than taking any away.
                    skillInducedGoalChanceCount[i] += tacticalSettingsProbabilityGoalChanceCount[i] > 0 ? Random.Range(0, (int)tacticalSettingsProbabilityGoalChanceCount[i] + 1) : Random.Range(-(int)tacticalSettingsProbabilityGoalChanceCount[i], 1);
                }

                _numberOfChances = _numberOfChances + skillInducedGoalChanceCount[0] + skillInducedGoalChanceCount[1];
                _owner.CacheContainer.GoalChancesCache[0] = _owner.CacheContainer.GoalChancesCache[0] + skillInducedGoalChanceCount[0];
                _owner.CacheContainer.GoalChancesCache[1] = _owner.CacheContainer.GoalChancesCache[1] + skillInducedGoalChanceCount[1];

                var skillInducedGoalCount = _owner.SkillTraitModule.GetFieldKickerSkillBonusGoals(_matchClubs);
                _numberOfGoals = _numberOfGoals + skillInducedGoalCount[0] + skillInducedGoalCount[1];
                _owner.CacheContainer.GoalsCache[0] = _owner.CacheContainer.GoalsCache[0] + skillInducedGoalCount[0];
                _owner.CacheContainer.GoalsCache[1] = _owner.CacheContainer.GoalsCache[1] + skillInducedGoalCount[1];
            }
        }

        private void DetermineGoalsAndChancesCount(int remainingMinutes)
        {
            // check for a goal chance once for each remaining minute
            for (int i = 0; i < remainingMinutes; i++)
            {
                // Chances and goals are rolled separately for each minute, so goals can come out
                // higher than chances; that is corrected below.
                _numberOfChances += Random.Range(0f, 1f) <= _owner.MatchprobabilitiesAndValuesObject.GoalChanceProbability ? 1 : 0;
                _numberOfGoals += Random.Range(0f, 1f) <= _owner.MatchprobabilitiesAndValuesObject.GoalProbability ? 1 : 0;
            }

            // make sure there is at least one goal chance
            if (_numberOfChances <= 0)
            {
                // With no chances rolled the total is set to 3, not to 1.
                _numberOfChances = 3;
            }

            // make sure there is never more goals than chances
            if (_numberOfGoals > _numberOfChances)
            {
                // Raises chances to match goals, since each goal has to be placed on a chance of
                // its own.
                _numberOfChances = _numberOfGoals;
            }
        }

        private void SetGoalsAndChancesCountPerTeam(MatchClubCache homeTeam, MatchClubCache awayTeam, int numberOfGoals, int numberOfChances)
        {
            int homeTeamStrength = _owner.CacheContainer.TeamStrengthCache[0];
            int awayTeamStrength = _owner.CacheContainer.TeamStrengthCache[1];

            // determine the probability of a goal being scored by the home team or the away team based on their team strength
            _homeGoalsAndChanceProbabilityCache = 0f;
            // The gap in strength is ignored; only which team is stronger counts, giving the home
            // team 70%, 30% or 50% of each goal and chance.
            if (homeTeamStrength > awayTeamStrength)
            {
                _homeGoalsAndChanceProbabilityCache = 0.7f;
            }
            else if (homeTeamStrength < awayTeamStrength)
            {
                _homeGoalsAndChanceProbabilityCache = 0.3f;
            }
            else if (homeTeamStrength == awayTeamStrength)
            {
                _homeGoalsAndChanceProbabilityCache = 0.5f;
            }

            // distribute the goals and chances to the teams based on their strength and the determined probabilities
            DistributeGoalsToTeams(numberOfGoals, _homeGoalsAndChanceProbabilityCache);
            // Runs after DistributeGoalsToTeams because the chance split reads the goal counts it
            // produced.
            DistributeChancesToTeams(numberOfChances, _homeGoalsAndChanceProbabilityCache);
        }

        private void DistributeGoalsToTeams(int goals, float homeTeamProbability)
        {
            for (int i = 0; i < goals; i++)
            {
                _randomPercentage = UnityEngine.Random.Range(0f, 1f);
                _teamIndex = _randomPercentage <= homeTeamProbability ? 0 : 1;
                _owner.CacheContainer.GoalsCache[_teamIndex]++;
            }
            // In a forced extra time or penalty shoot-out phase, the random split above is
            // replaced by a fixed 2–2, which keeps the game level.
            if (SettingsService.Instance.ForceExtraTime && !_owner.CacheContainer.IsInExtraTime || _owner.CacheContainer.IsInExtraTime && SettingsService.Instance.ForcePenalties)
            {
                _owner.CacheContainer.GoalsCache[0] = 2;
                _owner.CacheContainer.GoalsCache[1] = 2;
            }
        }

        private void DistributeChancesToTeams(int Chances, float homeTeamProbability)
        {
            for (int i = 0; i < Chances; i++)
            {
                _randomPercentage = UnityEngine.Random.Range(0f, 1f);

                // Each team first gets at least as many chances as it has goals, home before away;
                // only after that are chances split by strength. This is why goals have to be
                // split before chances.
                _teamIndex = _owner.CacheContainer.GoalChancesCache[0] < _owner.CacheContainer.GoalsCache[0] ? 0
                    : _owner.CacheContainer.GoalChancesCache[1] < _owner.CacheContainer.GoalsCache[1] ? 1
                    : _randomPercentage <= homeTeamProbability ? 0 : 1;

                _owner.CacheContainer.GoalChancesCache[_teamIndex]++;
            }
        }

        private void TraitSkillAndTacticalSettingsGoalModification(int remainingMinutes)
        {
            //Only once between Minute 15 and 75 should do check for bonus chances
            if (remainingMinutes > 15)
            {
                //Base Goals and Chances are not influenced in the player is unaffected by any trait or affected by multiple traits.
                var traitGoalsInfluence = new int[2];

                var homeGoalKickerTraitInfluenceCount = _owner.SkillTraitModule.GetTraitGoalBonus(_owner.LiveMatchDataHandler.Home);
                traitGoalsInfluence[0] += homeGoalKickerTraitInfluenceCount[0];
                traitGoalsInfluence[1] += homeGoalKickerTraitInfluenceCount[1];

                var AwayGoalKickerTraitInfluenceCount = _owner.SkillTraitModule.GetTraitGoalBonus(_owner.LiveMatchDataHandler.Away);
                // The away kicker result is stored in reverse order, so its index 1 goes to home
                // and its index 0 goes to away.
                traitGoalsInfluence[0] += AwayGoalKickerTraitInfluenceCount[1];
                traitGoalsInfluence[1] += AwayGoalKickerTraitInfluenceCount[0];


                //Through all chances per club, roll if Goalkeeper has saved it (lower or higher chance)
                for (int i = 0; i < _owner.CacheContainer.GoalChancesCache.Length; i++)
                {
                    // Team i's chances are checked against the opposing goalkeeper: index 0 (home)
                    // shoots at the away keeper.
                    float goalkeeperGoalCheckResult = _owner.SkillTraitModule.GetGoalkeeperSkillBonusGoals(i == 0 ? _owner.LiveMatchDataHandler.Away.Goalkeeper : _owner.LiveMatchDataHandler.Home.Goalkeeper);

                    for (int j = 0; j < _owner.CacheContainer.GoalChancesCache[i]; j++)
                    {
                        if (goalkeeperGoalCheckResult > 0) //Add Goal from chance 
                        {
                            if (Random.Range(0f, 1f) <= goalkeeperGoalCheckResult)
                            {
                                traitGoalsInfluence[i] = traitGoalsInfluence[i] + 1; // Goal bonus
                            }
                        }                        
                        else if(goalkeeperGoalCheckResult < 0)
                        {
                            // With a negative value v, a roll in [-1, 0] that is at least v has
                            // probability |v|; for example, -0.25 removes a goal about 25% of the
                            // time per chance.
                            if (Random.Range(-1f, 0f) >= goalkeeperGoalCheckResult)
                            {
                                traitGoalsInfluence[i] = traitGoalsInfluence[i] - 1; //negativ value == Remove chance from cache
                            }
                        }
                    }
                }


                // per club --> roll for every team if bonus or malus got triggered. Skip if setting has no affect. Between the minute 15 and 75
                for (int i = 0; i < _owner.CacheContainer.GoalChancesCache.Length; i++)
                {
                    //bonus
                    if (_bonusTacticalSettingsGoalProbabilities[i] > 0)//Stuff overall, and team base multiplication
                    {
                        if (Random.Range(0f, 1f) <= _bonusTacticalSettingsGoalProbabilities[i]) //Add goal
                        {
                            Debug.Log($"Stuff Setting Goal Added for Team {i}");
                            traitGoalsInfluence[i] = traitGoalsInfluence[i] + 1; // Goal bonus
                        }
                    }
                    //malus
                    else if (_bonusTacticalSettingsGoalProbabilities[i] < 0)
                    {
                        if (Random.Range(-1f, 0f) >= _bonusTacticalSettingsGoalProbabilities[i]) //remove chance
                        {
                            Debug.Log($"Stuff Setting Goal Removed for Team {i}");
                            traitGoalsInfluence[i] = traitGoalsInfluence[i] - 1; //negativ value == Remove chance from cache
                        }
                    }
                }

                //Aggregation of modifiers to the GoalsCache (minium value 0 Goals.)
                //Aggregation assiged to both caches.
                _owner.CacheContainer.GoalsCache[0] = _owner.CacheContainer.GoalsCache[0] + traitGoalsInfluence[0] >= 0 ? _owner.CacheContainer.GoalsCache[0] + traitGoalsInfluence[0] : 0;
                _owner.CacheContainer.GoalsCache[1] = _owner.CacheContainer.GoalsCache[1] + traitGoalsInfluence[1] >= 0 ? _owner.CacheContainer.GoalsCache[1] + traitGoalsInfluence[1] : 0;
                _numberOfGoals = _owner.CacheContainer.GoalsCache[0] + _owner.CacheContainer.GoalsCache[1];

                
            }
        }

        private void SetTimingOfChances(int[] chances)
        {
            // for each goal chance, determine a time when it occurs and how many goals each team gets
            for (int i = 0; i < chances.Length; i++)
            {
                for (int j = 0; j < chances[i]; j++)
                {
                    // A null segment means no free segment was found, and that chance is dropped
                    // without being placed.
                    _segment = _owner.ProbabilityConfigs.MatchSectionsConfig.ReturnRandomAvailableMatchSegment(_owner);
                    if (_segment != null)
                    {
                        // segments without an end time belong to overtime
                        if (_segment.EndTimeValue == -1)
                        {
                            _owner.OvertimeMatchActions[_segment.Half].Add(new GoalChanceRecord(null, false, 0, i == 0 ? _owner.LiveMatchDataHandler.Home : _owner.LiveMatchDataHandler.Away));
                        }
                        else
                        {
                            // book a free action slot inside the segment and mark the segment as full if no slot is left
                            _owner.ActionSlotOccupationModule.CreateToBookActionTimeSlot(_segment.StartTimeValue, _segment.EndTimeValue);
                            _randomActionSlot = _owner.ActionSlotOccupationModule.RollRandomActionSlot(_owner.ActionSlotOccupationModule.ToBookActionSegmentSlots);
                            _owner.ActionSlotOccupationModule.DefineMinuteAsUsed(_randomActionSlot);
                            // A full segment is added to the occupied list so later random segment
                            // choices can skip it.
                            if (_owner.ActionSlotOccupationModule.IsSegmentNowFull(_segment.StartTimeValue, _segment.EndTimeValue))
                            {
                                _owner.ActionSlotOccupationModule.OccupiedSegments.Add(_segment);
                            }

                            AddNewGoalChance(i, _owner.MatchActions, _randomActionSlot);
                        }
                    }
                }
            }
        }

        private void AddNewGoalChance(int team, Dictionary<int, ME_Action> actions, int actionSlot)
        {
            // Check if the action slot is not occupied before creating a new goal chance
            if (!actions.ContainsKey(actionSlot))
            {
                if (team == 0)
                {
                    // If the team is the home team, add a new goal chance for the home team
                    actions.Add(actionSlot, new GoalChanceRecord(null, false, actionSlot, _owner.LiveMatchDataHandler.Home));
                }
                else
                {
                    // If the team is not the home team, add a new goal chance for the away team
                    actions.Add(actionSlot, new GoalChanceRecord(null, false, actionSlot, _owner.LiveMatchDataHandler.Away));
                }
            }
            else
            {
                // Log an error if the action slot is already occupied
                Debug.LogError($"ActionSlot allready in use. Error relevant Data:{System.Environment.NewLine}ActionSlot: {actionSlot} = Minute: {actionSlot / _owner.SlotsPerMinute}{System.Environment.NewLine}DictCount: {_owner.MatchActions.Count} | CurrentMinute: {_owner.CurrentMinute}");
            }
        }

        private void DetermineChanceVariables(Dictionary<bool, List<int>> chancesByTeam)
        {
            // Home timings sit under key true and away timings under key false, the same mapping
            // used when the dictionary is filled in EnterState.
            DeterimineChanceVariablesByTeam(chancesByTeam[true], ref _chancesFirstHalfHome, ref _chancesSecondHalfHome);
            DeterimineChanceVariablesByTeam(chancesByTeam[false], ref _chancesFirstHalfAway, ref _chancesSecondHalfAway);
        }

        private void DeterimineChanceVariablesByTeam(List<int> chancesByTeam, ref int chancesFirstHalf, ref int chancesSecondHalf)
        {
            // Default when no chance falls after the first-half end: every chance counts as first
            // half and the second half gets 0.
            chancesFirstHalf = chancesByTeam.Count;
            chancesSecondHalf = chancesByTeam.Count - chancesFirstHalf;

            for (int i = 0; i < chancesByTeam.Count; i++)
            {
                // The list must be sorted ascending, so the first slot past the first-half end
                // marks the split; for example, slots [30, 90, 200] with an end of 180 give 2
                // first-half and 1 second-half chances.
                if (chancesByTeam[i] > _owner.ProbabilityConfigs.MatchSectionsConfig.MatchSegmentProbabilityHolder.FirstHalfEnding.EndTimeValue)
                {
                    chancesFirstHalf = i;
                    chancesSecondHalf = chancesByTeam.Count - chancesFirstHalf;
                    return;
                }
            }
        }

        private void DistributeGoals(int[] goals)
        {
            //Prepare starting Indices for Goals after the InjuryTimeCheck has been ran..
            PrepareStartIndicesForShuffledActions();
            // for each team, get the goals and distribute them to half times with different conditions based on availability and randomness
            for (int i = 0; i < goals.Length; i++)
            {
                for (int j = 0; j < goals[i]; j++)
                {
                    // Each goal takes the value of _randomPercentage at the time of the call; that
                    // value is reset on every GetOvertimeGoalInfo call, so it comes from the roll
                    // made for the previous goal.
                    DistributeGoalToPhases(_randomPercentage, i);
                }
            }
        }

        bool IsARegulartimeChanceAvailable(Dictionary<bool, List<int>> timeOfActionsByTeam, bool team)
        {
            // Check if there is at least one regular time chance for the given team
            if (timeOfActionsByTeam[team].Count > 0)
            {
                foreach (var actionSlot in timeOfActionsByTeam[team])
                {
                    if (_owner.MatchActions[actionSlot] is GoalChanceRecord)
                    {
                        _chanceRecordCache = _owner.MatchActions[actionSlot] as GoalChanceRecord;
                        // Only a chance not yet marked as a goal counts, so one chance never takes
                        // two goals.
                        if (_chanceRecordCache.ResultIsGoal == false)
                        {
                            return true; // Return true if there is at least one regular time chance that is not already scheduled as goal
                        }
                    }
                }
            }

            return false; // Return false if there is no regular time chance for the given team
        }

        bool IsAnOvertimeChanceAvailable(List<ME_Action> chances, bool team)
        {
            // Check if there is an overtime chance for the given team
            foreach (var chance in chances)
            {
                // The cast assumes every entry in the extra-time list is a GoalChanceRecord; any
                // other action type throws here.
                if (team == ((GoalChanceRecord)chance).Team.IsHomeTeam && ((GoalChanceRecord)chance).ResultIsGoal == false)
                {
                    return true; // Return true if there is an overtime chance that is not already scheduled as goal
                }
            }

            return false; // Return false if there is no overtime chance for the given team
        }

        void PrepareStartIndicesForShuffledActions()
        {
            _currentSetIndexForShuffledActions.Clear();
            _currentSetIndexForShuffledActions.Add(new List<int>());
            _currentSetIndexForShuffledActions.Add(new List<int>());
            _currentSetIndexForShuffledActions[0].Add(0);
            // First-half goals start at shuffled index 0 and second-half goals at the first-half
            // chance count. This assumes the shuffled list holds first-half chances first, then
            // second-half chances.
            _currentSetIndexForShuffledActions[0].Add(_chancesFirstHalfHome);

            _currentSetIndexForShuffledActions[1].Add(0);
            _currentSetIndexForShuffledActions[1].Add(_chancesFirstHalfAway);
        }

        void DistributeGoalToPhases(float randomPercentage, int teamIndex)
        {
            // Get temporary data on the goal status for the current and potentially overtime goal.
            var (isOvertime, randomPercentageInOvertime, overtimeCacheHalf) = GetOvertimeGoalInfo(teamIndex);

            // If there is overtime happening set an available overtimechance from the overtimehalfactions in the current action to true with a random index. Then Exit.
            if (isOvertime)
            {
                // The goal is placed on a random chance of this team in that half that is not yet
                // marked as a goal.
                var openOvertimeChances = GetOvertimeChanceIndices(overtimeCacheHalf, teamIndex);
                var chanceRecord = (GoalChanceRecord)_owner.OvertimeMatchActions[overtimeCacheHalf][openOvertimeChances[Random.Range(0, openOvertimeChances.Count)]];
                chanceRecord.ResultIsGoal = true;
                return; // Early exit after setting overtime goal.
            }

            // Otherwise determine the firsthalf , secondphase index of the chances.

            var determinedCorrectTimingWithWarranty = WhichHalfCheck(randomPercentage, teamIndex, _chancesFirstHalfHome, _chancesFirstHalfAway, false);

            //Caching the chancerecord to assign it the Goal as a Boolean.
            _chanceRecordCache = _owner.MatchActions[_shuffledActionsPerTeam[teamIndex][_currentSetIndexForShuffledActions[teamIndex][determinedCorrectTimingWithWarranty]]] as GoalChanceRecord;
            _chanceRecordCache.ResultIsGoal = true;

            //Indicate that one more goal was distributed in the half denoted in the current time/index (splithalf => 0 = first half, 1 = second)
            //Also increament the index to get to the next event for the tempGoalChanceorderCache
            _distributedGoalsPerTeam[teamIndex][determinedCorrectTimingWithWarranty]++;
            // Moving the cursor makes sure the next goal for this team and half lands on a
            // different chance.
            _currentSetIndexForShuffledActions[teamIndex][determinedCorrectTimingWithWarranty]++;
        }

        private List<int> GetOvertimeChanceIndices(Enums.MatchEngine.MatchHalf whichMatchHalf, int teamIndex)
        {
            List<int> chanceIndices = new List<int>();
            for (int h = 0; h < _owner.OvertimeMatchActions[whichMatchHalf].Count; h++)
            {
                if (_owner.OvertimeMatchActions[whichMatchHalf][h] is GoalChanceRecord record && record.Team.IsHomeTeam == (teamIndex == 0) && !record.ResultIsGoal)
                {
                    chanceIndices.Add(h);
                }
            }
            // An empty result is only logged. The caller then passes a count of 0 to Random.Range,
            // gets 0, and indexing the empty list with it throws.
            if (chanceIndices.Count == 0)
            {
                Debug.LogError($"ChanceIndices Count in Overtime is 0 {whichMatchHalf}");
            }

            return chanceIndices;
        }

        private int WhichHalfCheck(float randomPercentage, int teamIndex, int possibilitiesFirstHalfHome, int possibilitiesFirstHalfAway, bool isInjury)
        {
            // Team index 0 is home and maps to the true key; index 1 is away and maps to false.
            var absoluteTimingsList = teamIndex == 0 ? _timeOfActionsByTeam[true] : _timeOfActionsByTeam[false];
            var ammountOfPosibilitiesPerHalf = teamIndex == 0 ? possibilitiesFirstHalfHome : possibilitiesFirstHalfAway;

            // No first-half chances forces the second half (1 > 0.45); all chances in the first
            // half forces the first half (0). When both hold, as with an empty list, the later
            // line wins and gives the first half.
            randomPercentage = ammountOfPosibilitiesPerHalf == 0 ? 1 : randomPercentage;
            randomPercentage = ammountOfPosibilitiesPerHalf == absoluteTimingsList.Count ? 0 : randomPercentage;

            // 0.45 is the cut: a roll up to 0.45 lands the goal in the first half, otherwise the
            // second.
            var determinedHalf = randomPercentage <= 0.45f ? 0 : 1;

            // Second guard: if the second-half cursor has run past the team's timing list, force
            // the first half; if the first-half cursor has reached the first-half count, force the
            // second.
            randomPercentage = (determinedHalf == 1 && _currentSetIndexForShuffledActions[teamIndex][determinedHalf] >= absoluteTimingsList.Count) ? 0 : (determinedHalf == 0 && _currentSetIndexForShuffledActions[teamIndex][determinedHalf] >= ammountOfPosibilitiesPerHalf) ? 1 : randomPercentage;
            return randomPercentage <= 0.45f ? 0 : 1;
        }

        (bool MatchGoesInOvertime, float randomPercentageInOvertime, Enums.MatchEngine.MatchHalf OvertimeCacheHalf) GetOvertimeGoalInfo(int teamIndex)
        {
            //if there is any overtime goal available for first half or second half and if there is any goal available in regular time
            var isOvertimeGoalAvailableFirstHalf = IsAnOvertimeChanceAvailable(_owner.OvertimeMatchActions[Enums.MatchEngine.MatchHalf.FirstHalf], teamIndex == 0);
            var isOvertimeGoalAvailableSecondHalf = IsAnOvertimeChanceAvailable(_owner.OvertimeMatchActions[Enums.MatchEngine.MatchHalf.SecondHalf], teamIndex == 0);
            var isRegularTimeGoalAvailable = IsARegulartimeChanceAvailable(_timeOfActionsByTeam, teamIndex == 0);

            //local function to return true or false based on small values
            bool scheduleForFirstHalf(float roll, float min)
            {
                return roll <= min;
            }

            //sets the probabilities of the two overtime halfs based on their remaining minutes.
            var probabilityFirstHalf = _owner.ProbabilityConfigs.MatchSectionsConfig.ReturnOvertimeProbabilityOfHalf(Enums.MatchEngine.MatchHalf.FirstHalf);
            var probabilitySecondHalf = _owner.ProbabilityConfigs.MatchSectionsConfig.ReturnOvertimeProbabilityOfHalf(Enums.MatchEngine.MatchHalf.SecondHalf);
            var probabilitySum = probabilityFirstHalf + probabilitySecondHalf;

            //rolls a random between 0 and 1 to be overwritten if necessary.
            _randomPercentage = UnityEngine.Random.Range(0f, 1f);
            float rollForOvertime;
            // One roll against the combined extra-time probability decides whether this goal moves
            // to extra time. When no open regular-time chance is left, the goal goes to extra time
            // no matter what the roll says.
            bool rollForOvertimeGoalCheck = UnityEngine.Random.Range(0f, 1f) <= probabilitySum;

            //if conditions are met and overtime was rolled, choose a half based on their share of the probability for the given team
            if ((rollForOvertimeGoalCheck || !isRegularTimeGoalAvailable))
            {
                if (isOvertimeGoalAvailableFirstHalf && isOvertimeGoalAvailableSecondHalf)
                {
                    // Picks the half in proportion to its weight; for example, weights 0.2 and 0.1
                    // send about two thirds of goals to the first half.
                    rollForOvertime = UnityEngine.Random.Range(0f, probabilitySum);
                    _halfCacheForOvertime = scheduleForFirstHalf(rollForOvertime, probabilityFirstHalf) ? Enums.MatchEngine.MatchHalf.FirstHalf : Enums.MatchEngine.MatchHalf.SecondHalf;
                    return (true, -1, _halfCacheForOvertime);
                }
                else if (isOvertimeGoalAvailableFirstHalf && !isOvertimeGoalAvailableSecondHalf)
                {
                    _halfCacheForOvertime = Enums.MatchEngine.MatchHalf.FirstHalf;
                    return (true, -1, _halfCacheForOvertime);
                }
                else if (!isOvertimeGoalAvailableFirstHalf && isOvertimeGoalAvailableSecondHalf)
                {
                    _halfCacheForOvertime = Enums.MatchEngine.MatchHalf.SecondHalf;
                    return (true, -1, _halfCacheForOvertime);
                }
                else if (!isOvertimeGoalAvailableFirstHalf && !isOvertimeGoalAvailableSecondHalf && isRegularTimeGoalAvailable)
                {
                    rollForOvertime = UnityEngine.Random.Range(0f, probabilitySum);
                    _halfCacheForOvertime = scheduleForFirstHalf(rollForOvertime, probabilityFirstHalf) ? Enums.MatchEngine.MatchHalf.FirstHalf : Enums.MatchEngine.MatchHalf.SecondHalf;
                    // No open extra-time chance exists, so a new chance is made for the goal. Its
                    // slot is 181 for the first half and 361 for the second, and the total chance
                    // count grows to match.
                    _owner.OvertimeMatchActions[_halfCacheForOvertime].Add(new GoalChanceRecord(null, false, _halfCacheForOvertime == Enums.MatchEngine.MatchHalf.FirstHalf ? 181 : 361, teamIndex == 0 ? _owner.LiveMatchDataHandler.Home : _owner.LiveMatchDataHandler.Away));
                    _numberOfChances++;
                    return (true, _randomPercentage, _halfCacheForOvertime);
                }
                else if (!isOvertimeGoalAvailableFirstHalf && !isOvertimeGoalAvailableSecondHalf && !isRegularTimeGoalAvailable)
                {
                    rollForOvertime = UnityEngine.Random.Range(0f, probabilitySum);
                    _halfCacheForOvertime = scheduleForFirstHalf(rollForOvertime, probabilityFirstHalf) ? Enums.MatchEngine.MatchHalf.FirstHalf : Enums.MatchEngine.MatchHalf.SecondHalf;
                    // Same as the branch above, but here no regular chance exists either, so the
                    // team's chance cache is also raised so that goals still fit within chances.
                    _owner.OvertimeMatchActions[_halfCacheForOvertime].Add(new GoalChanceRecord(null, false, _halfCacheForOvertime == Enums.MatchEngine.MatchHalf.FirstHalf ? 181 : 361, teamIndex == 0 ? _owner.LiveMatchDataHandler.Home : _owner.LiveMatchDataHandler.Away));
                    _numberOfChances++;
                    _owner.CacheContainer.GoalChancesCache[teamIndex]++;
                    return (true, _randomPercentage, _halfCacheForOvertime);
                }
                else
                {
                    // Only reached when the branches above do not cover the mix of flags.
                    throw new System.Exception($"1. Overtime was rolled, or no regular Goal was available, but no Goal in overtime is available. 2. No Goals available at all. Related Variables: {isOvertimeGoalAvailableFirstHalf} & {isOvertimeGoalAvailableSecondHalf} & {isRegularTimeGoalAvailable} & {rollForOvertimeGoalCheck}");
                }
            }
            //if overtime was not rolled, the goal stays in regular time
            return (false, _randomPercentage, _halfCacheForOvertime);
        }

        private float[] GetBonusGoalProbabilityOrChanceCount(float baseactionProbability, Enums.Tactics.PlayStyle.OffensiveTurnUp[] offensiveTurnUpSettings, Enums.Tactics.PlayStyle.DefensiveTurnUp[] defensiveTurnUpSettings, bool isGettingGoalData)
        {
            float[] returnValue = new float[2];

            //Go Through each Club Team
            for (int i = 0; i < _matchClubs.Length; i++)
            {
                // The result for team i is stored under the opponent's index, so one team's tactic
                // changes the other team's bonus value.
                int target = (i != 0) ? 0 : 1;

                switch (offensiveTurnUpSettings[i])
                {
                    case Enums.Tactics.PlayStyle.OffensiveTurnUp.DirectAttack:
                        if (_matchClubs[i].Club.ClubSkills[Clubs.Skills.ID.DirectAttacks].Progress > 0)
                        {
                            // Goal mode adds the base goal probability plus a modifier; chance
                            // mode adds a maximum chance count. Each case counts only if the club
                            // has progress above 0 in the matching skill. Every case reads the
                            // DirectAttack settings.
                            returnValue[target] += isGettingGoalData ? baseactionProbability + _owner.ProbabilityConfigs.TacticalSettingsConfig.TacticalSettingsProbabilityHolder.DirectAttack.OpponentGoalProbabilityModificator : _owner.ProbabilityConfigs.TacticalSettingsConfig.TacticalSettingsProbabilityHolder.DirectAttack.MaxAddedOrRemovedChances;
                        }
                        else { returnValue[target] += 0f; }
                        break;
                    case Enums.Tactics.PlayStyle.OffensiveTurnUp.BallCirculation:
                        if (_matchClubs[i].Club.ClubSkills[Clubs.Skills.ID.BallTechnique].Progress > 0)
                        {
                            returnValue[target] += isGettingGoalData ? baseactionProbability + _owner.ProbabilityConfigs.TacticalSettingsConfig.TacticalSettingsProbabilityHolder.DirectAttack.OpponentGoalProbabilityModificator : _owner.ProbabilityConfigs.TacticalSettingsConfig.TacticalSettingsProbabilityHolder.DirectAttack.MaxAddedOrRemovedChances;
                        }
                        else { returnValue[target] += 0f; }
                        break;
                }

                switch (defensiveTurnUpSettings[i])
                {
                    case Enums.Tactics.PlayStyle.DefensiveTurnUp.CounterPressing:
                        if (_matchClubs[i].Club.ClubSkills[Clubs.Skills.ID.PressingAgainst].Progress > 0)
                        {
                            returnValue[target] += isGettingGoalData ? baseactionProbability + _owner.ProbabilityConfigs.TacticalSettingsConfig.TacticalSettingsProbabilityHolder.DirectAttack.OpponentGoalProbabilityModificator : _owner.ProbabilityConfigs.TacticalSettingsConfig.TacticalSettingsProbabilityHolder.DirectAttack.MaxAddedOrRemovedChances;
                        }
                        else { returnValue[target] += 0f; }
                        break;
                    case Enums.Tactics.PlayStyle.DefensiveTurnUp.PullBack:
                        if (_matchClubs[i].Club.ClubSkills[Clubs.Skills.ID.FallBack].Progress > 0)
                        {
                            returnValue[target] += isGettingGoalData ? baseactionProbability + _owner.ProbabilityConfigs.TacticalSettingsConfig.TacticalSettingsProbabilityHolder.DirectAttack.OpponentGoalProbabilityModificator : _owner.ProbabilityConfigs.TacticalSettingsConfig.TacticalSettingsProbabilityHolder.DirectAttack.MaxAddedOrRemovedChances;
                        }
                        else { returnValue[target] += 0f; }
                        break;
                }
            }

            return returnValue;
        }

        private Enums.Tactics.PlayStyle.OffensiveTurnUp[] GetHomeAndAwayOffensiveTurnupSettings()
        {
            Enums.Tactics.PlayStyle.OffensiveTurnUp[] returnValue = new Enums.Tactics.PlayStyle.OffensiveTurnUp[2];

            //If the Home Team is the Users team assign those values directly --> inverse if not.
            if (_matchClubs[0].Club == GameManager.Instance.GetClubOfCurrentUser())
            {
                returnValue[0] = _owner.LiveMatchDataHandler.Data.PlayStyles[_owner.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedOffensiveTurnUpTactic;
                // The non-user team's tactic is a random pick between enum values 0 and 1.
                returnValue[1] = (Enums.Tactics.PlayStyle.OffensiveTurnUp)(Random.Range(0, 2) == 0 ? 0 : 1);
            }
            else
            {
                returnValue[0] = (Enums.Tactics.PlayStyle.OffensiveTurnUp)(Random.Range(0, 2) == 0 ? 0 : 1);
                returnValue[1] = _owner.LiveMatchDataHandler.Data.PlayStyles[_owner.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedOffensiveTurnUpTactic;
            }

            return returnValue;
        }

        private Enums.Tactics.PlayStyle.DefensiveTurnUp[] GetHomeAndAwayDefensiveTurnupSettings()
        {
            Enums.Tactics.PlayStyle.DefensiveTurnUp[] returnValue = new Enums.Tactics.PlayStyle.DefensiveTurnUp[2];

            //If the Home Team is the Users team assign those values directly --> inverse if not.
            if (_matchClubs[0].Club == GameManager.Instance.GetClubOfCurrentUser())
            {
                returnValue[0] = _owner.LiveMatchDataHandler.Data.PlayStyles[_owner.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedDefensiveTurnUpTactic;
                returnValue[1] = (Enums.Tactics.PlayStyle.DefensiveTurnUp)(Random.Range(0, 2) == 0 ? 0 : 1);
            }
            else
            {
                returnValue[0] = (Enums.Tactics.PlayStyle.DefensiveTurnUp)(Random.Range(0, 2) == 0 ? 0 : 1);
                returnValue[1] = _owner.LiveMatchDataHandler.Data.PlayStyles[_owner.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedDefensiveTurnUpTactic;
            }

            return returnValue;
        }

        #endregion Helper methods
    }
}
