namespace Career.Quest
{
    /// <summary>
    /// Values that quest targets hold (Quest.Target as a number).
    /// </summary>
    public static class Definitions
    {
        public static class QuestTargets
        {
            /// <summary>
            /// Target of the next-enemy match result quest: the index of the quest config that
            /// QuestDistributor picks, which grows with the user club's share of both clubs' strength,
            /// so the stronger the user club, the harder the result it needs.
            /// </summary>
            public enum NextEnemyMatchResult
            {
                MinimumDraw,
                MinimumWin,
                DefiniteWin,
                TwoGoals,
                ThreeGoals,
                FourGoals
            }
        }
    }
}
