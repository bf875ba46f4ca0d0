/*
 * Rolls at most one card per pass for one randomly chosen team, picks an outfield kicker and books
 * a yellow, a second yellow (yellow-red) or a red card. AssignCard updates the kicker's counters,
 * the match stats, the rating and the live feed, and a sending-off removes the kicker from both
 * the match data and the GUI. A team left with fewer than seven in its lineup starts the match
 * abort, but only once. EnterState runs the roll and then hands over to
 * ConditionChangeCalculation.
 */
using static MatchData;
using System;
using System.Linq;
using UnityEngine;
using ActionType = StateMachines.MatchViewStates.UpdateLiveFeed.ActionType;

namespace StateMachines.MatchStates
{
    /// <summary>
    /// Calculates if there is a card, decides red or yellow and the carded player
    /// </summary>
    public class CardCalculation : State<MatchEngineProcessor>
    {
        #region Members
        /// <summary>
        /// Singleton; the private constructor fills it the first time Instance is read.
        /// </summary>
        private static CardCalculation _instance;
        private MatchEngineProcessor _Owner;

        #region Values
        /// <summary>
        /// Both tables are indexed by the team's Commitment cast to int, so that value must be 0 to
        /// 4. Each entry is the exclusive upper bound of a roll that hits only on 0, so the card
        /// chance is 1 in that many.
        /// </summary>
        private static readonly int[] chanceRedCard = { 900, 800, 700, 550, 400 };
        private static readonly int[] chanceYellowCard = { 65, 50, 30, 25, 20 };
        #endregion
        #endregion Members

        private CardCalculation()
        {
            if (_instance != null)
                return;
            _instance = this;
        }

        #region Interface
        public static CardCalculation Instance
        {
            get
            {
                if (_instance == null)
                    new CardCalculation();
                return _instance;
            }
        }

        private void CalculateCard()
        {
            MatchClubCache team = _Owner.LiveMatchDataHandler.GetRandomTeam();
            bool teamRelated = false;
            bool red = false;
            // About 1 pass in 12 tries for a red card and the rest try for a yellow. With
            // Commitment 4, the red chance is 1/12 × 1/400 ≈ 0.02% and the yellow chance is 11/12
            // × 1/20 ≈ 4.6%.
            float rndRedOrYellow = UnityEngine.Random.Range(0, 1f);
            if (rndRedOrYellow <= 1 / 12f)
            {
                if (UnityEngine.Random.Range(0, chanceRedCard[(int)team.Commitment]) == 0)
                    teamRelated = true;
                // red is set even when the roll misses, but it is only used when teamRelated is
                // true.
                red = true;
            }
            else if (UnityEngine.Random.Range(0, chanceYellowCard[(int)team.Commitment]) == 0)
                teamRelated = true;

            if (teamRelated == true)
            {
                // The player is drawn only from outfield players.
                MatchKickerCache randomKicker = team.GetRandomNonGoalkeeper();
                AssignCard(team,
                    randomKicker,
                    red
                    );
            }
        }

        /// <summary>
        /// The integer Random.Range excludes its upper bound, so the first roll is 1 or 2, each
        /// half the time. On 2, a rating below 5 gains 2 and a rating from 5 up to below 6 gains 1.
        /// On 1, any rating below 6 gains 1. Ratings of 6 or more are left unchanged.
        /// </summary>
        private void CalculateCardedKickerGrade(MatchKickerCache kicker)
        {
            if (UnityEngine.Random.Range(1, 3) == 2)
            {
                if (kicker.currentRating < 5)
                    kicker.currentRating += 2;
                else if (kicker.currentRating < 6)
                    kicker.currentRating += 1;
            }
            else if (kicker.currentRating < 6)
                kicker.currentRating += 1;
        }

        private void AssignCard(MatchClubCache team, MatchKickerCache kicker, bool red = false)
        {
            ActionType type;
            // A non-red card for a kicker already in the team's YellowCards list becomes a
            // yellow-red. Only the first-yellow branch below adds kickers to that list.
            if (red == false && team.YellowCards.Contains(kicker.Kicker) == true)
            {
                kicker.YellowRedCards += 1;
                type = ActionType.YellowRedCard;
                _Owner.LiveMatchDataHandler.RemoveKickerFromField(kicker, team);
                _Owner.RemoveKickerGUIFromField(kicker);
                CalculateCardedKickerGrade(kicker);
                _Owner.LiveMatchDataHandler.MatchStats.NoteFoul(kicker.Kicker, _Owner.CurrentMinute, team.Club, MatchData.Foul.Punishment.YellowRedCard);
            }
            else if (red == true)
            {
                kicker.RedCards += 1;
                type = ActionType.RedCard;
                _Owner.LiveMatchDataHandler.RemoveKickerFromField(kicker, team);
                _Owner.RemoveKickerGUIFromField(kicker);
                CalculateCardedKickerGrade(kicker);
                _Owner.LiveMatchDataHandler.MatchStats.NoteFoul(kicker.Kicker, _Owner.CurrentMinute, team.Club, MatchData.Foul.Punishment.RedCard);
            }
            else
            {
                team.YellowCards.Add(kicker.Kicker);
                kicker.YellowCards += 1;
                type = ActionType.YellowCard;
                _Owner.LiveMatchDataHandler.MatchStats.NoteFoul(kicker.Kicker, _Owner.CurrentMinute, team.Club, MatchData.Foul.Punishment.YellowCard);
                // The roll gives 1 to 99, so 82 of the 99 outcomes (about 83%) raise a rating
                // below 6 by one.
                if (UnityEngine.Random.Range(1, 100) > 17 && kicker.currentRating < 6)
                    kicker.currentRating += 1;
            }
            _Owner.SetGUIData(team, type, _Owner.CurrentMinute, kicker, null, kicker.GetRandomGridCell());
            // IsAbortRequested makes the abort run only once, even if later cards or injuries
            // lower the count further.
            if (team.GetLineUpCount() < 7 && _Owner.IsAbortRequested == false)
            {
                _Owner.LiveMatchDataHandler.SetDataToAbortMatch(team);
                _Owner.AbortMatchGUI(team);
                _Owner.IsAbortRequested = true;
            }
        }
        public override void EnterState(MatchEngineProcessor _owner)
        {
            _Owner = _owner;
            CalculateCard();
            // The state always moves on to the condition step, whether or not a card was given.
            _owner.stateMachine.ChangeState(ConditionChangeCalculation.Instance);
        }

        public override void ExitState(MatchEngineProcessor _owner)
        {
        }

        #endregion Interface
    }
}
