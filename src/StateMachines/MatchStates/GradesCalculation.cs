/*
 * Rates each on-field kicker of both clubs, using random rolls plus rules tied to the strength
 * gap, the result, position, talent and goal involvement. EnterState pulls home, away and the
 * match stats from the live data handler, splits the clubs into stronger and weaker, runs the
 * rating pass for home and then away, and hands control to TimeUpdate. ExitState advances each
 * on-field kicker's playedTime, and the rating pass reads that counter so ratings only move on
 * every fifteenth tick. All helpers read these shared fields, so they depend on EnterState having
 * filled them first.
 */
using System;
using System.Linq;
using UnityEngine;
using TMPro;
using StateMachines.MatchViewStates;

namespace StateMachines.MatchStates
{
    public class GradesCalculation : State<MatchEngineProcessor>
    {
        private static GradesCalculation _instance;

        private MatchEngineProcessor _Owner;

        private MatchClubCache home;

        private MatchClubCache away;

        /// <summary>
        /// strong and weak only ever hold home or away, as assigned by CheckWhoIsStronger, so
        /// comparing them with kicker.MatchTeam tells which side a kicker plays for.
        /// </summary>
        private MatchClubCache strong;

        private MatchClubCache weak;

        /// <summary>
        /// Read for the winner and for each side's goal count.
        /// </summary>
        private MatchData matchStats;

