using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Database;

namespace Career
{
    /// <summary>
    /// The Main Talent Manager that manages all talents, access them, check
    /// for Unlocks and Level Upgrade  and so on
    ///
    /// </summary>
    public class TalentTreeManager
    {
        /// <summary>
        /// dictionary of the current trees of the currently logged in user.
        /// </summary>
        public Dictionary<ManagerTalentEnums.Tree, TalentTree> TalentsPerTree;

        /// <summary>
        /// Create the instance of the talent manager. Sets the existing dictionary of talents as well as the point spent tracker.
        /// </summary>
        public TalentTreeManager()
        {
            // Order matters: LoadSavedTalents looks talents up in TalentsPerTree, which is only
            // assigned at the end of FillUpCoreDataTalentDictionary.
            FillUpCoreDataTalentDictionary();
            LoadSavedTalents();
            CheckForExtendedMasteryLeveling();
        }

        /// <summary>
        /// Loads talents from userdata, when retrieving from Database.
        /// Only need to set current level and unlock state. Talent initialization is sufficient.
        /// </summary>
        private void LoadSavedTalents()
        {
            // Each saved talent overwrites level and unlock state on the freshly built tree; a
            // saved entry whose tree, tier or index has no slot makes the lookup throw.
            foreach (Talent loadedTalent in GameManager.Instance.Data.talents)
            {
                GetManagerTalent(loadedTalent.Tree, loadedTalent.Tier, loadedTalent.TalentIndex).CurrentLevel = loadedTalent.CurrentLevel;
                GetManagerTalent(loadedTalent.Tree, loadedTalent.Tier, loadedTalent.TalentIndex).Unlocked = loadedTalent.Unlocked;
            }
        }

        public void ChangeManagerLevel(int valueChange)
        {
            int clampValue = GameDesignData.ProgressionConfigurations.HardLevelCap;
            int managerLevel = GameManager.Instance.GetCoachOfCurrentUser().Level;
            int expDiff = GameManager.Instance.GetCoachOfCurrentUser().Experience;
            // Target level is clamped to 1..HardLevelCap, and the coach is moved to the minimum XP
            // of that level. Example: level 5 with a change of -10 lands on level 1.
            int newMinExp = GameDesignData.ProgressionConfigurations.GetMinMaxXPForLevel(Mathf.Max(1, Mathf.Min(clampValue, managerLevel + valueChange))).Item1;
            // Passes the difference to the target level's minimum XP, so the change can be
            // negative when lowering the level.
            GameManager.Instance.ProgressionSys.TransferExperience(
                GameManager.Instance.GetCoachOfCurrentUser(),
                newMinExp - expDiff
            );
            GameManager.Instance.ProgressionSys.SetProgression();


            Debug.LogWarning("Changing Manager Level by " + valueChange + " | now: " + GameManager.Instance.GetCoachOfCurrentUser().Level);
        }

        #region Public Functions

        #region menu to input data
        /// <summary>
        /// Returns the talent given based on tree and position.
        /// </summary>
        /// <param name="tree">Target tree</param>
        /// <param name="tier">Tier number we want to spend points in</param>
        /// /// <param name="talentIndex">From Left=0, from Right=1</param>
        public Talent GetManagerTalent(ManagerTalentEnums.Tree tree, ManagerTalentEnums.Tier tier, int talentIndex)
        {
            // Any index other than 0 returns the right-hand talent; on the mastery tier Item2 is
            // null, so index 1 there yields null.
            if (talentIndex == 0)
                return TalentsPerTree[tree].TierTalents[(int)tier].Item1;
            else
                return TalentsPerTree[tree].TierTalents[(int)tier].Item2;
        }


        public void CheckForTierUpdateComplex(ManagerTalentEnums.Tree tree, ManagerTalentEnums.Tier tier)
        {
            int maxNeededPointsForUnlock = 0;

            Tuple<Talent, Talent> tierTalents = TalentsPerTree[tree].TierTalents[(int)tier];
            maxNeededPointsForUnlock = tierTalents.Item1.MaxLevel + tierTalents.Item2.MaxLevel;

            // Integer division rounds the threshold down. Example: max levels 3 and 2 give 5 / 2 =
            // 2 points needed to unlock the next tier.
            if ((tierTalents.Item1.CurrentLevel + tierTalents.Item2.CurrentLevel) >= (maxNeededPointsForUnlock / 2))
            {
                // Tier Four has no ordinary successor, so it unlocks itself again; the mastery
                // tier is reached only through CheckMasteryTierUnlock.
                ManagerTalentEnums.Tier nextTier = tier != ManagerTalentEnums.Tier.Four ? tier + 1 : ManagerTalentEnums.Tier.Four;
                UnlockTierInTalentTree(tree, nextTier);
            }

            CheckMasteryTierUnlock(tree);
        }

