/*
 * Fixed tuning tables for the match engine, held as static readonly arrays. There are
 * seventeen-entry tables for the strong and the weak side, two five-entry card tables, and a
 * single own-goal chance of 0.02.
 */
namespace MatchEngine
{
    public static class MatchRules
    {
        /// <summary>
        /// Rises from 0 to 110 over 17 entries, and each strong and weak table below also has
        /// exactly 17 entries.
        /// </summary>
        public static readonly int[] strengthDifference = { 0, 4, 6, 8, 10, 15, 20, 25, 30, 37, 45, 52, 60, 70, 80, 95, 110 };

        public static readonly int[] chanceForShotStrong = { 30, 28, 26, 24, 23, 22, 21, 20, 19, 18, 17, 16, 15, 14, 13, 12, 11 };
        public static readonly int[] chanceForGoalStrong = { 33, 34, 34, 34, 35, 35, 43, 45, 46, 47, 48, 50, 53, 56, 60, 63, 66 };

        public static readonly int[] chanceForShotWeak = { 30, 32, 34, 36, 38, 40, 41, 42, 43, 44, 45, 52, 54, 56, 58, 60, 65 };
        public static readonly int[] chanceForGoalWeak = { 33, 33, 32, 31, 30, 28, 27, 26, 25, 24, 23, 22, 20, 18, 16, 14, 10 };

        public static readonly int[] maxGoalDifferenceStrong = { 3, 3, 4, 4, 4, 4, 5, 5, 5, 5, 5, 6, 6, 6, 6, 6, 6 };
        public static readonly int[] weakGoalChanceCheck = { 1, 1, 1, 1, 1, 2, 2, 3, 3, 4, 4, 5, 6, 6, 6, 6, 6 };
        public static readonly int[] maxGoalDifferenceWeak = { 0, 0, 0, 0, 0, 2, 2, 2, 2, 2, 2, 3, 3, 3, 3, 3, 3 };

        /// <summary>
        /// Both card tables hold five entries; the red-card values fall from 900 to 400 and the
        /// yellow-card values fall from 65 to 15.
        /// </summary>
        public static readonly int[] chanceRedCard = { 900, 800, 700, 550, 400 };
        public static readonly int[] chanceYellowCard = { 65, 40, 25, 20, 15 };
        public static readonly float chanceOwnGoal = 0.02f;
    }
}
