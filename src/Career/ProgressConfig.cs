using System;
using System.Collections.Generic;
using UnityEngine;

namespace Career
{
    [CreateAssetMenu(fileName = "Progress Config", menuName = "Anstoss/Career/ProgressConfig")]
    public class ProgressConfig : ScriptableObject
    {
        public int                      StartingLevel;
        public int                      SoftLevelCap;
        public int                      HardLevelCap;

        public List<LevelToXPCaps>      XPCaps;

        /// <summary>
        /// Walks the XP caps one level at a time. Example: with 100 XP per level and currentExp
        /// 250, the loop stops at level 3 with soll 300 and returns (3, 50).
        /// </summary>
        [ContextMenu("TestCalculation")]
        public Tuple<int, int> CalculateLevelFromXP(int currentExp)
        {
            int level = 1;
            int soll = 0;
            bool levelFound = false;
            // This only ends if some level at or above the start returns a cap that stops the sum.
            // If the caps run out, GetXPAmountForLevel gives 0 and the loop never ends once soll ≤
            // currentExp.
            while (!levelFound)
            {
                soll += GetXPAmountForLevel(level);
                if (soll <= currentExp)
                    level++;
                else
                    levelFound = true;
            }

            // The level is clamped to HardLevelCap, but the leftover XP is not, so it can go past
            // one level's worth.
            return new Tuple<int, int>(Mathf.Min(level, GetCoachLevelCap()), currentExp - soll + GetXPAmountForLevel(level));
        }

        public Tuple<int, int> GetMinMaxXPForLevel(int level)
        {
            int xpMin = 0;
            int xpMax = 0;

            // With 100 XP for every level, level 2 gives (100, 200): the XP at which the level
            // starts and the XP at which the next one starts, as in CalculateLevelFromXP.
            for (int i = 0; i < level; i++)
            {
                xpMin += GetXPAmountForLevel(i);
                xpMax += GetXPAmountForLevel(i + 1);
            }

            return new Tuple<int, int>(xpMin, xpMax);
        }

        public int GetCoachLevelCap()
        {
            return HardLevelCap;
        }

        /// <summary>
        /// The first range that contains the level wins, so overlapping caps depend on list order.
        /// Levels outside every range count as 0 XP.
        /// </summary>
        private int GetXPAmountForLevel(int level)
        {
            for (int i = 0; i < XPCaps.Count; i++)
            {
                int startLevel = XPCaps[i].StartLevel;
                int endLevel = XPCaps[i].EndLevel;

                if (level >= startLevel && level <= endLevel)
                {
                    return XPCaps[i].XP;
                }
            }

            return 0;
        }
    }
}