        private void CheckMasteryTierUnlock(ManagerTalentEnums.Tree tree)
        {
            int maxPoints = 0; int currPoints = 0;

            for (int i = 0; i < TalentsPerTree[tree].TierTalents.Count; i++)
            {
                // Index 4 is the mastery tier, whose Item2 is null and whose points must not count
                // toward its own unlock.
                if (i != 4) // ignore last tier
                {
                    maxPoints += TalentsPerTree[tree].TierTalents[i].Item1.MaxLevel + TalentsPerTree[tree].TierTalents[i].Item2.MaxLevel;
                    currPoints += TalentsPerTree[tree].TierTalents[i].Item1.CurrentLevel + TalentsPerTree[tree].TierTalents[i].Item2.CurrentLevel;
                }
            }

            Debug.LogWarning("Checking Mastery unlock | maxPoints: " + maxPoints + " | currPoints: " + currPoints);
            // Mastery unlocks only when every talent in tiers 0 to 3 of this tree is at max level.
            if (currPoints == maxPoints)
                UnlockTierInTalentTree(tree, ManagerTalentEnums.Tier.Five);
        }

        public void CheckForExtendedMasteryLeveling()
        {
            // check if the sum of all spent points in all trees is at least 100 points, if so, we can setup the cost and leveling of mastery talent to up to 100
            int totalSpentMasteryPoints = 0;
            foreach (KeyValuePair<ManagerTalentEnums.Tree, TalentTree> dic in TalentsPerTree)
                totalSpentMasteryPoints += GetSpentPointsForTalentTree(dic.Key);

            // The sum covers every tree and includes mastery points, since
            // GetSpentPointsForTalentTree counts all tiers.
            if(totalSpentMasteryPoints >= 100)
            {
                foreach (KeyValuePair<ManagerTalentEnums.Tree, TalentTree> dic in TalentsPerTree)
                    dic.Value.TierTalents[4].Item1.MaxLevel = 101;
            }
            else
            {
                foreach (KeyValuePair<ManagerTalentEnums.Tree, TalentTree> dic in TalentsPerTree)
                    dic.Value.TierTalents[4].Item1.MaxLevel = 1;
            }
        }

        /// <summary>
        /// Returns a list of strings used to print the information on the TalentMenuPanel.
        /// On Int 0 we have the Name of our talent, On 1 the description, and then we start recording as long as legnth of the max level the talent has.
        /// To mention that Index 2 is the value on Level = Double the Index / 2 => X. X+1 => Points required logged on Index 1.
        /// </summary>
        /// <param name="talent">Target talent to retreive information of</param>
        public List<string> GetTooltipString(Talent talent)
        {
            List<string> tooltipValues = new List<string>();
            tooltipValues.Add(talent.TalentName);
            tooltipValues.Add(talent.TalentDescription);


            // Exact type check: a MasterTalent shows one fixed line using the level 0 bonus, while
            // ordinary talents list one label/value pair per level.
            if (talent.GetType() == typeof(MasterTalent))
            {
                tooltipValues.Add(SettingsService.Localization.GetLocalizedValue("Mastery", LocalizationManager.Category.Words) + ": ");
                tooltipValues.Add(talent.GetBonusValueAtLevel(0) + " %");
            }
            else
            {
                // Entries come in pairs after name and description: index 2 + 2i is the "i+1
                // Points" label and 2 + 2i + 1 is its bonus.
                for (int i = 0; i < talent.MaxLevel; i++)
                {
                    tooltipValues.Add((i + 1) + " " + SettingsService.Localization.GetLocalizedValue("Points", LocalizationManager.Category.Words) + ": ");
                    tooltipValues.Add(talent.GetBonusValueAtLevel(i) + " %");
                }
            }


            return tooltipValues;
        }
        #endregion

        /// <summary>
        /// Returns how many points of the given tree have been invested.
        /// </summary>
        public int GetSpentPointsForTalentTree(ManagerTalentEnums.Tree tree)
        {
            int points = 0;
            for (int i = 0; i < TalentsPerTree[tree].TierTalents.Count; i++)
            {
                points += TalentsPerTree[tree].TierTalents[i].Item1.CurrentLevel;
                // The null check covers the mastery tier, which holds a single talent.
                if (TalentsPerTree[tree].TierTalents[i].Item2 != null)
                    points += TalentsPerTree[tree].TierTalents[i].Item2.CurrentLevel;
            }

            return points;
        }


