/*
 * Decides on each engine tick whether a goal, a missed chance or nothing happens, and hands the
 * result to the live feed. EnterState runs CalculateGoal, which turns the two lineups' strength
 * ratio into a band of the MatchRules tables, rolls strong and weak shot chances and lets playing
 * techniques cancel goals. It then picks shooter, assister and blocker through weighted helpers
 * and records the shot. Results sit in fields of the singleton. UpdateState reads them to post the
 * feed entry and move to InjuryCalculation, for goals after a three-second coroutine, and
 * ExitState clears them.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using StateMachines.MatchViewStates;

namespace StateMachines.MatchStates
{
    public class GoalCalculation : State<MatchEngineProcessor>
    {
        #region Singleton
        private static GoalCalculation _instance;

        private MatchEngineProcessor _Owner;

        /// <summary>
        /// Set when CalculateGoal records a goal; UpdateState then starts the goal coroutine.
        /// </summary>
        private bool aGoalWasShot;

        /// <summary>
        /// Set when a chance ends past the goal; UpdateState checks it before aGoalWasShot.
        /// </summary>
        private bool aGoalWasAttempted;

        /// <summary>
        /// Club credited with the action in the feed; defenderClub holds the other side.
        /// </summary>
        private MatchClubCache shootingClub;

        private MatchClubCache defenderClub;

        /// <summary>
        /// Player shown as scorer; on an own goal it holds the conceding side's blocker.
        /// </summary>
        private MatchKickerCache shootingKicker;

        /// <summary>
        /// Null when no assist was picked; on an own goal it holds the attacking shooter.
        /// </summary>
        private MatchKickerCache assistingKicker;

        private string ScorerName = "";

        /// <summary>
        /// Reset at the start of each CalculateGoal and set only on the own-goal path; WaitForGoal
        /// reads it to choose the feed action.
        /// </summary>
        private bool ownGoal;

        /// <summary>
        /// Instance builds the single object on first use; the private constructor registers only
        /// the first one, so every field here carries over from one tick to the next.
        /// </summary>
        private GoalCalculation()
        {
            if (_instance != null)
                return;
            _instance = this;
        }

        public static GoalCalculation Instance
        {
            get
            {
                if (_instance == null)
                    new GoalCalculation();
                return _instance;
            }
        }
        #endregion
        #region kicker selection helpers

        /// <summary>
        /// Selects a MatchKicker from a list using strength-weighted probability.
        /// Stronger kickers have higher chance to be selected.
        /// </summary>
        /// <param name="kickers">List of kickers (sorted by strength inside)</param>
        /// <param name="exclude">Optional kicker to exclude from selection</param>
        /// <returns>Selected kicker, or null if list is empty or all excluded</returns>
        private MatchKickerCache SelectKickerFromListByStrength(System.Collections.Generic.List<MatchKickerCache> kickers, MatchKickerCache exclude = null)
        {
            // With one kicker no roll is made: it is returned unless it is the excluded one.
            if (kickers == null || kickers.Count == 0) return null;
            if (kickers.Count == 1)
            {
                if (kickers[0] == exclude) return null;
                return kickers[0];
            }

            // Sort by strength (best first)
            kickers.Sort(MatchKickerCache.CompareByStrengthinMatch);

            // Filter out excluded kicker
            var validIndices = new System.Collections.Generic.List<int>(5);
            // The indices point into the list after sorting, so validIndices[0] is the first
            // non-excluded kicker in sort order.
            for (int i = 0; i < kickers.Count; i++)
            {
                if (kickers[i] != null && kickers[i] != exclude)
                {
                    validIndices.Add(i);
                }
            }

            // selectionRoll runs from 1 to 100 inclusive, because the upper bound of the int
            // Random.Range is exclusive.
            int selectionRoll = Random.Range(1, 101);

            // Simple probability: stronger kickers more likely

            if (validIndices.Count == 1)
            {
                // A single valid kicker is returned whatever the roll.
                return kickers[validIndices[0]];
            }

            // Thresholds are cumulative upper bounds on the 1-100 roll, e.g. with two kickers a
            // roll of 60 still picks the first and 61 picks the second.
            if (validIndices.Count == 2)
            {
                // 60/40 split favoring stronger
                if (selectionRoll < 61) return kickers[validIndices[0]];
                return kickers[validIndices[1]];
            }

            if (validIndices.Count == 3)
            {
                // 45/30/25 split
                if (selectionRoll < 46) return kickers[validIndices[0]];
                // Example: a roll of 50 fails < 46 and passes < 76, so the second kicker is
                // chosen.
                if (selectionRoll < 76) return kickers[validIndices[1]];
                return kickers[validIndices[2]];
            }

            if (validIndices.Count == 4)
            {
                // 40/30/20/10 split
                if (selectionRoll < 41) return kickers[validIndices[0]];
                if (selectionRoll < 71) return kickers[validIndices[1]];
                if (selectionRoll < 91) return kickers[validIndices[2]];
                return kickers[validIndices[3]];
            }

            // 5+ kickers: 35/25/20/15/5 split
            if (selectionRoll < 36) return kickers[validIndices[0]];
            // With five or more, only the first five valid kickers can be chosen; a sixth or later
            // one is never returned.
            if (selectionRoll < 61) return kickers[validIndices[1]];
            if (selectionRoll < 81) return kickers[validIndices[2]];
            if (selectionRoll < 96) return kickers[validIndices[3]];
            return kickers[validIndices[4]];
        }

        /// <summary>
        /// Gets a kicker from a specific team based on formation position distribution.
        /// Priority: Defense > Midfield > Offense, then Goalkeeper
        /// </summary>
        /// <param name="team">The team to get a kicker from</param>
        /// <param name="chanceDefense">Weight for defense pick (0-100)</param>
        /// <param name="chanceMiddlefield">Weight for midfield pick (0-100)</param>
        /// <param name="chanceOffense">Weight for offense pick (0-100)</param>
        /// <param name="chanceGoalkeeper">Weight for goalkeeper pick (0-100)</param>
        /// <param name="exclude">Optional kicker to exclude from selection</param>
        /// <returns>Selected kicker</returns>
        private MatchKickerCache GetKickerFromTeam(MatchClubCache team, int chanceDefense, int chanceMiddlefield, int chanceOffense, int chanceGoalkeeper, MatchKickerCache exclude = null)
        {
            // The roll runs from 1 to the weight sum and is compared with running totals, e.g.
            // weights 9/31/60/0 give defense on 1-9, midfield on 10-40 and offense on 41-100.
            int totalWeight = chanceDefense + chanceMiddlefield + chanceOffense + chanceGoalkeeper;
            int roll = Random.Range(1, totalWeight + 1);

            // Try Defense first
            if (roll <= chanceDefense)
            {
                var kicker = SelectKickerFromListByStrength(new System.Collections.Generic.List<MatchKickerCache>(team.Defense.Values), exclude);
                // If the rolled group yields no kicker, the roll also passes every later running
                // total, so the search falls through to midfield, then offense, then the
                // goalkeeper.
                if (kicker != null) return kicker;
            }

            // Try Midfield
            if (roll <= chanceDefense + chanceMiddlefield)
            {
                var kicker = SelectKickerFromListByStrength(new System.Collections.Generic.List<MatchKickerCache>(team.Midfield.Values), exclude);
                if (kicker != null) return kicker;
            }

            // Try Offense
            if (roll <= chanceDefense + chanceMiddlefield + chanceOffense)
            {
                // A roll above all three outfield totals goes straight to the goalkeeper, e.g.
                // 81-100 with the blocker weights 40/30/10/20.
                var kicker = SelectKickerFromListByStrength(new System.Collections.Generic.List<MatchKickerCache>(team.Offense.Values), exclude);
                if (kicker != null) return kicker;
            }

            // Fallback to Goalkeeper
            return team.Goalkeeper;
        }

        /// <summary>
        /// Gets the kicker who shoots for a goal - primarily from offense
        /// </summary>
        private MatchKickerCache GetGoalShotKicker(MatchClubCache team)
        {
            // Offense: 60%, Midfield: 31%, Defense: 9%
            return GetKickerFromTeam(team, chanceDefense: 9, chanceMiddlefield: 31, chanceOffense: 60, chanceGoalkeeper: 0);
        }

        /// <summary>
        /// Gets the kicker who assists on a goal - primarily from midfield, different from shooter
        /// </summary>
        private MatchKickerCache GetGoalAssistKicker(MatchClubCache team, MatchKickerCache goalShot)
        {
            // 80% chance for assist, from Defense: 30%, Midfield: 50%, Offense: 20%
            if (Random.Range(0f, 1f) > 0.2f)
            {
                // The shooter is excluded; if every group from the rolled one onward is empty or
                // holds only the shooter, the goalkeeper becomes the assister.
                return GetKickerFromTeam(team, chanceDefense: 30, chanceMiddlefield: 50, chanceOffense: 20, chanceGoalkeeper: 0, exclude: goalShot);
            }
            // Reached when the float roll is 0.2 or less, roughly one call in five.
            return null;
        }

        #endregion
        /// <summary>
        /// Outcome data goes into the instance fields rather than a return value; a tick with no
        /// shot chance leaves them untouched.
        /// </summary>
        public void CalculateGoal()
        {
            int homeTeamStrength = _Owner.LiveMatchDataHandler.Home.GetCurrentLineUpStrength();
            int awayTeamStrength = _Owner.LiveMatchDataHandler.Away.GetCurrentLineUpStrength();

            int diff = 0;
            int winner = 0;
            ownGoal = false;

            // 'winner' is the index of the stronger lineup, not the side leading the match; equal
            // strengths fall to the else branch, making away (1) the stronger side with diff 0.
            if (homeTeamStrength > awayTeamStrength)
            {
                // diff is the percentage by which the stronger side exceeds the weaker, e.g. 120
                // against 100 gives 120/100*100-100 = 20.
                diff = Mathf.FloorToInt((float)homeTeamStrength / (float)awayTeamStrength * 100 - 100);
            }
            else
            {
                diff = Mathf.FloorToInt((float)awayTeamStrength / (float)homeTeamStrength * 100 - 100);
                winner = 1;
            }

            int loser = winner == 0 ? 1 : 0;

            int count = 0;

            // count becomes the first band whose next threshold exceeds diff, or the last band;
            // e.g. thresholds {0, 10, 25} with diff 20 give count 1.
            for (count = 0; count < MatchEngine.MatchRules.strengthDifference.Length - 1; count++)
            {
                if (diff < MatchEngine.MatchRules.strengthDifference[count + 1])
                {
                    break;
                }
            }

            int bonus = 0;

            // Each side playing Offensive or above lowers the upper bound of both shot rolls by
            // its technique value plus 2, which makes a roll of 1 more likely.
            if ((int)_Owner.LiveMatchDataHandler.Home.PlayingTechnique >= (int)Enums.Tactics.PlayingTechniques.Offensive)
            {
                bonus -= (int)_Owner.LiveMatchDataHandler.Home.PlayingTechnique + 2;
            }
            if ((int)_Owner.LiveMatchDataHandler.Away.PlayingTechnique >= (int)Enums.Tactics.PlayingTechniques.Offensive)
            {
                bonus -= (int)_Owner.LiveMatchDataHandler.Away.PlayingTechnique + 2;
            }

            // A shot chance happens when a roll lands on 1; the roll covers 1 to table value plus
            // bonus, so a table value of 10 with bonus -5 gives odds of 1 in 5.
            int chanceForShotStrong = Random.Range(1, MatchEngine.MatchRules.chanceForShotStrong[count] + 1 + bonus);
            int chanceForShotWeak = Random.Range(1, MatchEngine.MatchRules.chanceForShotWeak[count] + 1 + bonus);

            bool goalIsShot = false;
            bool weakGoalIsShot = false;
            bool chanceForShot = false;

            if (chanceForShotWeak == 1 || chanceForShotStrong == 1)
            {
                chanceForShot = true;

                // When both rolls hit, the weak roll is cleared so only the strong path can score,
                // and a missed chance is then credited to the stronger side.
                if (chanceForShotWeak == 1 && chanceForShotStrong == 1)
                {
                    chanceForShotWeak = 0; 
                }

                // One percentile roll is shared by the strong and the weak goal test.
                int chance = Random.Range(1, 101);

                if (chanceForShotStrong == 1 && MatchEngine.MatchRules.chanceForGoalStrong[count] > chance)
                {
                    goalIsShot = true;
                }
                else if (_Owner.LiveMatchDataHandler.MatchStats.Goals[winner] <= _Owner.LiveMatchDataHandler.MatchStats.Goals[loser])
                {
                    // This branch runs whenever the first test fails, also when only the weak roll
                    // hit, so a stronger side that is level or behind scores on 26-100, a 75%
                    // chance.
                    goalIsShot = Random.Range(1, 101) > 25;
                }

                // reworked condition so that there is a better chance that the underdog comes back in the game (bc of higher need for goal)
                // but also more chances for the stronger team as compensation
                if (goalIsShot && _Owner.LiveMatchDataHandler.MatchStats.Goals[winner] - _Owner.LiveMatchDataHandler.MatchStats.Goals[loser] > MatchEngine.MatchRules.maxGoalDifferenceStrong[count])
                {
                    // When the stronger side already leads by more than the band's limit, its goal
                    // survives only on a roll of 1-19.
                    goalIsShot = Random.Range(1, 101) < 20;
                }

                //weak
                if (chanceForShotWeak == 1 && MatchEngine.MatchRules.chanceForGoalWeak[count] > chance)
                {
                    weakGoalIsShot = true;
                    // While the stronger side's lead is at most maxGoalDifferenceWeak[count], the
                    // weaker side's goal is kept only with odds of 1 in
                    // weakGoalChanceCheck[count], since Random.Range(0, n) == 0 has chance 1/n.
                    if (MatchEngine.MatchRules.maxGoalDifferenceWeak[count] + _Owner.LiveMatchDataHandler.MatchStats.Goals[loser] >= _Owner.LiveMatchDataHandler.MatchStats.Goals[winner])
                    {
                        weakGoalIsShot = Random.Range(0, MatchEngine.MatchRules.weakGoalChanceCheck[count]) == 0;
                    }
                }

                // -1 means neither side scored. The else-if branch below then takes the attacking
                // side from the shot chance rolls.
                int ConditionalWinner = goalIsShot ? winner : weakGoalIsShot ? loser : -1;
                // The technique checks below can only turn isGoal off, never on.
                bool isGoal = goalIsShot || weakGoalIsShot;

                // All four technique checks share this one roll, so their effects overlap instead
                // of stacking, e.g. home Careful plus away Defensive cancels a home goal on any
                // roll below 70.
                int techniqueRoll = Random.Range(1, 101);
                //if Home Team is on 'Careful' technique
                if (_Owner.LiveMatchDataHandler.Home.PlayingTechnique == Enums.Tactics.PlayingTechniques.Careful)
                {
                    if ((ConditionalWinner == 0 && techniqueRoll < 60) ||   //decrease chance that Home Team scores a goal from 100% to 40%
                        (ConditionalWinner == 1 && techniqueRoll < 50))     //decrease chance that Away Team scores a goal from 100% to 50%
                    {
                        isGoal = false;
                    }
                }

                //if Home Team is on 'Defensive' technique
                if (_Owner.LiveMatchDataHandler.Home.PlayingTechnique == Enums.Tactics.PlayingTechniques.Defensive)
                {
                    if ((ConditionalWinner == 0 && techniqueRoll < 80) ||     //decrease chance that Home Team scores a goal from 100% to 20%
                        (ConditionalWinner == 1 && techniqueRoll < 70))       //decrease chance that Away Team scores a goal from 100% to 30%
                    {
                        isGoal = false;
                    }
                }

                //if Away Team is on 'Careful' technique
                if (_Owner.LiveMatchDataHandler.Away.PlayingTechnique == Enums.Tactics.PlayingTechniques.Careful)
                {
                    if ((ConditionalWinner == 1 && techniqueRoll < 60) ||     //decrease chance that Away Team scores a goal from 100% to 40%
                        (ConditionalWinner == 0 && techniqueRoll < 50))       //decrease chance that Home Team scores a goal from 100% to 50%
                    {
                        isGoal = false;
                    }
                }

                //if Away Team is on 'Defensive' technique
                if (_Owner.LiveMatchDataHandler.Away.PlayingTechnique == Enums.Tactics.PlayingTechniques.Defensive)
                {
                    if ((ConditionalWinner == 1 && techniqueRoll < 80) ||     //decrease chance that Away Team scores a goal from 100% to 20%
                        (ConditionalWinner == 0 && techniqueRoll < 70))       //decrease chance that Home Team scores a goal from 100% to 30%
                    {
                        isGoal = false;
                    }
                }

                if (isGoal)
                {
                    aGoalWasShot = true;

                    // scoringIndex is 0 or 1 here, because isGoal can only be true when goalIsShot
                    // or weakGoalIsShot set ConditionalWinner.
                    var scoringIndex = ConditionalWinner;

                    var scoringClub = scoringIndex == 0 ? _Owner.LiveMatchDataHandler.Home : _Owner.LiveMatchDataHandler.Away;
                    var takingClub = scoringClub == _Owner.LiveMatchDataHandler.Home ? _Owner.LiveMatchDataHandler.Away : _Owner.LiveMatchDataHandler.Home;

                    // Stored for UpdateState, which posts the feed entry after this method
                    // returns.
                    shootingClub = scoringClub;
                    defenderClub = takingClub;

                    foreach (var takingKicker in takingClub.MatchKickers.Values)
                    {
                        if (Random.Range(1, 2) == 2)
                        {
                            if (takingKicker.currentRating < 6)
                            {
                                takingKicker.currentRating += 1;
                            }
                        }
                    }

                    // Pick a defender based on formation distribution:
                    // 40% defense, 30% midfield, 10% offense, 20% goalkeeper
                    var blockingKicker = GetKickerFromTeam(takingClub, chanceDefense: 40, chanceMiddlefield: 30, chanceOffense: 10, chanceGoalkeeper: 20);
                    // A conceding outfield player gains one rating point when Random.Range(1, 3)
                    // gives 2, capped at 6; a goalkeeper is left unchanged.
                    if (blockingKicker.Kicker.Position != Kicker.Positions.Goalkeeper)
                    {
                        if (Random.Range(1, 3) > 1)
                        {
                            if (blockingKicker.currentRating < 6)
                            {
                                blockingKicker.currentRating += 1;
                            }
                        }
                    }

                    // Pick a goal shooter from offense-heavy distribution
                    var goalShooter = GetGoalShotKicker(scoringClub);
                    shootingKicker = goalShooter;
                    ScorerName = goalShooter.Kicker.GetFullFormattedName(false);

                    // Random.Range(1, 4) gives 1-3, so the scorer's rating drops by one two times
                    // in three, never below 1.
                    if (Random.Range(1, 4) > 1)
                    {
                        if (goalShooter.currentRating > 1)
                        {
                            goalShooter.currentRating -= 1;
                        }
                    }

                    // Pick an assist from midfield-heavy distribution, different from scorer
                    var goalAssister = GetGoalAssistKicker(scoringClub, goalShooter);
                    assistingKicker = goalAssister;

                    if (goalAssister != null)
                    {
                        if (Random.Range(1, 4) > 1)
                        {
                            if (goalAssister.currentRating > 1)
                            {
                                goalAssister.currentRating -= 1;
                            }
                        }
                    }

                    // The goal is counted for the scoring side before the own-goal roll, so an own
                    // goal still adds to the attacking team's tally.
                    _Owner.LiveMatchDataHandler.MatchStats.Goals[scoringIndex]++;

                    if (Random.Range(0f, 1f) < MatchEngine.MatchRules.chanceOwnGoal)
                    {
                        // The blocker from the conceding side is noted as shooter for the scoring
                        // club, with the picked shooter in the assist argument and the assister
                        // left out.
                        _Owner.LiveMatchDataHandler.MatchStats.NoteShot(blockingKicker.Kicker, scoringClub.Club, _Owner.CurrentMinute, 0, MatchData.Shot.Result.Goal, goalShooter.Kicker);

                        _Owner.StartPassAndShot(blockingKicker, goalShooter, takingClub.Goalkeeper, true);

                        blockingKicker.OwnGoals++;
                        goalShooter.Tries++;
                        // own goals have no assist !

                        ownGoal = true;
                        // The fields are swapped so the feed shows the blocker as scorer and the
                        // original shooter in the assist slot; WaitForGoal posts this as OwnGoal.
                        shootingKicker = blockingKicker;
                        assistingKicker = goalShooter;

                    }
                    else
                    {
                        _Owner.LiveMatchDataHandler.MatchStats.NoteShot(goalShooter.Kicker, scoringClub.Club, _Owner.CurrentMinute, 0, MatchData.Shot.Result.Goal, goalAssister == null ? null : goalAssister.Kicker);
                        SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.StartPassAndShot(goalShooter, goalAssister, takingClub.Goalkeeper, true);

                        // A regular goal credits the shooter with a try and a goal, and the
                        // assister, if any, with an assist.
                        goalShooter.Tries++;
                        goalShooter.Goals++;

                        if (goalAssister != null)
                        {
                            goalAssister.Assists++;
                        }

                    }

                    // Arrows are reset for the restart after every goal, own goal or not.
                    LiveMatchArrowVisualization.ResetForKickoff();
                }
                else if (chanceForShot)
                {
                    aGoalWasAttempted = true;
                    // ConditionalWinner is -1 unless techniques cancelled a goal; in that case the
                    // chance goes to the stronger side if its strong roll hit, else to the weaker
                    // side.
                    var scoringIndex = ConditionalWinner >= 0 ? ConditionalWinner : (chanceForShotStrong == 1 ? winner : loser);

                    var scoringClub = scoringIndex == 0 ? _Owner.LiveMatchDataHandler.Home : _Owner.LiveMatchDataHandler.Away;
                    var takingClub = scoringClub == _Owner.LiveMatchDataHandler.Home ? _Owner.LiveMatchDataHandler.Away : _Owner.LiveMatchDataHandler.Home;

                    shootingClub = scoringClub;
                    defenderClub = takingClub;

                    var goalShooter = GetGoalShotKicker(scoringClub);
                    shootingKicker = goalShooter;
                    ScorerName = goalShooter.Kicker.GetFullFormattedName(false);

                    var goalAssister = GetGoalAssistKicker(scoringClub, goalShooter);
                    assistingKicker = goalAssister;

                    MatchKickerCache blockingKicker = null;
                    // A blocker is named only when Random.Range(1, 3) gives 2, about half the
                    // time; otherwise NoteShot gets null for it.
                    if (Random.Range(1, 3) > 1)
                    {
                        blockingKicker = GetKickerFromTeam(takingClub, chanceDefense: 40, chanceMiddlefield: 30, chanceOffense: 10, chanceGoalkeeper: 20);
                        if (blockingKicker.Kicker.Position != Kicker.Positions.Goalkeeper)
                        {
                            if (Random.Range(1, 5) > 4)
                            {
                                if (blockingKicker.currentRating > 1)
                                {
                                    blockingKicker.currentRating -= 1;
                                }
                            }
                        }
                    }

                    if (Random.Range(1, 2) == 2)
                    {
                        if (goalShooter.currentRating < 6)
                        {
                            goalShooter.currentRating += 1;
                        }
                    }

                    // A missed chance is stored as PastGoal, with assister and blocker passed as
                    // null when absent.
                    _Owner.LiveMatchDataHandler.MatchStats.NoteShot(goalShooter.Kicker, scoringClub.Club, _Owner.CurrentMinute, 0, MatchData.Shot.Result.PastGoal, goalAssister == null ? null : goalAssister.Kicker, blockingKicker == null ? null : blockingKicker.Kicker);
                    if (goalAssister != null)
                    {
                        SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.StartPassAndShot(goalShooter, goalAssister, takingClub.Goalkeeper, false);
                    }
                    else
                    {
                        SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.StartPassAndShot(goalShooter, null, takingClub.Goalkeeper, false);
                    }
                    // Only Tries grows here; Goals and Assists stay unchanged for a missed chance.
                    goalShooter.Tries++;
                }
            }
        }

        /// <summary>
        /// The owner must be stored before CalculateGoal, which reads LiveMatchDataHandler and
        /// CurrentMinute through it.
        /// </summary>
        public override void EnterState(MatchEngineProcessor _owner)
        {
            _Owner = _owner;
            CalculateGoal();
        }

        /// <summary>
        /// The attempt flag is checked before the goal flag; with neither set, the tick moves to
        /// InjuryCalculation at once.
        /// </summary>
        public override void UpdateState(MatchEngineProcessor _owner)
        {
            if (aGoalWasAttempted)
            {
                _Owner.SetGUIData(shootingClub, UpdateLiveFeed.ActionType.GoalChance, _Owner.CurrentMinute, shootingKicker, assistingKicker == null ? null : assistingKicker.Kicker, shootingKicker.GetRandomGridCell());
                StateControl.Switch(SMUtils.Select<MatchEngineProcessor>(), InjuryCalculation.Instance, true);
            }
            else if (aGoalWasShot)
            {
                // The flag keeps later UpdateState calls during the three-second wait from
                // starting a second coroutine.
                if (!shouldWaitForGoal)
                {
                    shouldWaitForGoal = true;
                    _Owner.StartCoroutine(WaitForGoal());
                }
            }
            else
            {
                _owner.stateMachine.ChangeState(InjuryCalculation.Instance, false);
            }
        }


        /// <summary>
        /// True from the start of a goal coroutine until its wait ends; only the coroutine clears
        /// it, not ExitState.
        /// </summary>
        bool shouldWaitForGoal;

        /// <summary>
        /// Posts a GoalChance entry, waits three seconds, clears shouldWaitForGoal and then
        /// switches to InjuryCalculation.
        /// </summary>
        System.Collections.IEnumerator WaitForGoalChance()
        {
            _Owner.SetGUIData(shootingClub, UpdateLiveFeed.ActionType.GoalChance, _Owner.CurrentMinute, shootingKicker, assistingKicker == null ? null : assistingKicker.Kicker, shootingKicker.GetRandomGridCell());
            Debug.Log("WAITING FOR GOAL");

            yield return new WaitForSeconds(3);

            shouldWaitForGoal = false;
            StateControl.Switch(SMUtils.Select<MatchEngineProcessor>(), InjuryCalculation.Instance, true);
        }

        /// <summary>
        /// Chooses OwnGoal or Goal from the ownGoal flag, gives the feed three seconds, then clears
        /// the wait flag before switching so the next goal can start its own wait.
        /// </summary>
        System.Collections.IEnumerator WaitForGoal()
        {
            if (ownGoal)
            {
                _Owner.SetGUIData(shootingClub, UpdateLiveFeed.ActionType.OwnGoal, _Owner.CurrentMinute, shootingKicker, assistingKicker == null ? null : assistingKicker.Kicker, shootingKicker.GetRandomGridCell());
            }
            else
            {
                _Owner.SetGUIData(shootingClub, UpdateLiveFeed.ActionType.Goal, _Owner.CurrentMinute, shootingKicker, assistingKicker == null ? null : assistingKicker.Kicker, shootingKicker.GetRandomGridCell());
            }
            Debug.Log("WAITING FOR GOAL");

            yield return new WaitForSeconds(3);

            shouldWaitForGoal = false;
            StateControl.Switch(SMUtils.Select<MatchEngineProcessor>(), InjuryCalculation.Instance, true);
        }

        /// <summary>
        /// Clears this tick's results so the singleton does not replay a goal or chance on its next
        /// entry; ownGoal is reset in CalculateGoal instead.
        /// </summary>
        public override void ExitState(MatchEngineProcessor _owner)
        {
            aGoalWasAttempted = false;
            aGoalWasShot = false;
            shootingClub = null;
            defenderClub = null;
            shootingKicker = null;
            assistingKicker = null;
            ScorerName = "";
        }
    }
}
