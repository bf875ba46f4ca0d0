/*
 * Simulates one duel per entry between a home kicker and an away kicker, with each choice weighted
 * by strength. A position is chosen from the on-field strength of both clubs, then a grid cell of
 * that position, weighted by the kickers listed in it, then one kicker per side from that cell.
 * The stronger kicker wins, the tackle is recorded and shown in the live feed, and both teams'
 * on-screen formations shift with the result. EnterState runs this and then switches to
 * GoalCalculation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StateMachines.MatchViewStates;
using UnityEngine;

namespace StateMachines.MatchStates
{
    public class TackleCalculation : State<MatchEngineProcessor>
    {
        /// <summary>
        /// Set in EnterState and read by every method here, so the public helpers need EnterState
        /// to have run first.
        /// </summary>
        private MatchEngineProcessor _Owner;
        private static TackleCalculation _instance;

        #region Singleton-Management
        /// <summary>
        /// This class is a singleton.
        /// </summary>
        /// <returns>The Instance of this class.</returns>
        public static TackleCalculation Instance
        {
            get
            {
                if (_instance == null)
                {
                    new TackleCalculation();
                }
                return _instance;
            }
        }

        private TackleCalculation()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }
        #endregion

        /// <summary>
        /// Two-stage weighted pick. First the line (defense, midfield, offense) is chosen in
        /// proportion to the summed ActualStrength of both clubs, then a slot within it in
        /// proportion to positionStrengths, indexed by each kicker's CurrentPosition. Example:
        /// defense 100, midfield 150 and offense 50 give a roll of 0 to 299, and 0 to 99 picks
        /// defense. With LB 30, CB 50 and RB 20, a second roll under 30 gives LB, under 80 gives
        /// CB, and otherwise RB.
        /// </summary>
        public Kicker.NewPositions GetRandomStrengthBasedPosition()
        {
            int defenseStrength = 0;
            int midfieldStrength = 0;
            int forwardStrength = 0;
            int[] positionStrengths = new int[17];

            List<MatchKickerCache> kickerlist = new List<MatchKickerCache>();

            // Both clubs' kickers of a line are gathered into one list, so home and away strength
            // count toward the same weights.
            kickerlist.AddRange(_Owner.LiveMatchDataHandler.Home.Defense.Values.ToList());
            kickerlist.AddRange(_Owner.LiveMatchDataHandler.Away.Defense.Values.ToList());

            foreach (MatchKickerCache kicker in kickerlist)
            {
                defenseStrength += kicker.ActualStrength;
                positionStrengths[(int)kicker.CurrentPosition] += kicker.ActualStrength;
            }

            List<MatchKickerCache> kickerlistM = new List<MatchKickerCache>();

            kickerlistM.AddRange(_Owner.LiveMatchDataHandler.Home.Midfield.Values.ToList());
            kickerlistM.AddRange(_Owner.LiveMatchDataHandler.Away.Midfield.Values.ToList());

            foreach (MatchKickerCache kicker in kickerlistM)
            {
                midfieldStrength += kicker.ActualStrength;
                positionStrengths[(int)kicker.CurrentPosition] += kicker.ActualStrength;
            }

            List<MatchKickerCache> kickerlistF = new List<MatchKickerCache>();

            kickerlistF.AddRange(_Owner.LiveMatchDataHandler.Home.Offense.Values.ToList());
            kickerlistF.AddRange(_Owner.LiveMatchDataHandler.Away.Offense.Values.ToList());

            foreach (MatchKickerCache kicker in kickerlistF)
            {
                forwardStrength += kicker.ActualStrength;
                positionStrengths[(int)kicker.CurrentPosition] += kicker.ActualStrength;
            }

            // Unity's integer Range excludes its upper bound, so each roll stays below the total
            // and falls into one of the cumulative buckets.
            int positionRandom = UnityEngine.Random.Range(0, defenseStrength + midfieldStrength + forwardStrength);
            if (positionRandom < defenseStrength)
            {

                int defenseRandom = UnityEngine.Random.Range(0, positionStrengths[(int)Kicker.NewPositions.LB] + positionStrengths[(int)Kicker.NewPositions.CB] + positionStrengths[(int)Kicker.NewPositions.RB]);
                if (defenseRandom < positionStrengths[(int)Kicker.NewPositions.LB])
                {
                    return Kicker.NewPositions.LB;
                }
                else if (defenseRandom < positionStrengths[(int)Kicker.NewPositions.CB] + positionStrengths[(int)Kicker.NewPositions.LB])
                {
                    return Kicker.NewPositions.CB;
                }
                else
                {
                    return Kicker.NewPositions.RB;
                }
            }
            else if (positionRandom < defenseStrength + midfieldStrength)
            {
                // The range sums slots 5 to 13, and the loop walks 5 to 13. If no slot passes, the
                // method falls through to None.
                int midfieldRandom = UnityEngine.Random.Range(0, positionStrengths[5] + positionStrengths[6] + positionStrengths[7] + positionStrengths[8] + positionStrengths[9] + positionStrengths[10] + positionStrengths[11] + positionStrengths[12] + positionStrengths[13]);
                int nextCount = 0;
                for (int i = 5; i < 14; i++)
                {
                    nextCount += positionStrengths[i];
                    if (nextCount > midfieldRandom) { return (Kicker.NewPositions)i; }
                }
            }
            else
            {
                int forwardRandom = UnityEngine.Random.Range(0, positionStrengths[(int)Kicker.NewPositions.LW] + positionStrengths[(int)Kicker.NewPositions.CF] + positionStrengths[(int)Kicker.NewPositions.RW]);
                if (forwardRandom < positionStrengths[(int)Kicker.NewPositions.LW])
                {
                    return Kicker.NewPositions.LW;
                }
                else if (forwardRandom < positionStrengths[(int)Kicker.NewPositions.CF] + positionStrengths[(int)Kicker.NewPositions.LW])
                {
                    return Kicker.NewPositions.CF;
                }
                else
                {
                    return Kicker.NewPositions.RW;
                }
            }

            return Kicker.NewPositions.None;
        }

        #region MiniTackles
        /// <summary>
        /// Stops when no cell can be chosen. Ties in ActualStrength go to the home kicker, because
        /// only a strictly stronger away kicker wins. The winner's on-screen y is passed on as the
        /// ball height for the reaction.
        /// </summary>
        public void CalculateMiniTackles()
        {
            Kicker.NewPositions defendingPosition = GetRandomStrengthBasedPosition();
            GridCell actionCell = GetRandomStrengthBasedCellOutOfPosition(defendingPosition);
            if (actionCell == null) { return; }
            MatchKickerCache randomHomeKicker = GetRandomStrengthBasedMatchKickerOutOfCell(actionCell, true);
            MatchKickerCache randomAwayKicker = GetRandomStrengthBasedMatchKickerOutOfCell(actionCell, false);

            if (randomAwayKicker.ActualStrength > randomHomeKicker.ActualStrength)
            {
                // The tackle is stored as winner, then loser, and then their clubs in the same
                // order.
                _Owner.LiveMatchDataHandler.MatchStats.Tackles.Add(new MatchData.Tackle(_Owner.CurrentMinute, randomAwayKicker.Kicker, randomHomeKicker.Kicker, randomAwayKicker.Kicker.CurrentClub, randomHomeKicker.Kicker.CurrentClub));
                _Owner.SetGUIData(_Owner.LiveMatchDataHandler.Away, UpdateLiveFeed.ActionType.Tackle, _Owner.CurrentMinute, randomAwayKicker, null, actionCell);

                TeamTackleReaction(randomAwayKicker.MatchTeam, randomHomeKicker.MatchTeam, _Owner.GetKickerInMatch(randomAwayKicker.Kicker).transform.position.y);
            }
            else
            {
                _Owner.LiveMatchDataHandler.MatchStats.Tackles.Add(new MatchData.Tackle(_Owner.CurrentMinute, randomHomeKicker.Kicker, randomAwayKicker.Kicker, randomHomeKicker.Kicker.CurrentClub, randomAwayKicker.Kicker.CurrentClub));
                _Owner.SetGUIData(_Owner.LiveMatchDataHandler.Home, UpdateLiveFeed.ActionType.Tackle, _Owner.CurrentMinute, randomHomeKicker, null, actionCell);

                TeamTackleReaction(randomHomeKicker.MatchTeam, randomAwayKicker.MatchTeam, _Owner.GetKickerInMatch(randomHomeKicker.Kicker).transform.position.y);
            }
        }

        /// <summary>
        /// newPosChange is +2 when home won and -2 otherwise, and the same sign applies to both
        /// teams, so the whole field shifts the same way. Winners keep their current x and return
        /// to their start y, while losers start from their start position and are pulled toward the
        /// ball height.
        /// </summary>
        private void TeamTackleReaction(MatchClubCache winner, MatchClubCache loser, float BallPositionHeight)
        {
            int newPosChange = (winner == _Owner.LiveMatchDataHandler.Home) ? 2 : -2;
            foreach (MatchKickerCache kicker in winner.KickersOnField.Values)
            {
                // This only logs when a winner has no GUI entry; the move below still runs.
                if (!_Owner.MatchLiveFeedGUIProcessor.GUIRef.KickerToKickerInMatch.ContainsKey(kicker.Kicker))
                {
                    Debug.Log("Winner is nicht aufm Feld ?");
                }

                KickerInMatch matchKicker = _Owner.GetKickerInMatch(kicker.Kicker);
                Vector3 _pos = matchKicker.transform.position;
                _pos.y = matchKicker.StartPos.y;
                // The chain relies on enum order: forwards first (LW and up), then LAM+,
                // LM+, LWB+, and defense from LB. Winners move defenders furthest, losers move
                // forwards furthest.
                if (kicker.CurrentPosition >= Kicker.NewPositions.LW)
                {
                    _pos.x += newPosChange;
                }
                else if (kicker.CurrentPosition >= Kicker.NewPositions.LAM)
                {
                    _pos.x += 2 * newPosChange;
                }
                else if (kicker.CurrentPosition >= Kicker.NewPositions.LM)
                {
                    _pos.x += 3 * newPosChange;
                }
                else if (kicker.CurrentPosition >= Kicker.NewPositions.LWB)
                {
                    _pos.x += 4 * newPosChange;
                }
                else if (kicker.CurrentPosition >= Kicker.NewPositions.LB)
                {
                    _pos.x += 5 * newPosChange;
                }

                // A winner pushed beyond 50 on x snaps back to its start x. Example: a home
                // defender at x 45 gains 5 × 2 = 10, reaches 55 and is reset.
                if (Mathf.Abs(_pos.x) > 50f)
                {
                    _pos.x = matchKicker.StartPos.x;
                }
                // The move is applied to the parent of the kicker's first point, not to the
                // kicker's own transform.
                matchKicker.Points[0].transform.parent.transform.position = _pos;
            }

            foreach (MatchKickerCache kicker in loser.KickersOnField.Values)
            {
                KickerInMatch matchKicker = _Owner.GetKickerInMatch(kicker.Kicker);
                Vector3 _pos = matchKicker.StartPos;
                // Half the vertical gap to the ball: with the ball at y 10 and the kicker at y 0,
                // the push is 5.
                float yAxisPushing = (BallPositionHeight - matchKicker.transform.position.y) * 0.5f;
                if (kicker.CurrentPosition >= Kicker.NewPositions.LW)
                {
                    _pos.x += 5 * newPosChange;
                }
                else if (kicker.CurrentPosition >= Kicker.NewPositions.LAM)
                {
                    _pos.x += 4 * newPosChange;
                }
                else if (kicker.CurrentPosition >= Kicker.NewPositions.LM)
                {
                    _pos.x += 3 * newPosChange;
                }
                else if (kicker.CurrentPosition >= Kicker.NewPositions.LWB)
                {
                    _pos.x += 2 * newPosChange;
                }
                else if (kicker.CurrentPosition >= Kicker.NewPositions.LB)
                {
                    _pos.x += 1 * newPosChange;
                }

                // The push is applied only if the result stays strictly between -20 and 40, and a
                // zero push changes nothing. Example: a start y of 36 plus a push of 5 gives 41,
                // so y stays 36.
                if (yAxisPushing > 0 && (_pos.y + yAxisPushing > -20f && _pos.y + yAxisPushing < 40f))
                {
                    _pos.y += yAxisPushing;
                }
                else if (yAxisPushing < 0 && (_pos.y + yAxisPushing > -20f && _pos.y + yAxisPushing < 40f))
                {
                    _pos.y += yAxisPushing;
                }
                matchKicker.Points[0].transform.parent.transform.position = _pos;
            }
        }

        /// <summary>
        /// Weights each cell of the position by the strength of its listed kickers, list 0 holding
        /// home and list 1 away. A missing cell, or one with no kicker for either side, weighs 0
        /// and can never be chosen, because the pick needs the running sum to exceed the roll. If
        /// every weight is 0, the roll is 0, no cell passes and null is returned.
        /// </summary>
        public GridCell GetRandomStrengthBasedCellOutOfPosition(Kicker.NewPositions position)
        {
            List<int> cellStrengths = new List<int>();
            List<GridCell> actionCells = _Owner.MatchLiveFeedGUIProcessor.GUIRef.GridScript.CellsPerPosition[(int)position];
            foreach (GridCell cell in actionCells)
            {
                int matchKickerCounter = 0;
                if (cell == null || cell.KickerListForTackles.Length == 0)
                {
                    cellStrengths.Add(0);
                    continue;
                }
                if (cell.KickerListForTackles[0].Count == 0 || cell.KickerListForTackles[1].Count == 0)
                {
                    cellStrengths.Add(0);
                    continue;
                }
                foreach (KeyValuePair<MatchKickerCache, List<GridCell>> matchKicker in cell.KickerListForTackles[0])
                {
                    matchKickerCounter += matchKicker.Key.ActualStrength;
                }
                cellStrengths.Add(matchKickerCounter);
                foreach (KeyValuePair<MatchKickerCache, List<GridCell>> matchKicker in cell.KickerListForTackles[1])
                {
                    matchKickerCounter += matchKicker.Key.ActualStrength;
                }
                cellStrengths[cellStrengths.Count - 1] += matchKickerCounter;
            }
            // Cumulative pick: the first cell whose running sum exceeds the roll is chosen.
            int strengthRoll = UnityEngine.Random.Range(0, cellStrengths.Sum());
            int strengthSum = 0;
            GridCell actionCell = null;
            for (int i = 0; i < cellStrengths.Count; i++)
            {
                strengthSum += cellStrengths[i];
                if (strengthSum > strengthRoll) { actionCell = actionCells[i]; break; }
            }

            return actionCell;
        }

        /// <summary>
        /// Picks from list 0 for home or list 1 for away, weighted by ActualStrength. Because the
        /// match uses &gt;=, strengths 10 and 20 give the first kicker on rolls 0 to 10 and the
        /// second on rolls 11 to 29. An empty list leaves the total at 0 and the result null.
        /// </summary>
        public MatchKickerCache GetRandomStrengthBasedMatchKickerOutOfCell(GridCell actionCell, bool home)
        {
            if (actionCell == null)
            {
                return null;
            }

            int counter = 0;
            int cellStatsIndex = (home) ? 0 : 1;

            MatchKickerCache matchkicker = null;

            foreach (KeyValuePair<MatchKickerCache, List<GridCell>> kicker in actionCell.KickerListForTackles[cellStatsIndex])
            {
                counter += kicker.Key.ActualStrength;
            }
            int statRoll = UnityEngine.Random.Range(0, counter);
            int statSum = 0;
            foreach (KeyValuePair<MatchKickerCache, List<GridCell>> k in actionCell.KickerListForTackles[cellStatsIndex])
            {
                statSum += k.Key.ActualStrength;
                if (statSum >= statRoll) { matchkicker = k.Key; break; }
            }

            if (matchkicker == null)
            {
                Debug.Log("Kicker null");
            }

            return matchkicker;
        }
        #endregion

        public override void ExitState(MatchEngineProcessor _owner)
        {
        }

        public override void EnterState(MatchEngineProcessor _owner)
        {
            _Owner = _owner;
            // The tackle happens inside EnterState, and the switch to GoalCalculation follows at
            // once.
            CalculateMiniTackles();
            StateControl.Switch<MatchEngineProcessor>(_Owner.stateMachine, GoalCalculation.Instance, true, true, false);
        }

    }
}
