/*
 * Picks tactical settings for a club: a commitment level from how far apart two clubs stand in the
 * league table, and a playing technique from a play style.
 */
using System;
using UnityEngine;
using Enums.Tactics;

namespace Utils
{
    class TacticHelper
    {

        /// <summary>
        /// Returns Normal on the first match day. Otherwise the table distance minus one is divided
        /// by the group size minus one, mapped from effortSize down to 0, and truncated. With 18
        /// clubs and five Commitments names, effortSize is 4: neighbours give 0/17 and so 4, while
        /// first against eighteenth gives 16/17, then 4 - 3.76 = 0.24, and so 0.
        /// </summary>
        public static Commitments CalcEffortBasedOnMatchPair(Club club, Club enemy)
        {
            if (club.CurrentLeague.GetCurrentMatchDayCount() == 1)
                return Commitments.Normal;

            int effortSize = Enum.GetNames(typeof(Commitments)).Length-1;
            return (Commitments)(int)((Mathf.RoundToInt((float)Mathf.Abs(club.CurrentLeague.GetPositionOfClub(club) - enemy.CurrentLeague.GetPositionOfClub(enemy)) - 1) / (float)(club.CurrentLeague.Group.Count - 1)) * -effortSize + effortSize);
        }


        /// <summary>
        /// Pairs each listed play style with a technique; play styles with no case return Normal.
        /// </summary>
        public static PlayingTechniques SetPlayingTechniqueBasedOnPlayStyle(Enums.Tactics.PlayStyle.ID playStyleType)
        {
            switch (playStyleType)
            {
                case Enums.Tactics.PlayStyle.ID.BallPossession:
                case Enums.Tactics.PlayStyle.ID.Block:
                    return PlayingTechniques.Defensive;
                case Enums.Tactics.PlayStyle.ID.Counter:
                    return PlayingTechniques.Careful;
                case Enums.Tactics.PlayStyle.ID.CounterPressing:
                    return PlayingTechniques.Offensive;
                case Enums.Tactics.PlayStyle.ID.LongBalls:
                case Enums.Tactics.PlayStyle.ID.TikiTaka:
                    return PlayingTechniques.Normal;
                case Enums.Tactics.PlayStyle.ID.WingPlay:
                    return PlayingTechniques.Aggressive;
            }

            return PlayingTechniques.Normal; //should no be hit
        }
    }


}
