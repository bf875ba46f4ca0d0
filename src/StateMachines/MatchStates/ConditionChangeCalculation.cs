/*
 * Lowers the freshness and stamina of one randomly chosen team's kickers by one point at random.
 * It then refreshes their condition arrows in the live feed GUI and passes on to
 * GradesCalculation. Only kickers with more than 15 played minutes lose condition, and goalkeepers
 * lose it far less often than outfield kickers.
 */
using static MatchData;
using System;
using System.Linq;
using UnityEngine;

namespace StateMachines.MatchStates
{
    /// <summary>
    /// Calculates condition change for kickers in a match
    /// </summary>
    public class ConditionChangeCalculation : State<MatchEngineProcessor>
    {
        #region Members
        private static ConditionChangeCalculation _instance;
        private MatchEngineProcessor _Owner;

        #endregion Members

        private ConditionChangeCalculation()
        {
            if (_instance != null)
                return;
            _instance = this;
        }

        #region Interface
        public static ConditionChangeCalculation Instance
        {
            get
            {
                if (_instance == null)
                    new ConditionChangeCalculation();
                return _instance;
            }
        }

        /// <summary>
        /// Returns -1 or 0 from a roll between 0 and 1. Values of 1 or less never drop, so a value
        /// that starts above 1 stops falling at 1. The chance of a drop is 4/60 ≈ 6.7% for a
        /// goalkeeper, 20/60 ≈ 33% for an outfield kicker at 20 or more, and 30/60 = 50% for an
        /// outfield kicker below 20, so low values fall faster. For example, outfield stamina of 12
        /// with a roll of 0.45 returns -1.
        /// </summary>
        private int GetConditionChange(int conditionValue, float rng, bool goalkeeper)
        {
            if (conditionValue <= 1)
                return 0;
            if (goalkeeper)
            {
                if (rng <= 4f / 60f)
                    return -1;
            }
            else if (conditionValue >= 20)
            {
                if (rng <= 20f / 60f)
                    return -1;
            }
            else
            {
                if (rng <= 30f / 60f)
                    return -1;
            }
            return 0;
        }

        private void CalculateConditionChange()
        {
            MatchClubCache team = _Owner.LiveMatchDataHandler.GetRandomTeam();
            foreach (MatchKickerCache kicker in team.LineUpWithoutGoalkeeper())
            {
                // ME_TimeUpdate adds one to playedTime per match minute, so a kicker must have
                // played more than 15 minutes before condition can drop.
                if (kicker.playedTime > 15)
                {
                    // Freshness and stamina each get their own roll, so either one, both or
                    // neither can drop.
                    float rngFresh = UnityEngine.Random.Range(0, 1f);
                    kicker.Kicker.Freshness += GetConditionChange(kicker.Kicker.Freshness, rngFresh, false);

                    float rngStamina = UnityEngine.Random.Range(0, 1f);
                    kicker.Kicker.Stamina += GetConditionChange(kicker.Kicker.Stamina, rngStamina, false);
                }
                // The GUI lookup runs only for kickers still on the field. The goalkeeper's arrows
                // below are refreshed without that check.
                if(kicker.onField == true)
                    SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.KickerToKickerInMatch[kicker.Kicker].UpdateConditionArrows();
            }
            if (team.Goalkeeper.playedTime > 15)
            {
                float rngFresh = UnityEngine.Random.Range(0, 1f);
                team.Goalkeeper.Kicker.Freshness += GetConditionChange(team.Goalkeeper.Kicker.Freshness, rngFresh, true);

                float rngStamina = UnityEngine.Random.Range(0, 1f);
                team.Goalkeeper.Kicker.Stamina += GetConditionChange(team.Goalkeeper.Kicker.Stamina, rngStamina, true);
            }
            SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.KickerToKickerInMatch[team.Goalkeeper.Kicker].UpdateConditionArrows();
        }
        public override void EnterState(MatchEngineProcessor _owner)
        {
            _Owner = _owner;
            CalculateConditionChange();
            _owner.stateMachine.ChangeState(GradesCalculation.Instance);
        }

        public override void ExitState(MatchEngineProcessor _owner)
        {

        }
        #endregion Interface
    }
}
