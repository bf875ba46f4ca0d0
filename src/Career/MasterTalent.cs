/*
 * Talent subtype built from a TalentConfig whose constructor repeats the base setup: unlock flag,
 * level zero, config maximum level and config reference.
 */
using Career;
using UnityEngine;

namespace Career
{
    public class MasterTalent : Talent
    {
        //Master Talent
        bool isSoftCapReached;

        int maxHardCapLevel;

        public MasterTalent(TalentConfig config, bool unlocked) : base(config, unlocked)
        {
            Unlocked = unlocked;
            CurrentLevel = 0;
            MaxLevel = config.GetMaxLevel();
            configRef = config;
        }
    }
}