        #endregion

        #region Private Functions

        private void UnlockTierInTalentTree(ManagerTalentEnums.Tree tree, ManagerTalentEnums.Tier tier)
        {
            TalentsPerTree[tree].TierTalents[(int)tier].Item1.Unlocked = true;
            // The mastery tier holds only Item1; touching Item2 there would throw.
            if (tier != ManagerTalentEnums.Tier.Five) //for Mastery level - > only one talent there.
            {
                TalentsPerTree[tree].TierTalents[(int)tier].Item2.Unlocked = true;
            }
        }

        private void FillUpCoreDataTalentDictionary()
        {
            CoreData coreData = GameManager.Instance.Data;

            int count = System.Enum.GetValues(typeof(ManagerTalentEnums.Tree)).Length;
            int tierCount = System.Enum.GetValues(typeof(ManagerTalentEnums.Tier)).Length;


            TalentsConfig config = GameDesignData.ManagerTalents;
            bool unlocked = false;
            // Builds trees for every user in the data, not just the current one; Add throws if a
            // user already has an entry in TalentTreePerUser.
            foreach (KeyValuePair<int, User> kvp in coreData.Users)
            {
                coreData.TalentTreePerUser.Add(
                   kvp.Value.userID,
                   new Dictionary<ManagerTalentEnums.Tree, TalentTree>(new TalentTreeComparer()));
                for (int i = 0; i < count; i++)
                {
                    coreData.TalentTreePerUser[kvp.Value.userID].Add((ManagerTalentEnums.Tree)i, new TalentTree());
                    for (int j = 0; j < tierCount; j++)
                    {
                        // Tier index 4 is the mastery tier: one locked MasterTalent with a null
                        // partner.
                        if (j == 4)
                            coreData.TalentTreePerUser[kvp.Value.userID][(ManagerTalentEnums.Tree)i].AddTalents(
                                new MasterTalent(
                                    config.GetTalentConfig((ManagerTalentEnums.Tree)i, (ManagerTalentEnums.Tier)j, 0), false),
                                null
                            );
                        else
                        {
                            // Only the first tier starts unlocked; the others open through
                            // CheckForTierUpdateComplex.
                            unlocked = j == 0 ? true : false;

                            coreData.TalentTreePerUser[kvp.Value.userID][(ManagerTalentEnums.Tree)i].AddTalents(
                                new Talent(
                                    config.GetTalentConfig((ManagerTalentEnums.Tree)i, (ManagerTalentEnums.Tier)j, 0), unlocked),
                                new Talent(
                                    config.GetTalentConfig((ManagerTalentEnums.Tree)i, (ManagerTalentEnums.Tier)j, 1), unlocked)
                            );
                        }
                    }
                }
            }

            TalentsPerTree = coreData.TalentTreePerUser[GameManager.Instance.GetCurrentUser().userID];

            // Sets mastery max level from the points present at this moment, before
            // LoadSavedTalents applies saved levels.
            CheckForExtendedMasteryLeveling();
        }

        public void ResetAllTalents()
        {
            // reset talent trees
            foreach (KeyValuePair<ManagerTalentEnums.Tree, TalentTree> tree in TalentsPerTree)
            {
                for (int i = 0; i < tree.Value.TierTalents.Count; i++)
                {
                    tree.Value.TierTalents[i].Item1.CurrentLevel = 0;
                    // Mastery tier has no Item2, so only Item1 is cleared there.
                    if (i != 4)
                    {
                        tree.Value.TierTalents[i].Item2.CurrentLevel = 0;
                    }

                    // Tier 0 stays unlocked after a reset, matching the initial state.
                    if (i != 0)
                    {
                        tree.Value.TierTalents[i].Item1.Unlocked = false;
                        if (i != 4)
                            tree.Value.TierTalents[i].Item2.Unlocked = false;
                    }
                }
            }

            // reset mastery level counter + mastery talent max level
            CheckForExtendedMasteryLeveling();
        }

        #endregion
    }

    public class TalentTreeComparer : IEqualityComparer<ManagerTalentEnums.Tree>
    {
        #region IEqualityComparer implementation

        public bool Equals(ManagerTalentEnums.Tree x, ManagerTalentEnums.Tree y)
        {
            return x == y;
        }

        public int GetHashCode(ManagerTalentEnums.Tree obj)
        {
            // Combines an FNV offset basis and prime with the enum hash; only used as a bucket
            // spread for the tree dictionary.
            return FNVConstants.OffsetBasis ^ obj.GetHashCode () * FNVConstants.Prime;
        }

        #endregion

    }
}
