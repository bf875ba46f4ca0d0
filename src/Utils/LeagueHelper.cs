/*
 * Computes a league's average strength per kicker and sets the league's lower and upper strength
 * bounds around it as percentage offsets from the transfer market settings.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Utils
{
    internal class LeagueHelper
    {
        public static float CalculateLeagueAverageStrength(LeaguesV2.ILeague league)
        {
            float accumulatedClubStrength = 0;
            int kickerCount = 0;

            foreach (Club club in league.Group)
            {
                accumulatedClubStrength += club.FullStrength;
                kickerCount += club.FullStrengthKickerCount;
            }

            // This divides total strength by total kickers, not by clubs: clubs of 600 and 500
            // with 11 kickers each give 1100 / 22 = 50. A kicker total of zero yields NaN or
            // infinity rather than an exception.
            league.LeagueAverageStrength = accumulatedClubStrength / kickerCount;
            UpdateLeagueStrengthBounds(league);
            return league.LeagueAverageStrength;
        }

        public static float CalculateOffset(float baseValue, float offsetPercentage)
        {
            // For example, a base of 50 with 10 percent gives 5, so bounds of 10 and 20 percent
            // around 50 are 45 and 60.
            return (baseValue / 100) * offsetPercentage;
        }

        public static void UpdateLeagueStrengthBounds(LeaguesV2.ILeague league)
        {
            league.LowerStrengthBound = league.LeagueAverageStrength - CalculateOffset(league.LeagueAverageStrength, GameDesignData.TransferMarketSettings.LowerLeagueStrengthOffsetPercentage);
            league.UpperStrengthBound = league.LeagueAverageStrength + CalculateOffset(league.LeagueAverageStrength, GameDesignData.TransferMarketSettings.UpperLeagueStrengthOffsetPercentage);
        }
    }
}