        #region Singleton-Management
        /// <summary>
        /// This class is a singleton.
        /// </summary>
        /// <returns>The Instance of this class.</returns>
        public static GradesCalculation Instance
        {
            get
            {
                if (_instance == null)
                {
                    new GradesCalculation();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Stores itself in _instance, so the bare new in Instance still fills the field; a later
        /// construction leaves the first instance in place.
        /// </summary>
        private GradesCalculation()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }
        #endregion

        /// <summary>
        /// Counts one more tick for each kicker on the field and marks them as having taken part.
        /// The modulo check in CalculateRandomGrades reads this playedTime.
        /// </summary>
        private void UpdatePlayedTimeForKickers(MatchClubCache team)
        {
            for (int i = 0, length = team.KickersOnField.Count; i < length; i++)
            {
                MatchKickerCache kicker = team.KickersOnField.Values.ElementAt(i);
                kicker.playedTime++;
                if (kicker.Participated != 1)
                {
                    kicker.Participated = 1;
                }
            }

        }

        /// <summary>
        /// On equal lineup strength home counts as the weaker side; for example 300 against 300
        /// leaves weak = home and strong = away.
        /// </summary>
        private void CheckWhoIsStronger()
        {
            if (home.GetCurrentLineUpStrength() > away.GetCurrentLineUpStrength())
            {
                weak = away;
                strong = home;
            }
            else
            {
                weak = home;
                strong = away;
            }
        }

        /// <summary>
        /// Only on-field kickers whose playedTime is a multiple of 15 are graded, so ratings move
        /// at 0, 15, 30 and so on. The steps run in a fixed order and each can override the one
        /// before: a random nudge, the strength-gap rule, a cap at 4 for kickers above strength 19
        /// two times in three (Range(1,4) &gt; 1 holds for 2 and 3), then position, talent and
        /// finally goals and assists.
        /// </summary>
        public void CalculateRandomGrades(MatchClubCache team)
        {
            foreach (MatchKickerCache kicker in team.KickersOnField.Values)
            {
                if (kicker.playedTime % 15 == 0 && kicker.onField)
                {
                    CalculateGeneralGrade(kicker);
                    CalculateUnbalancedTeamsGrade(kicker);
                    if (kicker.ActualStrength > 19 && (kicker.currentRating > 4f) && UnityEngine.Random.Range(1, 4) > 1)
                    {
                        kicker.currentRating = 4f;
                    }
                    CalculatePositionSpecificGrade(kicker);
                    CalculateGradeForTalentedKickers(kicker);
                    CalculateGradeForGoalOrAssist(kicker);
                }
            }
        }

        private void CalculateCardedKickerGrade(MatchKickerCache kicker)
        {
            if (UnityEngine.Random.Range(1, 2) == 2)
            {
                if (kicker.currentRating < 5f)
                {
                    kicker.currentRating = kicker.currentRating + 2f;
                }
                else if(kicker.currentRating < 6f)
                {
                    kicker.currentRating++;
                }
            }
            else if(kicker.currentRating < 6f)
            {
                kicker.currentRating++;
            }
        }
        
        /// <summary>
        /// Every branch needs the weaker club to be the winner, and gaps are tried from largest
        /// down. A weaker-side kicker fails the first two tests even at a big gap and lands in the
        /// 22 branch: at a gap of 70, a weak-side kicker rated 3.5 is set to 2 two times in three.
        /// </summary>
        private void CalculateUnbalancedTeamsGrade(MatchKickerCache kicker)
        {
            if((Math.Abs(strong.GetCurrentLineUpStrength() - weak.GetCurrentLineUpStrength()) >= 60) && matchStats.Winner == weak.Club && kicker.MatchTeam == strong)
            {
                // Range(1,5) yields 1 to 4, so ">= 4" holds one time in four; the same roll is
                // used for the gaps of 40 and 22 below.
                if(kicker.currentRating <= 5f && UnityEngine.Random.Range(1,5) >= 4 ) { 
                    kicker.currentRating = 6f;
                }
            }
            else if ((Math.Abs(strong.GetCurrentLineUpStrength() - weak.GetCurrentLineUpStrength()) >= 40) && matchStats.Winner == weak.Club && kicker.MatchTeam == strong)
            {
                if (kicker.currentRating <= 4f && UnityEngine.Random.Range(1, 5) >= 4)
                {
                    kicker.currentRating = 5f;
                }
            }
            else if((Math.Abs(strong.GetCurrentLineUpStrength() - weak.GetCurrentLineUpStrength()) >= 22) && matchStats.Winner == weak.Club)
            {
                if (kicker.currentRating <= 3f && UnityEngine.Random.Range(1, 5) >= 4 && kicker.MatchTeam == strong)
                {
                    kicker.currentRating = 4f;
                }
                if ((Math.Abs(strong.GetCurrentLineUpStrength() - weak.GetCurrentLineUpStrength()) >= 30) && kicker.MatchTeam == weak && kicker.currentRating > 2f && UnityEngine.Random.Range(1, 4) > 1)
                {
                    kicker.currentRating = 2f;
                }
            }
            else if ((Math.Abs(strong.GetCurrentLineUpStrength() - weak.GetCurrentLineUpStrength()) >= 10) && matchStats.Winner == weak.Club)
            {
                // At a gap of 10 to 21 only kickers of the weaker club change, capped at 3 two
                // times in three.
                if (kicker.currentRating > 3f && kicker.MatchTeam == weak && UnityEngine.Random.Range(1, 4) > 1)
                {
                    kicker.currentRating = 3f;
                }
            }
        }

        /// <summary>
        /// Home kickers are checked against Goals[1] and away kickers against Goals[0], so the test
        /// is on the goals their opponents scored; with none, a goalkeeper is capped at 3 and a
        /// defender at 4.
        /// </summary>
        private void CalculatePositionSpecificGrade(MatchKickerCache kicker)
        {
            if (kicker.Kicker.Position == Kicker.Positions.Goalkeeper && kicker.currentRating > 3f)
            {
                if ((kicker.MatchTeam == home && matchStats.Goals[1] == 0) || (kicker.MatchTeam == away && matchStats.Goals[0] == 0))
                {
                    kicker.currentRating = 3f;
                }
            }
            if (kicker.Kicker.Position == Kicker.Positions.Defense && kicker.currentRating > 4f)
            {
                if ((kicker.MatchTeam == home && matchStats.Goals[1] == 0) || (kicker.MatchTeam == away && matchStats.Goals[0] == 0))
                {
                    kicker.currentRating = 4f;
                }
            }
            // A forward rated exactly 1 with no goal or assist is moved to 2.
            if (kicker.Kicker.Position == Kicker.Positions.Forward && kicker.currentRating == 1f && kicker.Goals == 0 && kicker.Assists == 0)
            {
                kicker.currentRating = 2f;
            }
        }

        /// <summary>
        /// Talent 5 lowers ratings above 4, and talent 4 lowers ratings above 3, by one point each
        /// three times in four, since Range(1,5) &gt; 1 holds for 2, 3 and 4. Example: talent 5 at
        /// 5.5 becomes 4.5.
        /// </summary>
        private void CalculateGradeForTalentedKickers(MatchKickerCache kicker)
        {
            if ((kicker.Kicker.Talent == 5) && kicker.currentRating > 4f && UnityEngine.Random.Range(1,5) > 1)
            {
                kicker.currentRating = kicker.currentRating - 1f;
            }
            else if ((kicker.Kicker.Talent == 4) && kicker.currentRating > 3f && UnityEngine.Random.Range(1, 5) > 1)
            {
                kicker.currentRating = kicker.currentRating - 1f;
            }
        }

        /// <summary>
        /// Goals plus assists set a cap: one gives 4 two times in three, two gives 3 three times in
        /// four, and three or more gives 2 one time in two, since Range(1,3) yields only 1 or 2.
        /// </summary>
        private void CalculateGradeForGoalOrAssist(MatchKickerCache kicker)
        {
            int goalsMadeInTotal = kicker.Goals + kicker.Assists;
            if (goalsMadeInTotal == 1 && kicker.currentRating > 4f && UnityEngine.Random.Range(1, 4) > 1)
            {
                kicker.currentRating = 4f;
            }
            else if (goalsMadeInTotal == 2 && kicker.currentRating > 3f && UnityEngine.Random.Range(1, 5) > 1)
            {
                kicker.currentRating = 3f;
            }
            else if(goalsMadeInTotal > 2 && kicker.currentRating > 2f && UnityEngine.Random.Range(1, 3) > 1)
            {
                kicker.currentRating = 2f;
            }

        }

        /// <summary>
        /// Range(1,15) yields 1 to 14. A roll of 1 lowers the rating by one and a roll of 6 raises
        /// it by one, each one time in fourteen; there is no decrease at 1 or below and no increase
        /// at 6 or above.
        /// </summary>
        private void CalculateGeneralGrade(MatchKickerCache kicker)
        {
            int gradeRoll = UnityEngine.Random.Range(1, 15);
            if (gradeRoll == 1 && kicker.currentRating > 1f)
            {
                kicker.currentRating--;
            }
            else if (gradeRoll == 6 && kicker.currentRating < 6f)
            {
                kicker.currentRating++;
            }
        }

        public override void EnterState(MatchEngineProcessor _owner)
        {
            home = _owner.LiveMatchDataHandler.Home;
            away = _owner.LiveMatchDataHandler.Away;
            matchStats = _owner.LiveMatchDataHandler.MatchStats;
            // The split must come before grading, because CalculateUnbalancedTeamsGrade reads
            // strong and weak.
            CheckWhoIsStronger();
            CalculateRandomGrades(home);
            CalculateRandomGrades(away);

            // All of this state's work happens inside EnterState; it hands over to TimeUpdate
            // straight after grading.
            _owner.stateMachine.ChangeState(TimeUpdate.Instance, true, true);
        }

        public override void ExitState(MatchEngineProcessor _owner)
        {
            UpdatePlayedTimeForKickers(home);
            UpdatePlayedTimeForKickers(away);
        }
    }
}
